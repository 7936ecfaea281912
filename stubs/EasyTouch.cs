// Replacement for EasyTouch (HedgehogTeam.EasyTouch): a component turning Input's touches into touch and swipe events.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public Vector2 startPosition, position, deltaPosition;

        public Vector3 GetTouchToWorldPoint(float z)
        {
            Camera cam = Camera.main;
            Vector3 viewport = cam.ScreenToViewportPoint(new Vector3(position.x, position.y, z));
            Vector3 world = cam.ViewportToWorldPoint(viewport);
            world.z = z;
            return world;
        }
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;

        // Distance in pixels a finger travels from its start before it counts as a swipe.
        public float swipeThreshold = 10f;

        class Finger { public Vector2 start, last; public bool swiping; }
        readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

        void Update()
        {
            // Only Input.touches is read in this stub, so mouse input raises no events, unlike
            // EasyTouch, which can treat the mouse as a finger.
            foreach (Touch touch in Input.touches)
            {
                fingers.TryGetValue(touch.fingerId, out Finger finger);
                bool over = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                if (finger == null && over) continue;
                if (touch.phase == TouchPhase.Began || finger == null)
                {
                    finger = fingers[touch.fingerId] = new Finger { start = touch.position, last = touch.position };
                    On_TouchStart?.Invoke(Make(touch.fingerId, finger, touch.position));
                }
                Gesture gesture = Make(touch.fingerId, finger, touch.position);
                finger.last = touch.position;
                if (over)
                {
                    fingers.Remove(touch.fingerId);
                    if (finger.swiping) On_SwipeEnd?.Invoke(gesture);
                    continue;
                }
                if (!finger.swiping && Vector2.Distance(touch.position, finger.start) > swipeThreshold)
                {
                    finger.swiping = true;
                    On_SwipeStart?.Invoke(gesture);
                }
                if (finger.swiping && gesture.deltaPosition != Vector2.zero) On_Swipe?.Invoke(gesture);
            }
        }

        static Gesture Make(int fingerId, Finger finger, Vector2 position) => new Gesture
        {
            fingerIndex = fingerId,
            startPosition = finger.start,
            position = position,
            deltaPosition = position - finger.last
        };
    }
}
