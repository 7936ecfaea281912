/*
 * A queued step that, when run, hands its move list and last flag to this node's navigator module,
 * which can draw and enqueue further steps.
 */
using System.Collections.Generic;

public class NavigatorNodeAction : INavigatorAction
{
    NavigatorMoveList moveList;
    Node thisNode;
    bool last;

    public NavigatorNodeAction(NavigatorMoveList moveList, Node thisNode, bool last)
    {
        this.moveList = moveList;
        this.thisNode = thisNode;
        this.last = last;
    }

    public void RunAction(Navigator navigator, ref Queue<INavigatorAction> actionQueue)
    {
        thisNode.NavigatorModule.OnNavigaterEnter(navigator, ref actionQueue, moveList, last);
    }
}
