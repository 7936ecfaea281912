/*
 * Edge modifiers turn a command into edge links through InputCommand; the non-generic base holds
 * the serialized edge visuals and animations, and the generic layer adds a MemoryIndex<M> that
 * subclasses hand to the modules they build. StartUp replaces the index with a fresh one while
 * CleanUp only empties it, so the index exists only after StartUp has run.
 */
using UnityEngine;

public abstract class BaseEdgeModifier<M> : BaseEdgeModifier {
    
    protected MemoryIndex<M> memoryIndex;

    public override void StartUp()
    {

        // The old index is emptied before it is dropped, so modules still holding it see no
        // entries.
        if(memoryIndex != null)
        {
            memoryIndex.Clear();
        }
        memoryIndex = new MemoryIndex<M>();
    }
    
    public override void CleanUp()
    {
        if(memoryIndex != null)
        {
            memoryIndex.Clear();
        }
    }

    public override void GetLinks(string comand, out EdgeModifierLink[] edgeModifierLinks, out NodeModifierLink[] nodeModifierLinks)
    {
        edgeModifierLinks = InputCommand(comand);
        // Edge modifiers return no node links; LevelModifierContiner skips null arrays when
        // recoloring.
        nodeModifierLinks = null;
    }

}

public abstract class BaseEdgeModifier : BaseLevelModifier, IEdgeSetup {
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

    public override void GetLinks(string comand, out EdgeModifierLink[] edgeModifierLinks, out NodeModifierLink[] nodeModifierLinks)
	{
		edgeModifierLinks = InputCommand(comand);
        nodeModifierLinks = null;


    }

    /// <summary>
    /// Implementations pass themselves as the IEdgeSetup so that SetupEdgeModifier is called back
    /// per edge.
    /// </summary>
    public abstract EdgeModifierLink[] InputCommand(string comand);
	public abstract void SetupEdgeModifier(Edge edge, Color color, char charKey, out EdgeBehaviour.IEdgeInteractioEnter enter, out EdgeBehaviour.IEdgeInteractioExit exit, out EdgeBehaviour.IEdgeInteractioUpdate update, out EdgeBehaviour.IEdgeAnimation animation, out EdgeBehaviour.IEdgeConstruction repurpose, out EdgeBehaviour.IEdgeNavigater navigater);
}
