/*
 * Links pair a key character and a color with the modifier that builds the matching edge or node,
 * and forward setup calls to that modifier along with the link's current color. The key is fixed
 * at construction while color is a public field, so a container can recolor links after they are
 * made.
 */
using UnityEngine;



public abstract class BaseModifierLink
{
    char key;
    public Color color;

    public BaseModifierLink(char key, Color color)
    {
        this.key = key;
        this.color = color;
    }

    public char Key
    {
        get { return key; }
    }
}

public class EdgeModifierLink : BaseModifierLink{

    IEdgeSetup edgeModifier;

    public EdgeModifierLink(char key, Color color, IEdgeSetup edgeModifier) : base(key, color)
    {
        this.edgeModifier = edgeModifier;
    }


    public void SetupEdgeModifier(Edge edge, char charKey, out EdgeBehaviour.IEdgeInteractioEnter enter, out EdgeBehaviour.IEdgeInteractioExit exit, out EdgeBehaviour.IEdgeInteractioUpdate update, out EdgeBehaviour.IEdgeAnimation animation, out EdgeBehaviour.IEdgeConstruction construction, out EdgeBehaviour.IEdgeNavigater navigater)
    {
        // Passes this link's color rather than the modifier's own, so recoloring the link reaches
        // the edge.
        edgeModifier.SetupEdgeModifier(edge, color, charKey, out enter, out exit, out update, out animation, out construction, out navigater);
    }
}

public class NodeModifierLink : BaseModifierLink {

    INodeSetup nodeModifier;
    public NodeModifierLink(char key, Color color, INodeSetup nodeModifier) : base(key, color)
    {
        this.nodeModifier = nodeModifier;
    }

    public void SetupNodeModifier(Node node, char charKey, out NodeModules.INodeEnterInteractionInterface enter, out NodeModules.INodeAnimation animation, out NodeModules.INodeConstruction repurpose, out NodeModules.INodeNavigater navigater)
    {
        nodeModifier.SetupNodeModifier(node, color, charKey, out enter, out animation, out repurpose, out navigater);
    }
}
