/*
 * A queued step that, when run, passes its stored from-node, move list and last flag to the edge's
 * navigator module, which can draw and enqueue further steps.
 */
using System.Collections.Generic;
public class NavigatorEdgeAction : INavigatorAction
{
    Edge edge;
    NavigatorMoveList moveList;
    Node fromNode;
    bool last;

    public NavigatorEdgeAction(Edge edge, NavigatorMoveList moveList, Node fromNode, bool last)
    {
        this.edge = edge;
        this.fromNode = fromNode;
        this.moveList = moveList;
        this.last = last;
    }

    public void RunAction(Navigator navigator, ref Queue<INavigatorAction> actionQueue)
    {
        edge.NavigatorModule.OnNavigaterEnter(navigator, ref actionQueue, fromNode, moveList, last);
    }
}
