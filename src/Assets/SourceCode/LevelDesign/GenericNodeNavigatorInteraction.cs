/*
 * Win module for end nodes. A grid mover that enters wins at once, and a navigator call draws a
 * cross at the node.
 */
using UnityEngine;

namespace NodeModules
{
    public class NodeWinEnter : INodeEnterInteractionInterface
    {
        public Node nodeHost;

        public NodeWinEnter(Node nodeHost)
        {
            this.nodeHost = nodeHost;
        }

        public NodeWinEnter() { }

        public virtual void OnGridMoverEnter(GridMover gridMover) { gridMover.Win(); }

        public virtual void OnNavigaterEnter(Navigator navigater, bool last)
        {
            navigater.DrawCross(nodeHost.Position, nodeHost.Rotation);
        }
    }
}
