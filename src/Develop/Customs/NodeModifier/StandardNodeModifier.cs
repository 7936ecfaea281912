/*
 * Node modifier asset that equips a node with the standard enter, animation, construction and
 * navigation behaviours, built from configuration fields inherited from BuildInNodeModifierBase
 * plus its own startbuild flag.
 */
using NodeModules;
using UnityEngine;

[CreateAssetMenu(menuName = "NodeStuff/NodeModifier/Standard")]
public class StandardNodeModifier : BuildInNodeModifierBase
{
    [SerializeField]
    protected bool startbuild;

    public override void SetupNodeModifier(
        Node node,
        out INodeEnterInteractionInterface enter,
        out INodeAnimation animation,
        out INodeConstruction construction,
        out INodeNavigater navigater)
    {
        enter = new NodeStandardEnter(node);
        animation = new NodeStandardAnimation(
            node,
            spawnAnimation,
            destoryAnimation,
            buildAnimation,
            deconstructionAnimation,
            edgeBuildOffset);
        // startbuild is copied onto the construction object through the object initializer, after
        // its constructor has run.
        construction = new NodeStandardConstruction(
            node,
            nodeColor,
            glowObjectPrefab,
            nodeSprite,
            nodeScale,
            nodeSortingOrder) { startbuild = startbuild };

        navigater = new NodeStandardNavigater(node);
    }
}
