// Stand-in of the Unity engine: GameObject (components, activation, Find by name or path, tags, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal RectTransform _transform;
        internal bool _activeSelf = true;
        internal bool _asset;          // part of a loaded prefab asset: no lifecycle, not findable
        internal bool _dontDestroy;
        private string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            _asset = asset;
            // Every object here gets a RectTransform, unlike Unity, where a new GameObject gets a
            // plain Transform.
            _transform = new RectTransform();
            _transform._go = this;
            _components.Add(_transform);
            if (!asset) Engine._roots.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the Tag Manager.
        /// </summary>
        public string tag { get { return _tag; } set { _tag = value; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                    if (!t._go._activeSelf || t._go._asset || t._go._destroyed) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now) { if (now) Engine.Activate(this); else Engine.Deactivate(this); }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in _components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Self, then descendants depth-first; active objects only unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T c = GetComponent<T>();
            if (c != null) return c;
            foreach (Transform ch in _transform._children.ToArray())
            {
                c = ch._go.GetComponentInChildren<T>(includeInactive);
                if (c != null) return c;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            _components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        /// <summary>Calls every method of that name (0 or 1 parameter, private too) on the components of an active object.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in _components.ToArray())
                {
                    MethodInfo m = Engine.FindMethod(c.GetType(), methodName, value != null);
                    if (m == null || c._destroyed) continue;
                    received = true;
                    Engine.SafeInvoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        /// <summary>Active object by name, or by "A/B/C" path ("/A/B" starts at a root).</summary>
        public static GameObject Find(string name) { return Engine.FindPath(name, false); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (GameObject go in Engine.AllObjects(false)) if (go._tag == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.AllObjects(false)) if (go._tag == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
