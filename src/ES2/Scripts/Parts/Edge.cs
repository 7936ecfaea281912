/*
 * Represents one edge between two nodes. It caches its Transform, scales itself by the shared
 * ScaleController on Awake, and gets its interaction, animation, construction and navigation
 * behaviour from a modifier chosen by a single character. SetupEdge must run after Awake, since
 * modifiers receive this edge and Construct runs at once; until it succeeds every module property
 * returns null. Node1 and Node2 are assigned from outside, and GetNodeFromMoveAction picks between
 * them by move direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Edge : MonoBehaviour
{
    [SerializeField]
    ScaleController scaleController;

    EdgeBehaviour.IEdgeInteractioEnter _iEdgeInteractioEnter;
    EdgeBehaviour.IEdgeInteractioUpdate _iEdgeInteractioUpdate;
    EdgeBehaviour.IEdgeInteractioExit _iEdgeInteractioExit;
    EdgeBehaviour.IEdgeAnimation _iEdgeAnimation;
    EdgeBehaviour.IEdgeConstruction _IEdgeConstruction;
    EdgeBehaviour.IEdgeNavigater _iEdgeNavigater;

    SpriteRenderer _spriteRenderer;
    
    Transform _transform;
    /// <summary>
    /// Hides Component.transform with the copy cached in Awake, so reading it before Awake returns
    /// null.
    /// </summary>
    public Transform transform
    {
        get
        {
            return _transform;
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
    /// Scale of the controller this edge is associated with
    /// </summary>
    public float ControllerScale
    {
        get
        {
            return scaleController.Scale;
        }
    }

    public EdgeBehaviour.IEdgeNavigater NavigatorModule
    {
        get
        {
            return _iEdgeNavigater;
        }
    }
    public EdgeBehaviour.IEdgeConstruction ConstructionModule
    {
        get
        {
            return _IEdgeConstruction;
        }
    }
    public EdgeBehaviour.IEdgeAnimation AnimationModule
    {
        get
        {
            return _iEdgeAnimation;
        }
    }
    public SpriteRenderer SpriteRenderer
    {
        get
        {
            return _spriteRenderer;
        }
    }
    public EdgeBehaviour.IEdgeInteractioExit ExitModule
    {
        get
        {
            return _iEdgeInteractioExit;
        }
    }
    public EdgeBehaviour.IEdgeInteractioUpdate UpdateModule
    {
        get
        {
            return _iEdgeInteractioUpdate;
        }
    }
    public EdgeBehaviour.IEdgeInteractioEnter EnterModule
    {
        get
        {
            return _iEdgeInteractioEnter;
        }
    }

    [NonSerialized]
    public Node Node1;
    [NonSerialized]
    public Node Node2;

    void Awake()
    {
        _transform = base.transform;
        // Scales once per instance; with Scale 2, a prefab localScale of (1, 0.5, 1) becomes (2,
        // 1, 1).
        _transform.localScale = _transform.localScale * scaleController.Scale;
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnDestroy()
    {
        _iEdgeInteractioEnter = null;
        _iEdgeInteractioExit = null;
        _iEdgeInteractioUpdate = null;

        // Animation and construction stay null if SetupEdge found no modifier, hence the
        // null-conditional calls; the interaction modules are only dropped.
        _iEdgeAnimation?.AbortCurrentAnimation();
        _iEdgeAnimation = null;

        _IEdgeConstruction?.Destroy();
        _IEdgeConstruction = null;
    }

    /// <summary>
    /// Setup edge behaviour from feedChar.
    /// </summary>
    public void SetupEdge(char feedChar, BuildInEdgeModifierBase[] buildInEdgeModifiers, List<EdgeModifierLink> edgeModifierLinks)
    {

        // Links are searched before the built-in modifiers, so a link whose Key matches takes
        // precedence over a built-in with the same KeyChar; within each list the first match wins.
        foreach (EdgeModifierLink modifierLink in edgeModifierLinks)
        {
            if (modifierLink.Key == feedChar)
            {
                modifierLink.SetupEdgeModifier(this, feedChar, out _iEdgeInteractioEnter, out _iEdgeInteractioExit, out _iEdgeInteractioUpdate, out _iEdgeAnimation, out _IEdgeConstruction, out _iEdgeNavigater);

                // Construct is called only after the modifier has assigned every out module.
                _IEdgeConstruction.Construct();
                return;
            }
        }

        foreach (BuildInEdgeModifierBase modifierLink in buildInEdgeModifiers)
        {
            if (modifierLink.KeyChar == feedChar)
            {
                modifierLink.SetupEdgeModifier(this, out _iEdgeInteractioEnter, out _iEdgeInteractioExit, out _iEdgeInteractioUpdate, out _iEdgeAnimation, out _IEdgeConstruction, out _iEdgeNavigater);

                _IEdgeConstruction.Construct();
                return;
            }
        }
        // With no match, all modules keep their previous values, which are null on a fresh edge.
        Debug.LogError(feedChar + " has no edge modifier");
    }

    public Node GetNodeFromMoveAction(MoveAction moveAction)
    {
        // Positive moves on either axis lead to Node2 and negative ones to Node1, so YNegative
        // returns Node1; any other action returns null.
        switch (moveAction)
        {
            case MoveAction.XPositive:
                return Node2;
            case MoveAction.XNegative:
                return Node1;
            case MoveAction.YPositive:
                return Node2;
            case MoveAction.YNegative:
                return Node1;
            default:
                return null;
        }
    }
}
