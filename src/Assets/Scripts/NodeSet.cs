using UnityEngine;

// Summery: The instance of a level: its info, the node grid and all its edges.
public class NodeSet : MonoBehaviour
{
    public NodeSetInfo LevelInfo;
    public Node[,] Nodes;
    public Edge[] Edges;
}
