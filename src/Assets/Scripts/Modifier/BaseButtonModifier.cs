/*
 * Base for modifiers that make a level node act as a toggle button. GetLinks takes the key
 * character from the command and returns one node link pointing at this object, so
 * SetupNodeModifier is called back later to dress the node and wire its enter and navigator
 * modules to ButtonTrigger and NavigatorButtonTrigger. Those toggle two separate pressed flags and
 * pass each new state to the press event subscribers. CleanUp clears the button flag and all
 * subscribers, and SoftReset releases a pressed button.
 */
using UnityEngine;
using System;



public abstract class BaseButtonModifier : BaseLevelModifier, INodeSetup
{
    [Header("Button")]
    [SerializeField]
    protected Sprite buttonSprite;
    [SerializeField]
    protected Color buttonColor;
    [SerializeField]
    protected Vector3 buttonScale;
    [SerializeField]
    protected GlowObject glowObjectPrefab;
    [SerializeField]
    protected int buttonSortingOrder;


    [SerializeField]
    protected BuildAnimationNode buttonBuildAnimation;
    [SerializeField]
    protected CodebasedAnimationBase buttonSpawnAnimation;
    [SerializeField]
    protected CodebasedAnimationBase buttonDestoryAnimation;
    [SerializeField]
    protected CodebasedAnimationBase buttonPressAnimation;
    [SerializeField]
    protected CodebasedAnimationBase buttonDeconstructionAnimation;
    [SerializeField]
    protected float buttonEdgeBuildOffset;

    protected char startAtFirstChar;
    protected char startAtSecondChar;
    /// <summary>
    /// Subscribers receive the new pressed state after every toggle; CleanUp drops them all.
    /// </summary>
    protected Action<bool> buttonPressEvent;
    protected Action<bool> navigatorButtonPressEvent;
    protected bool buttonPressed;
    protected bool navigatorButtonPressed;


    protected char buttonChar;

    public override void GetLinks(string comand, out EdgeModifierLink[] edgeModifierLinks, out NodeModifierLink[] nodeModifierLinks)
    {
        // Only the first command character is used; an empty command throws here.
        buttonChar = comand[0];

        // Pressed state and subscribers are cleared before the new link is handed out.
        CleanUp();

        nodeModifierLinks = new NodeModifierLink[] { new NodeModifierLink(buttonChar, buttonColor, this) };
        edgeModifierLinks = new EdgeModifierLink[] { };
    }

    public override void SoftReset()
    {
        // Toggling through ButtonTrigger instead of setting false makes subscribers receive the
        // release.
        if (buttonPressed)
        {
            ButtonTrigger();
        }
    }

    public override void CleanUp()
    {
        buttonPressed = false;
        buttonPressEvent = null;
        navigatorButtonPressEvent = null;
    }

    protected virtual void ButtonTrigger()
    {
        buttonPressed = !buttonPressed;
        if (buttonPressEvent != null)
        {
            buttonPressEvent(buttonPressed);
        }
    }

    protected virtual void NavigatorButtonTrigger(Navigator navigator)
    {
        // NavigatorRest removes this subscription again when the navigator rests, undoing the
        // navigator press.
        navigator.restButtonEvent += NavigatorRest;
        navigatorButtonPressed = !navigatorButtonPressed;
        if (navigatorButtonPressEvent != null)
        {
            navigatorButtonPressEvent(navigatorButtonPressed);
        }
    }

    protected virtual void NavigatorRest(Navigator navigator)
    {
        navigator.restButtonEvent -= NavigatorRest;
        // Fires only when still pressed, so a rest after an even number of toggles reports
        // nothing.
        if(navigatorButtonPressed)
        {
            navigatorButtonPressed = !navigatorButtonPressed;
            if (navigatorButtonPressEvent != null)
            {
                navigatorButtonPressEvent(navigatorButtonPressed);
            }
        }
    }

    protected virtual void SetupButton(Node node, Color color, char charKey, out NodeModules.INodeEnterInteractionInterface enter, out NodeModules.INodeAnimation animation, out NodeModules.INodeConstruction construction, out NodeModules.INodeNavigater navigater)
    {
        node.SpriteRenderer.sprite = buttonSprite;
        // Vector3 times float scales every axis: (0.5, 0.5, 1) with ControlScale 2 gives (1, 1,
        // 2).
        node.Scale = buttonScale * node.ControlScale;
        node.SpriteRenderer.color = color;

        // The same animation object serves as the animation module and as the enter module's press
        // animation.
        NodeModules.NodeButtonAnimation nodeAnimation = new NodeModules.NodeButtonAnimation(node, buttonBuildAnimation, buttonDestoryAnimation, buttonBuildAnimation, buttonDeconstructionAnimation, buttonEdgeBuildOffset, buttonPressAnimation);

        enter = new NodeModules.NodeButtonEnter(node, ButtonTrigger, nodeAnimation);
        animation = nodeAnimation;
        construction = new NodeModules.NodeStandardConstruction(node, color, glowObjectPrefab, buttonSprite, buttonScale, buttonSortingOrder);
        navigater = new NodeModules.NodeButtonNavigator(node, NavigatorButtonTrigger);
    }

    public virtual void SetupNodeModifier(Node node, Color color, char charKey, out NodeModules.INodeEnterInteractionInterface enter, out NodeModules.INodeAnimation animation, out NodeModules.INodeConstruction construction, out NodeModules.INodeNavigater navigater)
    {
        // Subclasses may override this or SetupButton to change how the node is wired.
        SetupButton(node, color, charKey, out enter, out animation, out construction, out navigater);
    }

}
