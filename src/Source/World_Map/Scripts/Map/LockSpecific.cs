/*
 * Unlocks a node once every node in a list of other levels is completed. It treats targets that
 * were already complete when the lock was built differently from targets completed later.
 */
using UnityEngine;

namespace SequenceWorldMap
{
    public class LockSpecific : LockBase
    {
        public class WorldLevelPair
        {
            public int WorldIndex;
            public int LevelIndex;

            public WorldLevelPair(int worldIndex, int levelIndex)
            {
                WorldIndex = worldIndex;
                LevelIndex = levelIndex;
            }
        }

        public MapNode[] NodesToWatch { get; private set; }
        private bool _startCompleted;


        public override void StartLock()
        {


        }

        public void GetNodes(WorldLevelPair[] worldLevelPairs)
        {

            NodesToWatch = new MapNode[worldLevelPairs.Length];
            for (int i = 0; i < NodesToWatch.Length; i++)
            {
                // Level numbers are one-based: the pair (1, 3) looks up the node whose LevelIndex
                // is 2 in world 1's map. GetNodeAtIndex returns null when no node matches.
                NodesToWatch[i] = WorldHandler.Instance.GetWorld(worldLevelPairs[i].WorldIndex).InstantiatedMap.GetNodeAtIndex(worldLevelPairs[i].LevelIndex - 1);
            }

            // Snapshot taken at parse time. In UpdateLock it decides between unlocking at once and
            // handing the lock to the world unlock animation queue.
            _startCompleted = AllNodesComplete();
        }

        public override void UpdateLock()
        {
            if(AllNodesComplete())
            {
                if (!_startCompleted)
                {
                    Debug.Log("Was newly unlocked");
                    WorldHandler.Instance.AddLockToWorldUnlockAnimation(this);
                    return;
                }
                Unlock();
            }
        }

        private bool AllNodesComplete()
        {
            foreach(MapNode n in NodesToWatch)
            {
                if(!n.IsCompleted)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
