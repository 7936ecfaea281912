/*
 * Draws a trace of a move sequence across a grid using four kinds of marker objects (long line,
 * short line, cross, not-done), each handed out by a GameObjectPollerWithScale built in Awake.
 * MakeNavigation clears the previous trace, gives the start node's navigator module a
 * NavigatorMoveList and a queue, then runs queued INavigatorAction steps until none remain. The
 * node and edge modules add the steps and call back into the Draw methods. Every marker drawn is
 * recorded so StopNavigation can deactivate them all and then raise restButtonEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class Navigator : MonoBehaviour
{
    [SerializeField]
    GameObject longLine;
    [SerializeField]
    GameObject shortLine;
    [SerializeField]
    GameObject cross;
    [SerializeField]
    GameObject notDone;

    GameObjectPollerWithScale longLinePoll;
    GameObjectPollerWithScale shortLinePoll;
    GameObjectPollerWithScale crossPoll;
    GameObjectPollerWithScale notDonePoll;

    /// <summary>
    /// Every marker handed out since the last StopNavigation; it is created in Awake, so no Draw
    /// method may run before Awake.
    /// </summary>
    List<GameObject> gameObjectsBeginUsed;

    [SerializeField]
    GridMover gridMover;
    [SerializeField]
    ScaleController scaleController;

    public Action<Navigator> restButtonEvent;
    /// <summary>
    /// Passed on as the move list's needed repeat count, the number of extra passes over the moves.
    /// </summary>
    public int repeats;

    public void DrawLongLine(Vector3 position, Quaternion rotation)
    {
        gameObjectsBeginUsed.Add(longLinePoll.Instantiate(position,rotation));
    }
    public void DrawShortLine(Vector3 position, Quaternion rotation)
    {
        gameObjectsBeginUsed.Add(shortLinePoll.Instantiate(position, rotation));
    }
    public void DrawCross(Vector3 position, Quaternion rotation)
    {
        gameObjectsBeginUsed.Add(crossPoll.Instantiate(position, rotation));
    }
    public void DrawNotDone(Vector3 position, Quaternion rotation)
    {
        gameObjectsBeginUsed.Add(notDonePoll.Instantiate(position, rotation));
    }

    /// <summary>
    /// Places the short line halfway from the node to the edge and the cross on the edge itself;
    /// for example, a node at (0,0,0) and an edge at (2,0,0) give a short line at (1,0,0).
    /// </summary>
    public void DrawWall(Node fromNode, Edge currentEdge)
    {
        Vector3 WallStart = currentEdge.Position - fromNode.Position;
        WallStart *= 0.5f;
        WallStart += fromNode.Position;
        DrawShortLine(WallStart, currentEdge.Rotation);
        DrawCross(currentEdge.Position, currentEdge.Rotation);
    }

    /// <summary>
    /// Draws a cross beyond the given position in the direction of the move, with the prefab's own
    /// rotation.
    /// </summary>
    public void DrawOutOfBounds(Vector3 position, MoveAction moveAction)
    {
        Vector3 endLocation = Vector3.zero;
        switch (moveAction)
        {
            case MoveAction.XPositive:
                endLocation = Vector3.right * gridMover.distanceOutBounds;
                break;
            case MoveAction.XNegative:
                endLocation = Vector3.left * gridMover.distanceOutBounds;
                break;
            case MoveAction.YPositive:
                endLocation = Vector3.up * gridMover.distanceOutBounds;
                break;
            case MoveAction.YNegative:
                endLocation = Vector3.down * gridMover.distanceOutBounds;
                break;
        }
        // The offset is scaled, so distanceOutBounds 2 with Scale 0.5 and XPositive gives position
        // + (1,0,0).
        DrawCross(position + endLocation * scaleController.Scale, cross.transform.rotation);
    }

    public void MakeNavigation(MoveAction[] moveActions, Node startNode)
    {
        // Returns early without clearing the current trace or raising restButtonEvent.
        if (moveActions.Length < 1 || startNode == null)
        {
            return;
        }
        StopNavigation();

        Queue<INavigatorAction> actionQueue = new Queue<INavigatorAction>();
        // Index -1 means no move has been taken yet, and the repeat count starts at 0.
        startNode.NavigatorModule.OnNavigaterEnter(this, ref actionQueue, new NavigatorMoveList(moveActions, -1, repeats,0), false);
        // The queue is first-in, first-out, so steps added during a RunAction run after every step
        // queued before them.
        while (actionQueue.Count > 0)
        {
            actionQueue.Dequeue().RunAction(this, ref actionQueue);
        }
    }

    public void StopNavigation()
    {

        // Markers are deactivated, not destroyed; they are destroyed through the pollers in
        // OnDestroy.
        for (int i = 0; i < gameObjectsBeginUsed.Count; i++)
        {
            gameObjectsBeginUsed[i].SetActive(false);
        }
        gameObjectsBeginUsed.Clear();
        // Raised on every call, including the one at the start of each MakeNavigation, even if
        // nothing was drawn.
        if (restButtonEvent != null)
        {
            restButtonEvent(this);
        }
        
    }

    private void Awake()
    {
        gameObjectsBeginUsed = new List<GameObject>();
        longLinePoll = new GameObjectPollerWithScale(longLine, scaleController);
        shortLinePoll = new GameObjectPollerWithScale(shortLine, scaleController);
        crossPoll = new GameObjectPollerWithScale(cross, scaleController);
        notDonePoll = new GameObjectPollerWithScale(notDone, scaleController);
    }

    private void OnDestroy()
    {
        longLinePoll.DestoryGameObjects();
        shortLinePoll.DestoryGameObjects();
        crossPoll.DestoryGameObjects();
        notDonePoll.DestoryGameObjects();
    }
}
