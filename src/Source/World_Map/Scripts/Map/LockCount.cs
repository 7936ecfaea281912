/*
 * Unlocks its node once enough levels across the parent map are completed. StartLock must run
 * before UpdateLock so the map's nodes are captured.
 */
using UnityEngine;

using System.Linq;



namespace SequenceWorldMap
{
    public class LockCount : LockBase
    {
        public int TotalUnlocks { get; private set; }

        public MapNode[] TotalWorldMapNodes;

        public override void StartLock()
        {
            TotalWorldMapNodes = ParentNode.ParentMap.Nodes.Values.ToArray();
        }

        public void SetTotalUnlockCount(int totalAmountOfUnlocksRequired)
        {
            TotalUnlocks = totalAmountOfUnlocksRequired;

        }

        public override void UpdateLock()
        {
            int totalLevelscompleted = 0;
            foreach(MapNode n in TotalWorldMapNodes)
            {
                if(n.LevelState.Completed)
                {
                    totalLevelscompleted++;
                }

                // Checked inside the loop so counting stops at the threshold; with TotalUnlocks 2,
                // the second completed node triggers Unlock. A zero count unlocks on the first
                // node, and an empty map never unlocks.
                if(totalLevelscompleted >= TotalUnlocks)
                {
                    Unlock();
                    break;
                }
            }

        }

    }
}
