/*
 * Puts one look on an edge. Construct writes the color, sprite and sorting order to the host's
 * SpriteRenderer and sets Scale to edgeScale times the edge's ControllerScale. It then either
 * marks the edge as built or hides it, depending on startbuild and IsBuilded. Visable toggles the
 * sprite renderer.
 */
using UnityEngine;

namespace EdgeBehaviour
{
    public class EdgeStandardConstruction : IEdgeConstruction
    {
        private static bool useGlowObject = false;

        public Color edgeColor;
        public Sprite edgeSprite;
        public Vector3 edgeScale;
        public int edgeSortingOrder;
        public Vector3 glowRotation;
        public Edge edgeHost;
        public bool startbuild = false;

        public GlowObject glowObject;

        public EdgeStandardConstruction
            (Edge edgeHost,
            GlowObject glowObject,
            Vector3 glowRotation,
            Sprite edgeSprite,
            Vector3 edgeScale,
            Color edgeColor,
            int edgeSortingOrder)
        {
            this.edgeHost = edgeHost;
            this.glowRotation = glowRotation;
            this.edgeSprite = edgeSprite;
            this.edgeScale = edgeScale;
            this.edgeColor = edgeColor;
            this.edgeSortingOrder = edgeSortingOrder;
            if (useGlowObject)
            {
                this.glowObject = GameObject.Instantiate(glowObject);
                this.glowObject.StartUp(edgeColor, Quaternion.Euler(glowRotation.x, glowRotation.y, glowRotation.z), edgeHost.transform);
            }
        }

        /// <summary>
        /// There is nothing to tear down for this look.
        /// </summary>
        public virtual void Destroy()
        {
        }

        // Also used to put this look back on an already built edge (button walls), so a built edge stays visible.
        public virtual void Construct()
        {
            edgeHost.SpriteRenderer.color = edgeColor;
            edgeHost.SpriteRenderer.sprite = edgeSprite;
            // For example, edgeScale (1, 0.2, 1) with ControllerScale 2 gives a Scale of (2, 0.4,
            // 2).
            edgeHost.Scale = edgeScale * edgeHost.ControllerScale;
            edgeHost.SpriteRenderer.sortingOrder = edgeSortingOrder;
            // Hiding goes through the host's ConstructionModule, so a subclass or wrapper that
            // adds GameObjects hides those as well. An edge that is not yet built stays hidden
            // after Construct.
            if (startbuild)
                edgeHost.AnimationModule.IsBuilded = true;
            else if (!edgeHost.AnimationModule.IsBuilded)
                edgeHost.ConstructionModule.Visable(false);
        }

        public virtual void Visable(bool isVisable)
        {
            edgeHost.SpriteRenderer.enabled = isVisable;
            if (useGlowObject)
                glowObject.GlowSpriteRender.enabled = isVisable;
        }
    }
}
