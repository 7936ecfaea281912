/*
 * Holds one world map's nodes and edges, keyed by integer grid cell and filled by the Set methods.
 * UpdateElements refreshes the map: it updates every node, fires the node-update listeners, then
 * updates every edge. The map also runs the zoom and fade coroutines with a single
 * CoroutineController, which each Play method stops and replaces so that a new animation cancels
 * the previous one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace SequenceWorldMap
{
    public class Map : MonoBehaviour
    {
        /// <summary>
        /// Integer grid key; as a struct it compares field by field, so two keys with the same X
        /// and Y find the same dictionary entry.
        /// </summary>
        public struct intVector2
        {
            public intVector2(int X, int Y)
            {
                this.X = X;
                this.Y = Y;
            }

            public int X { get; private set; }
            public int Y { get; private set; }
        }

        /// <summary>
        /// FormerlySerializedAs keeps inspector values that were saved under "_zoomAnimation".
        /// </summary>
        [SerializeField, FormerlySerializedAs("_zoomAnimation")]
        private StartUpZoomAnimation _zoomInAnimation;
        [SerializeField]
        private ZoomOutAnimation _zoomOutAnimation;
        [SerializeField]
        private StartFadeAnimation _startFadeAnimation;





        public World ParentWorld { get; private set; }
        public MapSchematic Schematic { get; private set; }
        public SpriteGrid Grid { get; private set; }
        public MapNode StartNode { get; private set; }
        public MapNode EndNode { get; private set; }

        private Dictionary<intVector2, MapNode> nodes = new Dictionary<intVector2, MapNode>();
        public Dictionary<intVector2, MapNode> Nodes { get { return nodes; } private set { nodes = value; } }

        private Dictionary<intVector2, MapEdge> edges = new Dictionary<intVector2, MapEdge>();
        public Dictionary<intVector2, MapEdge> Edges { get { return edges; } private set { edges = value; } }

        /// <summary>
        /// Controller passed to the running animation; each Play method stops it and replaces it
        /// with a new one.
        /// </summary>
        private CoroutineController coroutineController = new CoroutineController();

        public void SetParentWorld(World world)
        {
            ParentWorld = world;
        }

        public void SetSchematic(MapSchematic schematic)
        {
            Schematic = schematic;
        }

        public void SetGrid(SpriteGrid grid)
        {
            Grid = grid;
        }

        /// <summary>
        /// Returns null rather than throwing when the cell holds no node.
        /// </summary>
        public MapNode GetNodeAtPosition(int x, int y)
        {
            MapNode n;
            if (nodes.TryGetValue(new intVector2(x, y), out n))
            {
                return n;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// The casts truncate float coordinates toward zero, so (2.9, 1.2) looks up cell (2, 1) and
        /// -0.5 maps to 0.
        /// </summary>
        public MapNode GetNodeAtPosition(Vector2 position)
        {
            MapNode n;
            if (nodes.TryGetValue(new intVector2((int)position.x, (int)position.y), out n))
            {
                return n;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Linear scan over all nodes that returns the first node whose LevelIndex matches, or
        /// null; duplicate indexes resolve in dictionary enumeration order.
        /// </summary>
        public MapNode GetNodeAtIndex(int index)
        {
            foreach (MapNode n in Nodes.Values)
            {
                if (n.LevelIndex == index)
                {
                    return n;
                }
            }
            return null;
        }

        public MapEdge GetEdgeAtPosition(int x, int y)
        {
            MapEdge e;
            if (Edges.TryGetValue(new intVector2(x, y), out e))
            {
                return e;
            }
            else
            {
                return null;
            }
        }
        public MapEdge GetEdgeAtPosition(Vector2 position)
        {
            MapEdge e;
            if (Edges.TryGetValue(new intVector2((int)position.x, (int)position.y), out e))
            {
                return e;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Unlike GetEdgeAtPosition, this scans every edge and compares the float GridPosition with
        /// the integers exactly. It reports the result through edgeFound as well as through the
        /// null return.
        /// </summary>
        public MapEdge TryGetEdgeAtPosition(int x, int y, out bool edgeFound)
        {
            foreach (MapEdge e in Edges.Values)
            {
                if (e.GridPosition.x == x && e.GridPosition.y == y)
                {
                    edgeFound = true;
                    return e;
                }
            }
            edgeFound = false;
            return null;
          
        }

        /// <summary>
        /// Keys come from each node's truncated GridPosition; Dictionary.Add throws
        /// ArgumentException if two nodes share a cell or the cell is already filled.
        /// </summary>
        public void SetNodes(MapNode[] nodes)
        {
            for (int i = 0; i < nodes.Length; i++)
            {
                Nodes.Add(new intVector2((int)nodes[i].GridPosition.x, (int)nodes[i].GridPosition.y), nodes[i]);
            }
        }
        /// <summary>
        /// Same keying as SetNodes; a duplicate edge cell throws ArgumentException.
        /// </summary>
        public void SetEdges(MapEdge[] edges)
        {
            for (int i = 0; i < edges.Length; i++)
            {
                Edges.Add(new intVector2((int)edges[i].GridPosition.x, (int)edges[i].GridPosition.y), edges[i]);
            }
        }

        public void SetStartNode(MapNode startNode)
        {
            StartNode = startNode;
        }
        public void SetEndNode(MapNode endNode)
        {
            EndNode = endNode;
        }

        /// <summary>
        /// Listeners fire only after every node has updated, so they see the whole map's new state.
        /// </summary>
        public void UpdateNodes()
        {
            foreach(MapNode n in Nodes.Values)
            {
                n.UpdateNode();
            }
            CallOnNodesUpdateEvent();
        }

        public void UpdateEdges()
        {
            foreach (MapEdge e in Edges.Values)
            {
                e.UpdateEdge();
            }
        }

        /// <summary>
        /// Nodes update, and their listeners run, before any edge updates.
        /// </summary>
        public void UpdateElements()
        {
            UpdateNodes();
            UpdateEdges();
        }

        private event System.Action _onNodesUpdated;

        /// <summary>
        /// The null check avoids invoking an event with no subscribers, which would throw.
        /// </summary>
        private void CallOnNodesUpdateEvent()
        {
            if(_onNodesUpdated != null)
            {
                _onNodesUpdated();
            }
        }

        /// <summary>
        /// Callbacks added here run after every UpdateNodes call; remove them with
        /// RemodeNodeUpdateListener.
        /// </summary>
        public void AddNodeUpdateListener(System.Action callback)
        {
            _onNodesUpdated += callback;
        }

        public void RemodeNodeUpdateListener(System.Action callback)
        {
            _onNodesUpdated -= callback;
        }

        /// <summary>
        /// Stops the running animation before starting this one on a fresh controller; the camera
        /// passed is always Camera.main.
        /// </summary>
        public void PlayZoomInAnimation(SpriteRenderer[] spriteToColorChange, Transform endNode, System.Action endAction)
        {
            coroutineController.Stop();
            coroutineController = new CoroutineController();
            StartCoroutine(_zoomInAnimation.RunAnimation(coroutineController, transform, spriteToColorChange, Camera.main, endNode, endAction));
        }
        public void PlayZoomOutAnimation(SpriteRenderer[] spriteToColorChange, Transform endNode, System.Action endAction)
        {
            coroutineController.Stop();

            coroutineController = new CoroutineController();
            StartCoroutine(_zoomOutAnimation.RunAnimation(coroutineController, transform, spriteToColorChange, Camera.main, endNode, endAction));
        }

        /// <summary>
        /// Collects edge renderers first, then node renderers, into one array, passing each through
        /// AddIfNotNull because GetComponent returns null where no renderer exists.
        /// </summary>
        public void PlayStartFadeInAnimtion(System.Action endAction)
        {
            coroutineController.Stop();

            coroutineController = new CoroutineController();
            List<SpriteRenderer> spriteList = new List<SpriteRenderer>();

            foreach (MapEdge e in edges.Values)
            {
                spriteList.AddIfNotNull(e.GetComponent<SpriteRenderer>());
            }

            foreach (MapNode n in nodes.Values)
            {
                spriteList.AddIfNotNull(n.GetComponent<SpriteRenderer>());
            }

            StartCoroutine(_startFadeAnimation.PlayAnimation(spriteList.ToArray(), coroutineController, endAction));
        }

        public void QueueLockForAnimation(Transform lockNodeTransform)
        {

        }

        public void PlayUnlockAnimation(Transform startNode, Transform endNode, System.Action endAction)
        {
            coroutineController.Stop();

            coroutineController = new CoroutineController();
        }
    }
}
