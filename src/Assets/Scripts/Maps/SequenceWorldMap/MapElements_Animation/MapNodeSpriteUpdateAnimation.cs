/*
 * Plays the completion of one map node, then reveals the edges queued in MapEdges. Unless the
 * controller is aborted, RunAnimation stops the node's current animations, marks it Completed and
 * waits for its build animation. It then empties the edge queue in order. For each edge it looks
 * in LocksToUnlock for a lock whose ParentNode is one of the edge's two nodes. A matched lock is
 * removed, unlocked and drives the edge's unlock animation, while an edge with no match gets its
 * plain edge animation. Callers must call SetCurrentMapNode and fill both collections before
 * starting the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SequenceWorldMap;

public class MapNodeSpriteUpdateAnimation : CodebasedAnimationBase
{
    /// <summary>
    /// Starts anim on the edge's transform and, from that animation's end callback, starts
    /// secondAnim on the parent node's transform; the parent node hosts both coroutines.
    /// </summary>
    private class AnimationPair
    {
        private MapNode _lockParentnode;

        public AnimationPair(CoroutineController coroutineController, MapNode parentNode, MapEdge edge, CodebasedAnimationBase anim, CodebasedAnimationBase secondAnim)
        {
            _lockParentnode = parentNode;
   
            _lockParentnode.StartCoroutine(anim.RunAnimation(coroutineController, edge.transform,
                () =>_lockParentnode.StartCoroutine(secondAnim.RunAnimation(coroutineController, _lockParentnode.transform,null))));
        }
    }

    private MapNode _nodeToComplete;
    private MapNode _parentNode;
    private LockBase _currentLock;

    /// <summary>
    /// Locks still waiting to open; a lock leaves the list when an edge touching its ParentNode is
    /// processed, so each lock is unlocked at most once per run.
    /// </summary>
    private List<LockBase> _locksToUnlock = new List<LockBase>();
    private Queue<MapEdge> _mapEdges = new Queue<MapEdge>();

    public List<LockBase> LocksToUnlock
    {
        get
        {
            return _locksToUnlock;
        }
    }

    public Queue<MapEdge> MapEdges
    {
        get
        {
            return _mapEdges;
        }
    }

    public override IEnumerator RunAnimation(CoroutineController coroutineController, Transform transfrom, Action endEvent = null)
    {

        if (!coroutineController.Abort)
        {
            _nodeToComplete.StopAllAnimation();
            _nodeToComplete.SetStateValue(SpriteState.Completed, false);
      
            yield return _nodeToComplete.StartCoroutine(_nodeToComplete.BuildAnimation.RunAnimation(coroutineController, _nodeToComplete.transform, null));
        }

        // The loop has no yield, so all queued edges are handled in the same frame; if the
        // controller stops running, the remaining edges stay in the queue.
        while (coroutineController.Running && MapEdges.Count > 0)
        {
            var me = MapEdges.Dequeue();
            me.SetStateValue(me.CurrentSpriteStateValue.MapSpriteStateMatch,false);
            me.SetInitialSpriteStateValue();

            // Within each lock Node1 is tested before Node2, and the first lock in list order that
            // touches either node wins.
            for (int i = 0; i < _locksToUnlock.Count; i++)
            {
                if (_locksToUnlock[i].ParentNode == me.Node1)
                {
                    _currentLock = _locksToUnlock[i];
                    break;
                }

                if (_locksToUnlock[i].ParentNode == me.Node2)
                {
                    _currentLock = _locksToUnlock[i];

                    break;
                }
            }

            if (_currentLock != null)
            {         
                _locksToUnlock.Remove(_currentLock);
                _parentNode = _currentLock.ParentNode;
                _currentLock.Unlock();

                me.EdgeUnlockAnimation(_parentNode, coroutineController);
            }
            else
            {
                me.EdgeAnimation(coroutineController);
            }

            // Cleared so that a lock matched for this edge is not applied again to the next edge.
            _currentLock = null;
        }

        if (endEvent != null)
            endEvent();
    }


    IEnumerator RunInParallel(IEnumerator anim1, IEnumerator anim2)
    {
        yield return anim1;
        yield return anim2;
    }

    public override IEnumerator RunAnimation<T>(CoroutineController coroutineController, Transform transfrom, Action<T> endEvent, T arg)
    {
        yield return null;
    }

    /// <summary>
    /// Must be set before RunAnimation runs without an abort, since the completion step uses this
    /// node directly.
    /// </summary>
    public void SetCurrentMapNode(MapNode currentNode)
    {
        _nodeToComplete = currentNode;
    }
}
