/*
 * Builds edges that can be flipped between a wall state and a normal state by a button. GetLinks
 * reads two key characters from a command and links the first to the wall colour and the second to
 * the normal colour. SetupEdgeModifier is then called per edge and picks a builder by the key.
 * Each builder makes a wall module set and a normal module set, plus one dot object. It wraps them
 * in paired modules and subscribes their switch methods to the button events from the base class.
 * The order inside each pair sets which state is active first. StartUp must run before any setup,
 * because every edge shares memoryIndex.
 */
using System;
using UnityEngine;
using EdgeBehaviour.Button;
using EdgeBehaviour;
using NodeModules;

public class ButtonWalModifier : BaseButtonModifier, IEdgeSetup
{

    /// <summary>
    /// Must carry a DotBehaviour component, because the builders call
    /// GetComponent&lt;DotBehaviour&gt; on each instance. One copy is created per edge, at that
    /// edge's position and rotation.
    /// </summary>
    [SerializeField]
    protected GameObject dotsPrefab;
    /// <summary>
    /// Multiplied by scaleController.Scale for each dot. For example, (0.5, 0.5, 1) with a Scale of
    /// 2 gives a local scale of (1, 1, 2).
    /// </summary>
    [SerializeField]
    protected Vector3 dotsScale;

    [SerializeField]
    protected ScaleController scaleController;


    /// <summary>
    /// Wall settings feed the wall module set. The sprite, scale, glow and sorting order go to
    /// EdgeStandardConstruction, and the four animations go to EdgeStandardAnimation. wallColor is
    /// only used as the colour of the first link in GetLinks.
    /// </summary>
    [Header("Wall")]
    [SerializeField]
    protected Sprite wallSprite;
    [SerializeField]
    protected Vector3 wallScale;
    [SerializeField]
    protected Color wallColor;
    [SerializeField]
    protected int wallSortingOrder;

    [SerializeField]
    protected CodebasedAnimationBase wallSpawnAnimation;
    [SerializeField]
    protected CodebasedAnimationBase wallDestoryAnimation;
    [SerializeField]
    protected BuildAnimationEdge wallBuildAnimation;
    [SerializeField]
    protected BuildAnimationEdge wallDeconstructionAnimation;
    [SerializeField]
    protected GlowObject wallGlowPrefab;
    [SerializeField]
    protected Vector3 wallGlowRotation;
    [SerializeField]
    protected bool wallStartBuild;

    /// <summary>
    /// Normal settings mirror the wall group and feed the normal module set. normalColor is only
    /// used as the colour of the second link in GetLinks.
    /// </summary>
    [Header("Edge Normal")]
    [SerializeField]
    protected Sprite normalSprite;
    [SerializeField]
    protected Vector3 normalScale;
    [SerializeField]
    protected Color normalColor;
    [SerializeField]
    protected Vector3 normalGlowRotation;
    [SerializeField]
    protected GlowObject normalGlowPrefab;
    [SerializeField]
    protected int normalSortingOrder;

    [SerializeField]
    protected CodebasedAnimationBase normalSpawnAnimation;
    [SerializeField]
    protected CodebasedAnimationBase normalDestoryAnimation;
    [SerializeField]
    protected BuildAnimationEdge normalBuildAnimation;
    [SerializeField]
    protected BuildAnimationEdge normalDeconstructionAnimation;

    /// <summary>
    /// Given to EdgeAnimationDoubleDot together with the dot instance, so the dot animates
    /// alongside the paired edge animations.
    /// </summary>
    [Header("Dots")]
	[SerializeField]
	protected BuildAnimationEdge dotsBuildAnimation;
	[SerializeField]
	protected BuildAnimationEdge dotsDeconstructionAnimation;

    /// <summary>
    /// One index is shared by every edge this modifier sets up. Each edge's enter and exit modules
    /// and both of its movement modules read and write the same index.
    /// </summary>
    protected MemoryIndex<EdgeBehaviour.StandardEdgeMemory> memoryIndex;

    /// <summary>
    /// Creates a fresh index, so this must run before SetupEdgeModifier. Otherwise the builders
    /// pass a null index into their modules.
    /// </summary>
    public override void StartUp()
    {
        base.StartUp();
        memoryIndex = new MemoryIndex<EdgeBehaviour.StandardEdgeMemory>();
    }

