// Stand-in for UnityEngine.Resources, AssetBundle, TextAsset (Unity engine, not available here): absent assets are blank placeholders; also cloning for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityStandIn;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int MaxDepth = 5;
        static int filling, budget;   // nesting of Fill, and blank children it may still make
        internal static bool Filling { get { return filling > 0; } }   // components made by a fill wake after the one it fills
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly core = typeof(Object).Assembly;

        internal static void Clear() { loaded.Clear(); }

        // A blank prefab (not in the world) named name, carrying the MonoBehaviour of that simple name if there is one.
        internal static GameObject Make(string name)
        {
            var go = new GameObject(name, false, true) { phDepth = 0 };
            var t = Script(name);
            if (t != null) go.AddComponent(t);
            if (t == null || t.Name != name) Apply(go, Parts(name));
            return go;
        }

        // The script of the prefab's name, else of that name ignoring case.
        static Type Script(string name)
        {
            if (scripts.TryGetValue(name, out var found)) return found;
            found = ScriptNamed(name, StringComparison.Ordinal) ?? ScriptNamed(name, StringComparison.OrdinalIgnoreCase);
            return scripts[name] = found;
        }
        static Type ScriptNamed(string name, StringComparison cmp)
        {
            Type found = null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var an = asm.GetName().Name;
                if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib") continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (var t in types)
                    if (string.Equals(t.Name, name, cmp) && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition
                        && (found == null || found.Namespace != null && t.Namespace == null)) found = t;
            }
            return found;
        }

        // The host's asset table: the rows of a prefab's name, or of a script's class and the game classes it derives from.
        static IEnumerable<AssetPart> Parts(string key)
        {
            return Engine.Assets != null && Engine.Assets.TryGetValue(key, out var p) ? p : Enumerable.Empty<AssetPart>();
        }
        static List<AssetPart> PartsOf(Type type)
        {
            var l = new List<AssetPart>();
            for (var t = type; t != null && t.Assembly != core; t = t.BaseType) l.AddRange(Parts(t.Name));
            return l;
        }

        // What the table says the object (a prefab, or one with the script) holds: components, hidden children,
        // wired values, animation events.
        static void Apply(GameObject go, IEnumerable<AssetPart> parts)
        {
            foreach (var p in parts)
            {
                var o = p.kind == AssetPart.Kind.Size || p.kind == AssetPart.Kind.At ? null : go.transform.FindPath(p.path, true).gameObject;
                switch (p.kind)
                {
                    case AssetPart.Kind.Holds: break;   // made by the lookup
                    case AssetPart.Kind.Carries: if (o.Get(p.type) == null) o.Attach(p.type, true); break;
                    case AssetPart.Kind.Hidden: o.SetActive(false); break;
                    case AssetPart.Kind.Wired: Wire(o, p.name, p.value); break;
                    case AssetPart.Kind.Ends:
                        var an = (Animator)(o.Get(typeof(Animator)) ?? o.Attach(typeof(Animator), true));
                        var clip = new AnimationClip { name = p.name, length = p.seconds };
                        clip.AddEvent(new AnimationEvent { functionName = (string)p.value, time = p.seconds });
                        an.runtimeAnimatorController.animationClips = an.runtimeAnimatorController.animationClips.Where(c => c.name != p.name).Append(clip).ToArray();
                        break;
                }
            }
        }

        // A component's field of that name (or the object's layer) set to value; a string for an object field is its prefab's path.
        static void Wire(GameObject o, string member, object value)
        {
            if (member == "layer") { o.layer = Convert.ToInt32(value); return; }
            foreach (var c in o.components)
            {
                var f = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null) continue;
                var ft = f.FieldType;
                object v = value;
                if (value is string path && typeof(Object).IsAssignableFrom(ft))
                {
                    var go = (GameObject)Load(path, typeof(GameObject));
                    v = ft == typeof(GameObject) ? go : go.GetComponent(ft);
                }
                else if (!ft.IsInstanceOfType(v)) v = Convert.ChangeType(v, ft);
                f.SetValue(c, v);
                return;
            }
            Debug.LogError("asset table: no field " + member + " on " + o.name);
        }

        internal static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (loaded.TryGetValue(key, out var o) && o) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object)) type = KindOf(path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = Make(name);
                o = type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            else o = Blank(type, name);
            if (o) loaded[key] = o;
            return o;
        }

        // untyped loads: the asset's kind from its folder
        static Type KindOf(string path)
        {
            string p = path.ToLowerInvariant();
            string kind = p.StartsWith("audio/") ? "AudioClip" : p.StartsWith("fonts/") ? "Font" : p.StartsWith("textures/") || p.StartsWith("textues/") ? "Sprite" : null;
            return (kind != null ? core.GetType("UnityEngine." + kind) : null) ?? typeof(GameObject);
        }

        internal static Object Blank(Type type, string name)
        {
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object o;
            try { o = (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { o = (Object)RuntimeHelpers.GetUninitializedObject(type); }
            o.name = name;
            return o;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == core ? !fi.IsInitOnly : (fi.IsPublic || fi.IsDefined(typeof(SerializeField), false)) && (fi.Attributes & FieldAttributes.NotSerialized) == 0 && !fi.IsInitOnly)
                        list.Add(fi);
            return fieldCache[type] = list.ToArray();
        }

        // Wires a placeholder component's serialized fields as a prefab would: blank children, empty arrays and lists.
        internal static void Fill(Component c, int depth)
        {
            if (filling++ == 0) budget = 800;
            try
            {
                var parts = PartsOf(c.GetType());
                FillFields(c, c, depth, parts);
                Apply(c.gameObject, parts);
            }
            finally { filling--; }
        }
        // o is the component or a serializable class it holds (its objects are the component's children too). A field
        // hidden in the inspector holds no object (none could be wired); the table gives sizes and places.
        static void FillFields(object o, Component c, int depth, List<AssetPart> parts)
        {
            foreach (var f in Fields(o.GetType()))
            {
                if (f.DeclaringType.Assembly == core && !f.IsPublic) continue;
                var ft = f.FieldType;
                var size = parts.FirstOrDefault(p => p.kind == AssetPart.Kind.Size && p.name == f.Name);
                if (size != null) { f.SetValue(o, Elements(ft, c, f.Name, size, depth, parts)); continue; }
                var v = f.GetValue(o);
                if (v is Object uo ? uo : v != null) continue;
                if (f.IsDefined(typeof(HideInInspector), false) && typeof(Object).IsAssignableFrom(ft)) continue;
                var at = parts.FirstOrDefault(p => p.kind == AssetPart.Kind.At && p.name == f.Name);
                if (at != null) { f.SetValue(o, ft == typeof(GameObject) ? c.transform.FindPath(at.path, true).gameObject : Child(c, at.path, ft, depth)); continue; }
                if (ft == typeof(string)) f.SetValue(o, "");
                else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly != core && Wired(c, f.Name, ft) is Component w) f.SetValue(o, w);
                else if (ft == typeof(Material)) f.SetValue(o, Blank(ft, f.Name));   // the prefab's material asset
                else if (depth >= MaxDepth || budget-- <= 0) continue;
                else if (ft == typeof(GameObject)) f.SetValue(o, c.transform.FindPath(f.Name, true).gameObject);
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(o, Child(c, f.Name, ft, depth));
                else if (PlainData(ft) && ft != o.GetType())
                {
                    var n = Activator.CreateInstance(ft);
                    f.SetValue(o, n);
                    FillFields(n, c, depth, parts);
                }
            }
        }

        // The component of type t on the blank object at path under c.
        static Component Child(Component c, string path, Type t, int depth)
        {
            var child = c.transform.FindPath(path, true).gameObject;
            child.phDepth = depth + 1;
            return typeof(Transform).IsAssignableFrom(t) ? child.transform : child.Get(t) ?? child.Attach(t, true);
        }

        // An array or list of blank elements: objects under c named as the table says or after the field and index,
        // blank assets, empty strings.
        static object Elements(Type ft, Component c, string field, AssetPart size, int depth, List<AssetPart> parts)
        {
            var et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
            var a = Array.CreateInstance(et, size.size);
            for (int i = 0; i < size.size; i++)
            {
                object e;
                string name = size.names != null ? size.names[i] : field + i;
                if (et == typeof(GameObject)) e = c.transform.FindPath(name, true).gameObject;
                else if (typeof(Component).IsAssignableFrom(et)) e = Child(c, name, et, depth);
                else if (typeof(Object).IsAssignableFrom(et)) e = Blank(et, name);
                else if (et == typeof(string)) e = "";
                else if (PlainData(et)) { e = Activator.CreateInstance(et); FillFields(e, c, depth, parts); }
                else e = et.IsValueType ? Activator.CreateInstance(et) : null;
                a.SetValue(e, i);
            }
            if (ft.IsArray) return a;
            var l = (IList)Activator.CreateInstance(ft);
            foreach (var e in a) l.Add(e);
            return l;
        }

        // A game script the prefab already holds, as its widgets' fields share it: its own object's or one above (e.g.
        // their page; a field of its own kind is itself, not a nested copy), or one made for a field of the same name.
        static Component Wired(Component c, string name, Type t)
        {
            var root = c.transform;
            for (var p = c.transform; p != null; p = p.parent)
            {
                if (p.gameObject.Get(t) is Component x) return x;
                root = p;
            }
            return Named(root, name, t);
        }
        static Component Named(Transform t, string name, Type type)
        {
            if (t.name == name && t.gameObject.Get(type) is Component x) return x;
            foreach (var ch in t.children) if (Named(ch, name, type) is Component y) return y;
            return null;
        }

        internal static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, false, s.transform is RectTransform) { phDepth = s.phDepth, layer = s.layer, tag = s.tag, hideFlags = s.hideFlags };
            if (!s.activeSelf) g.SetActive(false);
            g.transform.CopyFrom(s.transform);
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (var c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = g.Attach(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)n).SetEnabledRaw(b.enabled);
                map[c] = n;
            }
            foreach (var ch in s.transform.children)
            {
                var cg = CloneTree(ch.gameObject, map);
                cg.transform.ParentRaw = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Fields(src.GetType()))
            {
                var v = Copy(f.GetValue(src), map, depth);
                if (v != Keep) f.SetValue(dst, v);
            }
        }

        static readonly object Keep = new object();
        static bool PlainData(Type t)
        {
            return t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System") && !t.Namespace.StartsWith("UnityEngine")) && t.GetConstructor(Type.EmptyTypes) != null;
        }
        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = Copy(a.GetValue(i), map, depth); n.SetValue(e == Keep ? null : e, i); }
                return n;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) { var e = Copy(x, map, depth); n.Add(e == Keep ? null : e); }
                return n;
            }
            if (depth < 5 && PlainData(t))
            {
                var n = Activator.CreateInstance(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return Keep;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Placeholders.Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance) { return Placeholders.Load(path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return Placeholders.Load(path, typeof(T)) as T; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    public class TextAsset : Object
    {
        public string text { get { return ""; } }   // a blank asset holds no text
        public override string ToString() { return text; }
    }

    public class AssetBundle : Object
    {
        string[] names;
        internal static AssetBundle From(string source)
        {
            string n = Path.GetFileNameWithoutExtension(source ?? "bundle").ToLowerInvariant();
            return new AssetBundle { name = n, names = new[] { "assets/" + n + ".prefab" } };
        }
        public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? From(path) : null; }
        public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null || binary.Length == 0 ? null : From("bundle"); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), isDone = true, progress = 1f };
        }
        public string[] GetAllAssetNames() { return (string[])names.Clone(); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type) { return Placeholders.Load(this.name + "/" + Path.GetFileNameWithoutExtension(name), type); }
        public Object[] LoadAllAssets() { return names.Select(n => LoadAsset(n)).ToArray(); }
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}

