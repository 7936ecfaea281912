/*
 * Extension helpers: mirroring MoveAction values and arrays or lists of them, reading a shared
 * input flag, and adding to a list only when the item is not null.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    static bool acceptInput = false;

    /// <summary>
    /// Swaps positive and negative on the same axis; any other enum value is returned unchanged.
    /// </summary>
    public static MoveAction GetMirror(this MoveAction moveAction)
    {
        switch (moveAction)
        {
            case MoveAction.XPositive:
                return MoveAction.XNegative;
            case MoveAction.XNegative:
                return MoveAction.XPositive;
            case MoveAction.YPositive:
                return MoveAction.YNegative;
            case MoveAction.YNegative:
                return MoveAction.YPositive;
            default:
                return moveAction;
        }
    }

    /// <summary>
    /// Mirrors in place. An X axis flips only the Y moves; any other axis value flips only the X
    /// moves. For example, [XPositive, YPositive] with axis XNegative becomes [XPositive,
    /// YNegative].
    /// </summary>
    public static void MirrorThis(this MoveAction[] moveActions, MoveAction axis)
    {
        if (axis == MoveAction.XNegative || axis == MoveAction.XPositive)
        {
            for (int i = 0; i < moveActions.Length; i++)
            {
                if (moveActions[i] == MoveAction.YNegative || moveActions[i] == MoveAction.YPositive)
                {
                    moveActions[i] = moveActions[i].GetMirror();
                }
            }
        }
        else
        {
            for (int i = 0; i < moveActions.Length; i++)
            {
                if (moveActions[i] == MoveAction.XNegative || moveActions[i] == MoveAction.XPositive)
                {
                    moveActions[i] = moveActions[i].GetMirror();
                }
            }
        }
    }

    /// <summary>
    /// List version with the same axis rule as the array overload above.
    /// </summary>
    public static void MirrorThis(this List<MoveAction> moveActions, MoveAction axis)
    {
        if (axis == MoveAction.XNegative || axis == MoveAction.XPositive)
        {
            for (int i = 0; i < moveActions.Count; i++)
            {
                if (moveActions[i] == MoveAction.YNegative || moveActions[i] == MoveAction.YPositive)
                {
                    moveActions[i] = moveActions[i].GetMirror();
                }
            }
        }
        else
        {
            for (int i = 0; i < moveActions.Count; i++)
            {
                if (moveActions[i] == MoveAction.XNegative || moveActions[i] == MoveAction.XPositive)
                {
                    moveActions[i] = moveActions[i].GetMirror();
                }
            }
        }
    }

    /// <summary>
    /// The Input argument is ignored; the result is the class's static flag.
    /// </summary>
    public static bool GetInputAccept(this Input input)
    {
        return acceptInput;
    }

    /// <summary>
    /// For non-nullable value types, the null check is always true, so the item is always added.
    /// </summary>
    public static void AddIfNotNull<T>(this List<T> list, T addItem)
    {
        if (addItem != null)
        {
            list.Add(addItem);
        }
    }
}
