// Stand-in for UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Audio's AudioMixerSnapshot and RectTransformUtility: state only, nothing drawn.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // Screen point to the rect's local space; a null camera means a screen-space overlay canvas.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector2 point = screenPoint;
            if (cam != null) point = cam.ViewportToWorldPoint(cam.ScreenToViewportPoint(screenPoint));
            Vector3 origin = rect.position;
            localPoint = new Vector2(point.x - origin.x, point.y - origin.y);
            // Always returns true and ignores the rect's rotation, scale and pivot; Unity returns
            // false when the point misses the rect's plane.
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f)
        };
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
    }

    /// <summary>
    /// Empty; Unity's Button also has an onClick event.
    /// </summary>
    public class Button : Selectable { }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        // Host-visible: the snapshot the mixer last transitioned to.
        public static AudioMixerSnapshot Current { get; private set; }
        /// <summary>
        /// Ignores timeToReach and switches at once; Unity blends over that time.
        /// </summary>
        public void TransitionTo(float timeToReach) => Current = this;
    }
}
