// Stand-in of the Unity engine: WWW (a real HTTP GET in the background), AndroidJavaClass (binds a C# stand-in
// by its Java class name) and com.unity3d.player.UnityPlayer.UnitySendMessage (delivered next frame).
using System;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        private readonly Task _task;
        private string _text = "", _error;

        public WWW(string url)
        {
            string target = Engine.MapUrl(url);
            _task = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await _http.GetAsync(target))
                    {
                        _text = await r.Content.ReadAsStringAsync();
                        if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    _error = e.Message;
                }
            });
        }

        public bool isDone { get { return _task.IsCompleted; } }
        public string text { get { return isDone ? _text : ""; } }
        public string error { get { return isDone ? _error : null; } }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        protected Type _type;

        /// <summary>Calls the public static method of that name and argument count.</summary>
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object r = Invoke(methodName, args);
            return r == null ? default : (T)Convert.ChangeType(r, typeof(T));
        }

        private object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            foreach (MethodInfo m in _type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (m.Name != methodName || m.GetParameters().Length != args.Length) continue;
                try { return m.Invoke(null, args); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method " + methodName + " with " + args.Length + " arguments in " + _type.FullName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>Binds the C# type whose full name is the Java class name; an unknown class throws.</summary>
        public AndroidJavaClass(string className)
        {
            _type = Engine.FindType(className, true);
            if (_type == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        /// <summary>Delivered at the start of the next frame to the active object of that name via SendMessage.</summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnityEngine.Engine._messages.Enqueue(new[] { gameObjectName, methodName, message });
        }
    }
}
