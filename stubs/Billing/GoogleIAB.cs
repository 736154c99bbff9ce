// Stand-in for the Google Play in-app billing plug-in: a purchase is answered on the next frame,
// and it is answered unpaid. Only a test's own call (Pay, internal to the tests' assembly) makes
// the next purchase of a product succeed; nothing in the game or the host can call it.
using System;
using System.Collections.Generic;
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

public static class GoogleIAB
{
    static readonly HashSet<string> paid = new HashSet<string>();

    public static event Action<string> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;

    /// <summary>For tests: the next purchase of this product is paid.</summary>
    internal static void Pay(string sku) { paid.Add(sku); }

    public static void purchaseProduct(string sku)
    {
        bool isPaid = paid.Remove(sku);
        EngineHost.NextFrame(() =>
        {
            if (isPaid)
            {
                if (purchaseSucceededEvent != null) purchaseSucceededEvent(sku);
            }
            else if (purchaseFailedEvent != null) purchaseFailedEvent("The payment was not made.");
        });
    }
}
