// Not a Unity type: the host's hook into the engine stand-in. Loads scenes, runs frames (Start, Update, coroutines,
// LateUpdate, OnGUI, destroys), sends messages, copies objects for Instantiate and fills serializer defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly Engine = typeof(Object).Assembly;
        static readonly List<Component> all = new List<Component>();          // creation order
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> pending = new List<Object>();             // destroyed at the end of the frame
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int tick; // counts frames: a coroutine resumes in a frame after the one it yielded in

        // Forgets every scene object, coroutine and pending destroy; Time back to 0.
        public static void Reset()
        {
            all.Clear();
            routines.Clear();
            pending.Clear();
            loading = false;
            tick = 0;
            Time.deltaTime = Time.time = Time.unscaledTime = 0;
        }

        // Awake/OnEnable are held back while build runs, then sent per component in creation order.
        public static void LoadScene(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var c in all.ToArray()) Wake(c);
        }

        // An asset GameObject: it and what is parented to it get no messages until instantiated.
        public static GameObject NewPrefab(string name) => new GameObject(name) { asset = true };

        // Components of the scene (active or not; no prefabs, none destroyed) that are T.
        public static List<T> FindAll<T>() => all.Where(c => !c.destroyed && InScene(c.go)).OfType<T>().ToList();

        public static void RunFrame(float deltaTime)
        {
            // The given step is used as it is, with no Time.timeScale, so time and unscaledTime
            // always advance together; Unity also caps Time.deltaTime at Time.maximumDeltaTime, a
            // third of a second by default.
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.unscaledTime += deltaTime;
            tick++;
            for (int i = 0; i < all.Count; i++) // objects made in a Start start in this pass too
            {
                var c = all[i];
                if (c.started || !c.enabledCalled || c.destroyed) continue;
                c.started = true;
                if (Send(c, "Start") is IEnumerator start && c is MonoBehaviour mb) StartCoroutine(mb, start);
            }
            Each("Update");
            foreach (var r in routines.ToArray())
                if (!r.done && r.yieldTick < tick && Ready(r)) Step(r);
            Each("LateUpdate");
            Each("OnGUI");
            for (int i = 0; i < pending.Count; i++) DestroyNow(pending[i]);
            pending.Clear();
            all.RemoveAll(c => c.destroyed);
            routines.RemoveAll(r => r.done);
        }

        static void Each(string message)
        {
            foreach (var c in all.ToArray())
                if (c.started && c.enabledCalled && !c.destroyed) Send(c, message);
        }

        static bool InScene(GameObject g)
        {
            for (var t = g.transform; t is not null; t = t.parentTransform) if (t.go.asset) return false;
            return true;
        }

        /// <summary>
        /// Picks the first enabled camera on an object active in the hierarchy, in creation order,
        /// with no tag check; Unity's Camera.main returns only a camera tagged MainCamera.
        /// </summary>
        internal static Camera MainCamera() =>
            all.OfType<Camera>().FirstOrDefault(c => c.enabled && !c.destroyed && c.go.activeInHierarchy);

        // ---- messages and activation ----

        internal static object Send(Component c, string name)
        {
            var key = (c.GetType(), name);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = c.GetType(); method == null && t != null && t != typeof(Object); t = t.BaseType)
                    method = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method == null) return null;
            try { return method.Invoke(c, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        /// <summary>
        /// Prints the exception type, the message and only the first line of the stack trace to the
        /// console; Unity logs such exceptions with the whole trace.
        /// </summary>
        static void Report(Exception e)
        {
            string where = e.StackTrace?.Split('\n')[0].Trim();
            Console.WriteLine("ERROR: " + e.GetType().FullName + ": " + e.Message + (where != null ? "\n  " + where : ""));
        }

        // Awake (once) and OnEnable, if the object is active in the scene.
        static void Wake(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (!c.enabledCalled && (c is not Behaviour b || b.isEnabled) && c.go.activeInHierarchy)
            {
                c.enabledCalled = true;
                Send(c, "OnEnable");
            }
        }

        static void Disable(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Send(c, "OnDisable");
        }

        static void Activate(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray()) Wake(c);
            foreach (var t in g.transform.children.ToArray()) Activate(t.go);
        }

        // Deactivation stops the coroutines of the object's behaviours.
        static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                Disable(c);
            }
            foreach (var t in g.transform.children.ToArray()) if (t.go.active) Deactivate(t.go);
        }

        internal static void HierarchyChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (wasActive && !now) Deactivate(g);
            else if (!wasActive && now) Activate(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go is null || loading || !b.go.activeInHierarchy) return;
            if (b.isEnabled) Wake(b);
            else Disable(b);
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.components.Add(c);
            all.Add(c);
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && g.transform is not RectTransform) ToRectTransform(g);
                return g.transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            FillDefaults(c);
            Attach(g, c);
            if (!loading) Wake(c);
            return c;
        }

        static void ToRectTransform(GameObject g)
        {
            var old = g.transform;
            var rt = new RectTransform { go = g, lp = old.lp, lr = old.lr, ls = old.ls, parentTransform = old.parentTransform };
            rt.children.AddRange(old.children);
            foreach (var child in rt.children) child.parentTransform = rt;
            if (old.parentTransform is Transform p) p.children[p.children.IndexOf(old)] = rt;
            g.components[0] = rt;
            all[all.IndexOf(old)] = rt;
            old.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var r in routines) if (ReferenceEquals(r.owner, owner)) r.done = true;
        }

        /// <summary>
        /// Only WaitForSeconds and a yielded Coroutine are waited on; any other yielded object
        /// resumes in the next frame's pass after Update. A yielded WaitForEndOfFrame therefore
        /// waits a whole frame here, whereas Unity resumes it at the end of the same frame.
        /// </summary>
        static bool Ready(Coroutine r) => r.wait switch
        {
            WaitForSeconds _ => Time.time >= r.resumeAt,
            Coroutine other => other.done,
            _ => true // null or anything else: the next frame
        };

        // Runs the routine to its next yield; a nested IEnumerator runs at once, and its parent goes on when it ends.
        static void Step(Coroutine r)
        {
            while (!r.done && r.stack.Count > 0)
            {
                var top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); r.done = true; return; }
                if (r.done) return;
                if (!moved) { r.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = top.Current;
                r.yieldTick = tick;
                if (r.wait is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
                return;
            }
            r.done = true;
            foreach (var waiter in routines.ToArray()) // as in Unity, whoever yielded this Coroutine goes on at once
                if (!waiter.done && waiter.wait == r) Step(waiter);
        }

        // ---- destroy ----

        internal static void Destroy(Object o)
        {
            if (o && !pending.Contains(o)) pending.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            switch (o)
            {
                case GameObject g:
                    var tree = new List<GameObject>();
                    Collect(g, tree);
                    if (g.activeInHierarchy) Deactivate(g);
                    foreach (var x in tree)
                        foreach (var c in x.components.ToArray()) if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
                    g.transform.parentTransform?.children.Remove(g.transform);
                    foreach (var x in tree)
                    {
                        x.destroyed = true;
                        foreach (var c in x.components) c.destroyed = true;
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) StopCoroutines(mb);
                    Disable(c);
                    if (c.awoken) Send(c, "OnDestroy");
                    c.go.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        static void Collect(GameObject g, List<GameObject> tree)
        {
            tree.Add(g);
            foreach (var t in g.transform.children) Collect(t.go, tree);
        }

        // ---- Instantiate ----

        // A GameObject or component: its whole GameObject is copied, references into it remapped to the copy.
        internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is GameObject || original is Component)
            {
                var source = original as GameObject ?? ((Component)original).go;
                var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                var copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                copy.transform.lp = position ?? source.transform.position;
                copy.transform.lr = rotation ?? source.transform.rotation;
                foreach (var pair in map)
                {
                    if (pair.Key is not Component from || from is Transform) continue;
                    CopyFields(from, pair.Value, from.GetType(), map, 0);
                    if (from is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
                }
                Activate(copy);
                return map[original];
            }
            if (original is ScriptableObject)
            {
                var asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, original.GetType(), null, 0);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            return original.ShallowCopy();
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { active = source.active };
            Transform from = source.transform, to;
            if (from is RectTransform rect) { ToRectTransform(g); ((RectTransform)g.transform).sizeDelta = rect.sizeDelta; }
            to = g.transform;
            to.lp = from.lp; to.lr = from.lr; to.ls = from.ls;
            map[source] = g;
            map[from] = to;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, copy);
                map[c] = copy;
            }
            foreach (var child in from.children)
            {
                var t = CloneTree(child.go, map).transform;
                t.parentTransform = to;
                to.children.Add(t);
            }
            return g;
        }

        // ---- serialization rules ----

        // Game classes: public or [SerializeField] fields of serializable types. Engine stand-in classes: all their state.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (var t = type; !IsBase(t); t = t.BaseType)
            {
                bool engine = t.Assembly == Engine;
                foreach (var f in t.GetFields(Declared))
                {
                    if (engine ? f.IsLiteral : !IsSerialized(f)) continue;
                    object v = f.GetValue(from);
                    f.SetValue(to, engine && !IsSerializable(f.FieldType) ? v : CopyValue(v, f.FieldType, map, depth));
                }
            }
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || type.IsValueType) return v;
            if (v is Object o) return map != null && map.TryGetValue(o, out var mapped) ? mapped : o;
            if (type.IsArray)
            {
                var source = (Array)v;
                var element = type.GetElementType();
                var array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++) array.SetValue(CopyValue(source.GetValue(i), element, map, depth), i);
                return array;
            }
            if (v is IList items)
            {
                var element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items) list.Add(CopyValue(item, element, map, depth));
                return list;
            }
            if (depth >= 10) return null;
            object copy = type.GetConstructor(Declared, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, type, map, depth + 1);
            return copy;
        }

        // Unity's serializer leaves no null string, array, List, AnimationCurve or [Serializable] class in a new
        // component or asset (Object references stay null).
        internal static void FillDefaults(object target) => Fill(target, target.GetType(), 0);

        static void Fill(object target, Type type, int depth)
        {
            for (var t = type; !IsBase(t); t = t.BaseType)
            {
                if (t.Assembly == Engine) continue;
                foreach (var f in t.GetFields(Declared))
                {
                    if (!IsSerialized(f) || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(target);
                    if (v == null) f.SetValue(target, NewDefault(f.FieldType, depth));
                    else if (depth < 7 && IsSerializableClass(f.FieldType)) Fill(v, f.FieldType, depth + 1);
                }
            }
        }

        static object NewDefault(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (IsList(type)) return Activator.CreateInstance(type);
            if (depth >= 7 || type.GetConstructor(Declared, null, Type.EmptyTypes, null) == null) return null;
            object v = Activator.CreateInstance(type, true);
            Fill(v, type, depth + 1);
            return v;
        }

        static bool IsBase(Type t) => t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        static bool IsSerialized(FieldInfo f) => !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsSerializable(Type t) =>
            t.IsArray ? t.GetArrayRank() == 1 && IsElement(t.GetElementType())
            : IsList(t) ? IsElement(t.GetGenericArguments()[0])
            : IsElement(t);

        static bool IsElement(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsValueType ? t.Assembly == Engine || Marked(t) : IsSerializableClass(t));

        static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && !t.IsArray
            && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
            && !(t.Namespace ?? "").StartsWith("System") && (Marked(t) || t.Assembly == Engine);

        static bool Marked(Type t) => t.IsDefined(typeof(SerializableAttribute), false);
    }
}
