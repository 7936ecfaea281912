// Stand-in for UnityEngine's Transform, RectTransform, Camera and Canvas: a parent/child tree whose world position,
// rotation and scale compose through the parents; an orthographic camera's screen/viewport/world conversions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => parentTransform is null ? lp : parentTransform.ToWorld(lp);
            set => lp = parentTransform is null ? value : parentTransform.ToLocal(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? lr : parentTransform.rotation * lr;
            set => lr = parentTransform is null ? value : Inverse(parentTransform.rotation) * value;
        }

        public Vector3 lossyScale => parentTransform is null ? ls : Scale(parentTransform.lossyScale, ls);

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentTransform)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = parent is null ? ws : Scale(ws, Reciprocal(parent.lossyScale));
            }
            PlayerLoop.HierarchyChanged(go, was);
        }

        internal Vector3 ToWorld(Vector3 local)
        {
            Vector3 v = lp + lr * Scale(ls, local);
            return parentTransform is null ? v : parentTransform.ToWorld(v);
        }

        internal Vector3 ToLocal(Vector3 world)
        {
            Vector3 v = parentTransform is null ? world : parentTransform.ToLocal(world);
            return Scale(Inverse(lr) * (v - lp), Reciprocal(ls));
        }

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Reciprocal(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    // Made by GameObject.AddComponent<RectTransform>() or new GameObject(name, typeof(RectTransform)).
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Maps straight onto localPosition's x and y, ignoring anchors and pivot, unlike Unity,
        /// where it is the offset from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }

        internal RectTransform() { }
    }

    // Always orthographic here; aspect = Screen.width / Screen.height, the whole screen is the viewport.
    public class Camera : Behaviour
    {
        /// <summary>
        /// Setting this false changes nothing here, since every conversion below stays
        /// orthographic; in Unity it switches the camera to a perspective projection.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5f;

        // The first enabled camera on an active object of the scene.
        public static Camera main => PlayerLoop.MainCamera();

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));

        // Viewport z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 p) => transform.position
            + transform.rotation * new Vector3((p.x - 0.5f) * 2 * HalfWidth, (p.y - 0.5f) * 2 * orthographicSize, p.z);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = Transform.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(d.x / (2 * HalfWidth) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}