namespace UnityStandIn
{
    // A row of the host's asset table (Engine.Assets): one thing an absent prefab holds that the game's code relies on.
    // The table is keyed by a prefab's name (what it holds as a whole) or by a script's class name (what every object
    // with that script holds); paths are relative to that object, "" being the object itself.
    public sealed class AssetPart
    {
        internal enum Kind { Holds, Carries, Hidden, Size, At, Wired, Ends }
        internal Kind kind;
        internal string path = "", name;
        internal Type type;
        internal object value;
        internal int size;
        internal string[] names;
        internal float seconds;

        // An object at path (a child the code counts or reaches by index).
        public static AssetPart Holds(string path) { return new AssetPart { kind = Kind.Holds, path = path }; }
        // The component type on the object at path.
        public static AssetPart Carries(Type type, string path = "") { return new AssetPart { kind = Kind.Carries, type = type, path = path }; }
        // The object at path starts hidden.
        public static AssetPart Hidden(string path) { return new AssetPart { kind = Kind.Hidden, path = path }; }
        // The script's array or list field holds n blank elements.
        public static AssetPart Size(string field, int n) { return new AssetPart { kind = Kind.Size, name = field, size = n }; }
        // The script's array or list field holds blank objects of these names.
        public static AssetPart Size(string field, params string[] names) { return new AssetPart { kind = Kind.Size, name = field, size = names.Length, names = names }; }
        // The object of the script's field sits at path.
        public static AssetPart At(string field, string path) { return new AssetPart { kind = Kind.At, name = field, path = path }; }
        // A value wired in the editor: a field of a component of the object at path (or its layer); a string for an
        // object field is the path of the prefab it holds.
        public static AssetPart Wired(string path, string member, object value) { return new AssetPart { kind = Kind.Wired, path = path, name = member, value = value }; }
        // The animator of the object at path has the state, whose clip lasts seconds and ends with the animation event.
        public static AssetPart Ends(string state, float seconds, string animationEvent, string path = "") { return new AssetPart { kind = Kind.Ends, name = state, seconds = seconds, value = animationEvent, path = path }; }
    }
}
