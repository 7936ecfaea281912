/*
 * Serializable holder for one character, NodeFeedID, stored in NodeStateGroupDatabase arrays.
 */
using UnityEngine;

[System.Serializable]
public class NodeStateGroup
{
    public char NodeFeedID;
}
