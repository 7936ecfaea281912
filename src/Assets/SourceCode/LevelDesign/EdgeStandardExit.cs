/*
 * Frees the memory slot taken on entry, using the number OnGridMoverEnter returned; the mover
 * itself is not read.
 */
namespace EdgeBehaviour
{
    public class EdgeStandardExit<M> : IEdgeInteractioExit where M : StandardEdgeMemory
    {
        public MemoryIndex<M> memoryIndex;

        public EdgeStandardExit(MemoryIndex<M> memoryIndex)
        {
            this.memoryIndex = memoryIndex;
        }

        public void OnExit(GridMover gridMover, int edgeMemoryLocation)
        {
            memoryIndex.Remove(edgeMemoryLocation);
        }
    }
}
