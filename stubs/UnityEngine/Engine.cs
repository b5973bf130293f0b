// Stand-in of the Unity engine: the player loop. Lifecycle calls, coroutines, invokes, destroys, scene switches,
// cloning, finding objects, and the driver the host and the tests use (Frame, Run, Click, Send, Show).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 0.02f;
        public static TextWriter LogWriter = Console.Out;
        public static bool QuitRequested;
        public static bool IsDevelopmentBuild;
        public static int ScreenWidth = 1334, ScreenHeight = 750;
        public static string ActiveSceneName { get; internal set; } = "";
        /// <summary>Every exception a lifecycle call, message or listener threw (also logged).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>URL prefix rewrites for WWW; starts from WWW_URL_MAP="from=to;from2=to2".</summary>
        public static readonly Dictionary<string, string> UrlMap = ReadUrlMap();
        /// <summary>The device's language (Application.systemLanguage); starts from the locale in LC_ALL or LANG.</summary>
        public static SystemLanguage SystemLanguage = ReadLanguage();

        internal sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
        }

        internal static readonly List<GameObject> _roots = new List<GameObject>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> _invokes = new List<Invocation>();
        internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        internal static readonly Queue<string[]> _messages = new Queue<string[]>();
        internal static readonly List<KeyValuePair<Object, double>> _destroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<AsyncOperation> _asyncLoads = new List<AsyncOperation>();
        internal static string _pendingScene;
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static bool _inEndOfFrame;
        private static string _prefsFile, _dataPath;

        /// <summary>PlayerPrefs file (null = memory only); setting it loads the file.</summary>
        public static string PrefsFile
        {
            get { return _prefsFile; }
            set { _prefsFile = value; PlayerPrefs.Load(value); }
        }

        /// <summary>The Assets folder: searched upward from the current directory, then from the program's folder.</summary>
        public static string DataPath
        {
            get { return _dataPath ?? (_dataPath = SearchAssets(Directory.GetCurrentDirectory()) ?? SearchAssets(AppContext.BaseDirectory)); }
            set { _dataPath = value; }
        }

        private static string SearchAssets(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
            return null;
        }

        private static Dictionary<string, string> ReadUrlMap()
        {
            var map = new Dictionary<string, string>();
            string env = Environment.GetEnvironmentVariable("WWW_URL_MAP");
            if (string.IsNullOrEmpty(env)) return map;
            foreach (string pair in env.Split(';'))
            {
                int i = pair.IndexOf('=');
                if (i > 0) map[pair.Substring(0, i)] = pair.Substring(i + 1);
            }
            return map;
        }

        /// <summary>zh_TW, zh_HK, zh_Hant: traditional; other zh: simplified; ja, pt, en; unset or C/POSIX: English; else Unknown.</summary>
        private static SystemLanguage ReadLanguage()
        {
            // Unity reads the device setting and names many more languages; here only the locale
            // variables count, so LANG=pt_BR.UTF-8 gives Portuguese while LANG=de_DE.UTF-8 gives
            // Unknown rather than German.
            string l = Environment.GetEnvironmentVariable("LC_ALL");
            if (string.IsNullOrEmpty(l)) l = Environment.GetEnvironmentVariable("LANG") ?? "";
            if (l.StartsWith("zh_TW") || l.StartsWith("zh_HK") || l.StartsWith("zh_Hant")) return SystemLanguage.ChineseTraditional;
            if (l.StartsWith("zh")) return SystemLanguage.ChineseSimplified;
            if (l.StartsWith("ja")) return SystemLanguage.Japanese;
            if (l.StartsWith("pt")) return SystemLanguage.Portuguese;
            return l.StartsWith("en") || l == "" || l.StartsWith("C") || l == "POSIX" ? SystemLanguage.English : SystemLanguage.Unknown;
        }

        internal static string MapUrl(string url)
        {
            foreach (var kv in UrlMap)
                if (url.StartsWith(kv.Key, StringComparison.Ordinal)) return kv.Value + url.Substring(kv.Key.Length);
            return url;
        }


        /// <summary>Destroys everything (DontDestroyOnLoad too) and clears time, keys, prefs, caches and queues.</summary>
        public static void Reset()
        {
            foreach (GameObject go in _roots.ToArray()) DestroyNow(go);
            _roots.Clear(); _coroutines.Clear(); _invokes.Clear(); _behaviours.Clear(); _messages.Clear();
            _destroys.Clear(); _asyncLoads.Clear(); _pressed.Clear(); Input._down.Clear(); Layout._cache.Clear(); Exceptions.Clear();
            _pendingScene = null;
            PrefsFile = null;
            Time._time = Time._unscaledTime = 0;
            Time._timeScale = 1f;
            Time._frameCount = 0;
            ScreenWidth = 1334;
            ScreenHeight = 750;
            QuitRequested = false;
            ActiveSceneName = "";
        }

        /// <summary>Loads a scene at once (the start-up scene).</summary>
        public static void LoadFirstScene(string name) { LoadSceneNow(name); }

        /// <summary>Key down during the next frame.</summary>
        public static void PressKey(KeyCode key) { _pressed.Add(key); }

        /// <summary>Runs frames until that much unscaled time has passed (stops early on Application.Quit);
        /// while a coroutine waits on an unfinished WWW, frames take real time, so the download gets that time.</summary>
        public static void Run(float seconds)
        {
            double end = Time._unscaledTime + seconds - 1e-6;
            while (Time._unscaledTime < end && !QuitRequested)
            {
                if (_coroutines.Exists(c => !c._done && c._wait is WWW w && !w.isDone)) System.Threading.Thread.Sleep((int)(FixedStep * 1000));
                Frame();
            }
        }

        /// <summary>One frame: messages, Start, Update, coroutines and invokes, end of frame, destroys, scene loads, time.</summary>
        public static void Frame()
        {
            Input._down.Clear();
            Input._down.UnionWith(_pressed);
            _pressed.Clear();
            int frame = Time._frameCount;

            for (int n = _messages.Count; n > 0; n--)
            {
                string[] m = _messages.Dequeue();
                GameObject target = FindPath(m[0], false);
                if (target == null) Debug.LogWarning("UnitySendMessage: no active object named " + m[0]);
                else target.SendMessage(m[1], m[2]);
            }

            MonoBehaviour[] list = _behaviours.ToArray();
            foreach (MonoBehaviour mb in list)
                if (!mb._destroyed && !mb._started && mb.isActiveAndEnabled)
                {
                    mb._started = true;
                    Call(mb, "Start");
                }
            // Only Start and Update are called each frame; this loop has no FixedUpdate or
            // LateUpdate, which Unity calls around Update, so such methods never run here.
            foreach (MonoBehaviour mb in list)
                if (!mb._destroyed && mb._started && mb.isActiveAndEnabled) Call(mb, "Update");

            foreach (Invocation inv in _invokes.ToArray())
            {
                if (inv.Due > Time._time || !_invokes.Remove(inv) || inv.Owner._destroyed) continue;
                MethodInfo m = FindMethod(inv.Owner.GetType(), inv.Method, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
                else SafeInvoke(inv.Owner, m, null);
            }
            foreach (Coroutine c in _coroutines.ToArray())
                if (!c._done && Ready(c, frame)) Step(c);

            _inEndOfFrame = true;
            foreach (Coroutine c in _coroutines.ToArray())
                if (!c._done && c._endOfFrame && c._eofFrame <= frame)
                {
                    c._endOfFrame = false;
                    Step(c);
                }
            _inEndOfFrame = false;

            // Queued destroys land after the end-of-frame coroutines, so a coroutine resumed by
            // WaitForEndOfFrame still finds the object; Unity carries out destroys before
            // rendering, which comes ahead of WaitForEndOfFrame.
            foreach (var d in _destroys.ToArray())
                if (d.Value <= Time._time)
                {
                    _destroys.Remove(d);
                    DestroyNow(d.Key);
                }

            foreach (AsyncOperation op in _asyncLoads.ToArray())
            {
                // Progress here follows no real loading: it rises by 0.3 per frame, 0 to 0.3 to
                // 0.6 to 0.9, and on the fourth frame, if allowSceneActivation is set, the scene
                // loads at once and progress becomes 1.
                if (op._progress < 0.9f) op._progress = Math.Min(0.9f, (float)Math.Round(op._progress + 0.3f, 2));
                else if (op.allowSceneActivation)
                {
                    _asyncLoads.Remove(op);
                    LoadSceneNow(op._scene);
                    op._progress = 1f;
                    op._isDone = true;
                }
            }
            if (_pendingScene != null)
            {
                string s = _pendingScene;
                _pendingScene = null;
                LoadSceneNow(s);
            }

            _coroutines.RemoveAll(c => c._done);
            _behaviours.RemoveAll(b => b._destroyed);
            // Every frame lasts exactly FixedStep: Time.time grows by 0.02 times timeScale (0.01
            // at timeScale 0.5, nothing when paused) and unscaled time by 0.02, whereas Unity
            // measures the real length of each frame.
            Time._time += FixedStep * Time._timeScale;
            Time._unscaledTime += FixedStep;
            Time._frameCount++;
        }

        /// <summary>A tap: pointer down and click go to the first object (itself or a parent) with such handlers.</summary>
        public static bool Click(string path)
        {
            GameObject go = Require(path);
            var ev = new PointerEventData(null) { pointerCurrentRaycast = new RaycastResult { gameObject = go } };
            // Unity's EventSystem also sends OnPointerUp and reaches only the topmost object a
            // raycast hits; this tap sends no pointer up and reaches the named object even when
            // something covers it.
            bool down = Dispatch<IPointerDownHandler>(go, h => h.OnPointerDown(ev));
            return Dispatch<IPointerClickHandler>(go, h => h.OnPointerClick(ev)) || down;
        }

        private static bool Dispatch<T>(GameObject go, Action<T> call)
        {
            for (Transform t = go.transform; t != null; t = t._parent)
            {
                Component[] handlers = t._go._components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).ToArray();
                if (handlers.Length == 0) continue;
                foreach (Component h in handlers)
                {
                    try { call((T)(object)h); }
                    catch (Exception e) { LogException(e); }
                }
                return true;
            }
            return false;
        }

        /// <summary>Calls METHOD (0 or 1 parameter) on the object's components; arg is converted to the parameter's type.</summary>
        public static void Send(string path, string method, string arg)
        {
            GameObject go = Require(path);
            bool found = false;
            foreach (Component c in go._components.ToArray())
            {
                MethodInfo m = FindMethod(c.GetType(), method, arg != null);
                if (m == null) continue;
                found = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    args = new[] { arg != null ? Layout.Convert(arg, pt, p => FindPath(p, false))
                        : pt.IsValueType || pt.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(pt) : null };
                }
                SafeInvoke(c, m, args);
            }
            if (!found) throw new InvalidOperationException("no method " + method + " on '" + path + "'");
        }

        /// <summary>Active object by name or A/B/C path ("/A/B" starts at a root; "Name#n" is the n-th of same-named siblings).</summary>
        public static GameObject Find(string path) { return FindPath(path, false); }

        private static GameObject Require(string path)
        {
            GameObject go = FindPath(path, false);
            if (go != null) return go;
            throw new InvalidOperationException(FindPath(path, true) == null ? "no object '" + path + "'" : "'" + path + "' is inactive");
        }

        /// <summary>The active objects indented by depth, with texts, toggles, images and buttons: the screen as text.</summary>
        public static string Show(string path = null)
        {
            var sb = new StringBuilder();
            if (path == null) foreach (GameObject root in _roots.ToArray()) ShowNode(root, 0, sb);
            else ShowNode(Require(path), 0, sb);
            return sb.ToString();
        }

        private static void ShowNode(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go._components)
            {
                string hidden = c is Behaviour b && !b.enabled ? " (hidden)" : "";
                if (c is Text t) sb.Append(" [Text ").Append(Quote(t.text)).Append(hidden).Append(']');
                else if (c is Image i) sb.Append(" [Image ").Append(i.sprite == null ? "none" : i.sprite.name).Append(hidden).Append(']');
                else if (c is Toggle tg) sb.Append(" [Toggle ").Append(tg.isOn ? "on" : "off").Append(tg.interactable ? "" : " (not interactable)").Append(']');
                else if (c is Button bt) sb.Append(" [Button").Append(bt.interactable ? "" : " (not interactable)").Append(']');
                else
                {
                    PropertyInfo p = c.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
                    if (p != null && p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0)
                        sb.Append(" [").Append(c.GetType().Name).Append(' ').Append(Quote((string)p.GetValue(c))).Append(hidden).Append(']');
                }
            }
            sb.Append('\n');
            foreach (Transform ch in go._transform._children.ToArray()) ShowNode(ch._go, depth + 1, sb);
        }

        private static readonly System.Text.Json.JsonSerializerOptions _quote = new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private static string Quote(string s) { return System.Text.Json.JsonSerializer.Serialize(s ?? "", _quote); }


        /// <summary>Scene objects in tree order (active ones only unless includeInactive).</summary>
        internal static List<GameObject> AllObjects(bool includeInactive)
        {
            var list = new List<GameObject>();
            foreach (GameObject root in _roots.ToArray()) Walk(root, includeInactive, list);
            return list;
        }

        private static void Walk(GameObject go, bool includeInactive, List<GameObject> list)
        {
            if (go._destroyed || (!includeInactive && !go.activeInHierarchy)) return;
            list.Add(go);
            foreach (Transform ch in go._transform._children) Walk(ch._go, includeInactive, list);
        }

        internal static GameObject FindPath(string path, bool includeInactive)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in AllObjects(includeInactive))
            {
                if (!Named(go, parts[parts.Length - 1], includeInactive)) continue;
                Transform t = go._transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t._parent;
                    ok = t != null && Named(t._go, parts[i], includeInactive);
                }
                if (ok && (!rooted || t._parent == null)) return go;
            }
            return null;
        }

        /// <summary>"Name", or "Name#n": the n-th (from 1) of the siblings of that name (active ones unless includeInactive).</summary>
        private static bool Named(GameObject go, string part, bool includeInactive)
        {
            int hash = part.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out int n)) return go.name == part;
            string name = part.Substring(0, hash);
            IEnumerable<GameObject> siblings = go._transform._parent == null ? _roots : go._transform._parent._children.Select(t => t._go);
            return go.name == name && siblings.Where(s => s.name == name && (includeInactive || s.activeInHierarchy)).ElementAtOrDefault(n - 1) == go;
        }


        internal static void Activate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform ch in go._transform._children.ToArray())
                if (ch._go.activeInHierarchy) Activate(ch._go);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    SetLive(mb, false);
                    StopRoutines(mb);
                }
            foreach (Transform ch in go._transform._children.ToArray())
                if (ch._go._activeSelf) Deactivate(ch._go);
        }

        /// <summary>Awake once (the first time active), then OnEnable when enabled.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                _behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb._destroyed && mb._go.activeInHierarchy) SetLive(mb, true);
        }

        /// <summary>OnEnable / OnDisable, once per change.</summary>
        internal static void SetLive(MonoBehaviour mb, bool live)
        {
            if (mb._live == live) return;
            mb._live = live;
            Call(mb, live ? "OnEnable" : "OnDisable");
        }

        internal static void StopRoutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in _coroutines) if (ReferenceEquals(c._owner, mb)) c._done = true;
            _invokes.RemoveAll(i => ReferenceEquals(i.Owner, mb));
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            // A lifecycle method such as Start or Update that takes one parameter is still called
            // here, with null for its argument; Unity does not call such a method and logs a
            // script error instead.
            MethodInfo m = FindMethod(mb.GetType(), name, false);
            if (m != null) SafeInvoke(mb, m, null);
        }

        private static readonly Dictionary<(Type, string, bool), MethodInfo> _methods = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>The most derived method of that name with 0 or 1 parameter (private too); withArg prefers 1.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (_methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null && t != typeof(object) && zero == null && one == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    if (n == 1 && one == null) one = m;
                }
            found = withArg ? one ?? zero : zero ?? one;
            _methods[(type, name, withArg)] = found;
            return found;
        }

        /// <summary>Invokes, logging what it throws as Unity does; an IEnumerator result runs as a coroutine.</summary>
        internal static object SafeInvoke(object target, MethodInfo m, object[] args)
        {
            if (args == null && m.GetParameters().Length == 1) args = new object[] { null };
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
                return r;
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            LogWriter.WriteLine("Exception: " + e);
        }


        private static bool Ready(Coroutine c, int frame)
        {
            if (c._endOfFrame || c._resumeFrame > frame) return false;
            switch (c._wait)
            {
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                case Coroutine other: return other._done;
                default: return Time._time >= c._resumeTime - 1e-6;
            }
        }

        /// <summary>Runs the coroutine to its next yield.</summary>
        internal static void Step(Coroutine c)
        {
            while (!c._done)
            {
                if (c._owner._destroyed) { c._done = true; return; }
                IEnumerator top = c._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    c._done = true;
                    return;
                }
                if (!more)
                {
                    c._stack.Pop();
                    if (c._stack.Count == 0) c._done = true;
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { c._stack.Push(nested); continue; }
                c._wait = null;
                c._resumeTime = 0;
                c._resumeFrame = Time._frameCount + 1;
                c._endOfFrame = false;
                if (cur is WaitForSeconds w) c._resumeTime = Time._time + w._seconds;
                else if (cur is WaitForEndOfFrame)
                {
                    c._endOfFrame = true;
                    c._eofFrame = _inEndOfFrame ? Time._frameCount + 1 : Time._frameCount;
                }
                else if (cur is AsyncOperation || cur is WWW || cur is Coroutine) c._wait = cur;
                return;
            }
        }


        internal static void QueueDestroy(Object obj, float t) { _destroys.Add(new KeyValuePair<Object, double>(obj, Time._time + t)); }

        /// <summary>OnDisable and OnDestroy, then the object leaves the tree and compares equal to null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go._transform._parent != null) go._transform._parent._children.Remove(go._transform);
                _roots.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    SetLive(mb, false);
                    StopRoutines(mb);
                    if (mb._awoken) Call(mb, "OnDestroy");
                }
                c._go?._components.Remove(c);
                c._destroyed = true;
            }
            else obj._destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform ch in go._transform._children.ToArray()) DestroyTree(ch._go);
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopRoutines(mb);
                    if (mb._awoken) Call(mb, "OnDestroy");
                }
            foreach (Component c in go._components) c._destroyed = true;
            go._destroyed = true;
        }


        /// <summary>Destroys every root not kept by DontDestroyOnLoad, builds the scene file, then Awake/OnEnable in file order.</summary>
        internal static void LoadSceneNow(string name)
        {
            // Scenes come from text files, so a scene named X is read from Scenes/X.scene under
            // DataPath, rather than from the build settings Unity uses; a missing file leaves the
            // current scene in place.
            string file = Path.Combine(DataPath ?? "Assets", "Scenes", name + ".scene");
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded (" + file + ")");
                return;
            }
            foreach (GameObject go in _roots.ToArray()) if (!go._dontDestroy) DestroyNow(go);
            List<Object> roots = Layout.Read(file);
            ActiveSceneName = name;
            foreach (Object o in roots)
                if (o is GameObject go)
                {
                    SetAsset(go, false);
                    _roots.Add(go);
                }
            // Awake and OnEnable run object by object in the order of the scene file, once every
            // root has been built; Unity promises no order between objects.
            foreach (Object o in roots)
                if (o is GameObject go && go.activeInHierarchy) Activate(go);
        }

        internal static void SetAsset(GameObject go, bool asset)
        {
            go._asset = asset;
            foreach (Transform ch in go._transform._children) SetAsset(ch._go, asset);
        }


        /// <summary>Clones the whole tree; serialized fields are copied and references into the tree re-pointed to the copy.</summary>
        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = CloneNode(src, map);
            foreach (var kv in map.ToArray())
                if (kv.Key is Component c) CopyFields(c, kv.Value, map, 0);
            root.name = src.name + "(Clone)";
            SetAsset(root, false);
            root._transform.Attach(parent);
            if (placed)
            {
                root._transform.position = position;
                root._transform.rotation = rotation;
            }
            if (root.activeInHierarchy) Activate(root);
            return (Object)map[original];
        }

        private static GameObject CloneNode(GameObject s, Dictionary<object, object> map)
        {
            var d = new GameObject(s.name, true) { tag = s.tag };
            d._activeSelf = s._activeSelf;
            map[s] = d;
            map[s._transform] = d._transform;
            foreach (Component c in s._components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc._go = d;
                d._components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform ch in s._transform._children)
            {
                GameObject dc = CloneNode(ch._go, map);
                dc._transform._parent = d._transform;
                d._transform._children.Add(dc._transform);
            }
            return d;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serialized(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
        }

        /// <summary>What Unity serializes: primitives, strings, enums, structs, Objects, lists/arrays of those, events, [Serializable] classes.</summary>
        private static bool Serialized(Type t)
        {
            // Broader than Unity: any struct counts, not only [Serializable] ones and Unity's own,
            // and lists or arrays of lists count too, while Unity serializes neither nested
            // collections nor such structs.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null [Serializable] class field stays null in the copy; Unity's serializer does
            // not keep such a field null and gives the copy a new default instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is UnityEventBase e) return e.CloneWith(x => x != null && map.TryGetValue(x, out object mx) ? (Object)mx : x);
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object x in list) nl.Add(CopyValue(x, map, depth));
                return nl;
            }
            // Nesting stops sooner than in Unity: a class object eight levels below the component
            // is still copied, but the ninth level comes out null, while Unity's serializer goes
            // to a depth of 10.
            if (depth > 7) return null;
            object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }


        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private static bool _loadedAll;

        /// <summary>A type by full name (or, unless fullNameOnly, by class name) over the loaded assemblies,
        /// loading every *.dll of the program's folder on a miss.</summary>
        internal static Type FindType(string name, bool fullNameOnly)
        {
            string key = (fullNameOnly ? "F:" : "N:") + name;
            if (_types.TryGetValue(key, out Type found)) return found;
            found = Search(name, fullNameOnly);
            if (found == null && !_loadedAll)
            {
                _loadedAll = true;
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try
                    {
                        AssemblyName an = AssemblyName.GetAssemblyName(dll);
                        if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == an.Name)) Assembly.Load(an);
                    }
                    catch (Exception) { }
                }
                found = Search(name, fullNameOnly);
            }
            if (found != null || _loadedAll) _types[key] = found;
            return found;
        }

        private static Type Search(string name, bool fullNameOnly)
        {
            var candidates = new List<Type>();
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                string an = asm.GetName().Name;
                bool framework = an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib" || an.StartsWith("xunit");
                Type exact = asm.GetType(name, false);
                if (exact != null) return exact;
                if (fullNameOnly || framework) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in types) if (t.Name == name && !t.IsGenericTypeDefinition) candidates.Add(t);
            }
            return candidates.OrderBy(t => typeof(Object).IsAssignableFrom(t) ? 0 : 1).ThenBy(t => t.Namespace == null ? 0 : 1).FirstOrDefault();
        }
    }
}
