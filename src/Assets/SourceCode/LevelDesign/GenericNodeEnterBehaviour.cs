/*
 * Node enter modules decide what happens when a grid mover reaches a node. The standard one turns
 * the mover toward its next move action and sends it along the matching edge to the node at the
 * far end. If the node has no edge that way, the mover loses out of bounds. The trigger, button,
 * split and multi-win variants add steps around that routing.
 */
using UnityEngine;

namespace NodeModules
{
    public class NodeStandardEnter : INodeEnterInteractionInterface
    {
        public Node nodeHost;

        public NodeStandardEnter(Node nodeHost)
        {
            this.nodeHost = nodeHost;
        }

        public NodeStandardEnter() { }

        public virtual void OnGridMoverEnter(GridMover gridMover)
        {
            MoveAction mAction = gridMover.NextMoveAction;
            Edge nextEdge = nodeHost.GetEdgeForMoveAction(mAction);
            // The mover is turned even when no edge exists, so it faces the direction in which it
            // leaves the grid.
            gridMover.SetRotation(gridMover.NextMoveAction);
            if (nextEdge != null)
            {
                // Whichever end of the edge is not this node becomes the destination.
                Node nextNode = (nextEdge.Node1) != nodeHost ? nextEdge.Node1 : nextEdge.Node2;
                gridMover.SetNextNode(nextNode);
                gridMover.UpOneMoveAction();
                gridMover.SetEdge(nextEdge);
            }
            else
            {
                gridMover.LoseOutOfBounds(mAction);
            }
        }
    }

    public class NodeTriggerEnter : NodeStandardEnter
    {
        public System.Action trigger;

        public NodeTriggerEnter(Node nodeHost, System.Action trigger) : base(nodeHost)
        {
            this.trigger = trigger;
        }

        public NodeTriggerEnter() { }

        /// <summary>
        /// The trigger runs before the mover is routed onward; a null trigger is skipped.
        /// </summary>
        public override void OnGridMoverEnter(GridMover gridMover)
        {
            if (trigger != null)
                trigger();
            base.OnGridMoverEnter(gridMover);
        }
    }

    public class NodeButtonEnter : NodeTriggerEnter
    {
        public INodeButtonPressAnimation buttonPressAnimation;

        public NodeButtonEnter(Node nodeHost, System.Action trigger, INodeButtonPressAnimation buttonPressAnimation) : base(nodeHost, trigger)
        {
            this.buttonPressAnimation = buttonPressAnimation;
        }

        public NodeButtonEnter() { }

        public override void OnGridMoverEnter(GridMover gridMover)
        {
            // The press animation plays after the trigger and routing. buttonPressAnimation is
            // called with no null check, so it must be set.
            base.OnGridMoverEnter(gridMover);
            buttonPressAnimation.PlayButtonPressAnimation();
        }
    }

    public class NodeSplitEnter : NodeStandardEnter
    {
        public NodeSplitEnter(Node node) : base(node)
        {
        }

        public NodeSplitEnter() { }

        public override void OnGridMoverEnter(GridMover gridMover)
        {
            // When IsMultiable returns movers, the original mover and each returned mover are
            // routed normally and no clone is made.
            GridMover[] gridmovers = gridMover.IsMultiable();
            if (gridmovers.Length > 0)
            {
                base.OnGridMoverEnter(gridMover);
                for (int i = 0; i < gridmovers.Length; i++)
                {
                    base.OnGridMoverEnter(gridmovers[i]);
                }
            } else
            {
                // With no extra movers, the mover is cloned and the clone's action list is
                // mirrored about its current move action. The original is routed first and the
                // clone second.
                GridMover newGridMover = gridMover.CloneGridMover();
                newGridMover.ActionList.MirrorThis(newGridMover.CurrentMoveAction);
                base.OnGridMoverEnter(gridMover);
                base.OnGridMoverEnter(newGridMover);
            }
        }
    }

    public class MultiWinEnter: NodeStandardEnter
    {
        public bool used;
        /// <summary>
        /// These are shared RefStruct counters, so every MultiWinEnter built with the same
        /// instances adds to one total.
        /// </summary>
        public RefStruct<int> endNodeCount;
        public RefStruct<int> requiredEndNodeCount;

        public MultiWinEnter(Node nodehost, RefStruct<int> endNodeCount, RefStruct<int> requiredEndNodeCount) : base(nodehost)
        {
            this.endNodeCount = endNodeCount;
            this.requiredEndNodeCount = requiredEndNodeCount;
        }

        public MultiWinEnter()
        {
        }

        public void Reset()
        {
            used = false;
        }

        /// <summary>
        /// Only the first mover to reach an unused end node counts. For example, with 2 required,
        /// the first arrival raises the count to 1 and that mover is destroyed. An arrival at a
        /// second end node raises it to 2 and wins. A later mover on a used node passes through
        /// like a standard node until Reset clears used.
        /// </summary>
        public override void OnGridMoverEnter(GridMover gridMover)
        {
            if (!used)
            {
                endNodeCount.Value++;
                used = true;
                if (endNodeCount.Value >= requiredEndNodeCount.Value)
                    gridMover.Win();
                else
                {
                    gridMover.DestroyGridMover();
                    GameHandler.Instance.AGridMoverDied();
                }
            }
            else
            {
                base.OnGridMoverEnter(gridMover);
            }
        }
    }
}
