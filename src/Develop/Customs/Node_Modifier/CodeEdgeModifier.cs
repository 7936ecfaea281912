/*
 * Base classes for edge modifier assets: the non-generic one holds the serialized edge look and
 * animations and declares setup and lifecycle methods, and the generic one adds a MemoryIndex of M
 * that derived modifiers hand to the behaviours they create. Derived setups pass memoryIndex on,
 * so StartUp must run first or they pass null.
 */
using EdgeBehaviour;
using UnityEngine;

public abstract class BuildInEdgeModifierBase<M> : BuildInEdgeModifierBase
{
    protected MemoryIndex<M> memoryIndex;

    public override void StartUp()
    {
        if (memoryIndex != null)
            memoryIndex.Clear();

        // A new index replaces the old one, so behaviours made before this call keep the old,
        // cleared instance.
        memoryIndex = new MemoryIndex<M>();
    }

    public override void CleanUp()
    {
        // The cleared index stays assigned, so behaviours already holding it see it empty.
        if (memoryIndex != null)
            memoryIndex.Clear();
    }
}

public abstract class BuildInEdgeModifierBase : ScriptableObject, IEdgeCreator
{
    [SerializeField]
    protected char _keyChar;
    [SerializeField]
    protected Color edgeColor;
    [SerializeField]
    protected Sprite edgeSprite;
    [SerializeField]
    protected Vector3 edgeScale;
    [SerializeField]
    protected Vector3 glowRotation;
    [SerializeField]
    protected GlowObject glowObjectPrefab;
    [SerializeField]
    protected int edgeSortingOrder;
    [SerializeField]
    protected BuildAnimationEdge buildAnimation;
    [SerializeField]
    protected BuildAnimationEdge deconstructionAnimation;
    [SerializeField]
    protected CodebasedAnimationBase spawnAnimation;
    [SerializeField]
    protected CodebasedAnimationBase destoryAnimation;

    public char KeyChar { get { return _keyChar; } }
    public Color EdgeColor
    {
        get
        {
            return edgeColor;
        }

        // The setter changes the asset itself, so later SetupEdgeModifier calls read the new
        // color.
        set
        {
            edgeColor = value;
        }
    }

    public Sprite GetEdgeSprite { get { return edgeSprite; } }
    public Vector3 GetEdgeScale { get { return edgeScale; } }
    public BuildAnimationEdge GetBuildAnimation { get { return buildAnimation; } }

    public abstract void SetupEdgeModifier(
        Edge edge,
        out IEdgeInteractioEnter enter,
        out IEdgeInteractioExit exit,
        out IEdgeInteractioUpdate update,
        out IEdgeAnimation animation,
        out IEdgeConstruction construction,
        out IEdgeNavigater navigater);

    public abstract void StartUp();

    public abstract void CleanUp();
}
