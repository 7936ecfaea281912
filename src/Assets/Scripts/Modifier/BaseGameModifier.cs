using UnityEngine;

// A modifier of the game around a level (not of its grid), started by GameHandler when a level names its tag.
public abstract class BaseGameModifier : MonoBehaviour
{
    [SerializeField]
    protected string modifierTag;

    public abstract void StartUp(string command, int levelIndex, bool winScreenInstantTransition);

    public bool IsTag(string modifierTag)
    {
        return this.modifierTag == modifierTag;
    }

    public virtual void CleanUp()
    {
    }
}
