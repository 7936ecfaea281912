/*
 * Moves a grid mover from one portal edge to its linked partner edge. When ActionAtT runs with
 * memory flagged as the starting portal edge and t is at most 0.5, it plays the entry particles,
 * drops the mover's memory from the index and calls the partner's EnterFromPartner; otherwise the
 * base action runs. The partner makes its own host edge current, picks lerp endpoints and the next
 * node from the move direction, and stores new memory flagged as not starting, so the teleport
 * condition fails on the partner side.
 */
using UnityEngine;

namespace EdgeBehaviour.Portal
{
    public class EdgeTeleportAtT<M> : StandardActionAtT<M> where M : PortalMemory, new()
    {
        public ParticleSystem enterParticleSystem;
        public ParticleSystem exitParticleSystem;
        public MemoryIndex<M> memoryIndex;
        public PortalEdgeLink<M> link;
        public Edge edgeHost;


        public EdgeTeleportAtT(
            ParticleSystem enterParticleSystem,
            ParticleSystem exitParticleSystem,
            MemoryIndex<M> memoryIndex,
            PortalEdgeLink<M> link,
            Edge edgeHost)
        {
            this.enterParticleSystem = enterParticleSystem;
            this.exitParticleSystem = exitParticleSystem;
            this.memoryIndex = memoryIndex;
            this.link = link;
            this.edgeHost = edgeHost;
        }

        public EdgeTeleportAtT() { }

        public override void ActionAtT(float t, M edgeMemory, bool loopDone, GridMover gridMover)
        {
            // With t = 0.3 the mover teleports; with t = 0.7 it falls through to the base action.
            if (edgeMemory.isStartingPortalEdge && 0.5f >= t)
            {
                enterParticleSystem.Play();
                // Removes using the old location before EnterFromPartner overwrites
                // gridMover.edgeMemoryLocation.
                memoryIndex.Remove(gridMover.edgeMemoryLocation);
                link.GetPartner(this).EnterFromPartner(t, edgeMemory.lastT, gridMover);
            }
            else
            {
                base.ActionAtT(t, edgeMemory, loopDone, gridMover);
            }
        }

        protected virtual void SetupEnterFromPartnerMemmory(GridMover gridMover, float lastT, float currentT, Vector3 startLerpPostion, Vector3 endLerpPostion)
        {
            M memoy = new M();
            memoy.currentT = currentT;
            memoy.endLerpPostion = endLerpPostion;
            memoy.isStartingPortalEdge = false;
            memoy.lastT = lastT;
            memoy.startLerpPostion = startLerpPostion;

            // The returned location is what a later Remove in ActionAtT uses.
            gridMover.edgeMemoryLocation = memoryIndex.Add(memoy);
        }

        protected virtual void EnterFromPartner(float t,float lastT, GridMover gridMover)
        {
            gridMover.trail.StopEmitForOneFrame();
            gridMover.CurrentEdge = edgeHost;
            // Vector3.one stays as both endpoints if the move action matches none of the four
            // cases.
            Vector3 startPos = Vector3.one;
            Vector3 endPos = Vector3.one;

            exitParticleSystem.Play();
            switch (gridMover.CurrentMoveAction)
            {
                // Positive directions run Node1 to Node2, negative ones run Node2 to Node1.
                case MoveAction.XPositive:
                    startPos = edgeHost.Node1.Position;
                    endPos = edgeHost.Node2.Position;
                    gridMover.SetNextNode(edgeHost.Node2);
                    break;
                case MoveAction.XNegative:
                    startPos = edgeHost.Node2.Position;
                    endPos = edgeHost.Node1.Position;
                    gridMover.SetNextNode(edgeHost.Node1);
                    break;
                case MoveAction.YPositive:
                    startPos = edgeHost.Node1.Position;
                    endPos = edgeHost.Node2.Position;
                    gridMover.SetNextNode(edgeHost.Node2);
                    break;
                case MoveAction.YNegative:
                    startPos = edgeHost.Node2.Position;
                    endPos = edgeHost.Node1.Position;
                    gridMover.SetNextNode(edgeHost.Node1);
                    break;
            }
            SetupEnterFromPartnerMemmory(gridMover, lastT, t, startPos, endPos);
        }
    }
}
