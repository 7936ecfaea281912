/*
 * Reuses instances of one prefab. GetObject returns the first inactive pooled object after
 * reactivating and moving it, and only instantiates a new copy when every pooled object is active.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[System.Serializable]
public class MonoPulling
{
    [SerializeField]
    GameObject prefab;
    List<GameObject> pullList = new List<GameObject>();

    public GameObject GetObject(Vector3 postion, Quaternion rotation)
    {

        foreach (GameObject g in pullList)
        {
            if (!g.activeSelf)
            {
                g.SetActive(true);
                g.transform.position = postion;
                g.transform.rotation = rotation;
                return g;
            }
        }
        // The new copy joins the pool only if instantiation returned non-null.
        GameObject newObject = MonoBehaviour.Instantiate(prefab, postion, rotation) as GameObject;
        if (newObject != null)
        {
            pullList.Add(newObject);
        }
        return newObject;
    }



}
