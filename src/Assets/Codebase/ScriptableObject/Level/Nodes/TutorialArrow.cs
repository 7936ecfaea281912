/*
 * Modifier whose SetupUpModifier override leaves both character-to-modifier dictionaries
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialArrow : Modifier
{
    public override void SetupUpModifier(string command, ref Dictionary<char, Modifier> NodeModifierChar, ref Dictionary<char, Modifier> EdgeModifierChar)
    {
        
    }
}
