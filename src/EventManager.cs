/*
 * Keeps one combined delegate per key, where the key is the event name plus the full names of the
 * argument types. Listeners therefore add, remove and fire only when the name and the type
 * arguments match exactly. Add chains handlers with Delegate.Combine and Remove unchains them,
 * dropping the key once the chain is empty. TriggerEvent looks the chain up and calls its handlers
 * in the order they were added. A key with no listeners does nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 按“事件名 + 参数类型”保存监听函数；同名但参数类型不同的事件互不影响。
/// 移除时传入同一个方法即可（委托按目标对象和方法比较）。
/// </summary>
public class EventManager
{
    private Dictionary<string, Delegate> _listeners = new Dictionary<string, Delegate>();

    private static string GetKey(string eventName, params Type[] argTypes)
    {
        string key = eventName;
        foreach (Type type in argTypes)
        {
            // For example, name "E" with string, int and bool gives
            // "E|System.String|System.Int32|System.Boolean", and with no types the key is just
            // "E". A TriggerEvent<object> therefore never reaches Action<string> listeners.
            key += "|" + type.FullName;
        }
        return key;
    }

    private void Add(string key, Delegate handler)
    {
        Delegate old;
        // When the key is absent, old stays null and Combine returns the handler alone. Adding the
        // same handler twice puts it in the chain twice, so it fires twice.
        _listeners.TryGetValue(key, out old);
        _listeners[key] = Delegate.Combine(old, handler);
    }

    private void Remove(string key, Delegate handler)
    {
        Delegate old;
        if (!_listeners.TryGetValue(key, out old))
        {
            return;
        }
        // Delegate.Remove takes out only the last occurrence. A handler that is not in the chain
        // leaves it unchanged.
        Delegate rest = Delegate.Remove(old, handler);
        // The key is removed once its chain is empty, so Get then returns null and no empty
        // entries remain.
        if (rest == null)
        {
            _listeners.Remove(key);
        }
        else
        {
            _listeners[key] = rest;
        }
    }

    private Delegate Get(string key)
    {
        Delegate handler;
        _listeners.TryGetValue(key, out handler);
        return handler;
    }

    public void AddEventListener(string eventName, Action handler)
    {
        Add(GetKey(eventName), handler);
    }

    public void AddEventListener<T>(string eventName, Action<T> handler)
    {
        Add(GetKey(eventName, typeof(T)), handler);
    }

    public void AddEventListener<T1, T2>(string eventName, Action<T1, T2> handler)
    {
        Add(GetKey(eventName, typeof(T1), typeof(T2)), handler);
    }

    public void AddEventListener<T1, T2, T3>(string eventName, Action<T1, T2, T3> handler)
    {
        Add(GetKey(eventName, typeof(T1), typeof(T2), typeof(T3)), handler);
    }

    public void RemoveEventListener(string eventName, Action handler)
    {
        Remove(GetKey(eventName), handler);
    }

    public void RemoveEventListener<T>(string eventName, Action<T> handler)
    {
        Remove(GetKey(eventName, typeof(T)), handler);
    }

    public void RemoveEventListener<T1, T2>(string eventName, Action<T1, T2> handler)
    {
        Remove(GetKey(eventName, typeof(T1), typeof(T2)), handler);
    }

    public void RemoveEventListener<T1, T2, T3>(string eventName, Action<T1, T2, T3> handler)
    {
        Remove(GetKey(eventName, typeof(T1), typeof(T2), typeof(T3)), handler);
    }

    public void TriggerEvent(string eventName)
    {
        // The key already fixes the delegate's type, so the cast only yields null when nothing is
        // registered.
        Action handler = Get(GetKey(eventName)) as Action;
        if (handler != null)
        {
            // If one handler throws, the handlers after it in the chain do not run, and the
            // exception reaches the caller of TriggerEvent.
            handler();
        }
    }

    public void TriggerEvent<T>(string eventName, T arg)
    {
        Action<T> handler = Get(GetKey(eventName, typeof(T))) as Action<T>;
        if (handler != null)
        {
            handler(arg);
        }
    }

    public void TriggerEvent<T1, T2>(string eventName, T1 arg1, T2 arg2)
    {
        Action<T1, T2> handler = Get(GetKey(eventName, typeof(T1), typeof(T2))) as Action<T1, T2>;
        if (handler != null)
        {
            handler(arg1, arg2);
        }
    }

    public void TriggerEvent<T1, T2, T3>(string eventName, T1 arg1, T2 arg2, T3 arg3)
    {
        Action<T1, T2, T3> handler = Get(GetKey(eventName, typeof(T1), typeof(T2), typeof(T3))) as Action<T1, T2, T3>;
        if (handler != null)
        {
            handler(arg1, arg2, arg3);
        }
    }
}
