/*
 * Standard edge modifier asset: it builds each edge's enter, exit, movement, animation,
 * construction and navigation behaviours from the inherited configuration.
 */
using EdgeBehaviour;
using UnityEngine;

[CreateAssetMenu(menuName = "NodeStuff/EdgeModifier/Standard")]
public class StandardEdgeModifier : BuildInEdgeModifierBase<StandardEdgeMemory>
{
    public override void SetupEdgeModifier(
        Edge edge,
        out IEdgeInteractioEnter enter,
        out IEdgeInteractioExit exit,
        out IEdgeInteractioUpdate update,
        out IEdgeAnimation animation,
        out IEdgeConstruction construction,
        out IEdgeNavigater navigater)
    {
        // Enter, exit and movement all receive the same memoryIndex, so they share one index
        // across all edges set up from this asset.
        enter = new EdgeStandardEnter<StandardEdgeMemory>(memoryIndex, edge);
        exit = new EdgeStandardExit<StandardEdgeMemory>(memoryIndex);
        // StandardActionAtT is the action movement applies; WallEdgeModifier puts EdgeLoseAtT here
        // instead.
        update = new EdgeStandardMovement<StandardEdgeMemory>(memoryIndex, new StandardActionAtT<StandardEdgeMemory>());
        animation = new EdgeStandardAnimation(
            edge,
            buildAnimation,
            deconstructionAnimation,
            destoryAnimation,
            spawnAnimation);
        construction = new EdgeStandardConstruction(
            edge,
            glowObjectPrefab,
            glowRotation,
            edgeSprite,
            edgeScale,
            edgeColor,
            edgeSortingOrder);

        navigater = new EdgeStandardNavigater(edge);
    }
}
