/*
 * Moves a grid mover along an edge each frame. The mover's clock is turned into a 0-to-1 progress
 * kept in per-mover edge memory, and that progress is handed to an IActionAtT behaviour.
 */
using UnityEngine;

namespace EdgeBehaviour
{
    public class EdgeStandardMovement<M> : IEdgeInteractioUpdate where M : StandardEdgeMemory
    {
        MemoryIndex<M> memoryIndex;
        IActionAtT<M> actionAtBehaviur;

        public EdgeStandardMovement(MemoryIndex<M> memoryIndex, IActionAtT<M> actionAtBehaviur)
        {
            this.memoryIndex = memoryIndex;
            this.actionAtBehaviur = actionAtBehaviur;
        }

        public void OnUpdate(GridMover gridmover, int edgeMemoryLocation)
        {
            OnUpdate(gridmover, memoryIndex.GetMemory(edgeMemoryLocation));
        }

        protected virtual void OnUpdate(GridMover gridMover, M edgeMemory)
        {
            edgeMemory.lastT = edgeMemory.currentT;
            // With baseLerpTime 2, a time of 5 gives (5 % 2) / 2 = 0.5, and a time of 6.1 gives
            // 0.05.
            edgeMemory.currentT = (gridMover.GridMoverTime.CurrentTime % gridMover.baseLerpTime) / gridMover.baseLerpTime;
            // A drop in progress, such as from 0.5 to 0.05, marks a wrapped cycle. The action
            // handles arrival, and the lerp is skipped so that the mover is not pulled back toward
            // the start.
            bool loopDone = edgeMemory.lastT > edgeMemory.currentT;
            actionAtBehaviur.ActionAtT(edgeMemory.currentT, edgeMemory, loopDone, gridMover);
            if (!loopDone)
                gridMover.PostionGridMover = Vector3.Lerp(edgeMemory.startLerpPostion, edgeMemory.endLerpPostion, edgeMemory.currentT);
        }
    }
}
