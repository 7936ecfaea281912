/*
 * Builds portal edges: InputCommand takes the first command character as the channel and starts a
 * fresh PortalEdgeLink, and SetupEdgeModifier gives each edge a glow, enter and exit particles,
 * and behaviour modules sharing the inherited memory index. Each edge's teleport module registers
 * with the portal link current when it is set up.
 */
using UnityEngine;
using EdgeBehaviour.Portal;
using EdgeBehaviour;

public class TeleportEdgeModifier : BaseEdgeModifier<PortalMemory> {

    [SerializeField]
    private ParticleSystem enterParticleSystem;
    [SerializeField]
    private ParticleSystem exitParticleSystem;
    [SerializeField]
    private GameObject edgeGlow;


    private PortalEdgeLink<PortalMemory> portalLink;

    public override EdgeModifierLink[] InputCommand(string comand)
	{
        // Replaced on every command; later SetupEdgeModifier calls use whichever link is current.
        portalLink = new PortalEdgeLink<PortalMemory>();
		char channel = comand[0];
			

		return new EdgeModifierLink[] { new EdgeModifierLink(channel, edgeColor, this) };
	}


    public override void SetupEdgeModifier(Edge edge, Color color, char charKey, out IEdgeInteractioEnter enter, out IEdgeInteractioExit exit, out IEdgeInteractioUpdate update, out IEdgeAnimation animation, out IEdgeConstruction construction, out IEdgeNavigater navigater)
    {
        GameObject glow = Instantiate(edgeGlow);
        glow.transform.SetParent(edge.transform, false);

        ParticleSystem enterParticle = Instantiate(enterParticleSystem);
        enterParticle.transform.SetParent(edge.transform, false);

        // Unlike the glow and enter particles, the exit particles are not parented to this edge.
        ParticleSystem exitParticle = Instantiate(exitParticleSystem);

        enter = new EdgePortalEnter<PortalMemory>(memoryIndex, edge);
        exit = new EdgeStandardExit<PortalMemory>(memoryIndex); 

        EdgeTeleportAtT<PortalMemory> update2 = new EdgeTeleportAtT<PortalMemory>(enterParticle, exitParticle, memoryIndex, portalLink, edge);
        portalLink.Setup(update2);
        // The teleport module runs inside the standard movement update rather than as the update
        // itself.
        update = new EdgeStandardMovement<PortalMemory>(memoryIndex, update2);

        animation = new EdgeStandardAnimation(edge, buildAnimation, deconstructionAnimation, destoryAnimation, spawnAnimation);

        construction = new EdgeConstructionGameObjects(edge, glowObjectPrefab, glowRotation, edgeSprite, edgeScale, color, edgeSortingOrder, false, new GameObject[] { glow });

        navigater = new EdgeStandardNavigater(edge);
    }
}
