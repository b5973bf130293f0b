// Stand-in of the Unity engine: Resources.Load and the reader of the plain text layouts
// (Assets/Scenes/*.scene, Assets/Resources/**/*.prefab|.asset) that stand in for Unity's serialized scenes and assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Layout.LoadResource(path, typeof(T)); }
        public static Object Load(string path) { return Layout.LoadResource(path, typeof(Object)); }
        public static Object Load(string path, Type type) { return Layout.LoadResource(path, type); }
    }

    internal static class Layout
    {
        internal static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        /// <summary>Prefabs (.prefab) and data assets (.asset) are read once and kept as assets; text files load as
        /// TextAsset; art types are blank placeholders named after the path.</summary>
        internal static Object LoadResource(string path, Type type)
        {
            string file = Path.Combine(Engine.DataPath ?? "Assets", "Resources", path);
            bool any = type == typeof(Object);
            if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = (GameObject)Cached("prefab:" + path, () => File.Exists(file + ".prefab") ? Read(file + ".prefab")[0] : null);
                if (go != null) return any || type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (any || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Object so = Cached("asset:" + path, () => File.Exists(file + ".asset") ? Read(file + ".asset")[0] : null);
                if (so != null && type.IsInstanceOfType(so)) return so;
            }
            if (any || type == typeof(TextAsset))
            {
                // Only .txt, .json and .bytes files become a TextAsset here, and a .bytes file is
                // read as text. Unity also imports other text extensions such as .xml, .csv and
                // .yaml.
                Object text = Cached("text:" + path, () =>
                {
                    foreach (string ext in new[] { ".txt", ".json", ".bytes" })
                        if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
                    return null;
                });
                if (text != null) return text;
            }
            // When no file backs the path, a Sprite, Texture, Material or AudioClip request still
            // gets a blank placeholder named after the last part of the path, cached per type and
            // path. Unity's Resources.Load returns null for a path that holds no asset.
            string n = Path.GetFileName(path);
            if (type == typeof(Sprite)) return Cached("sprite:" + path, () => Sprite.Create(new Texture2D(64, 64) { name = n }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f)));
            if (type == typeof(Texture2D) || type == typeof(Texture)) return Cached("texture:" + path, () => new Texture2D(64, 64) { name = n });
            if (type == typeof(Material) || type == typeof(AudioClip)) return Cached(type.Name + ":" + path, () => { var o = (Object)Activator.CreateInstance(type); o.name = n; return o; });
            return null;
        }

        private static Object Cached(string key, Func<Object> make)
        {
            if (!_cache.TryGetValue(key, out Object o)) _cache[key] = o = make();
            return o;
        }

        private static readonly Regex MemberLine = new Regex(@"^\.(?<type>[\w.]+?)\.(?<member>\w+)\s*(?<op>\+?=)\s*(?<value>.*)$");
        private static readonly Regex Listener = new Regex(@"^(?<path>/[^:]+):(?<type>[\w.]+?)\.(?<method>\w+)(\((?<arg>.*)\))?$");

        /// <summary>Builds the objects of a layout file as assets (no lifecycle yet) and sets their members; returns the roots.</summary>
        internal static List<Object> Read(string file)
        {
            var roots = new List<Object>();
            var stack = new List<Object>();
            var members = new List<(int, Object, string)>();
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i].Trim();
                if (text.Length == 0 || text.StartsWith("#")) continue;
                int depth = (lines[i].Length - lines[i].TrimStart().Length) / 2;
                try
                {
                    if (text.StartsWith("."))
                    {
                        if (stack.Count == 0) throw new FormatException("a member line needs an object above it");
                        members.Add((i, stack[Math.Max(0, Math.Min(depth, stack.Count) - 1)], text));
                        continue;
                    }
                    if (depth > stack.Count) throw new FormatException("indented too deep");
                    stack.RemoveRange(depth, stack.Count - depth);
                    int colon = text.LastIndexOf(':');
                    string head = colon < 0 ? text : text.Substring(0, colon).TrimEnd();
                    var types = new List<Type>();
                    if (colon >= 0)
                        foreach (string t in text.Substring(colon + 1).Split(','))
                            if (t.Trim().Length > 0) types.Add(ResolveType(t.Trim()));
                    bool inactive = false;
                    string tag = null;
                    while (head.EndsWith("]") && head.LastIndexOf('[') >= 0)
                    {
                        int open = head.LastIndexOf('[');
                        string opt = head.Substring(open + 1, head.Length - open - 2).Trim();
                        if (opt == "inactive") inactive = true;
                        else if (opt.StartsWith("tag=")) tag = opt.Substring(4);
                        else break;
                        head = head.Substring(0, open).TrimEnd();
                    }
                    Object obj;
                    if (depth == 0 && types.Count == 1 && typeof(ScriptableObject).IsAssignableFrom(types[0]))
                        obj = ScriptableObject.CreateInstance(types[0]);
                    else
                    {
                        var go = new GameObject(head, true) { _activeSelf = !inactive };
                        if (tag != null) go.tag = tag;
                        if (depth > 0) go._transform._parent = ((GameObject)stack[depth - 1])._transform;
                        go._transform._parent?._children.Add(go._transform);
                        foreach (Type t in types) go.AddComponent(t);
                        obj = go;
                    }
                    obj.name = head;
                    if (depth == 0) roots.Add(obj);
                    stack.Add(obj);
                }
                catch (Exception e) { throw Error(file, i, e.Message); }
            }
            foreach ((int line, Object owner, string text) in members)
            {
                try { Apply(owner, text, p => FindInFile(roots, p) ?? throw new FormatException("no object " + p)); }
                catch (Exception e) { throw Error(file, line, e.Message); }
            }
            return roots;
        }

        private static Type ResolveType(string name)
        {
            return (name == "GameObject" ? typeof(GameObject) : Engine.FindType(name, false)) ?? throw new FormatException("unknown type " + name);
        }

        /// <summary>.Type.member = value, or .Type.event += /Path:Type.Method(arg).</summary>
        private static void Apply(Object owner, string text, Func<string, GameObject> resolve)
        {
            Match m = MemberLine.Match(text);
            if (!m.Success) throw new FormatException("expected .Type.member = value");
            Type type = ResolveType(m.Groups["type"].Value);
            object target = !(owner is GameObject go) ? (type.IsInstanceOfType(owner) ? owner : null)
                : type == typeof(GameObject) ? go : go.GetComponent(type);
            if (target == null) throw new FormatException("no " + type.Name + " on " + owner.name);
            MemberInfo member = FindMember(target.GetType(), m.Groups["member"].Value);
            Type mt = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
            if (m.Groups["op"].Value == "=")
            {
                SetValue(member, target, Convert(m.Groups["value"].Value, mt, resolve));
                return;
            }
            var evt = (UnityEventBase)(member is FieldInfo fi ? fi.GetValue(target) : ((PropertyInfo)member).GetValue(target));
            if (evt == null) SetValue(member, target, evt = (UnityEventBase)Activator.CreateInstance(mt, true));
            evt._persistent.Add(ParseListener(m.Groups["value"].Value.Trim(), resolve));
        }

        private static PersistentCall ParseListener(string text, Func<string, GameObject> resolve)
        {
            Match m = Listener.Match(text);
            if (!m.Success) throw new FormatException("expected /Path:Type.Method(arg)");
            GameObject go = resolve(m.Groups["path"].Value);
            Type type = ResolveType(m.Groups["type"].Value);
            Object target = type == typeof(GameObject) ? go : go.GetComponent(type);
            if (target == null) throw new FormatException("no " + type.Name + " on " + go.name);
            string arg = m.Groups["arg"].Success ? m.Groups["arg"].Value.Trim() : "";
            MethodInfo method = Engine.FindMethod(target.GetType(), m.Groups["method"].Value, arg.Length > 0);
            if (method == null) throw new FormatException("no method " + m.Groups["method"].Value + " on " + type.Name);
            var call = new PersistentCall { Target = target, Method = method };
            if (arg.Length > 0 && method.GetParameters().Length == 1)
            {
                call.Arg = Convert(arg, method.GetParameters()[0].ParameterType, resolve);
                call.HasArg = true;
            }
            return call;
        }

        private static GameObject FindInFile(List<Object> roots, string path)
        {
            string[] parts = path.Trim('/').Split('/');
            var root = (GameObject)roots.Find(r => r is GameObject && r.name == parts[0]);
            if (root == null) return null;
            Transform t = root.transform;
            for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
            return t == null ? null : t.gameObject;
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, all);
                if (f != null) return f;
                PropertyInfo p = t.GetProperty(name, all);
                if (p != null) return p;
            }
            throw new FormatException("no member " + name + " on " + type.Name);
        }

        private static void SetValue(MemberInfo m, object target, object value)
        {
            if (m is FieldInfo f) f.SetValue(target, value);
            else
            {
                var p = (PropertyInfo)m;
                if (!p.CanWrite) throw new FormatException("property " + p.Name + " has no setter");
                p.SetValue(target, value);
            }
        }

        /// <summary>A layout value turned into type t: numbers, true/false, "text", #RRGGBB[AA], (x, y[, z[, w]]), enum names,
        /// /Path (an object of the file, as GameObject, Transform or a component), &lt;Resources/Path&gt;, [v, v, ...], null.</summary>
        internal static object Convert(string text, Type t, Func<string, GameObject> resolve)
        {
            text = text.Trim();
            if (text == "null") return null;
            Type elem = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (elem != null && text.StartsWith("["))
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
                foreach (string item in SplitTop(text.Substring(1, text.Length - 2))) list.Add(Convert(item, elem, resolve));
                if (!t.IsArray) return list;
                Array a = Array.CreateInstance(elem, list.Count);
                list.CopyTo(a, 0);
                return a;
            }
            if (text.StartsWith("\"")) text = System.Text.Json.JsonSerializer.Deserialize<string>(text);
            if (t == typeof(string)) return text;
            if (text.StartsWith("/") && resolve != null)
            {
                GameObject go = resolve(text);
                if (go == null) throw new FormatException("no object " + text);
                if (t == typeof(GameObject) || t == typeof(Object)) return go;
                if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
                return go.GetComponent(t) ?? throw new FormatException("no " + t.Name + " on " + text);
            }
            if (text.StartsWith("<") && text.EndsWith(">"))
                return LoadResource(text.Substring(1, text.Length - 2).Trim(), t) ?? throw new FormatException("no resource " + text);
            if (t == typeof(Color) && text.StartsWith("#"))
                return ColorUtility.TryParseHtmlString(text, out Color c) ? c : throw new FormatException("bad color " + text);
            if (text.StartsWith("(") && text.EndsWith(")"))
            {
                var v = new List<float>();
                foreach (string s in SplitTop(text.Substring(1, text.Length - 2))) v.Add(float.Parse(s, CultureInfo.InvariantCulture));
                while (v.Count < 4) v.Add(t == typeof(Color) ? 1 : 0);
                if (t == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (t == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
                if (t == typeof(Color)) return new Color(v[0], v[1], v[2], v[3]);
            }
            if (t == typeof(bool)) return bool.Parse(text);
            if (t.IsEnum) return Enum.Parse(t, text.Substring(text.LastIndexOf('.') + 1));
            if (t.IsPrimitive) return System.Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            throw new FormatException("cannot read " + text + " as " + t.Name);
        }

        private static List<string> SplitTop(string s)
        {
            var parts = new List<string>();
            int level = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted) { if (c == '\\') i++; else if (c == '"') quoted = false; }
                else if (c == '"') quoted = true;
                else if (c == '[' || c == '(') level++;
                else if (c == ']' || c == ')') level--;
                else if (c == ',' && level == 0) { parts.Add(s.Substring(start, i - start)); start = i + 1; }
            }
            if (s.Substring(start).Trim().Length > 0 || parts.Count > 0) parts.Add(s.Substring(start));
            return parts;
        }

        private static FormatException Error(string file, int line, string message)
        {
            return new FormatException(file + ":" + (line + 1) + ": " + message);
        }
    }
}
