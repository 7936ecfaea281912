/*
 * Portal navigator module. When the route preview enters one portal node, it continues from the
 * partner, which runs the standard navigator step from its own node.
 */
using System;
using System.Collections;
using UnityEngine;

namespace NodeModules.Portal
{
    public class NodeTeleportNavigater : NodeStandardNavigater, IComparable
    {
        public PortalNodeLink<NodeTeleportNavigater> link;

        public NodeTeleportNavigater(Node nodeHost, PortalNodeLink<NodeTeleportNavigater> link) : base(nodeHost)
        {
            this.link = link;
            link.Setup(this);
        }

        public override void OnNavigaterEnter(Navigator navigater, ref System.Collections.Generic.Queue<INavigatorAction> actionQueue, NavigatorMoveList moveList, bool last)
        {
            // Nothing is drawn or queued at the entry node. Every marker and queued step comes
            // from the partner's position and edges.
            link.GetPartner(this).EnterFromPartner(navigater, ref actionQueue, moveList, last);
        }

        protected void EnterFromPartner(Navigator navigater, ref System.Collections.Generic.Queue<INavigatorAction> actionQueue, NavigatorMoveList moveList, bool last)
        {
            base.OnNavigaterEnter(navigater, ref actionQueue, moveList, last);
        }

        public int CompareTo(object obj)
        {
            if (obj == this)
            {
                return 0;
            }
            return -1;
        }
    }
}
