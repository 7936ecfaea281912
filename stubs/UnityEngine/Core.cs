// Stand-in for UnityEngine's object model: Object, Component, Behaviour, MonoBehaviour, ScriptableObject, GameObject
// and coroutines. Messages, frames, destroys and Instantiate's copies are run by PlayerLoop (PlayerLoop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string ownName = "";
        internal bool destroyed;

        // A component's name is its GameObject's.
        public string name
        {
            get => this is Component c && c.go is GameObject g ? g.name : ownName;
            set { if (this is Component c && c.go is GameObject g) g.name = value; else ownName = value; }
        }

        public static T Instantiate<T>(T original) where T : Object => (T)PlayerLoop.Copy(original, null, null);
        public static Object Instantiate(Object original) => PlayerLoop.Copy(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => PlayerLoop.Copy(original, position, rotation);
        public static void Destroy(Object obj) => PlayerLoop.Destroy(obj);

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledCalled, started; // enabledCalled: OnEnable sent and no OnDisable since

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; PlayerLoop.EnabledChanged(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() => PlayerLoop.StopCoroutines(this);
    }

    // Assets: no messages; AlternatingTime and TimeScriptableObject get Start/Update from game code.
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            // Unity sends Awake and OnEnable to a newly created ScriptableObject; one made here
            // gets neither.
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            PlayerLoop.FillDefaults(asset);
            return asset;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>(); // [0] is the Transform
        internal bool asset, active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            PlayerLoop.Attach(this, new Transform());
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;

        // False for prefabs (assets) and everything under them.
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t is not null; t = t.parentTransform)
                    if (!t.go.active || t.go.asset || t.go.destroyed) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            PlayerLoop.HierarchyChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T found && !c.destroyed) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        // AddComponent<RectTransform>() turns the Transform into a RectTransform (keeping values, parent and children).
        public Component AddComponent(Type componentType) => PlayerLoop.AddComponent(this, componentType);

        // Calls the method (any access, no parameters) on every component that has it; the host sends
        // OnMouseUpAsButton and OnApplicationQuit this way.
        public void SendMessage(string methodName)
        {
            foreach (var c in components.ToArray()) PlayerLoop.Send(c, methodName);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        /// <summary>
        /// seconds is public here; in Unity, WaitForSeconds exposes no member for its wait length.
        /// </summary>
        public float seconds { get; }
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>(); // nested IEnumerators on top
        internal object wait;
        internal float resumeAt;
        internal int yieldTick;
        internal bool done;

        internal Coroutine() { }
    }
}
