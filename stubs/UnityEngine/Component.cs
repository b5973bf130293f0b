// Stand-in of the Unity engine: Component, Behaviour, MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _go;

        /// <summary>
        /// A destroyed component still hands out its GameObject and transform here, because
        /// DestroyNow leaves _go set; Unity throws MissingReferenceException when a destroyed
        /// component is used.
        /// </summary>
        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go?._transform; } }
        public override string name { get { return _go?.name; } set { if (_go != null) _go.name = value; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }

        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public Component GetComponent(System.Type type) { return _go.GetComponent(type); }
        public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _go.GetComponentInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { _go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb._awoken && _go != null && _go.activeInHierarchy) Engine.SetLive(mb, value);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && _go != null && _go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started, _live;

        public static void print(object message) { Debug.Log(message); }

        /// <summary>Runs at once to the first yield, then resumes in the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (_go == null || !_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine._coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return StartCoroutine(routine);
        }

        /// <summary>Calls the method of that name after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine._invokes.Add(new Engine.Invocation { Owner = this, Method = methodName, Due = Time._time + time });
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: a stack of nested enumerators and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        internal object _wait;          // null, AsyncOperation, WWW or Coroutine
        internal double _resumeTime;
        internal int _resumeFrame;
        internal bool _endOfFrame;
        internal int _eofFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string _scene;
        internal bool _isDone;
        internal float _progress;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get { return _progress; } }
        public bool isDone { get { return _isDone; } }
    }
}
