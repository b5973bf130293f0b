// Stand-in of the VSRATE rate-us plug-in (AppAdvisory.VSRATE): RateUsManager.ShowRateUs only logs that it asked.
using UnityEngine;

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static void ShowRateUs(bool show)
        {
            Debug.Log("RateUs: asked the player to rate the game (" + show + ")");
        }
    }
}
