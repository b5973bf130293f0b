// Stand-in of the UFPS plug-in (VisionPunk): the player event types vp_Activity, vp_Activity<V>, vp_Attempt<V>, vp_Value<V>.
using UnityEngine;

/// <summary>
/// A state that starts and stops (dead, attacking, switching weapon). Stop(t) keeps it from
/// starting again for t seconds of game time.
/// </summary>
public class vp_Activity
{
    private float _blockedUntil = float.MinValue;

    public bool Active { get; private set; }

    /// <summary>The argument of the last TryStart&lt;T&gt;.</summary>
    public object Argument;

    /// <summary>Optional check that must pass before the activity starts.</summary>
    public System.Func<bool> StartConditions;

    /// <summary>Optional work done when the activity starts.</summary>
    public System.Action StartCallbacks;

    public bool TryStart()
    {
        if (Active || Time.time < _blockedUntil)
        {
            return false;
        }
        if (StartConditions != null && !StartConditions())
        {
            return false;
        }
        Start();
        return true;
    }

    public void Start()
    {
        Active = true;
        if (StartCallbacks != null)
        {
            StartCallbacks();
        }
    }

    public void Stop(float blockTime = 0)
    {
        Active = false;
        _blockedUntil = System.Math.Max(_blockedUntil, Time.time + blockTime);
    }
}

/// <summary>An activity started with an argument (e.g. the weapon index).</summary>
public class vp_Activity<V> : vp_Activity
{
    public bool TryStart<T>(T argument)
    {
        Argument = argument;
        return TryStart();
    }
}

/// <summary>A one-shot request that succeeds or fails; Try is bound by the event handler.</summary>
public class vp_Attempt<V>
{
    public delegate bool Tryer(V value);

    public Tryer Try = delegate { return false; };
}

/// <summary>A value read through the event handler; Get is bound by the event handler.</summary>
public class vp_Value<V>
{
    public delegate V Getter();

    public Getter Get = delegate { return default(V); };
}
