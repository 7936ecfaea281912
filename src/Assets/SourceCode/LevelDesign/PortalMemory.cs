/*
 * Standard edge memory plus a flag that EdgePortalEnter sets on entry.
 */
namespace EdgeBehaviour.Portal
{
    public class PortalMemory : StandardEdgeMemory
    {
        public bool isStartingPortalEdge;

        public PortalMemory() { }
    }
}
