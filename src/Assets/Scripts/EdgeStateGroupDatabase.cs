/*
 * Asset holding EdgeStateGroup entries; CopyDatabase returns a new array of them, or logs an error
 * and returns null when empty.
 */
using UnityEngine;

public class EdgeStateGroupDatabase : ScriptableObject 
{

	
    public EdgeStateGroup[] EdgeStateGroups;

    public void CopyDatabase(out EdgeStateGroup[] result)
    {
        if(EdgeStateGroups.Length == 0)
        {
            Debug.LogError("Database is empty");

            result = null;
            return;
        }

        result = new EdgeStateGroup[EdgeStateGroups.Length];

        for(int i = 0; i < EdgeStateGroups.Length; i++)
        {
            // Copies references only, since EdgeStateGroup is a class, so the array shares its
            // items.
            result[i] = EdgeStateGroups[i];
        }

    }
}

[System.Serializable]
public class EdgeStateGroup
{

    public char EdgeFeedID;


}
