/*
 * Base for level modifiers: GetLinks turns a command into edge and node links, IsTag compares tags
 * exactly, and lifecycle hooks default to no-ops.
 */
using UnityEngine;

public abstract class BaseLevelModifier : ScriptableObject
{
    [SerializeField]
    protected string modifierTag;

    public abstract void GetLinks(string comand, out EdgeModifierLink[] edgeModifierLinks, out NodeModifierLink[] nodeModifierLinks);

	public bool IsTag(string modifierTag)
	{
		return this.modifierTag == modifierTag;
	}
    public virtual void CleanUp()
    { }

    public virtual void SoftReset()
    { }

    public virtual void StartUp()
    { }

}
