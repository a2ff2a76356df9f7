// Stand-in for the app store under UltimateInAppPurchases. No store can be reached here, so every
// purchase answers unpaid; only a test's own call may set paid.
using System;
using UnityEngine;

public static class AppStore
{
    internal static bool paid;

    public static void Purchase(string productId, Action<string, bool> onResult)
    {
        Debug.Log("Purchase " + productId + (paid ? ": paid" : ": failed, unpaid"));
        onResult(productId, paid);
    }
}
