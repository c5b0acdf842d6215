// Stand-in for UnityEngine.GameObject (Unity engine, not available here): components, activation, messages, lookup; plus the lifecycle dispatch by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool world, keep;
        internal int phDepth = -1;   // >= 0: a placeholder (asset stand-in) at that fill depth
        bool active = true;

        public GameObject(string name) : this(name, true, false) { }
        internal GameObject(string name, bool inWorld, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            world = inWorld;
            if (inWorld) Engine.roots.Add(this);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string t) { return tag == t; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool World { get { return transform.root.gameObject.world; } }
        internal bool Live { get { return World && activeInHierarchy; } }
        internal int PlaceholderDepth { get { for (var t = transform; t != null; t = t.parent) if (t.gameObject.phDepth >= 0) return t.gameObject.phDepth; return -1; } }
        internal bool IsPlaceholder { get { return PlaceholderDepth >= 0; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = Live;
            active = value;
            if (was != Live) Lifecycle.Propagate(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t) { return Attach(t, true); }
        internal Component Attach(Type t, bool lifecycle)
        {
            if (t == null || t.IsAbstract || !typeof(Component).IsAssignableFrom(t))
            {
                Debug.LogError("AddComponent: " + t + " is not a concrete Component type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (t == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform();
                return transform;
            }
            if (lifecycle)
                foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                    if (r.m_Type0 != null && Get(r.m_Type0) == null) Attach(r.m_Type0, true);
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            components.Add(c);
            if (!lifecycle) return c;
            if (IsPlaceholder) Placeholders.Fill(c, PlaceholderDepth);
            if (Live && !Placeholders.Filling) Lifecycle.Propagate(this, true);   // a fill's own components wake with its root's
            return c;
        }
        void ReplaceTransform()
        {
            var old = transform;
            var rt = new RectTransform { gameObject = this };
            rt.CopyFrom(old);
            var p = old.parent;
            if (p != null) { p.children[p.children.IndexOf(old)] = rt; rt.ParentRaw = p; }
            foreach (var c in old.children) { c.ParentRaw = rt; rt.children.Add(c); }
            components[0] = rt;
            transform = rt;
            old.destroyed = true;
        }

        internal Component Get(Type t)
        {
            foreach (var c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public Component GetComponent(Type t)
        {
            var c = Get(t);
            // On a placeholder, a missing concrete component is added and returned, so the lookup
            // succeeds where Unity's GetComponent would give null; on any other object a miss
            // gives null as in Unity.
            if (c == null && IsPlaceholder && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface) c = AddComponent(t);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { var l = new List<T>(); Collect(l, false, true); return l.ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Collect(l, includeInactive, false);
            return l.Count > 0 ? l[0] : IsPlaceholder ? GetComponent<T>() : default(T);   // a placeholder has what its prefab had
        }
        public Component GetComponentInChildren(Type type)
        {
            foreach (var c in GetComponentsInChildren<Component>()) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(l, includeInactive, false); return l.ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.components) if (c is T x && !c.destroyed) return x;
            return default(T);
        }
        void Collect<T>(List<T> into, bool includeInactive, bool selfOnly)
        {
            if (!selfOnly && !includeInactive && !activeInHierarchy) return;
            foreach (var c in components) if (c is T x && !c.destroyed) into.Add(x);
            if (selfOnly) return;
            foreach (var ch in transform.children) ch.gameObject.Collect(into, includeInactive, false);
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            if (!Send(method, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (var go in Lifecycle.Tree(this)) if (go.activeInHierarchy) any |= go.Send(method, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + method + " has no receiver!");
        }
        bool Send(string method, object value)
        {
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && Lifecycle.Find(c.GetType(), method, 1) != null)
                {
                    any = true;
                    Lifecycle.Call(c, method, value, true);
                }
            return any;
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var r in Engine.roots.ToArray())
            {
                var hit = FindIn(r, first, slash < 0 ? null : path.Substring(slash + 1), rooted);
                if (hit != null) return hit;
            }
            return null;
        }
        static GameObject FindIn(GameObject go, string first, string rest, bool rootOnly)
        {
            if (!go.activeSelf || go.destroyed) return null;
            if (go.name == first)
            {
                if (rest == null) return go;
                var t = go.transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (rootOnly) return null;
            foreach (var ch in go.transform.children)
            {
                var hit = FindIn(ch.gameObject, first, rest, false);
                if (hit != null) return hit;
            }
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            // A tag that no object carries, defined or not, gives an empty array here, whereas
            // Unity throws for a tag that is not defined in its tag list.
            foreach (var go in Engine.AllLive()) if (go.tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }
    }

    // Finds lifecycle and message methods by name (any visibility, inherited), calls them and logs what they throw.
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        // args: -1 = no parameters; 1 = one parameter, or none
        internal static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (cache.TryGetValue(key, out var m)) return m;
            MethodInfo none = null, one = null;
            for (var t = type; t != null && one == null && none == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n == 0 && none == null) none = mi;
                    if (n == 1 && one == null) one = mi;
                }
            m = args == 1 ? one ?? none : none;
            cache[key] = m;
            return m;
        }

        internal static object Call(object target, string name, object arg = null, bool hasArg = false)
        {
            var m = Find(target.GetType(), name, hasArg ? 1 : -1);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static void Propagate(GameObject go, bool on)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (on)
                {
                    if (!go.Live) return;
                    if (!b.awoken) { b.awoken = true; Engine.behaviours.Add(b); Call(b, "Awake"); }
                    if (b.enabled && !b.enabledCalled && go.Live && !b.destroyed) { b.enabledCalled = true; Call(b, "OnEnable"); }
                }
                else
                {
                    if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                    if (b is MonoBehaviour m) m.StopAllCoroutines();
                }
            }
            foreach (var ch in go.transform.children.ToArray())
                if (ch.gameObject.activeSelf && (!on || go.Live)) Propagate(ch.gameObject, on);
        }

        internal static void SetEnabledState(Behaviour b, bool on)
        {
            if (on == b.enabledCalled) return;
            b.enabledCalled = on;
            Call(b, on ? "OnEnable" : "OnDisable");
        }

        internal static List<GameObject> Tree(GameObject go, List<GameObject> into = null)
        {
            into = into ?? new List<GameObject>();
            into.Add(go);
            foreach (var ch in go.transform.children) Tree(ch.gameObject, into);
            return into;
        }
    }
}
