/*
 * Holds two IEdgeConstruction looks and forwards Construct and Visable to currentConstruction,
 * which starts as construction1; SwitchModule picks one and applies it at once, while Destroy goes
 * to both.
 */
namespace EdgeBehaviour.Button
{
    public class EdgeConstructionDouble : IEdgeConstruction, ISwicthModule
    {
        public IEdgeConstruction construction1;
        public IEdgeConstruction construction2;
        public IEdgeConstruction currentConstruction;

        public EdgeConstructionDouble
            (IEdgeConstruction construction1,
            IEdgeConstruction construction2)
        {
            this.construction1 = construction1;
            this.construction2 = construction2;
            currentConstruction = construction1;
        }

        // Puts the look of the chosen construction on the edge.
        public void SwitchModule(bool second)
        {
            if (second)
                currentConstruction = construction2;
            else
                currentConstruction = construction1;
            currentConstruction.Construct();
        }

        public virtual void Construct()
        {
            currentConstruction.Construct();
        }

        public virtual void Destroy()
        {
            // Both are destroyed, since either one may have been constructed during earlier
            // switches.
            construction1.Destroy();
            construction2.Destroy();
        }

        public virtual void Visable(bool isVisable)
        {
            currentConstruction.Visable(isVisable);
        }
    }
}
