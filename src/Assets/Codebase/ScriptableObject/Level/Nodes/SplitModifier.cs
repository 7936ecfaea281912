/*
 * Sets up a split node: a split-specific enter handler and navigator, paired with the standard
 * animation and construction built from this modifier's shared settings.
 */
using UnityEngine;
using Nodes;
using NodeModules;

public sealed class SplitModifier : BaseNodeModifier
{
    public override NodeModifierLink[] InputCommand(string command)
    {
        // Only the first character of command is used, so an empty command throws
        // IndexOutOfRangeException.
        return new NodeModifierLink[] { new NodeModifierLink(command[0], nodeColor, this) };

    }

    public override void SetupNodeModifier(Node node, Color color, char charKey, out INodeEnterInteractionInterface enter, out INodeAnimation animation, out INodeConstruction construction, out INodeNavigater navigater)
    {
        enter = new NodeSplitEnter(node);
        animation = new NodeStandardAnimation(node, spawnAnimation, destoryAnimation, buildAnimation, deconstructionAnimation, edgeBuildOffset);
        construction = new NodeStandardConstruction(node, color, glowObjectPrefab, nodeSprite, nodeScale, nodeSortingOrder);
        navigater = new NodeSplitNavigator(node);
    }
}
