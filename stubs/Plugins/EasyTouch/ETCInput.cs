// Stand-in of the Easy Touch Controls plug-in: ETCInput, the per-control setting whether a touch may slide off it.
using System.Collections.Generic;

public static class ETCInput
{
    private static readonly Dictionary<string, bool> _swipeOut = new Dictionary<string, bool>();

    public static void SetControlSwipeOut(string controlName, bool value)
    {
        _swipeOut[controlName] = value;
    }

    public static bool GetControlSwipeOut(string controlName)
    {
        bool value;
        return _swipeOut.TryGetValue(controlName, out value) && value;
    }
}
