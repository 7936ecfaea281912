/*
 * Turns a NodeSetInfo into a scene. CreateLevel first routes each modifier name and command to a
 * matching level or pad modifier, collecting node and edge modifier links. It then instantiates a
 * grid of nodes from NodeFeedString and the edges between neighbours from EdgeFeedString,
 * configuring each from one feed character. Links must be gathered before nodes and edges are
 * made, because their setup searches those lists. RemoveLevel undoes all this by cleaning every
 * modifier, emptying the link lists and destroying the nodes, edges and level object held in
 * GameState.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using SequenceWorldMap;

// Summery: Handles the level;s node spawning, node modifier setting and edges spawning and edge modifier setting.
public class LevelCreator : MonoBehaviour
{
    /// <summary>
    /// Slot indices into Node.Edges. An edge is stored in the matching slot of both nodes it joins.
    /// </summary>
    const int Left = 0;
    const int Up = 1;
    const int Right = 2;
    const int Down = 3;

    static LevelCreator _instance;
    [SerializeField] BuildInNodeModifierBase[] buildInNodeModifiers;
    [SerializeField] BuildInEdgeModifierBase[] buildInEdgeModifiers;
    [SerializeField] BaseLevelModifier[] levelModifiers;
    List<EdgeModifierLink> edgeModifierLinks;
    List<NodeModifierLink> nodeModifierLinks;
    [SerializeField] BasePadModifier[] padModifiers;
    [SerializeField] ScaleController scaleController;
    
    public GameObject NodePrefab;
    public GameObject EdgePrefab;
    /// <summary>
    /// A Vector3 literal assigned to a Vector2, so only x and y are kept. Nodes are centred on this
    /// point.
    /// </summary>
    public Vector2 LevelCenter = new Vector3(0, 2.5f);
    [SerializeField] [FormerlySerializedAs("TileWidth")] float tileWidth;
    [SerializeField] [FormerlySerializedAs("TileHeight")] float tileHeight;

    public static LevelCreator Instance
    {
        get
        {
            return _instance;
        }
        private set
        {
            _instance = value;
        }
    }

    /// <summary>
    /// Tile sizes follow the current scale, so the same level packs tighter when zoomed out.
    /// </summary>
    public float TileWidth
    {
        get
        {
            return tileWidth*scaleController.Scale;
        }
    }

    public float TileHeight
    {
        get
        {
            return tileHeight * scaleController.Scale;
        }
    }

    void Awake()
    {
        _instance = this;
        nodeModifierLinks = new List<NodeModifierLink>();
        edgeModifierLinks = new List<EdgeModifierLink>();
        // Node modifiers are not started here. Built-in node modifiers are only passed to each
        // node during setup.
        for (int i = 0; i < levelModifiers.Length; i++)
        {
            levelModifiers[i].StartUp();
        }
        for (int i = 0; i < padModifiers.Length; i++)
        {
            padModifiers[i].StartUp();
        }
        for (int i = 0; i < buildInEdgeModifiers.Length; i++)
        {
            buildInEdgeModifiers[i].StartUp();
        }
    }

    bool ValidFeedstring(int levelWidth, int levelHeight, string feedString)
    {
        // Only an over-long feed string is rejected; a shorter one passes.
        int nodeElements = levelWidth*levelHeight;
        if(feedString.Length > nodeElements)
        {
            Debug.LogError("Feedstring supplied to level creator is invalid: Feedstring is longer than width and height of level");
            return false;
        }
        return true;
    }

    public void CleanUpModifiers()
    {
        nodeModifierLinks.Clear();
        edgeModifierLinks.Clear();
        foreach (BaseLevelModifier item in levelModifiers)
        {
            item.CleanUp();
        }
        foreach (BasePadModifier item in padModifiers)
        {
            item.CleanUp();
        }
        foreach (BuildInEdgeModifierBase edgeModifier in buildInEdgeModifiers)
        {
            edgeModifier.CleanUp();
        }
    }

    public void SoftRestModfiers()
    {
        foreach (BaseLevelModifier item in levelModifiers)
        {
            item.SoftReset();
        }
    }

    public NodeSet CreateLevel(NodeSetInfo nodeSetInfo)
    {
        NodeSet levelObject = (new GameObject("Level")).AddComponent<NodeSet>();
        ColorMaster.ColorReset();
        // Runs before node and edge creation so the link lists are filled when each node and edge
        // looks up its feed character.
        for (int i = 0; i < nodeSetInfo.modifiersStrings.Length; i++)
        {
            SetupModfier(nodeSetInfo.modifiersStrings[i], nodeSetInfo.commandStrings[i]);
        }
        CreateNodes(ref levelObject, nodeSetInfo);
        CreateEdges(ref levelObject, nodeSetInfo);
        levelObject.LevelInfo = nodeSetInfo;
        return levelObject;
    }

    void CreateNodes(ref NodeSet LevelObject, NodeSetInfo nodeSetInfo)
    {
        LevelObject.Nodes = new Node[nodeSetInfo.LevelWidth, nodeSetInfo.LevelHeight];
        //set node posiitons
        float x_NodePosValue = LevelCenter.x - (nodeSetInfo.LevelWidth * TileWidth * 0.5f) + (TileWidth * 0.5f); //you can say this is a position offset, to make sure all the nodes are aligend with each other
        float Y_NodePosValue = LevelCenter.y - (nodeSetInfo.LevelHeight * TileHeight * 0.5f) + (TileHeight * 0.5f); //you can say this is a position offset, to make sure all the nodes are aligend with each other
        Vector2 nodePosOffset = new Vector2(x_NodePosValue, Y_NodePosValue);
        int nodeIDCounter = 0;
        // Rows are read top to bottom while y counts down, so the first feed character is the
        // top-left node and Nodes[x, 0] is the bottom row.
        for (int y = nodeSetInfo.LevelHeight-1; y > -1; y--)
        {
            for (int x = 0; x < nodeSetInfo.LevelWidth; x++)
            {
                LevelObject.Nodes[x, y] = CreateNode(nodePosOffset + new Vector2(TileWidth * x, TileHeight * y), x + ", " + y, nodeSetInfo.NodeFeedString[nodeIDCounter]);
                nodeIDCounter++;
            }
        }
    }

    void CreateEdges(ref NodeSet LevelObject, NodeSetInfo nodeSetInfo)
    {
        // Counts the edges between side-by-side neighbours and between stacked neighbours. A 3 by
        // 2 grid has 2*2 + 1*3 = 7 edges.
        int verticleEdges = (nodeSetInfo.LevelWidth-1) * nodeSetInfo.LevelHeight; 
        int horizentleEdges = (nodeSetInfo.LevelHeight - 1) * nodeSetInfo.LevelWidth; 
        int edgeCount = horizentleEdges + verticleEdges; 
        LevelObject.Edges = new Edge[edgeCount];
        float half_tileWidth = TileWidth * 0.5f;
        float half_tileHeight = TileHeight * 0.5f;
        Vector2 edgePos;
        Node targetNode;
        Edge targetEdge;
        int edgeIndex = 0;
        // EdgeFeedString is laid out row by row from the top. Each row holds LevelWidth-1
        // characters for right-hand edges followed by LevelWidth characters for downward edges.
        // edgeFeedIndex walks the first part, and edgeFeedIndex2, starting at LevelWidth-1, walks
        // the second.
        int edgeFeedIndex = 0;
        int edgeFeedIndex2 = nodeSetInfo.LevelWidth -1;
        for (int y = nodeSetInfo.LevelHeight-1; y > -1; y--)
        {
            for (int x = 0; x < nodeSetInfo.LevelWidth; x++)
            {
                targetNode = LevelObject.Nodes[x, y];
                // Edge to the right-hand neighbour, skipped on the last column or when that node
                // failed to instantiate.
                if (x < nodeSetInfo.LevelWidth-1 && LevelObject.Nodes[x + 1, y] != null)
                {
                    if (LevelObject.Nodes[x + 1, y].Edges[Left] == null)
                    {
                        edgePos = LevelObject.Nodes[x, y].Position + new Vector3(half_tileWidth, 0,0);
                        targetEdge = CreateEdge(edgePos, edgeFeedIndex.ToString(), nodeSetInfo.EdgeFeedString[edgeFeedIndex], true);
                        LevelObject.Nodes[x + 1, y].Edges[Left] = targetEdge;
                        LevelObject.Nodes[x, y].Edges[Right] = targetEdge;
                        targetEdge.Node1 = LevelObject.Nodes[x, y];
                        targetEdge.Node2 = LevelObject.Nodes[x + 1, y];
                        LevelObject.Edges[edgeIndex] = targetEdge;
                        edgeFeedIndex++;
                        edgeIndex++;
                    }
                }
                // Edge to the node below, skipped on the bottom row.
                if (y > 0 && LevelObject.Nodes[x, y - 1] != null)
                {
                    if (LevelObject.Nodes[x, y - 1].Edges[Down] == null)
                    {
                        edgePos = LevelObject.Nodes[x, y].Position - new Vector3(0, half_tileHeight, 0);
                        targetEdge = CreateEdge(edgePos, edgeFeedIndex2.ToString(), nodeSetInfo.EdgeFeedString[edgeFeedIndex2], false);
                        LevelObject.Nodes[x, y - 1].Edges[Up] = targetEdge;
                        LevelObject.Nodes[x, y].Edges[Down] = targetEdge;
                        targetEdge.Node1 = LevelObject.Nodes[x, y - 1];
                        targetEdge.Node2 = LevelObject.Nodes[x, y];
                        LevelObject.Edges[edgeIndex] = targetEdge;
                        edgeFeedIndex2++;
                        edgeIndex++;
                    }
                }
            }
            // Jumps each index past the other part of the row block. For width 3, the right-edge
            // indices are 0,1 then 5,6, and the top row's downward indices are 2,3,4.
            edgeFeedIndex += nodeSetInfo.LevelWidth;
            edgeFeedIndex2 += (nodeSetInfo.LevelWidth - 1);
        }
    }

    Node CreateNode(Vector2 position, string name, char nodeFeedChar)
    {
        GameObject go = (GameObject)Instantiate(NodePrefab, position, Quaternion.identity);
        go.name = name;
        Node instantiatedNode = go.GetComponent<Node>();
        if(instantiatedNode != null)
        {
            instantiatedNode.SetupNode(nodeFeedChar, buildInNodeModifiers, position, nodeModifierLinks);
            return instantiatedNode;
        }
        // Logs and returns null when the prefab has no Node. CreateEdges skips null neighbours.
        Debug.LogError("Node prefab: " + NodePrefab + " does not contain a node script!");
        return null;
    }

    Edge CreateEdge(Vector2 position, string name, char edgeFeedChar, bool horizontal)
    {
        // Edges laid between side-by-side nodes are turned 90 degrees around z. Edges between
        // stacked nodes keep the prefab's rotation.
        Quaternion rotation = horizontal ? Quaternion.Euler(0f, 0f, 90f) : Quaternion.Euler(0f, 0f, 0f);
        GameObject go = (GameObject)Instantiate(EdgePrefab, position, rotation);
        go.name = name;
        Edge instantiatedEdge = go.GetComponent<Edge>();
        if (instantiatedEdge != null)
        {
            instantiatedEdge.SetupEdge(edgeFeedChar, buildInEdgeModifiers, edgeModifierLinks);
            return instantiatedEdge;
        }
        Debug.LogError("Edge prefab: " + EdgePrefab + " does not contain an edge script!");
        return null;
    }

    public void RemoveLevel()
    {
        // Modifiers are cleaned and the link lists emptied before the objects are destroyed, ready
        // for the next CreateLevel.
        CleanUpModifiers();
        NodeSet levelObject = GameHandler.Instance.GameState.CurrentLevelInstance;
        // The loops cover the full width by height from LevelInfo, then every edge in the array,
        // then the level object. GameState's instance is cleared last.
        for (int x = 0; x < levelObject.LevelInfo.LevelWidth; x++)
        {
            for (int y = 0; y < levelObject.LevelInfo.LevelHeight; y++)
            {
                Destroy(levelObject.Nodes[x, y].gameObject);
            }
        }
        foreach (Edge item in levelObject.Edges)
        {
            Destroy(item.gameObject);
        }
        Destroy(levelObject.gameObject);
        GameHandler.Instance.GameState.ClearInstance();
    }

    void SetupModfier(string name, string command)
    {
        // Level modifiers are checked before pad modifiers, and the first matching tag wins. A
        // name that matches nothing is ignored.
        foreach (BaseLevelModifier item in levelModifiers)
        {
            if (item.IsTag(name))
            {
                EdgeModifierLink[] edgeTemp;
                NodeModifierLink[] nodeTemp;
                // Either link array may come back null, which means this modifier adds no links of
                // that kind.
                item.GetLinks(command, out edgeTemp, out nodeTemp);
                if(edgeTemp != null)
                    edgeModifierLinks.AddRange(edgeTemp);
                if(nodeTemp != null)
                    nodeModifierLinks.AddRange(nodeTemp);
                return;
            }
        }
        foreach (BasePadModifier item in padModifiers)
        {
            if (item.IsTag(name))
            {
                item.InputCommand(command);
                return;
            }
        }
    }

}
