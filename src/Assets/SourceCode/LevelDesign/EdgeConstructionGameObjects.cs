/*
 * Extends the standard edge look with a startBuild choice and extra GameObjects that are activated
 * and deactivated together with the edge's sprite.
 */
using UnityEngine;

namespace EdgeBehaviour
{
    // A construction whose extra GameObjects (glows) are shown and hidden with the edge.
    public class EdgeConstructionGameObjects : EdgeStandardConstruction
    {
        public GameObject[] gameObjects;

        public EdgeConstructionGameObjects
            (Edge edgeHost,
            GlowObject glowObject,
            Vector3 glowRotation,
            Sprite edgeSprite,
            Vector3 edgeScale,
            Color edgeColor,
            int edgeSortingOrder,
            bool startBuild,
            GameObject[] gameObjects) : base(edgeHost, glowObject, glowRotation, edgeSprite, edgeScale, edgeColor, edgeSortingOrder)
        {
            // With startBuild true, Construct marks the edge as built instead of hiding an edge
            // that is not yet built.
            startbuild = startBuild;
            this.gameObjects = gameObjects;
        }

        public override void Visable(bool isVisable)
        {
            base.Visable(isVisable);
            // With an empty array, only the sprite is toggled.
            for (int i = 0; i < gameObjects.Length; i++)
                gameObjects[i].SetActive(isVisable);
        }
    }
}
