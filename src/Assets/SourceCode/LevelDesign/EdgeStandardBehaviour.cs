/*
 * Per-frame actions that an edge's movement calls as the mover's progress t runs from 0 to 1.
 */
using UnityEngine;

namespace EdgeBehaviour
{
    public class EdgeLoseAtT<M> : IActionAtT<M> where M : StandardEdgeMemory, new()
    {
        public EdgeLoseAtT()
        {

        }

        public void ActionAtT(float t, M edgeMemory, bool loopDone, GridMover gridMover)
        {
            // Nothing happens while t is 0.5 or less, so the mover travels half the edge before it
            // loses.
            if (t > 0.5f)
                gridMover.Lose();
        }
    }

    public class StandardActionAtT<M> : IActionAtT<M> where M : StandardEdgeMemory
    {
        public StandardActionAtT()
        {

        }

        public virtual void ActionAtT(float t, M edgeMemory, bool loopDone, GridMover gridMover)
        {
            // On a wrapped cycle the mover is snapped to the end position before being told it
            // arrived.
            if (loopDone)
            {
                gridMover.PostionGridMover = edgeMemory.endLerpPostion;
                gridMover.ArrivedAtNextNode();
            }
        }
    }
}
