/*
 * A lock that counts the completed levels among its parent node's neighbours. It is met once that
 * count reaches a required number, which is clamped to the range 0 to 4.
 */
using UnityEngine;


namespace SequenceWorldMap
{
    public class LockAny : LockBase
    {

        private const int LOCKANY_MAX = 4;

        private int _requiredUnlocks;
        private bool _startCompleted;

        public override void StartLock()
        {
            // Records whether the threshold was already met at start. UpdateLock uses this to
            // choose between the sprite update animation and an immediate Unlock.
            _startCompleted = UnlocksReached();
        }

        public void SetRequiredUnlocks(int requiredUnlocks)
        {
            // Out-of-range values are clamped, so 7 becomes 4 and -2 becomes 0. A value of 0 makes
            // UnlocksReached true even for a node with no neighbours.
            if (requiredUnlocks > LOCKANY_MAX)
            {
                _requiredUnlocks = LOCKANY_MAX;
                return;
            }
            if (requiredUnlocks <= 0)
            {
                _requiredUnlocks = 0;
                return;
            }
            _requiredUnlocks = requiredUnlocks;
        }

        public override void UpdateLock()
        {
            if (UnlocksReached())
            {
                // A threshold that is first reached after start goes to WorldHandler for the
                // sprite update animation, not to an immediate Unlock.
                if (!_startCompleted)
                {
                    WorldHandler.Instance.AddLockToSpriteUpdateAnimation(this);
                    return;
                }
                Unlock();
            }
        }

        public bool UnlocksReached()
        {
            int totalNeighboursLevelsCompleted = 0;
            foreach (MapNode node in ParentNode.NeighbourNodeList)
            {
                if (node.LevelState.Completed)
                {
                    totalNeighboursLevelsCompleted++;
                }
            }
            return totalNeighboursLevelsCompleted >= _requiredUnlocks;
        }


    }
}
