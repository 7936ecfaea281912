using UnityEngine;

public class LoopHolder : MonoBehaviour
{
    public ScriptableObjectWithUpdateAndStart[] scriptableObjectWithUpdateAndStart;

    // Use this for initialization
    void Start()
    {
        foreach (var item in scriptableObjectWithUpdateAndStart)
        {
            item.Start();
        }
    }

    // Update is called once per frame
    void Update()
    {
        foreach (var item in scriptableObjectWithUpdateAndStart)
        {
            if (item.updateing)
                item.Update();
        }
    }
}
