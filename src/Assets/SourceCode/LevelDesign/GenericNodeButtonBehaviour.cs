/*
 * Adds a fourth animation, the button press, to the standard node animation module.
 */
using System;

namespace NodeModules
{
    public class NodeButtonAnimation : NodeStandardAnimation, INodeButtonPressAnimation
    {
        public CodebasedAnimationBase buttonPressAnimation;

        public NodeButtonAnimation
            (Node nodeHost,
            CodebasedAnimationBase spawnAnimation,
            CodebasedAnimationBase destoryAnimation,
            CodebasedAnimationBase buildAnimation,
            CodebasedAnimationBase deconstructionAnimation,
            float edgeBuldOffSet,
            CodebasedAnimationBase buttonPressAnimation)
            : base(nodeHost, spawnAnimation, destoryAnimation, buildAnimation, deconstructionAnimation, edgeBuldOffSet)
        {
            this.buttonPressAnimation = buttonPressAnimation;
        }

        public NodeButtonAnimation() { }

        #region Methods

        /// <summary>
        /// This uses the same play path as the other animations, so a press first stops any spawn,
        /// build or other animation running on the node.
        /// </summary>
        public void PlayButtonPressAnimation(Action<Node> endEvent = null) { PlayCodeBasedAnimation(buttonPressAnimation, endEvent); }
        #endregion Methods
    }
}
