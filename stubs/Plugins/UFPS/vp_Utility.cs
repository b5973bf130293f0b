// Stand-in of the UFPS plug-in (VisionPunk): vp_TimeUtility.Paused and vp_Utility.Activate.
using UnityEngine;

public static class vp_TimeUtility
{
    private static bool _paused;

    /// <summary>Pausing stops scaled time; resuming sets it back to 1.</summary>
    public static bool Paused
    {
        get { return _paused; }
        set
        {
            _paused = value;
            Time.timeScale = value ? 0 : 1;
        }
    }
}

public static class vp_Utility
{
    public static void Activate(GameObject obj, bool activate)
    {
        if (obj != null)
        {
            obj.SetActive(activate);
        }
    }
}
