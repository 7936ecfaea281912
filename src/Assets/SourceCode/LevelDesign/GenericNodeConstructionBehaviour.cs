/*
 * Construction modules apply a node's colour, sprite, scale and sorting order to its sprite
 * renderer and decide whether the node starts visible and built. The rotating variant adds a
 * RotationOverTime component to the node when it is created, turns it off in Deconstruct and turns
 * it on again in Reconstruct.
 */
using UnityEngine;

namespace NodeModules
{
    public class NodeStandardConstruction : INodeConstruction
    {
        /// <summary>
        /// This is static and false, so no glow object is ever created, glowObject stays null, and
        /// Visable only toggles the sprite renderer.
        /// </summary>
        private static bool useGlowObject = false;

        public Color nodeColor;
        public Sprite nodeSprite;
        public Vector3 nodeScale;
        public int nodeSortingOrder;
        public Node nodeHost;
        /// <summary>
        /// Starts false, so Construct hides the node and marks it unbuilt unless a caller sets this
        /// flag before Construct runs.
        /// </summary>
        public bool startbuild = false;

        public GlowObject glowObject;

        public NodeStandardConstruction
         (Node nodeHost,
            Color nodeColor,
            GlowObject glowObject,
            Sprite nodeSprite,
            Vector3 nodeScale,
            int nodeSortingOrder)
        {
            this.nodeColor = nodeColor;
            this.nodeHost = nodeHost;
            this.nodeScale = nodeScale;
            this.nodeSprite = nodeSprite;
            this.nodeSortingOrder = nodeSortingOrder;
            if (useGlowObject)
            {
                this.glowObject = GameObject.Instantiate(glowObject);
                this.glowObject.StartUp(nodeColor, Quaternion.identity, nodeHost.transform);
            }
        }

        public virtual void Deconstruct()
        {
        }

        public virtual void Destroy()
        {
        }

        /// <summary>
        /// Unlike Construct, this leaves the sorting order, the visibility and the built flag
        /// unchanged.
        /// </summary>
        public virtual void Reconstruct()
        {
            nodeHost.SpriteRenderer.color = nodeColor;
            nodeHost.SpriteRenderer.sprite = nodeSprite;
            // The scale is multiplied by the node's ControlScale. For example, (0.5, 0.5, 1) with
            // ControlScale 2 gives (1, 1, 2).
            nodeHost.Scale = nodeScale * nodeHost.ControlScale;
        }

        public virtual void Construct()
        {
            nodeHost.SpriteRenderer.color = nodeColor;
            nodeHost.SpriteRenderer.sprite = nodeSprite;
            nodeHost.Scale = nodeScale * nodeHost.ControlScale;
            nodeHost.SpriteRenderer.sortingOrder = nodeSortingOrder;
            if (!startbuild)
            {
                Visable(false);
                // The built flag lives on the node's animation module, so that module must exist
                // before Construct is called.
                nodeHost.AnimationModule.IsBuilded = false;
            }
            else
                nodeHost.AnimationModule.IsBuilded = true;
        }

        public virtual void Visable(bool isVisable)
        {
            nodeHost.SpriteRenderer.enabled = isVisable;
            if (useGlowObject)
                glowObject.GlowSpriteRender.enabled = isVisable;
        }
    }

    public class NodeConstructionWithRotation : NodeStandardConstruction
    {
        public RotationOverTime rotationComponet;

        public NodeConstructionWithRotation
           (Node nodeHost,
            Color nodeColor,
            GlowObject glowObject,
            Sprite nodeSprite,
            Vector3 nodeScale,
            int nodeSortingOrder,
            float rotationSpeed) : base(nodeHost, nodeColor, glowObject,nodeSprite, nodeScale, nodeSortingOrder)
        {
            // Each instance adds its own RotationOverTime component to the node while it is being
            // constructed.
            rotationComponet = nodeHost.gameObject.AddComponent<RotationOverTime>();
            RotationSpeed = rotationSpeed;
        }

        #region Properties

        /// <summary>
        /// Reads and writes the component's speed directly; this class keeps no copy of the value.
        /// </summary>
        public float RotationSpeed { get { return rotationComponet.speed; } set { rotationComponet.speed = value; } }

        #endregion Properties

        #region Methods

        public override void Deconstruct()
        {
            base.Deconstruct();
            rotationComponet.enabled = false;
        }

        public override void Reconstruct()
        {
            base.Reconstruct();
            rotationComponet.enabled = true;
        }
        #endregion Methods
    }
}
