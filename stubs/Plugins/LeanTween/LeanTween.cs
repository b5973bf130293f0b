// Stand-in of the LeanTween plug-in: its event listeners (addListener, removeListener, dispatchEvent), LTEvent and LTDescr.
using System;
using System.Collections.Generic;

public static class LeanTween
{
    private static readonly Dictionary<int, List<Action<LTEvent>>> _listeners = new Dictionary<int, List<Action<LTEvent>>>();

    public static void addListener(int eventId, Action<LTEvent> callback)
    {
        List<Action<LTEvent>> list;
        if (!_listeners.TryGetValue(eventId, out list))
        {
            list = new List<Action<LTEvent>>();
            _listeners[eventId] = list;
        }
        list.Add(callback);
    }

    public static bool removeListener(int eventId, Action<LTEvent> callback)
    {
        List<Action<LTEvent>> list;
        return _listeners.TryGetValue(eventId, out list) && list.Remove(callback);
    }

    /// <summary>Calls every listener of the id with an LTEvent of that id.</summary>
    public static void dispatchEvent(int eventId)
    {
        List<Action<LTEvent>> list;
        if (_listeners.TryGetValue(eventId, out list))
        {
            LTEvent evt = new LTEvent(eventId);
            foreach (Action<LTEvent> callback in list.ToArray())
            {
                callback(evt);
            }
        }
    }
}

public class LTEvent
{
    public int id;

    public LTEvent(int id)
    {
        this.id = id;
    }
}

/// <summary>Description of a LeanTween animation (only named by the game).</summary>
public class LTDescr
{
}
