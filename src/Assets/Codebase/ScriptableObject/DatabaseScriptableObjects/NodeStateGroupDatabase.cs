/*
 * Asset holding an array of NodeStateGroup entries. CopyDatabase gives callers a new array holding
 * the same element references, or null plus an error log when the array is empty.
 */
using UnityEngine;

public class NodeStateGroupDatabase : ScriptableObject
{
    public NodeStateGroup[] NodeStateGroups;

    public void CopyDatabase(out NodeStateGroup[] result)
    {
        if(NodeStateGroups.Length == 0)
        {
            Debug.LogError("Database is empty");
            result = null;
            return;
        }


        result = new NodeStateGroup[NodeStateGroups.Length];
        for (int i = 0; i < NodeStateGroups.Length; i++)
        {
            result[i] = NodeStateGroups[i];
        }
    }
}
