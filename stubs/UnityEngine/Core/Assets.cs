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
            return go;
        }

        static Type Script(string name)
        {
            if (scripts.TryGetValue(name, out var found)) return found;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var an = asm.GetName().Name;
                if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib") continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (var t in types)
                    if (t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition
                        && (found == null || found.Namespace != null && t.Namespace == null)) found = t;
            }
            return scripts[name] = found;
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
                o = type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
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
            try { FillFields(c, c, depth); } finally { filling--; }
        }
        // o is the component or a serializable class it holds (its objects are the component's children too).
        static void FillFields(object o, Component c, int depth)
        {
            foreach (var f in Fields(o.GetType()))
            {
                if (f.DeclaringType.Assembly == core && !f.IsPublic) continue;
                var ft = f.FieldType;
                var v = f.GetValue(o);
                if (v is Object uo ? uo : v != null) continue;
                if (ft == typeof(string)) f.SetValue(o, "");
                else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly != core && Wired(c, f.Name, ft) is Component w) f.SetValue(o, w);
                else if (ft == typeof(Material)) f.SetValue(o, Blank(ft, f.Name));   // the prefab's material asset
                else if (depth >= MaxDepth || budget-- <= 0) continue;
                else if (ft == typeof(GameObject)) f.SetValue(o, c.transform.FindPath(f.Name, true).gameObject);
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                {
                    var child = c.transform.FindPath(f.Name, true).gameObject;
                    child.phDepth = depth + 1;
                    f.SetValue(o, child.Get(ft) ?? child.Attach(ft, true));
                }
                else if (PlainData(ft) && ft != o.GetType())
                {
                    var n = Activator.CreateInstance(ft);
                    f.SetValue(o, n);
                    FillFields(n, c, depth);
                }
            }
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
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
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
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public Object LoadAsset(string name, Type type) { return Placeholders.Load(this.name + "/" + Path.GetFileNameWithoutExtension(name), type); }
        public Object[] LoadAllAssets() { return names.Select(n => LoadAsset(n)).ToArray(); }
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}
