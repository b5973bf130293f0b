// Stand-in of the app store (billing): every purchase is refused (unpaid) unless a test called PayForTests(true).
using UnityEngine;

public static class AppStore
{
    private static bool _pays;

    public static void Purchase(string productId, System.Action<string, bool> onResult)
    {
        Debug.Log("AppStore: purchase " + productId + (_pays ? " paid" : " refused (unpaid)"));
        if (onResult != null)
        {
            onResult(productId, _pays);
        }
    }

    public static void PayForTests(bool pays)
    {
        _pays = pays;
    }
}
