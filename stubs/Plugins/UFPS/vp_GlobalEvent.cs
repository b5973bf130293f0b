// Stand-in of the UFPS plug-in (VisionPunk): vp_GlobalEvent, vp_GlobalEvent<T>, vp_GlobalEventReturn<R> and their callbacks.
using System;
using System.Collections.Generic;

public delegate void vp_GlobalCallback();
public delegate void vp_GlobalCallback<T>(T arg);
public delegate R vp_GlobalCallbackReturn<R>();

/// <summary>
/// Callbacks by event name. Unregister removes an equal delegate (same target and method), so a
/// new delegate instance of the same method works.
/// </summary>
internal static class vp_GlobalEventTable<D> where D : Delegate
{
    private static readonly Dictionary<string, D> _callbacks = new Dictionary<string, D>();

    public static void Register(string name, D callback)
    {
        D old;
        _callbacks.TryGetValue(name, out old);
        _callbacks[name] = (D)Delegate.Combine(old, callback);
    }

    public static void Unregister(string name, D callback)
    {
        D old;
        if (!_callbacks.TryGetValue(name, out old))
        {
            return;
        }
        D rest = (D)Delegate.Remove(old, callback);
        if (rest == null)
        {
            _callbacks.Remove(name);
        }
        else
        {
            _callbacks[name] = rest;
        }
    }

    public static D Find(string name)
    {
        D callback;
        _callbacks.TryGetValue(name, out callback);
        return callback;
    }
}

public static class vp_GlobalEvent
{
    public static void Register(string name, vp_GlobalCallback callback) { vp_GlobalEventTable<vp_GlobalCallback>.Register(name, callback); }

    public static void Unregister(string name, vp_GlobalCallback callback) { vp_GlobalEventTable<vp_GlobalCallback>.Unregister(name, callback); }

    public static void Send(string name)
    {
        vp_GlobalCallback callback = vp_GlobalEventTable<vp_GlobalCallback>.Find(name);
        if (callback != null)
        {
            callback();
        }
    }
}

public static class vp_GlobalEvent<T>
{
    public static void Register(string name, vp_GlobalCallback<T> callback) { vp_GlobalEventTable<vp_GlobalCallback<T>>.Register(name, callback); }

    public static void Unregister(string name, vp_GlobalCallback<T> callback) { vp_GlobalEventTable<vp_GlobalCallback<T>>.Unregister(name, callback); }

    public static void Send(string name, T arg)
    {
        vp_GlobalCallback<T> callback = vp_GlobalEventTable<vp_GlobalCallback<T>>.Find(name);
        if (callback != null)
        {
            callback(arg);
        }
    }
}

public static class vp_GlobalEventReturn<R>
{
    public static void Register(string name, vp_GlobalCallbackReturn<R> callback) { vp_GlobalEventTable<vp_GlobalCallbackReturn<R>>.Register(name, callback); }

    public static void Unregister(string name, vp_GlobalCallbackReturn<R> callback) { vp_GlobalEventTable<vp_GlobalCallbackReturn<R>>.Unregister(name, callback); }

    /// <summary>Calls the listeners and returns the last one's answer (default when none).</summary>
    public static R Send(string name)
    {
        vp_GlobalCallbackReturn<R> callback = vp_GlobalEventTable<vp_GlobalCallbackReturn<R>>.Find(name);
        return callback != null ? callback() : default(R);
    }
}
