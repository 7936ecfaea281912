/*
 * Links the two ends of a node portal so that each module on one portal node can reach the
 * matching module on its partner. The animation module uses the link so that building or
 * deconstructing one portal node also animates the other.
 */
using System;
using UnityEngine;

namespace NodeModules.Portal
{
    /// <summary>
    /// Matching depends on CompareTo returning 0 only for the same object, as the modules below
    /// implement it.
    /// </summary>
    public sealed class PortalNodeLink<T> where T : IComparable
    {
        private T portalNodeOne = default(T);
        private T portalNodeTwo = default(T);

        public PortalNodeLink()
        {

        }

        /// <summary>
        /// Any caller other than the first registered end gets the first end. The first end gets
        /// the second, which is the default value until a second end registers.
        /// </summary>
        public T GetPartner(T self)
        {
            if (self.CompareTo(portalNodeOne) != 0)
                return portalNodeOne;
            else
                return portalNodeTwo;
        }

        /// <summary>
        /// The first call fills slot one, and every later call overwrites slot two.
        /// </summary>
        public void Setup(T node)
        {
            if (portalNodeOne == null)
                portalNodeOne = node;
            else
                portalNodeTwo = node;
        }
    }
    public class NodeTeleportAnimation : NodeStandardAnimation, IComparable
    {
        public PortalNodeLink<NodeTeleportAnimation> Link;

        public NodeTeleportAnimation
           (Node nodeHost,
            CodebasedAnimationBase spawnAnimation,
            CodebasedAnimationBase destoryAnimation,
            CodebasedAnimationBase buildAnimation,
            CodebasedAnimationBase deconstructionAnimation,
            float edgeBuldOffSet,
            PortalNodeLink<NodeTeleportAnimation> portalLink)
            : base(nodeHost, spawnAnimation, destoryAnimation, buildAnimation, deconstructionAnimation, edgeBuldOffSet)
        {
            Link = portalLink;
            Link.Setup(this);
        }

        /// <summary>
        /// The partner is marked built and building and made visible, then plays this module's
        /// build animation with the same endEvent, so both portal ends appear together.
        /// </summary>
        public override void PlayBuildAnimation(Action<Node> endEvent = null)
        {
            base.PlayBuildAnimation(endEvent);
            NodeTeleportAnimation partner = Link.GetPartner(this);
            partner.isBuileded = true;
            partner.IsBuilding = true;
            partner.nodeHost.ConstructionModule.Visable(true);
            partner.PlayCodeBasedAnimation(buildAnimation, endEvent);
        }

        public override void PlayDeconstructionAnimation(Action<Node> endEvent = null)
        {
            base.PlayDeconstructionAnimation(endEvent);
            NodeTeleportAnimation partner = Link.GetPartner(this);
            // The partner plays this module's deconstruction animation, not its own.
            partner.PlayCodeBasedAnimation(deconstructionAnimation, endEvent);
        }

        public int CompareTo(object obj)
        {
            if (obj == this)
            {
                return 0;
            }
            return -1;
        }
    }
}
