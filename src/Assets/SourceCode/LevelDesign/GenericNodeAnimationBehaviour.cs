/*
 * Standard node animation module. It holds four code-based animations and plays one at a time as a
 * coroutine on the host node, passing the host to the end callback. It also exposes built and
 * building flags for other modules to read and set.
 */
using System;
using UnityEngine;

namespace NodeModules
{
    public class NodeStandardAnimation : INodeAnimation
    {
        public float edgeBuldOffSet;
        public bool isBuileded;
        private bool isBuilding;
        public CodebasedAnimationBase buildAnimation;
        public CodebasedAnimationBase deconstructionAnimation;
        public CodebasedAnimationBase destoryAnimation;
        public CodebasedAnimationBase spawnAnimation;
        public Node nodeHost;
        /// <summary>
        /// Each play replaces this controller, so StopCurrentAnimation and AbortCurrentAnimation
        /// only reach the animation started last.
        /// </summary>
        public CoroutineController animationController;

        /// <summary>
        /// Leaves every field unset, including the controller and host, so they must be assigned
        /// before any play or stop call.
        /// </summary>
        public NodeStandardAnimation()
        {

        }

        public NodeStandardAnimation
            (Node nodeHost,
            CodebasedAnimationBase spawnAnimation,
            CodebasedAnimationBase destoryAnimation,
            CodebasedAnimationBase buildAnimation,
            CodebasedAnimationBase deconstructionAnimation,
            float edgeBuldOffSet)
        {
            this.nodeHost = nodeHost;
            this.spawnAnimation = spawnAnimation;
            this.destoryAnimation = destoryAnimation;
            this.deconstructionAnimation = deconstructionAnimation;
            this.buildAnimation = buildAnimation;
            this.edgeBuldOffSet = edgeBuldOffSet;
            animationController = new CoroutineController();
        }

        #region Properties
        public float GetEdgeBuildOffset { get { return edgeBuldOffSet; } }

        /// <summary>
        /// No method of this class sets IsBuilded or IsBuilding itself; callers and subclasses keep
        /// these flags up to date.
        /// </summary>
        public bool IsBuilded { get { return isBuileded; } set { isBuileded = value; } }

        public bool IsBuilding { get { return isBuilding; } set { isBuilding = value; } }
        #endregion Properties
        #region Methods

        public virtual void PlayBuildAnimation(Action<Node> endEvent = null) { PlayCodeBasedAnimation(buildAnimation, endEvent); }

        public void PlayDestoryAnimation(Action<Node> endEvent = null) { PlayCodeBasedAnimation(destoryAnimation, endEvent); }

        public void PlaySpawnAnimation(Action<Node> endEvent = null) { PlayCodeBasedAnimation(spawnAnimation, endEvent); }

       

        /// <summary>
        /// Stops the running animation first, then starts the new coroutine on the host Node with a
        /// fresh controller. The host's transform is the target, and the host is passed to endEvent
        /// when the animation ends.
        /// </summary>
        protected virtual void PlayCodeBasedAnimation(CodebasedAnimationBase animation, Action<Node> endEvent = null)
        {
            animationController.Stop();
            animationController = new CoroutineController();
            nodeHost.StartCoroutine(animation.RunAnimation<Node>(animationController, nodeHost.transform, endEvent, nodeHost));
        }

        public void StopCurrentAnimation() { animationController.Stop(); }
        public void AbortCurrentAnimation() { animationController.StopNoEnd(); }

        public virtual void PlayDeconstructionAnimation(Action<Node> endEvent = null) { PlayCodeBasedAnimation(deconstructionAnimation,endEvent); }

        #endregion Methods
    }
}
