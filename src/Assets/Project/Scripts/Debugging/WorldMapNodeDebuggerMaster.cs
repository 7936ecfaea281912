/*
 * Attaches a WorldmapNodeDebugger component to every node of a world's instantiated map and keeps
 * these components grouped per world. All of them can then switch click action together from
 * number keys 1 to 5, and they can be reset and removed per world or all at once. The master is a
 * lazily created singleton: Instance builds a "Debug Master" GameObject on first access.
 * StopDebugging tears everything down and clears the singleton, so the next access builds a fresh
 * one. Each BeginDebuggingWorld call adds one MapDebugPair, and EndDebuggingWorld resets and then
 * removes the first pair found for that world.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SequenceWorldMap.Debugging
{
    public class WorldMapNodeDebuggerMaster : MonoBehaviour
    {
        private static WorldMapNodeDebuggerMaster _instance = null;

        /// <summary>
        /// Ties one world to the debugger components added to its map nodes, and owns those
        /// components until RemoveDebuggers destroys them.
        /// </summary>
        private class MapDebugPair
        {
            public MapDebugPair(World worldToDebug)
            {
                DebuggingWorld = worldToDebug;
                DebuggerList = new List<WorldmapNodeDebugger>();

                //Persume worldmapNodes are already instantiated
                foreach (MapNode node in worldToDebug.InstantiatedMap.Nodes.Values)
                {
                    // Adds the component to the node's existing GameObject; node objects are
                    // neither created nor destroyed by this class.
                    DebuggerList.Add(node.gameObject.AddComponent<WorldmapNodeDebugger>());
                }
            }

            public World DebuggingWorld;
            public List<WorldmapNodeDebugger> DebuggerList;

            public void RemoveDebuggers()
            {
                foreach (WorldmapNodeDebugger dop in DebuggerList)
                {
                    // Destroys only the debugger component, leaving the node GameObject in place.
                    Destroy(dop);
                }

                DebuggerList.Clear();
            }

            public void ResetDebuggers()
            {
                foreach (WorldmapNodeDebugger dop in DebuggerList)
                {
                    dop.Reset();
                }
            }

            public void UpdateClickAction(WorldmapNodeDebugClickAction newAction)
            {
                foreach (WorldmapNodeDebugger dop in DebuggerList)
                {
                    dop.SetClickAction(newAction);
                }
            }
        }

        public static WorldMapNodeDebuggerMaster Instance
        {
            get
            {
                // Builds a new GameObject named "Debug Master" on first access, and again after
                // StopDebugging has cleared _instance.
                return _instance != null ? _instance : (_instance = new GameObject("Debug Master").AddComponent<WorldMapNodeDebuggerMaster>());
            }
        }

        [SerializeField] private List<MapDebugPair> _debugPairList = new List<MapDebugPair>();

        [SerializeField] private WorldmapNodeDebugClickAction _defaultDebugClickAction = WorldmapNodeDebugClickAction.NormalInteraction;

        private void Update()
        {
            // Each key release switches the debuggers of every registered world at once: 1
            // EnterLevel, 2 Report, 3 Unlock, 4 Complete, 5 NormalInteraction. If several of these
            // keys are released in one frame they apply in this order, so the highest number wins.
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                UpdateDebuggersClickAction(WorldmapNodeDebugClickAction.EnterLevel);
            }
            if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                UpdateDebuggersClickAction(WorldmapNodeDebugClickAction.Report);
            }
            if (Input.GetKeyUp(KeyCode.Alpha3))
            {
                UpdateDebuggersClickAction(WorldmapNodeDebugClickAction.Unlock);
            }
            if (Input.GetKeyUp(KeyCode.Alpha4))
            {
                UpdateDebuggersClickAction(WorldmapNodeDebugClickAction.Complete);
            }
            if (Input.GetKeyUp(KeyCode.Alpha5))
            {
                UpdateDebuggersClickAction(WorldmapNodeDebugClickAction.NormalInteraction);
            }
        }

        private void SetupDebuggers(World debugWorld)
        {
            MapDebugPair mdp = new MapDebugPair(debugWorld);
            _debugPairList.Add(mdp);
            // Applies the default action to every pair, not just the new one, so adding a world
            // also resets any action picked by key for worlds already registered.
            UpdateDebuggersClickAction(_defaultDebugClickAction);
        }

        private void RemoveDebuggers(World debugWorld)
        {
            // Only the first pair for this world is handled; removing from the list inside foreach
            // works here only because the method returns right after.
            foreach (MapDebugPair mdp in _debugPairList)
            {
                if (mdp.DebuggingWorld == debugWorld)
                {
                    mdp.RemoveDebuggers();
                    _debugPairList.Remove(mdp);
                    return;
                }
            }

            Debug.Log("World: " + debugWorld.Name + " not found.");
        }

        private void ResetDebuggers(World debugWorld)
        {
            foreach (MapDebugPair mdp in _debugPairList)
            {
                if (mdp.DebuggingWorld == debugWorld)
                {
                    mdp.ResetDebuggers();
                    return;
                }
            }

            Debug.Log("World: " + debugWorld.Name + " not found.");
        }

        private void UpdateDebuggersClickAction(WorldmapNodeDebugClickAction action)
        {
            foreach (MapDebugPair mdp in _debugPairList)
            {
                mdp.UpdateClickAction(action);
            }
            Debug.Log("Click action: " + action);
        }

        public void BeginDebuggingWorld(World debugWorld)
        {
            SetupDebuggers(debugWorld);
        }

        public void BeginDebuggingWorldAll()
        {
            World[] worlds = WorldHandler.Instance.GetAllWorlds();
            foreach (World world in worlds)
            {
                // Worlds without an instantiated map are skipped, since the MapDebugPair
                // constructor reads InstantiatedMap.Nodes.
                if (world.InstantiatedMap != null)
                {
                    BeginDebuggingWorld(world);
                }
            }
        }

        public void EndDebuggingWorld(World debugWorld)
        {
            // Resets first, because RemoveDebuggers destroys the very components Reset is called
            // on.
            ResetDebuggers(debugWorld);
            RemoveDebuggers(debugWorld);
        }

        public void StopDebugging()
        {
            foreach (MapDebugPair mdp in _debugPairList)
            {
                mdp.ResetDebuggers();
                mdp.RemoveDebuggers();
            }

            _debugPairList.Clear();
            // With the list and _instance nulled, only a new master obtained through Instance can
            // register worlds again.
            _debugPairList = null;
            _instance = null;
            Destroy(gameObject);
        }
    }
}
