/*
 * Base for modifiers matched by exact tag equality, which fill node and edge character-to-modifier
 * tables from a command through SetupUpModifier; the replace and cleanup hooks do nothing by
 * default.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Modifier : ScriptableObject{
    [SerializeField]
    protected string modifireTag;

    public bool CanUseModifier(string modifireTag)
    {
        return (this.modifireTag == modifireTag);
    }

    public virtual void NodeReplace(char feedChar, Vector2 gridPosition, Node node) { }

    public virtual void EdgeReplace(char feedChar, Edge edge) { }

    /// <summary>
    /// this is to reaset the gameobbject
    /// </summary>
    public virtual void CleanUp() { }

    public abstract void SetupUpModifier(string command, ref Dictionary<char, Modifier> NodeModifierChar, ref Dictionary<char, Modifier> EdgeModifierChar);

}
