/*
 * Serialized assets for built-in node types. Each asset holds a node's look and animation
 * settings, and SetupNodeModifier builds the four modules a Node uses for entering, animation,
 * construction and navigation. The end node builds a win-on-enter module, the standard animation,
 * a construction that also spins the node, and a goal navigator.
 */
using UnityEngine;
using NodeModules;

public abstract class BuildInNodeModifierBase : ScriptableObject
{
    [SerializeField] protected char _keyChar;
    [SerializeField] protected Color nodeColor;
    [SerializeField] protected Sprite nodeSprite;
    [SerializeField] protected Vector3 nodeScale;
    [SerializeField] protected int nodeSortingOrder;
    [SerializeField] protected GlowObject glowObjectPrefab;
    [SerializeField] protected BuildAnimationNode buildAnimation;
    [SerializeField] protected CodebasedAnimationBase spawnAnimation;
    [SerializeField] protected CodebasedAnimationBase destoryAnimation;
    [SerializeField] protected CodebasedAnimationBase deconstructionAnimation;
    [SerializeField] protected float edgeBuildOffset;

    public char KeyChar { get { return _keyChar; } }

    public abstract void SetupNodeModifier(Node node,
        out INodeEnterInteractionInterface enter,
        out INodeAnimation animation,
        out INodeConstruction construction,
        out INodeNavigater navigater);
}

public class EndNodeModifier : BuildInNodeModifierBase
{
    [SerializeField]
    protected float rotationSpeed;

    public override void SetupNodeModifier(Node node, out INodeEnterInteractionInterface enter, 
        out INodeAnimation animation, 
        out INodeConstruction construction, 
        out INodeNavigater navigater)
    {
        enter = new NodeWinEnter(node);
        // The animation arguments go in the order spawn, destroy, build, deconstruction, which is
        // the NodeStandardAnimation constructor order and not the field order above.
        animation = new NodeStandardAnimation(node, spawnAnimation, destoryAnimation, buildAnimation, deconstructionAnimation, edgeBuildOffset);
        construction = new NodeConstructionWithRotation(node, nodeColor, glowObjectPrefab, nodeSprite, nodeScale, nodeSortingOrder, rotationSpeed);
        navigater = new NodeGoalNavigator(node);
    }

}
