/*
 * Contracts for modifiers: given a node or edge with its color and character key, they return,
 * through out parameters, the objects that handle its interactions, animation, construction and
 * navigation.
 */
using UnityEngine;
using EdgeBehaviour;
using NodeModules;

public interface INodeSetup
{
    void SetupNodeModifier(Node node, Color color, char charKey, out INodeEnterInteractionInterface enter, out INodeAnimation animation, out INodeConstruction construction, out INodeNavigater navigater);
}

public interface IEdgeSetup
{
    void SetupEdgeModifier(Edge edge, Color color, char charKey, out IEdgeInteractioEnter enter, out IEdgeInteractioExit exit, out IEdgeInteractioUpdate update, out IEdgeAnimation animation, out IEdgeConstruction construction, out IEdgeNavigater navigater);
}
