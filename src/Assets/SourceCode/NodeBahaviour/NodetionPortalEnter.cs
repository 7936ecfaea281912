/*
 * Portal enter module. A grid mover entering one portal node plays that node's enter particles and
 * is handed to the partner. The partner plays its exit particles, moves the mover to its own
 * position and routes it onward like a standard node.
 */
using System;
using UnityEngine;

namespace NodeModules.Portal
{
    public class NodeTeleportEnter : NodeStandardEnter,IComparable
    {

        private PortalNodeLink<NodeTeleportEnter> link;
        public ParticleSystem enterParticleSystem;
        public ParticleSystem exitParticleSystem;

        public NodeTeleportEnter(Node nodeHost,
             PortalNodeLink<NodeTeleportEnter> link,
             ParticleSystem enterParticleSystem,
             ParticleSystem exitParticleSystem) : base(nodeHost)
        {

            this.link = link;
            this.link.Setup(this);
            this.enterParticleSystem = enterParticleSystem;
            this.exitParticleSystem = exitParticleSystem;
        }

        public override void OnGridMoverEnter(GridMover gridMover)
        {
            enterParticleSystem.Play();
            link.GetPartner(this).EnterFromPartner(gridMover);
        }

        private void EnterFromPartner(GridMover gridMover)
        {
            // Trail emission pauses for one frame around the position jump.
            gridMover.trail.StopEmitForOneFrame();
            exitParticleSystem.Play();
            gridMover.PostionGridMover = this.nodeHost.Position;            
            // Routing uses the partner node's edges, so the mover leaves from the partner in its
            // next move direction.
            base.OnGridMoverEnter(gridMover);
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
