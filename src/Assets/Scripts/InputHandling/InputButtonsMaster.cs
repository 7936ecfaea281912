using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Tracks one finger's path across adjacent InputButtons as a linked chain. On release the chain
/// becomes a list of moves for the player.
/// </summary>
public class InputButtonsMaster : MonoBehaviour
{
    public InputButton[] inputButtons;
    public InputValidation onInputValidation;
    public bool ignoreNextInputChainClear;

    private LinkedList<InputButton> inputChain;
    private bool aGridMoverIsMoveing;
    [SerializeField] private Touch[] inputTouches;
    [SerializeField] private Camera camera;
    [SerializeField] private bool hasAFinger;
    [SerializeField] private int fingerFollowing;

    [NonSerialized] public bool acceptInput = true;
    [NonSerialized] public bool useNavigator = true;
    [NonSerialized] public bool sendInputToPlayer = true;

    public int FingerFollowing { get => fingerFollowing; }
    public bool HasAFinger { get => hasAFinger; }

    public InputButton LastInputButton
    {
        get
        {
            if (inputChain.Last != null)
            {
                return inputChain.Last.Value;
            }
            return null;
        }
    }
    public event Action touchStartEvent;
    public event Action<bool> touchEndEvent;


    private void Awake()
    {
        inputChain = new LinkedList<InputButton>();
        inputTouches = Input.touches;
        acceptInput = true;
        GridMover.OnAllGridMoversReadyToStart += GridMover_OnAllGridMoversReadyToStart;
        GameHandler.OnLevelWon += GameHandler_OnLevelWon;
    }

    private void OnDestroy()
    {
        GridMover.OnAllGridMoversReadyToStart -= GridMover_OnAllGridMoversReadyToStart;
        GameHandler.OnLevelWon -= GameHandler_OnLevelWon;
    }

    private void GameHandler_OnLevelWon()
    {
        ClearInputChain();
    }

    private void Update()
    {
        inputTouches = Input.touches;
        if (HasAFinger)
        {
            bool hasFollowing = false;
            foreach (var item in inputTouches)
            {
                if (item.fingerId == FingerFollowing)
                {
                    hasFollowing = true;
                    break;
                }
            }

            // A followed finger that has vanished from Input.touches is handled like a cancel.
            // GetFollowingTouch is reached only when the finger was found.
            if (!hasFollowing || GetFollowingTouch().phase == TouchPhase.Canceled)
            {
                On_TouchCanceled();
            }
            else if (GetFollowingTouch().phase == TouchPhase.Ended)
            {
                On_TouchUp();
            }
        }
    }

    private void GridMover_OnAllGridMoversReadyToStart()
    {
        // If a finger is still down when the movers are ready, the navigation preview is redrawn
        // from the current chain. Otherwise a leftover chain is dropped.
        if (HasAFinger)
        {
            DrawNavigater();
        }
        else
        {
            ClearInputChain();
        }
    }

    private void On_TouchStart(InputButton inputButton, PointerEventData eventData)
    {
        touchStartEvent?.Invoke();
        hasAFinger = true;
        ClearInputChain();
        fingerFollowing = eventData.pointerId;
        inputButton.AddedToChain(0);
        inputChain.AddLast(inputButton);
    }

    private void On_TouchUp()
    {
        hasAFinger = false;
        List<MoveAction> moves = InputChainToMoveList();
        // Listeners get the event before validation, based only on whether the raw chain produced
        // moves.
        touchEndEvent?.Invoke(moves.Count > 0);
        // The validator may replace the move list through ref. Returning false clears the chain
        // without moving.
        if (onInputValidation == null || onInputValidation(ref moves, inputChain))
        {
            if (moves.Count > 0 && !GameHandler.Instance.LevelWon)
            {
                bool success = true;
                inputChain.Last.Value.StopMouseFollowing();
                if (sendInputToPlayer)
                {
                    success = GameHandler.Instance.StartPlayerMovement(moves);
                }
                if (!success)
                {
                    // The flag makes the next ClearInputChain call return without clearing, then
                    // resets itself. It is meant to keep the chain through the soft reset and
                    // retry.
                    ignoreNextInputChainClear = true;
                    GameHandler.Instance.SoftResetLevel(false);
                    success = GameHandler.Instance.StartPlayerMovement(moves);
                }
                if (success)
                {
                    // On success the chain is kept, so the drawn path stays visible while the
                    // player moves.
                    return;
                }
            }
        }
        ClearInputChain();
    }

