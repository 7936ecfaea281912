/*
 * Node modifier for teleport portals. InputCommand creates fresh enter, animation and navigation
 * PortalNodeLink objects. Every node set up afterwards receives those same three links, which join
 * the portal nodes through one shared object per behaviour. SetupNodeModifier also gives each node
 * its own enter and exit particle systems, parented under the node.
 */
using Nodes;
using NodeModules;
using UnityEngine;
using NodeModules.Portal;

public sealed class TelePortalModifier : BaseNodeModifier
{
    [SerializeField]
    private ParticleSystem enterParticleSystem;
    [SerializeField]
    private ParticleSystem exitParticleSystem;
    [SerializeField]
    protected float rotationSpeed;

    private PortalNodeLink<NodeTeleportEnter> enterLink;
    private PortalNodeLink<NodeTeleportAnimation> animationLink;
    private PortalNodeLink<NodeTeleportNavigater> navigaterLink;

    public override NodeModifierLink[] InputCommand(string comand)
    {
        // Because the links are new for each command, nodes set up after a later InputCommand
        // share the new links and not those held by earlier nodes. Calling SetupNodeModifier
        // before any InputCommand would pass null links.
        enterLink = new PortalNodeLink<NodeTeleportEnter>();
        animationLink = new PortalNodeLink<NodeTeleportAnimation>();
        navigaterLink = new PortalNodeLink<NodeTeleportNavigater>();
        return new NodeModifierLink[] { new NodeModifierLink(comand[0], nodeColor, this) };
    }

    public override void SetupNodeModifier(Node node, Color color, char charKey, out INodeEnterInteractionInterface enter, out INodeAnimation animation, out INodeConstruction construction, out INodeNavigater navigater)
    {

        var newEnterParticleSystem = Object.Instantiate(enterParticleSystem);
        // Passing false keeps the particle system's local transform, so it sits at the prefab's
        // offset relative to the node rather than at its old world position.
        newEnterParticleSystem.transform.SetParent(node.transform, false);
        var newExitParticleSystem = Object.Instantiate(exitParticleSystem);
        newExitParticleSystem.transform.SetParent(node.transform, false);

        enter = new NodeTeleportEnter(node, enterLink, newEnterParticleSystem, newExitParticleSystem);
        animation = new NodeTeleportAnimation(node, spawnAnimation, destoryAnimation, buildAnimation, deconstructionAnimation, edgeBuildOffset, animationLink);
        construction = new NodeConstructionWithRotation(node, color, glowObjectPrefab, nodeSprite, nodeScale, nodeSortingOrder, rotationSpeed);
        navigater = new NodeTeleportNavigater(node, navigaterLink);
    }
}
