/*
 * Enters a portal edge the way the standard edge does, but flags the stored memory as the starting
 * portal edge.
 */
namespace EdgeBehaviour.Portal
{
    public class EdgePortalEnter<M> : EdgeStandardEnter<M> where M : PortalMemory, new()
    {
        public EdgePortalEnter(MemoryIndex<M> memoryIndex, Edge edgeHost) : base(memoryIndex, edgeHost)
        {
        }

        protected override M SetupMemory(GridMover gridMover)
        {
            M memory = base.SetupMemory(gridMover);
            memory.isStartingPortalEdge = true;
            return memory;
        }
    }
}
