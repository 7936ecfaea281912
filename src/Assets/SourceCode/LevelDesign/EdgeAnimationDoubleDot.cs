/*
 * Drives a button edge's animation through one of two IEdgeAnimation modules and moves a dot
 * alongside it. Build and deconstruction calls go to currentAnimation, which SwitchModule sets to
 * animation1 or animation2. Each of those calls also starts a dot coroutine on the DotBehaviour
 * under dotController, which is stopped and replaced before every new dot animation.
 * AbortCurrentAnimation aborts both inner modules and the dot. IsBuilded and IsBuilding are this
 * wrapper's own flags, not those of either inner module.
 */
using System;
using UnityEngine;

namespace EdgeBehaviour.Button
{
    // Animates the current one of two edge looks, and the button dot along with the edge.
    public class EdgeAnimationDoubleDot : IEdgeAnimation, ISwicthModule
    {
        public IEdgeAnimation animation1;
        public IEdgeAnimation animation2;
        /// <summary>
        /// Set to animation1 by the constructor; EdgeSwicthController reads it to take down the old
        /// look before a switch.
        /// </summary>
        public IEdgeAnimation currentAnimation;
        public DotBehaviour dot;
        public BuildAnimationEdge dotBuildAnimation;
        public BuildAnimationEdge dotDeconstructionAnimation;
        public CoroutineController dotController;
        private bool isBuileded;
        private bool isBuilding;

        public EdgeAnimationDoubleDot
            (IEdgeAnimation animation1,
            IEdgeAnimation animation2,
            DotBehaviour dot,
            BuildAnimationEdge dotBuildAnimation,
            BuildAnimationEdge dotDeconstructionAnimation)
        {
            this.animation1 = animation1;
            this.animation2 = animation2;
            this.dot = dot;
            this.dotBuildAnimation = dotBuildAnimation;
            this.dotDeconstructionAnimation = dotDeconstructionAnimation;
            currentAnimation = animation1;
            dotController = new CoroutineController();
        }

        public bool IsBuilded { get { return isBuileded; } set { isBuileded = value; } }

        public bool IsBuilding { get { return isBuilding; } set { isBuilding = value; } }

        /// <summary>
        /// Only redirects later calls; an animation already running on the previous module is not
        /// stopped here.
        /// </summary>
        public void SwitchModule(bool second)
        {
            if (second)
                currentAnimation = animation2;
            else
                currentAnimation = animation1;
        }

        public void PlayBuildAnimation(Vector3 startPoint, Vector3 endPoint, Action<Edge> endEvent = null)
        {
            isBuilding = true;
            currentAnimation.PlayBuildAnimation(startPoint, endPoint, endEvent);
            PlayDotAnimation(dotBuildAnimation, startPoint, endPoint);
        }

        public void PlayDeconstructionAnimation(Action<Edge> endEvent = null)
        {
            currentAnimation.PlayDeconstructionAnimation(endEvent);
            Vector3 dotPosition = dot.gameObject.transform.position;
            // Start and end are both the dot's current position, so the dot is taken down where it
            // stands rather than travelling.
            PlayDotAnimation(dotDeconstructionAnimation, dotPosition, dotPosition);
        }

        public void AbortCurrentAnimation()
        {
            // Both modules are aborted, not only the current one, so an animation begun before a
            // SwitchModule is stopped too.
            animation1.AbortCurrentAnimation();
            animation2.AbortCurrentAnimation();
            dotController.StopNoEnd();
        }

        private void PlayDotAnimation(BuildAnimationEdge animation, Vector3 startPoint, Vector3 endPoint)
        {
            dotController.Stop();
            dotController = new CoroutineController();
            // The coroutine runs on the dot's own MonoBehaviour, moves the dot's transform and is
            // tied to the fresh controller.
            dot.StartCoroutine(animation.RunAnimation(dotController, dot.gameObject.transform, startPoint, endPoint));
        }
    }
}
