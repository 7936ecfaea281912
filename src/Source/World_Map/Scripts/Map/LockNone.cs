/*
 * Lock whose StartLock and UpdateLock do nothing; Unlock installs it on the node.
 */
using UnityEngine;

namespace SequenceWorldMap
{
    public class LockNone : LockBase
    {
        public override void UpdateLock()
        {

        }
        public override void StartLock()
        {
            
        }
    }
}
