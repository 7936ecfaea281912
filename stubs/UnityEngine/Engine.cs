// Stand-in for UnityEngine's small statics and attributes: Time, Screen, Input/Touch/KeyCode, Debug, GUI, Application, inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Set by the player loop each frame.
    public static class Time
    {
        public static float deltaTime, time, unscaledTime;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class Application
    {
        // Where Easy Save keeps its files; the host and tests point it at a folder of their own.
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "SequenceNine");
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    public enum KeyCode
    {
        None, Backspace, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    // Not static: the game declares an extension method on it.
    public class Input
    {
        static Touch[] current = new Touch[0];
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static Touch[] touches => (Touch[])current.Clone();
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        // Host only: the touches of this frame (kept until set again), a key released this frame, end of frame.
        public static void SetTouches(params Touch[] touches) => current = touches ?? new Touch[0];
        public static void SetKeyUp(KeyCode key) => keysUp.Add(key);
        public static void EndFrame() => keysUp.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("WARNING: " + (message ?? "Null"));
        public static void LogError(object message) => Console.WriteLine("ERROR: " + (message ?? "Null"));
    }

    public static class GUI
    {
        static Vector2? click;

        // Host only: a click this frame, in GUI coordinates (origin top-left, y downward), as OnGUI's rects are.
        public static void SetClick(Vector2 guiPoint) => click = guiPoint;
        public static void ClearClick() => click = null;

        public static bool Button(Rect position, string text) => click.HasValue && position.Contains(click.Value);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public readonly int minLines, maxLines;
        public TextAreaAttribute() : this(3, 3) { }
        public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public string oldName { get; }
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}
