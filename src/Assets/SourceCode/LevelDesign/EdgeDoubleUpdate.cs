/*
 * Wraps two edge update behaviours and forwards each OnUpdate to whichever one is selected, so an
 * edge can change how it moves grid movers without being rebuilt. It starts on the first;
 * SwitchModule(true) picks the second and SwitchModule(false) goes back.
 */
using UnityEngine;
namespace EdgeBehaviour
{
    public class EdgeUpdateDouble : ISwicthModule, IEdgeInteractioUpdate
    {
        public IEdgeInteractioUpdate update1;
        public IEdgeInteractioUpdate update2;
        public IEdgeInteractioUpdate currentUpdate;
        
        public EdgeUpdateDouble
            (IEdgeInteractioUpdate update1,
            IEdgeInteractioUpdate update2)
        {
            this.update1 = update1;
            this.update2 = update2;
            currentUpdate = update1;
        }

        public void SwitchModule(bool second)
        {
            if (second)
                currentUpdate = update2;
            else
                currentUpdate = update1;
        }
    
        public void OnUpdate(GridMover gridMover, int edgeMemoryLocation)
        {
            currentUpdate.OnUpdate(gridMover, edgeMemoryLocation);
        }
    }
}
