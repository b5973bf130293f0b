// Stand-in of the NGUI plug-in: NGUITools.FindInParents.
using UnityEngine;

public static class NGUITools
{
    /// <summary>The component on the object itself or on the nearest parent that has one.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        Transform t = go != null ? go.transform : null;
        while (t != null)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
            t = t.parent;
        }
        return null;
    }
}
