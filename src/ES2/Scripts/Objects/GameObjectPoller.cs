using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instantiert gameObjects på en poulations måde. Den undgår å ødelegge og gennskabe
/// gameObjecter. Den gennskaber ved å bare lave gameObjecter aktiv og sat til passende 
/// positon og rotation.
/// 
/// Den bruke en intern liste til å hente objecterne fra.
/// </summary>
public class GameObjectPoller
{
    protected List<GameObject> gameObjectsPoll;
    protected GameObject prefab;
    protected Transform parent;

    public GameObjectPoller(GameObject prefab, Transform parent)
    {
        this.parent = parent;
        gameObjectsPoll = new List<GameObject>();
        this.prefab = prefab;
    }

    public GameObjectPoller(GameObject prefab)
    {
        gameObjectsPoll = new List<GameObject>();
        this.prefab = prefab;
    }

    public virtual GameObject Instantiate(Vector3 position, Quaternion rotation)
    {
        Transform t;

        for (int i = 0; i < gameObjectsPoll.Count; i++)
        {
            if (!gameObjectsPoll[i].activeSelf)
            {
                gameObjectsPoll[i].SetActive(true);
                t = gameObjectsPoll[i].transform;
                t.position = position;
                t.rotation = rotation;

                return gameObjectsPoll[i];
            }
        }

        GameObject output = GameObject.Instantiate(prefab);
        t = output.transform;
        t.SetParent(parent, false);
        t.position = position;
        t.rotation = rotation;

        gameObjectsPoll.Add(output);
        return output;
    }

    public void DestoryGameObjects()
    {
        for (int i = 0; i < gameObjectsPoll.Count; i++)
        {
            GameObject.Destroy(gameObjectsPoll[i]);
        }

        gameObjectsPoll.Clear();
    }
}
