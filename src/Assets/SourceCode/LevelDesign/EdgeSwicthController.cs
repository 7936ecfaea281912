namespace EdgeBehaviour.Button
{
    // Swaps a button edge between its two behaviours: the movement at once, the look by unbuilding the old one and building the new one in place.
    public class EdgeSwicthController : ISwicthModule
    {
        public ISwicthModule[] swicthModules;
        public EdgeAnimationDoubleDot animationModule;
        public EdgeConstructionDouble constructionModule;

        public EdgeSwicthController() { }

        public void SwitchModule(bool second)
        {
            for (int i = 0; i < swicthModules.Length; i++)
                swicthModules[i].SwitchModule(second);

            IEdgeAnimation previous = animationModule.currentAnimation;
            previous.PlayDeconstructionAnimation(edge =>
            {
                previous.AbortCurrentAnimation();
                constructionModule.SwitchModule(second);
                animationModule.SwitchModule(second);
                animationModule.currentAnimation.PlayBuildAnimation(edge.Position, edge.Position, null);
            });
        }
    }
}
