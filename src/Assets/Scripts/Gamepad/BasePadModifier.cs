/*
 * Base for gamepad modifiers that are chosen by an exact string tag; subclasses handle text
 * commands and can override StartUp and CleanUp.
 */
using UnityEngine;

public abstract class BasePadModifier : MonoBehaviour
{
    [SerializeField]
    protected string modifierTag;

    public abstract void InputCommand(string comand);

    public bool IsTag(string modifierTag)
    {
        return this.modifierTag == modifierTag;
    }
    public virtual void CleanUp()
    {

    }

    public virtual void StartUp()
    {

    }
}
