/*
 * Forwards EasyTouch's global swipe start, move and end gestures to listeners registered on this
 * component. The component is subscribed to EasyTouch only while it is enabled, and outside code
 * can reach the private events only through the Add and Remove methods. Each gesture passes from
 * an EasyTouch handler to a private raise method, which calls the matching event if anyone
 * listens.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
public class SwipeComponent : MonoBehaviour
{
    public delegate void Swiping(Vector2 currentPosition, Vector2 delta);
    public delegate void SwipingEnd();
    public delegate void SwipingStart(Vector2 startPosition);
    private Vector2 _startPosition;
    private Vector2 _currentPosition;


    private event Swiping OnSwiping;
    private event SwipingStart OnSwipingStart;
    private event SwipingEnd OnSwipingEnd;

    /// <summary>
    /// Every enabled instance receives every swipe because the EasyTouch events are static;
    /// OnDisable removes the handlers, so a disabled or destroyed component is not called.
    /// </summary>
    private void OnEnable()
    {
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
    }
    private void OnDisable()
    {
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

    private void On_SwipeStart(Gesture gesture)
    {
        _startPosition = gesture.startPosition;

        OnSwipeStart(gesture.startPosition);
    }


    private void On_Swipe(Gesture gesture)
    {
        _currentPosition = gesture.position;
        OnSwipe(gesture.position, gesture.deltaPosition);
    }

    private void On_SwipeEnd(Gesture gesture)
    {
        OnSwipeEnd();
    }

    private void OnSwipeStart(Vector2 startPosition)
    {
        // The null check skips raising when no listener has been added.
        if (OnSwipingStart != null)
        {
            OnSwipingStart(startPosition);
        }
    }

    private void OnSwipe(Vector2 currentPosition, Vector2 delta)
    {


        if (OnSwiping != null)
        {
            OnSwiping(currentPosition, delta);
        }
    }
    private void OnSwipeEnd()
    {
        if (OnSwipingEnd != null)
            OnSwipingEnd();
    }

    /// <summary>
    /// Adding the same callback twice makes it run twice per gesture; each Remove call takes one
    /// copy off.
    /// </summary>
    public void AddOnSwipeStartListener(SwipingStart callback)
    {
        OnSwipingStart += callback;
    }
    public void AddOnSwipeListener(Swiping callback)
    {
        OnSwiping += callback;
    }
    public void AddOnSwipeEndListener(SwipingEnd callback)
    {
        OnSwipingEnd += callback;
    }
    public void RemoveOnSwipeStartListener(SwipingStart callback)
    {
        OnSwipingStart -= callback;
    }
    public void RemoveOnSwipeListener(Swiping callback)
    {
        OnSwiping -= callback;
    }
    public void RemoveOnSwipeEndListener(SwipingEnd callback)
    {
        OnSwipingEnd -= callback;
    }
}
