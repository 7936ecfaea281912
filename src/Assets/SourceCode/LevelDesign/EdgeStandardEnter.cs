/*
 * Handles a GridMover entering an edge: it returns the host edge and stores a new memory in
 * memoryIndex, whose slot number the caller keeps for update and exit. SetupMemory sets the lerp
 * from the mover's current position to its next node's position and can be overridden to add
 * fields.
 */
namespace EdgeBehaviour
{
    public class EdgeStandardEnter<M> : IEdgeInteractioEnter where M : StandardEdgeMemory, new()
    {
        public MemoryIndex<M> memoryIndex;
        public Edge edgeHost;

        public EdgeStandardEnter(MemoryIndex<M> memoryIndex, Edge edgeHost)
        {
            this.memoryIndex = memoryIndex;
            this.edgeHost = edgeHost;
        }

        public void OnGridMoverEnter(out Edge edge, out int edgeMemoryLocation, GridMover gridMover)
        {
            edge = edgeHost;
            edgeMemoryLocation = memoryIndex.Add(SetupMemory(gridMover));
        }

        protected virtual M SetupMemory(GridMover gridMover)
        {
            M memory = new M();
            memory.startLerpPostion = gridMover.PostionGridMover;
            memory.endLerpPostion = gridMover.NextNode.Position;
            return memory;
        }
    }
}
