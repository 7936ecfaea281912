/*
 * Node navigator modules move the route preview on at a node. The standard one advances the move
 * list, queues a step along the matching edge, and draws an out-of-bounds or not-done marker where
 * the route stops. The button variant raises an event first, the goal variant always stops, and
 * the split variant branches the preview into two lists.
 */
using System;
using System.Collections;
using UnityEngine;

namespace NodeModules
{
    public class NodeStandardNavigater : INodeNavigater
    {
        public Node nodeHost;

        public NodeStandardNavigater(Node nodeHost)
        {
            this.nodeHost = nodeHost;
        }

        public virtual void OnNavigaterEnter(Navigator navigater, ref System.Collections.Generic.Queue<INavigatorAction> actionQueue, NavigatorMoveList moveList, bool last)
        {
            if (!last)
            {
                // When NextRepeat is true a not-done marker is drawn, but the preview still
                // continues below.
                if (moveList.NextRepeat())
                {
                    navigater.DrawNotDone(nodeHost.Position, nodeHost.Rotation);
                }
                moveList.UpMoveAction();
                Edge foundEdge = nodeHost.GetEdgeForMoveAction(moveList.currentMoveAction);
                if (foundEdge == null)
                    navigater.DrawOutOfBounds(nodeHost.Position, moveList.currentMoveAction);
                else
                {
                    // The edge step carries whether the following move is the final one, so the
                    // node after it knows to stop.
                    bool last2 = moveList.NextLast();
                    actionQueue.Enqueue(new NavigatorEdgeAction(foundEdge, moveList,nodeHost, last2));
                }
            }
            else
            {
                navigater.DrawNotDone(nodeHost.Position, nodeHost.Rotation);
            }
        }
    }

    public class NodeButtonNavigator : NodeStandardNavigater
    {
        public Action<Navigator> navigatorPressEvent;

        public NodeButtonNavigator(Node nodeHost, Action<Navigator> navigatorPressEvent) : base(nodeHost)
        {
            this.navigatorPressEvent = navigatorPressEvent;
        }

        public override void OnNavigaterEnter(Navigator navigater, ref System.Collections.Generic.Queue<INavigatorAction> actionQueue, NavigatorMoveList moveList, bool last)
        {
            // The press event gets the navigator before the standard step runs; a null event is
            // skipped.
            if (navigatorPressEvent != null)
                navigatorPressEvent(navigater);
            base.OnNavigaterEnter(navigater, ref actionQueue, moveList, last);
        }
    }

    public class NodeGoalNavigator : NodeStandardNavigater
    {
        public NodeGoalNavigator(Node nodeHost) : base(nodeHost)
        {
        }

        /// <summary>
        /// This never queues an action, so the preview always ends at a goal node.
        /// </summary>
        public override void OnNavigaterEnter(Navigator navigater, ref System.Collections.Generic.Queue<INavigatorAction> actionQueue, NavigatorMoveList moveList, bool last)
        {
            navigater.DrawNotDone(nodeHost.Position, nodeHost.Rotation);
        }
    }

    public class NodeSplitNavigator : NodeStandardNavigater
    {
        public NodeSplitNavigator(Node nodeHost) : base(nodeHost)
        {
        }

        public override void OnNavigaterEnter(Navigator navigater, ref System.Collections.Generic.Queue<INavigatorAction> actionQueue, NavigatorMoveList moveList, bool last)
        {
            if (!last)
            {
                // The moves are copied so that mirroring changes only the branch. The cloned list
                // keeps the current index and repeat count.
                MoveAction[] newMoveAction = new MoveAction[moveList.Moves.Length];
                moveList.Moves.CopyTo(newMoveAction, 0);
                newMoveAction.MirrorThis(moveList.currentMoveAction);
                NavigatorMoveList newMoveList = moveList.Clone(newMoveAction, moveList.CurrentIndex, moveList.CurrentRepeats);

                // The mirrored branch is queued before the original path.
                base.OnNavigaterEnter(navigater, ref actionQueue, newMoveList, last);
                base.OnNavigaterEnter(navigater, ref actionQueue, moveList, last);
            }
            else
            {
                navigater.DrawNotDone(nodeHost.Position, nodeHost.Rotation);
            }
        }
    }
}
