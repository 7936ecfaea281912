/*
 * Builds a playable Map from a MapSchematic by walking its grid of text instructions and creating
 * a node, edge or void sprite for each cell. Even row and even column cells become nodes. Even row
 * and odd column cells become horizontal edges, and odd row and even column cells become vertical
 * edges. Odd-odd cells and empty instructions become voids. After the sprite grid is laid out,
 * edges are linked to the nodes beside them and neighbour lists are built from those links. Locks
 * are then started, rewards set up, and element and sprite states refreshed, with each step
 * reading what earlier ones filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SequenceWorldMap
{
    public class MapCreator
    {
        public MapCreator()
        {

        }

        /// <summary>
        /// Returns a map object with from a MapSchematic
        /// </summary>
        public Map GetMapFromSchematic(MapSchematic schematic, World parentWorld, bool firstTimeSetup)
        {

            int w = schematic.Options.Width;
            int h = schematic.Options.Height;
            var mapAsset = schematic.Options.MapAssetToUse;

            //grid size passes in grid element size (number of columns + (number of columns - 1))
            SpriteGrid grid = SpriteGridHandler.Instance.CreateGrid(w, h, mapAsset.Node, mapAsset.Edge);
            Map map = grid.gameObject.GetComponent<Map>();
            map.SetParentWorld(parentWorld);
            map.SetSchematic(schematic);
            map.SetGrid(grid);
            var feed = schematic.Grid;

            string instruction;
            Dictionary<string, string> nodeDictionary;

            int columnCount = 0; //Current index of column (x)
            int rowCount = 0; //Current index of row (y)

            List<MapNode> nodes = new List<MapNode>();
            List<MapEdge> edges = new List<MapEdge>();

            for (int i = 0; i < h; i++)
            {
                columnCount = 0;

                for (int j = 0; j < w; j++)
                {
                    // The schematic grid is indexed [column, row].
                    instruction = feed[j, i];

                    if (IsEmpty(instruction))
                    {
                        CreateVoid(mapAsset, grid);

                    }

                    //Are we on an even row
                    else if (i == 0 || i % 2 == 0)
                    {
                        //Are we on an even column
                        if (j == 0 || j % 2 == 0)
                        {
                            nodeDictionary = CreateNodeDictionary(instruction);
                            // gridPosition is the cell in the full grid, edge cells included,
                            // while nodePosition counts nodes only: cell (4, 2) becomes node (2,
                            // 1).
                            MapNode curNode = CreateNode(mapAsset, grid, nodeDictionary, new Vector2(j, i), new Vector2(columnCount, rowCount), map, firstTimeSetup);
                            nodes.Add(curNode);
                            // Only created nodes advance the node column; an empty instruction on
                            // a node cell does not.
                            columnCount += 1;
                        }

                        else
                        {
                            // Horizontal edges keep the prefab's orientation, while vertical ones
                            // below are turned 270 degrees about z.
                            MapEdge newEdge = CreateEdge(mapAsset, grid, Quaternion.Euler(0, 0, 0), new Vector2(j, i)); //Horizontal
                            edges.Add(newEdge);
                        }

                    }


                    else //ODD ROW
                    {
                        //Are we on an even column
                        if (j == 0 || j % 2 == 0)
                        {
                            MapEdge newEdge = CreateEdge(mapAsset, grid, Quaternion.Euler(0, 0, 270), new Vector2(j, i)); //Vertical
                            edges.Add(newEdge);
                        }
                        else
                        {
                            CreateVoid(mapAsset, grid);
                        }

                    }
                }

                // Nodes sit on even rows only, so rowCount advances once per pair of grid rows.
                if (i == 0 || i % 2 == 0)
                    rowCount += 1; //only increment rows when on an even row 
            }


            // Layout runs only after every cell's sprite has been added through AddSprite.
            if (SpriteGridHandler.Instance.SetManualGridSize)
            {
                grid.BuildGridByManualSize();
            }
            else
            {
                grid.BuildGridBySpriteSize();
            }


            map.SetNodes(nodes.ToArray());
            map.SetEdges(edges.ToArray());

            // Edges must know their nodes before neighbours are derived from them, and all nodes
            // are linked before locks start and rewards are set up.
            SetupEdgeReferences(map);
            SetupNodeNeighbours(map);
            foreach (MapNode node in map.Nodes.Values)
            {
                node.Lock.StartLock();
            }

            foreach (MapNode node in map.Nodes.Values)
            {
                node.Reward.Setup();
            }

            map.UpdateElements();

            SetInitialSpriteStates(map);
            return map;
        }


        /// <summary>
        /// Populate the connectedNodes lists in the nodes.
        /// </summary>
        private void SetupEdgeReferences(Map worldMapInstance)
        {
            MapNode[] mapNodeList = worldMapInstance.Nodes.Values.ToArray();
            // Row-major order decides which node becomes Node1. For the horizontal edge at (1, 0),
            // node (0, 0) is seen first and becomes Node1, and node (2, 0) becomes Node2. A
            // vertical edge at (0, 1) gets (0, 0) and then (0, 2).
            mapNodeList = mapNodeList.OrderBy(x => x.NodePosition.y).ThenBy(x => x.NodePosition.x).ToArray();

            MapNode node = null;
            List<MapEdge> temp = new List<MapEdge>();
            for (int i = 0; i < mapNodeList.Length; i++)
            {
                node = mapNodeList[i];

                // Looks one cell to each side, where edges sit between nodes; null results are
                // skipped below.
                temp.Add(worldMapInstance.GetEdgeAtPosition(node.GridPosition + new Vector2(1f, 0f))); //Right
                temp.Add(worldMapInstance.GetEdgeAtPosition(node.GridPosition + new Vector2(-1f, 0f)));//Left
                temp.Add(worldMapInstance.GetEdgeAtPosition(node.GridPosition + new Vector2(0f, 1f))); //Up
                temp.Add(worldMapInstance.GetEdgeAtPosition(node.GridPosition + new Vector2(0f, -1f)));//Down


                foreach (MapEdge edge in temp)
                {
                    //If the edge is null, keep going
                    if (edge == null) continue;
                    node.connectedEdges.Add(edge);
                    //Add the node to the edge's node parameters
                    if (edge.Node1 == null)
                    {
                        edge.SetNode1(node);
                    }
                    else
                    {
                        edge.SetNode2(node);
                    }
                }
                // The buffer is reused for the next node.
                temp.Clear();
            }
        }

        /// <summary>
        /// Populates the neighbours list for every node. 
        /// </summary>
        private void SetupNodeNeighbours(Map worldMapInstance)
        {
            foreach (MapEdge worldMapEdges in worldMapInstance.Edges.Values)
            {
                // Each edge gives both of its nodes a neighbour entry, so two nodes joined by one
                // edge list each other.
                worldMapEdges.Node1.NeighbourNodeList.Add(worldMapEdges.Node2);
                worldMapEdges.Node2.NeighbourNodeList.Add(worldMapEdges.Node1);
            }
        }

        private void SetInitialSpriteStates(Map mapInstance)
        {

            foreach (var node in mapInstance.Nodes.Values)
            {
                node.SetInitialSpriteStateValue();
            }

            foreach (var edge in mapInstance.Edges.Values)
            {
                edge.SetInitialSpriteStateValue();
            }
        }

        private bool IsEmpty(string feed)
        {
            // Only an exact empty string counts; a cell holding spaces is treated as filled.
            return feed == string.Empty;
        }

        private void Parent(Transform child, Transform parent)
        {
            child.SetParent(parent, false);
        }

        /// <summary>
        /// Splits an instruction on ':' into a dictionary. The first segment is always stored as
        /// levelIndex. Segments containing "lock" or "superhintreward" are stored whole. An exact
        /// "start" or "end" sets isStart or isEnd, whichever comes first, so a node is never both.
        /// For example, "5:end" gives {levelIndex: "5", isEnd: "true"}. A repeated lock or reward
        /// segment makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> CreateNodeDictionary(string feed)
        {
            Dictionary<string, string> nodeDictionary = new Dictionary<string, string>();
            string[] splitInstruction = feed.Split(':');

            nodeDictionary.Add("levelIndex", splitInstruction[0]);

            if (splitInstruction.Length <= 1)
            {
                // With no ':' there is nothing besides the index to read.
                return nodeDictionary;
            }

            foreach (string stringSplit in splitInstruction)
            {
                if (stringSplit.Contains("lock"))
                {
                    nodeDictionary.Add("lock", stringSplit);
                }
                if (stringSplit.Contains("superhintreward"))
                {
                    nodeDictionary.Add("superhintreward", stringSplit);
                }
                if (stringSplit == "start")
                {
                    if (!nodeDictionary.ContainsKey("isEnd"))
                        nodeDictionary.Add("isStart", "true");
                }

                if (stringSplit == "end")
                {
                    if (!nodeDictionary.ContainsKey("isStart"))
                        nodeDictionary.Add("isEnd", "true");
                }
            }
            return nodeDictionary;
        }

        private MapEdge CreateEdge(MapAssets assets, SpriteGrid grid, Quaternion rotation, Vector2 gridPosition)
        {
            // Spawned at the origin with no rotation; its rotation and grid position are set next.
            var groundEdge = (GameObject.Instantiate(
                                assets.Edge,
                                Vector2.zero,
                                Quaternion.identity)
                 as GameObject).GetComponent<MapEdge>();

            groundEdge.transform.localRotation = rotation;
            groundEdge.SetPosition(gridPosition);

            grid.AddSprite(groundEdge.gameObject);
            return groundEdge;
        }

        private Transform CreateVoid(MapAssets assets, SpriteGrid grid)
        {
            var voidTransform = (GameObject.Instantiate(
                                assets.Void,
                                Vector2.zero,
                                Quaternion.identity)
                 as GameObject).transform;

            grid.AddSprite(voidTransform.gameObject);
            return voidTransform;
        }

        /// <summary>
        /// Picks the start, end or plain node prefab and registers start and end nodes on the map.
        /// It then sets the level index, reads the level's save state, and chooses a lock and
        /// reward from the instruction and the map's defaults.
        /// </summary>
        private MapNode CreateNode(MapAssets assets, SpriteGrid grid, Dictionary<string, string> nodeDictionary, Vector2 gridPosition, Vector2 nodePosition, Map parentMap, bool firstTimeSetup)
        {
            MapNode node = null;

            if (nodeDictionary.ContainsKey("isStart"))
            {
                node = (GameObject.Instantiate(
                                assets.StartNode,
                                Vector2.zero,
                                Quaternion.identity)
                    as GameObject).GetComponent<MapNode>();
                node.SetIsEndNode(false);
                node.SetIsStartNode(true);
                parentMap.SetStartNode(node);

            }
            else if (nodeDictionary.ContainsKey("isEnd"))
            {
                node = (GameObject.Instantiate(
                                assets.EndNode,
                                Vector2.zero,
                                Quaternion.identity)
                    as GameObject).GetComponent<MapNode>();

                node.SetIsEndNode(true);
                node.SetIsStartNode(false);
                parentMap.SetEndNode(node);
            }
            else
            {
                node = (GameObject.Instantiate(
                                assets.Node,
                                Vector2.zero,
                                Quaternion.identity)
                    as GameObject).GetComponent<MapNode>();

                node.SetIsEndNode(false);
                node.SetIsStartNode(false);
            }

            //Setup the base node parameters
            node.Setup(parentMap, gridPosition, nodePosition);

            //Try and retrieve the informationfor the schematic.
            if (nodeDictionary.ContainsKey("levelIndex"))
            {
                int index = -1;
                if (int.TryParse(nodeDictionary["levelIndex"], out index))
                {
                    // Schematic indices are 1-based, so "5" becomes level index 4. A non-numeric
                    // index leaves SetLevelIndex uncalled.
                    node.SetLevelIndex(index - 1);
                }
            }

            else
            {
                throw new Exception("Feed dictionary did not contain a level reference! @ Vector " + gridPosition);
            }

            // Read only after the index is set; the lock choice below depends on its Completed
            // flag.
            node.RetrieveLevelState();

            //If the level hasn't been completed by the player
            if (!node.LevelState.Completed)
            {
                //If the Scheme says to add a lock here
                if (nodeDictionary.ContainsKey("lock"))
                {
                    // An explicit lock segment wins over the default lock and applies to start
                    // nodes too.
                    node.SetLock(LockParser.GetLockFromString(nodeDictionary["lock"]));

                }
                //LockNone isn't real lock. So always bare that in mind. Hence the first conditional
                else if (parentMap.Schematic.Options.DefaultLock.GetType() != typeof(LockNone) && !node.IsStartNode)
                {
                    var lockToAdd = parentMap.Schematic.Options.DefaultLock.ShallowCopy();
                    //We need to create a copy of the default lock, so each node instance is unique
                    node.SetLock(lockToAdd);
                }

                //Else
                else
                {
                    // Reached for start nodes and for maps whose default is LockNone.
                    node.SetLock(new LockNone());
                }
            }

            else
            {
                // Completed levels are never locked.
                node.SetLock(new LockNone());
            }

            if (nodeDictionary.ContainsKey("superhintreward"))
            {
                // During first-time setup, a reward node writes a fresh save state for its level,
                // then rereads it so the node holds the stored copy.
                node.SetReward(new SuperHintReward());
                if (firstTimeSetup)
                {
                    parentMap.ParentWorld.SaveLevelSaveState(new LevelSaveState(node.LevelIndex, false, 0, false, false, true), true);
                    node.RetrieveLevelState();
                }
            }

            else
            {
                node.SetReward(new NoReward());
            }

            // Grid coordinates are joined with no separator, so (4, 2) gives "node 42".
            node.gameObject.name = "node " + gridPosition.x + "" + gridPosition.y;
            grid.AddSprite(node.gameObject);

            return node;
        }
    }
}
