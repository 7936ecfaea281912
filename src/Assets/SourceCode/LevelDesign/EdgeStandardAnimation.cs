/*
 * Plays an edge's animations as coroutines on the edge's own MonoBehaviour, moving its transform.
 * Build and deconstruction use a BuildAnimationEdge between two points, while destroy and spawn
 * use code-based animations; all four hand endEvent and the edge to the animation. Every play
 * stops animationController and replaces it with a new one. Because of that, StopCurrentAnimation
 * and AbortCurrentAnimation act only on the latest animation.
 */
using System;
using UnityEngine;

namespace EdgeBehaviour
{
    public class EdgeStandardAnimation : IEdgeAnimation
    {
        /// <summary>
        /// Public backing field of IsBuilded; EdgeStandardConstruction.Construct reads IsBuilded to
        /// decide whether an edge is hidden.
        /// </summary>
        public bool isBuileded;
        private bool isBuilding;
        public BuildAnimationEdge buildAnimation;
        public BuildAnimationEdge deconstructionAnimation;
        public CodebasedAnimationBase destoryAnimation;
        public CodebasedAnimationBase spawnAnimation;
        public Edge edgeHost;
        public CoroutineController animationController;

        public EdgeStandardAnimation
            (Edge edgeHost,
            BuildAnimationEdge buildAnimation,
            BuildAnimationEdge deconstructionAnimation,
            CodebasedAnimationBase destoryAnimation,
            CodebasedAnimationBase spawnAnimation)
        {
            this.edgeHost = edgeHost;
            this.buildAnimation = buildAnimation;
            this.deconstructionAnimation = deconstructionAnimation;
            this.destoryAnimation = destoryAnimation;
            this.spawnAnimation = spawnAnimation;
            animationController = new CoroutineController();
        }

        #region Properties
        public bool IsBuilded { get { return isBuileded; } set { isBuileded = value; } }

        public bool IsBuilding { get { return isBuilding; } set { isBuilding = value; } }
        #endregion Properties
        #region Methods

        // The edge grows from startPoint (beside the node that builds it) to its own place.
        public virtual void PlayBuildAnimation(Vector3 startPoint, Vector3 endPoint, Action<Edge> endEvent = null)
        {
            isBuilding = true;
            PlayBuildAnimationEdge(buildAnimation, startPoint, endPoint, endEvent);
        }

        public virtual void PlayDeconstructionAnimation(Action<Edge> endEvent = null)
        {
            // Start and end are both the edge's position, so the edge is taken down in place.
            PlayBuildAnimationEdge(deconstructionAnimation, edgeHost.Position, edgeHost.Position, endEvent);
        }

        public void PlayDestoryAnimation(Action<Edge> endEvent = null) { PlayCodeBasedAnimation(destoryAnimation, endEvent); }

        public void PlaySpawnAnimation(Action<Edge> endEvent = null) { PlayCodeBasedAnimation(spawnAnimation, endEvent); }

        protected virtual void PlayBuildAnimationEdge(BuildAnimationEdge animation, Vector3 startPoint, Vector3 endPoint, Action<Edge> endEvent)
        {
            // The old controller is stopped before it is replaced, since the stop and abort
            // methods reach only the newest one.
            animationController.Stop();
            animationController = new CoroutineController();
            edgeHost.StartCoroutine(animation.RunAnimation<Edge>(animationController, edgeHost.transform, startPoint, endPoint, endEvent, edgeHost));
        }

        protected virtual void PlayCodeBasedAnimation(CodebasedAnimationBase animation, Action<Edge> endEvent = null)
        {
            animationController.Stop();
            animationController = new CoroutineController();
            edgeHost.StartCoroutine(animation.RunAnimation<Edge>(animationController, edgeHost.transform, endEvent, edgeHost));
        }

        public void StopCurrentAnimation() { animationController.Stop(); }
        /// <summary>
        /// Uses StopNoEnd, unlike StopCurrentAnimation and the stop before each new animation,
        /// which use Stop.
        /// </summary>
        public void AbortCurrentAnimation() { animationController.StopNoEnd(); }

        #endregion Methods
    }
}
