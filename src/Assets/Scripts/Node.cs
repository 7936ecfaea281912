/*
 * A grid cell whose behaviour comes from four module interfaces (enter interaction, animation,
 * construction and navigation). These are filled by the first node modifier whose key matches the
 * node's feed character. The node holds its four neighbouring edges and exposes cached transform
 * data, scaled once on wake by a ScaleController. Destruction releases the modules, destroying the
 * construction output and aborting any running animation.
 */
using UnityEngine;
using NodeModules;
using System.Collections.Generic;

// Summery: Node is a base object of the game, it has edges connected on the top, left, bottom and right.
//              It gains its properties through node modifiers and has a buildAnimation which instantiates the fences and lights.
public class Node : MonoBehaviour
{
    /// <summary>
    /// Slots follow LevelCreator's order Left, Up, Right, Down. A slot stays null where there is no
    /// neighbour.
    /// </summary>
    [System.NonSerialized] public Edge[] Edges = new Edge[4];
    [SerializeField] ScaleController scaleController;
    //Components
    SpriteRenderer spriteRenderer;
    //Modules
    INodeEnterInteractionInterface iNodeEnterInteractionInface;
    INodeAnimation iNodeAnimation;
    INodeConstruction iNodeConstruction;
    INodeNavigater iNodeNavigater;

    Transform _transform;

    public Vector3 Position
    {
        get
        {
            return _transform.position;
        }
        set
        {
            _transform.position = value;
        }
    }

    public Vector3 Scale
    {
        get
        {
            return _transform.localScale;
        }
        set
        {
            _transform.localScale = value;
        }
    }
    public Quaternion Rotation
    {
        get
        {
            return _transform.rotation;
        }
        set
        {
            _transform.rotation = value;
        }
    }

    /// <summary>
    /// Hides MonoBehaviour.transform so callers get the Transform cached in Awake.
    /// </summary>
    public new Transform transform
    {
        get
        {
            return _transform;
        }
    }

    public float ControlScale
    {
        get
        {
            return scaleController.Scale;
        }
    }

    public INodeNavigater NavigatorModule
    {
        get
        {
            return iNodeNavigater;
        }
    }

    public INodeAnimation AnimationModule
    {
        get
        {
            return iNodeAnimation;
        }
    }

    public INodeConstruction ConstructionModule
    {
        get
        {
            return iNodeConstruction;
        }
    }

    public INodeEnterInteractionInterface EnterModule
    {
        get
        {
            return iNodeEnterInteractionInface;
        }
    }

    public SpriteRenderer SpriteRenderer
    {
        get
        {
            return spriteRenderer;
        }
    }

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        _transform = base.transform;
        // The prefab's scale is multiplied by the control scale once, when the node wakes.
        _transform.localScale = _transform.localScale * scaleController.Scale;
    }


    void OnDestroy()
    {
        iNodeEnterInteractionInface = null;
        iNodeNavigater = null;
        // The null-conditional calls cover nodes that were never set up.
        iNodeConstruction?.Destroy();
        iNodeConstruction = null;
        iNodeAnimation?.AbortCurrentAnimation();
        iNodeAnimation = null;
    }

    public Edge GetEdgeForMoveAction(MoveAction moveAction)
    {
        // Casts the action straight to a slot index, so MoveAction's numeric values must match the
        // Left, Up, Right, Down slot order.
        return Edges[(int)moveAction];
    }

    public void SetupNode(char feedChar, BuildInNodeModifierBase[] builtInNodeModifier, Vector2 gridPosition,List<NodeModifierLink> nodeModifierLinks)
    {
        // Links from level modifiers take precedence over built-in modifiers, and Construct runs
        // right after the modules are assigned.
        foreach (NodeModifierLink item in nodeModifierLinks)
        {
            if(item.Key == feedChar)
            {
                item.SetupNodeModifier(this, feedChar, out iNodeEnterInteractionInface, out iNodeAnimation, out iNodeConstruction, out iNodeNavigater);
                iNodeConstruction.Construct();
                return;
            }
        }
        foreach (BuildInNodeModifierBase item in builtInNodeModifier)
        {
            if (item.KeyChar == feedChar)
            {
                item.SetupNodeModifier(this, out iNodeEnterInteractionInface, out iNodeAnimation, out iNodeConstruction, out iNodeNavigater);
                iNodeConstruction.Construct();
                return;
            }
        }
        // With no matching key, the modules stay null and only an error is logged.
        Debug.LogError(feedChar + " has no node modifier");
    }
}
