/*
 * Edge navigator modules decide what the route preview does on an edge. The standard one draws a
 * line along the edge and queues a step onto the far node. The wall one draws a wall and queues
 * nothing. The double navigator forwards to one of two such modules picked by SwitchModule,
 * starting with the first.
 */
using System.Collections.Generic;

namespace EdgeBehaviour
{
    public class EdgeDoubleNavigator : ISwicthModule, IEdgeNavigater
    {
        public IEdgeNavigater edgeNavigator1;
        public IEdgeNavigater edgeNavigator2;
        public IEdgeNavigater currentNavigator;

        public EdgeDoubleNavigator
            (IEdgeNavigater edgeNavigator1,
            IEdgeNavigater edgeNavigator2)
        {
            this.edgeNavigator1 = edgeNavigator1;
            this.edgeNavigator2 = edgeNavigator2;
            currentNavigator = edgeNavigator1;
        }

        public void OnNavigaterEnter(Navigator navigater, ref System.Collections.Generic.Queue<INavigatorAction> actionQueue, Node fromNode, NavigatorMoveList moveList, bool last)
        {
            currentNavigator.OnNavigaterEnter(navigater, ref actionQueue, fromNode, moveList, last);
        }

        public void SwitchModule(bool second)
        {
            if (second)
                currentNavigator = edgeNavigator2;
            else
                currentNavigator = edgeNavigator1;
        }
    }

    public class EdgeStandardNavigater : IEdgeNavigater
    {
        public Edge edgeHost;

        public EdgeStandardNavigater(Edge edgeHost)
        {
            this.edgeHost = edgeHost;
        }

        /// <summary>
        /// The far node comes from the move list's current move action and not from fromNode. The
        /// line is drawn at the edge's own position and rotation. The queued node step carries the
        /// same move list and last flag, so the next node continues the same route.
        /// </summary>
        public virtual void OnNavigaterEnter(Navigator navigater, ref System.Collections.Generic.Queue<INavigatorAction> actionQueue, Node fromNode, NavigatorMoveList moveList, bool last)
        {
            Node toNode = edgeHost.GetNodeFromMoveAction(moveList.currentMoveAction);
            navigater.DrawLongLine(edgeHost.Position, edgeHost.Rotation);
            actionQueue.Enqueue(new NavigatorNodeAction(moveList, toNode, last));
        }

    }

    public class EdgeWallNavigator : EdgeStandardNavigater
    {
        public EdgeWallNavigator(Edge edgeHost) : base(edgeHost)
        {
        }

        /// <summary>
        /// The base method is not called, so no action is queued and the preview ends at this edge.
        /// </summary>
        public override void OnNavigaterEnter(Navigator navigater, ref System.Collections.Generic.Queue<INavigatorAction> actionQueue, Node fromNode, NavigatorMoveList moveList, bool last)
        {
            navigater.DrawWall(fromNode, edgeHost);
        }
    }
}