    /// <summary>
    /// Empties the existing index instead of replacing it. This relies on StartUp having created it
    /// first.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        memoryIndex.Clear();
    }

	/// <summary>
	/// The command needs at least three comma-separated fields, and the second and third must be
	/// non-empty. Otherwise indexing s throws. For example, "x,a,b" sets the first key to 'a' and
	/// the second to 'b'. The links built by the base call are then replaced by these two.
	/// </summary>
	public override void GetLinks(string command, out EdgeModifierLink[]  edgeModifierLinks, out NodeModifierLink[] nodeModifierLinks)
	{
        base.GetLinks(command, out edgeModifierLinks, out nodeModifierLinks);

        string[] s = command.Split(',');
		startAtFirstChar = s[1][0];
        startAtSecondChar = s[2][0];

        edgeModifierLinks = new EdgeModifierLink[] {new EdgeModifierLink(startAtFirstChar, wallColor, this) , 
                                                    new EdgeModifierLink(startAtSecondChar, normalColor, this) };
	}

    /// <summary>
    /// Only an exact match with startAtFirstChar picks StartAtFirst. Any other key, including one
    /// that matches neither link, falls through to StartAtSecond. GetLinks must therefore have set
    /// startAtFirstChar before this is called.
    /// </summary>
    public void SetupEdgeModifier(Edge edge, Color color, char charKey, out IEdgeInteractioEnter enter, out IEdgeInteractioExit exit, out IEdgeInteractioUpdate update, out IEdgeAnimation animation, out IEdgeConstruction construction, out IEdgeNavigater navigater)
    {
        if (startAtFirstChar == charKey)
        {
            StartAtFirst(edge, color, charKey, out enter, out exit, out update, out animation, out construction, out navigater);
        }
        else
        {
            StartAtSecond(edge, color, charKey, out enter, out exit, out update, out animation, out construction, out navigater);
            
        }
    }

    /// <summary>
    /// Builds an edge that starts as a wall: the wall modules are put first in every pair.
    /// </summary>
    protected virtual void StartAtFirst(Edge edge, Color color, char charKey, out IEdgeInteractioEnter enter, 
                                out IEdgeInteractioExit exit, out IEdgeInteractioUpdate update, out IEdgeAnimation animation, 
                                out IEdgeConstruction construction, out IEdgeNavigater navigater)
    {
        // A new controller is made per edge and reached only through the buttonPressEvent
        // subscription below.
        EdgeSwicthController edgeControler = new EdgeSwicthController();

        // Enter and exit are not paired, so they stay the same whichever state is active.
        enter = new EdgeStandardEnter<StandardEdgeMemory>(memoryIndex, edge);
        exit = new EdgeStandardExit<EdgeBehaviour.StandardEdgeMemory>(memoryIndex);

        //wall
        IEdgeInteractioUpdate updateWall = new EdgeStandardMovement<StandardEdgeMemory>(memoryIndex, new EdgeLoseAtT<StandardEdgeMemory>());
        IEdgeAnimation animationWall = new EdgeStandardAnimation(edge, wallBuildAnimation, wallDeconstructionAnimation, wallDestoryAnimation, wallSpawnAnimation);
        IEdgeConstruction constructionWall = new EdgeStandardConstruction(edge, wallGlowPrefab, wallGlowRotation, wallSprite, wallScale, color, wallSortingOrder);
        IEdgeNavigater navigaterWall = new EdgeWallNavigator(edge);

        //normal
        IEdgeInteractioUpdate updateNormal = new EdgeStandardMovement<StandardEdgeMemory>(memoryIndex, new StandardActionAtT<StandardEdgeMemory>());
        IEdgeAnimation animationNormal = new EdgeStandardAnimation(edge, normalBuildAnimation, normalDeconstructionAnimation, normalDestoryAnimation, normalSpawnAnimation);
        IEdgeConstruction constructionNormal = new EdgeStandardConstruction(edge, normalGlowPrefab, normalGlowRotation, normalSprite, normalScale, color, normalSortingOrder);
        IEdgeNavigater navigaterNormal = new EdgeStandardNavigater(edge);

        //dot
        DotBehaviour dot = ((GameObject)Instantiate(dotsPrefab, edge.Position, edge.Rotation)).GetComponent<DotBehaviour>();
        dot.spriteRenderer.color = color;
        dot.spriteRenderer.transform.localScale = dotsScale * scaleController.Scale;
 
        //dots
        EdgeUpdateDouble update1 = new EdgeUpdateDouble(updateWall, updateNormal);
        EdgeAnimationDoubleDot animation1 = new EdgeAnimationDoubleDot(animationWall, animationNormal, dot, dotsBuildAnimation, dotsDeconstructionAnimation);
        EdgeConstructionDouble construction1 = new EdgeConstructionDoubleGODestroy(constructionWall, constructionNormal, new GameObject[] { dot.gameObject });
        EdgeDoubleNavigator navigater1 = new EdgeDoubleNavigator(navigaterWall, navigaterNormal);


        // Only the update pair is listed as a switch module. The navigator pair is switched
        // through its own event below.
        edgeControler.swicthModules = new ISwicthModule[] { update1};
        edgeControler.animationModule = animation1;
        edgeControler.constructionModule = construction1;

        update = update1;
        animation = animation1;
        construction = construction1;
        navigater = navigater1;

        // Each setup adds two handlers, so one press of the button switches every edge built by
        // this modifier.
        navigatorButtonPressEvent += navigater1.SwitchModule;
        buttonPressEvent += edgeControler.SwitchModule;

    }

    /// <summary>
    /// Mirrors StartAtFirst with every pair reversed, so the edge begins in the normal state and
    /// the button turns it into a wall.
    /// </summary>
    protected virtual void StartAtSecond(Edge edge, Color color, char charKey, out IEdgeInteractioEnter enter, out IEdgeInteractioExit exit, out IEdgeInteractioUpdate update, out IEdgeAnimation animation, out IEdgeConstruction construction, out IEdgeNavigater navigater)
    {
        EdgeSwicthController edgeControler = new EdgeSwicthController();

        enter = new EdgeStandardEnter<StandardEdgeMemory>(memoryIndex, edge);
        exit = new EdgeStandardExit<EdgeBehaviour.StandardEdgeMemory>(memoryIndex);

        //wall
        IEdgeInteractioUpdate updateWall = new EdgeStandardMovement<StandardEdgeMemory>(memoryIndex, new EdgeLoseAtT<StandardEdgeMemory>());
        IEdgeAnimation animationWall = new EdgeStandardAnimation(edge, wallBuildAnimation, wallDeconstructionAnimation, wallDestoryAnimation, wallSpawnAnimation);
        IEdgeConstruction constructionWall = new EdgeStandardConstruction(edge, wallGlowPrefab, wallGlowRotation, wallSprite, wallScale, color, wallSortingOrder);
        IEdgeNavigater navigaterWall = new EdgeWallNavigator(edge);

        //normal
        IEdgeInteractioUpdate updateNormal = new EdgeStandardMovement<StandardEdgeMemory>(memoryIndex, new StandardActionAtT<StandardEdgeMemory>());
        IEdgeAnimation animationNormal = new EdgeStandardAnimation(edge, normalBuildAnimation, normalDeconstructionAnimation, normalDestoryAnimation, normalSpawnAnimation);
        IEdgeConstruction constructionNormal = new EdgeStandardConstruction(edge, normalGlowPrefab, normalGlowRotation, normalSprite, normalScale, color, normalSortingOrder);
        IEdgeNavigater navigaterNormal = new EdgeStandardNavigater(edge);

        //dot
        DotBehaviour dot = ((GameObject)Instantiate(dotsPrefab, edge.Position, edge.Rotation)).GetComponent<DotBehaviour>();
        dot.spriteRenderer.color = color;
        dot.spriteRenderer.transform.localScale = dotsScale * scaleController.Scale;



        //dots
        EdgeUpdateDouble update1 = new EdgeUpdateDouble(updateNormal, updateWall);
        EdgeAnimationDoubleDot animation1 = new EdgeAnimationDoubleDot(animationNormal, animationWall, dot, dotsBuildAnimation, dotsDeconstructionAnimation);
        EdgeConstructionDouble construction1 = new EdgeConstructionDoubleGODestroy(constructionNormal, constructionWall, new GameObject[] { dot.gameObject });
        EdgeDoubleNavigator navigater1 = new EdgeDoubleNavigator(navigaterNormal, navigaterWall);


        edgeControler.swicthModules = new ISwicthModule[] { update1 };
        edgeControler.animationModule = animation1;
        edgeControler.constructionModule = construction1;

        update = update1;
        animation = animation1;
        construction = construction1;
        navigater = navigater1;

        navigatorButtonPressEvent += navigater1.SwitchModule;
        buttonPressEvent += edgeControler.SwitchModule;
    }
}
