// Stand-in for the app store's billing service (outside-service stand-in, written from the game's bridge callers).
// Every purchase is refused (not paid) unless a test's own call set NextPurchasePaid first; a restore gives back
// only what a test put in RestorableProducts. Answers come at once, through the callback (product id, success).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingStandIn
{
    /// <summary>Set only by a test: the next purchase is paid. Used up by that purchase.</summary>
    public static bool NextPurchasePaid;

    /// <summary>Filled only by a test: the products a restore gives back.</summary>
    public static readonly List<string> RestorableProducts = new List<string>();

    public static void Purchase(string pProductId, Action<string, bool> pOnFinished)
    {
        bool tPaid = NextPurchasePaid;
        NextPurchasePaid = false;
        Debug.Log("billing: purchase of " + pProductId + (tPaid ? " paid" : " refused (not paid)"));
        if (pOnFinished != null)
        {
            pOnFinished(pProductId, tPaid);
        }
    }

    /// <summary>Calls back (id, true) for each restored product, or (null, false) once when there is none.</summary>
    public static void Restore(Action<string, bool> pOnFinished)
    {
        Debug.Log("billing: restore gives back " + RestorableProducts.Count + " product(s)");
        if (pOnFinished == null)
        {
            return;
        }
        if (RestorableProducts.Count == 0)
        {
            pOnFinished(null, false);
        }
        foreach (string tProductId in RestorableProducts.ToArray())
        {
            pOnFinished(tProductId, true);
        }
    }
}
