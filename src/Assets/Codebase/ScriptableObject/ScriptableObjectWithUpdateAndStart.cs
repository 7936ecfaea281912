using UnityEngine;

// A ScriptableObject that a LoopHolder starts and then updates every frame while updateing is set.
public class ScriptableObjectWithUpdateAndStart : ScriptableObject
{
    [System.NonSerialized] public bool updateing;

    public virtual void Start()
    {
        updateing = true;
    }

    public virtual void Update()
    {
    }
}
