/*
 * Base for node locks. Each lock is bound to one MapNode, and subclasses decide in UpdateLock when
 * to call Unlock, which replaces the node's lock with a LockNone.
 */
using UnityEngine;

namespace SequenceWorldMap
{
    public abstract class LockBase : INodeLock
    {
        protected MapNode _parentNode;
        public MapNode ParentNode { get { return _parentNode; } }

        public void SetParentNode(MapNode newParentNode)
        {
            _parentNode = newParentNode;
        }

        public abstract void UpdateLock();
        public abstract void StartLock();

        public void Unlock()
        {
            ParentNode.SetLock(new LockNone());
            ParentNode.Lock.SetParentNode(ParentNode);
            ParentNode.SetStateValue(SpriteState.Unlocked, true);
        }

        /// <summary>
        /// MemberwiseClone copies fields, so the copy points at the same parent node until
        /// SetParentNode is called on it.
        /// </summary>
        public LockBase ShallowCopy()
        {
            return (LockBase) this.MemberwiseClone();
        }
    }
}