    private void On_TouchCanceled()
    {
        hasAFinger = false;
        ClearInputChain();
    }

    private void DrawNavigater()
    {
        if (useNavigator && GameHandler.Instance.PlayerGridMover.ReadyToStart)
        {
            GameHandler.Instance.PlayerGridMover.navigater.MakeNavigation(InputChainToMoveList().ToArray(), GameHandler.Instance.GetStartNodeModifier.CurrentStartNode);
        }
    }

    private void ClearInputChain()
    {
        // The skip is consumed by a single call. The call after it clears normally.
        if (ignoreNextInputChainClear)
        {
            ignoreNextInputChainClear = false;
            return;
        }
        foreach (var item in inputChain)
        {
            item.RemovedFromChainWithoutSound();
        }
        inputChain.Clear();
    }

    private List<MoveAction> InputChainToMoveList()
    {
        List<MoveAction> listToReturn = new List<MoveAction>();
        // Each adjacent pair adds moves. A diagonal pair adds both an X and a Y move, and a
        // one-button chain gives an empty list. Example: (0,0)->(1,0)->(1,2) gives XPositive,
        // YPositive.
        for (var i = inputChain.First; i != null; i = i.Next)
        {
            if (i.Next == null)
            {
                break;
            }
            if (i.Value.GridX < i.Next.Value.GridX)
            {
                listToReturn.Add(MoveAction.XPositive);
            }
            if (i.Value.GridX > i.Next.Value.GridX)
            {
                listToReturn.Add(MoveAction.XNegative);
            }
            if (i.Value.GridY < i.Next.Value.GridY)
            {
                listToReturn.Add(MoveAction.YPositive);
            }
            if (i.Value.GridY > i.Next.Value.GridY)
            {
                listToReturn.Add(MoveAction.YNegative);
            }
        }

        return listToReturn;
    }

    private void AddToChain(InputButton inputButton)
    {
        inputButton.AddedToChain(inputChain.Count);
        // The current last button draws its line to the new one, so this must run before AddLast.
        inputChain.Last.Value.LineSetup(inputButton);
        inputChain.AddLast(inputButton);
        DrawNavigater();
    }

    private void RemoveFromChain()
    {
        // Needs at least two entries. The only caller reaches here when Last.Previous exists.
        inputChain.Last.Value.RemovedFromChain(inputChain.Count - 2);
        inputChain.RemoveLast();
        inputChain.Last.Value.PlayOnTouchParticle();
        inputChain.Last.Value.LineSetupMouse();
        List<MoveAction> moves = InputChainToMoveList();
        if (moves.Count > 0)
        {
            DrawNavigater();
        }
        else if (useNavigator && GameHandler.Instance.PlayerGridMover.ReadyToStart)
        {
            GameHandler.Instance.PlayerGridMover.navigater.StopNavigation();
        }
    }

    public void GiveEnterInput(InputButton inputButton, PointerEventData eventData)
    {
        if (!HasAFinger)
        {
            // Unity gives mouse pointers negative ids, so only touches (id 0 or more) can start a
            // chain.
            if (eventData.pointerId > -1)
            {
                On_TouchStart(inputButton, eventData);
            }
        }
        else
        {
            if (inputChain.Last == null)
            {
                return;
            }

            if (FingerFollowing == eventData.pointerId)
            {
                // Dragging back onto the previous button undoes the last step instead of adding a
                // loop.
                if (inputChain.Last.Previous != null && inputButton == inputChain.Last.Previous.Value)
                {
                    RemoveFromChain();
                    return;
                }

                // A button already in the chain is never added a second time.
                foreach (var item in inputChain)
                {
                    if (inputButton == item)
                    {
                        return;
                    }
                }

                // Only buttons listed as valid from the current last button can extend the chain.
                foreach (var item in inputChain.Last.Value.ValidInputButtons)
                {
                    if (inputButton == item)
                    {
                        AddToChain(inputButton);
                    }
                }
            }
        }
    }

    public Vector2 GetInputPosition()
    {
        return GetFollowingTouch().position;
    }

    public Vector3 GetInputPosition3d()
    {
        return GetFollowingTouch().position;
    }

    private Touch GetFollowingTouch()
    {
        foreach (var item in Input.touches)
        {
            if (item.fingerId == FingerFollowing)
            {
                return item;
            }
        }
        // If the finger is not found, a default Touch is returned, with position (0,0) and phase
        // Began.
        return new Touch();
    }

    public delegate bool InputValidation(ref List<MoveAction> moveList, LinkedList<InputButton> inputChain);

}
