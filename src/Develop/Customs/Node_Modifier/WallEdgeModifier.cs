/*
 * Wall edge modifier: like the standard one, but with EdgeLoseAtT for movement, a wall navigator,
 * and an extra glow object that the construction manages.
 */
using EdgeBehaviour;
using UnityEngine;

public sealed class WallEdgeModifier : BuildInEdgeModifierBase<StandardEdgeMemory>
{
    [SerializeField]
    private GameObject wallGlow;
    [SerializeField]
    private bool startBuild;

    public override void SetupEdgeModifier(
        Edge edge,
        out IEdgeInteractioEnter enter,
        out IEdgeInteractioExit exit,
        out IEdgeInteractioUpdate update,
        out IEdgeAnimation animation,
        out IEdgeConstruction construction,
        out IEdgeNavigater navigater)
    {
        enter = new EdgeStandardEnter<StandardEdgeMemory>(memoryIndex, edge);
        exit = new EdgeStandardExit<StandardEdgeMemory>(memoryIndex);
        update = new EdgeStandardMovement<StandardEdgeMemory>(memoryIndex, new EdgeLoseAtT<StandardEdgeMemory>());
        animation = new EdgeStandardAnimation(
            edge,
            buildAnimation,
            deconstructionAnimation,
            destoryAnimation,
            spawnAnimation);

        // Each call instantiates a new glow, so every edge set up gets its own copy.
        GameObject glow = Instantiate(wallGlow);
        // With worldPositionStays false the glow keeps the prefab's local position, rotation and
        // scale relative to the edge.
        glow.transform.SetParent(edge.transform, false);

        // startBuild and the glow array go to EdgeConstructionGameObjects, which the standard
        // construction does not take.
        construction = new EdgeConstructionGameObjects(
            edge,
            glowObjectPrefab,
            glowRotation,
            edgeSprite,
            edgeScale,
            edgeColor,
            edgeSortingOrder,
            startBuild,
            new GameObject[] { glow });

        navigater = new EdgeWallNavigator(edge);
    }
}
