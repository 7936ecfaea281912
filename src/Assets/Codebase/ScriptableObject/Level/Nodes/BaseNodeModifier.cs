/*
 * Abstract base for level modifiers that act on nodes, holding the sprite, colour, scale, glow,
 * sorting order and animation settings that subclasses use. GetLinks passes the command to
 * InputCommand and returns only node links; its edge links are always null. SetupNodeModifier
 * builds a given node's enter, animation, construction and navigation objects.
 */
using UnityEngine;
using NodeModules;

public abstract class BaseNodeModifier : BaseLevelModifier, INodeSetup
{
    [SerializeField]
    protected Color nodeColor;
    [SerializeField]
    protected Sprite nodeSprite;
    [SerializeField]
    protected Vector3 nodeScale;
    [SerializeField]
    protected GlowObject glowObjectPrefab;
    [SerializeField]
    protected int nodeSortingOrder;
    [SerializeField]
    protected CodebasedAnimationBase buildAnimation;
    [SerializeField]
    protected CodebasedAnimationBase spawnAnimation;
    [SerializeField]
    protected CodebasedAnimationBase destoryAnimation;
    [SerializeField]
    protected CodebasedAnimationBase deconstructionAnimation;
    [SerializeField]
    protected float edgeBuildOffset;

    public override void GetLinks(string comand, out EdgeModifierLink[] edgeModifierLinks, out NodeModifierLink[] nodeModifierLinks)
    {
        nodeModifierLinks = InputCommand(comand);
        edgeModifierLinks = null;
    }

    public abstract NodeModifierLink[] InputCommand(string comand);

    public abstract void SetupNodeModifier(Node node, Color color, char charKey, out INodeEnterInteractionInterface enter,
        out INodeAnimation animation,
        out INodeConstruction construction,
        out INodeNavigater navigater);
}
