// Stand-in for the app store's billing service (outside-service stand-in, written from the game's bridge callers).
// Every purchase is refused (not paid) unless a test's own call set NextPurchasePaid first; a restore gives back
// nothing. Answers come at once, through the callback (product id, success).
using System;
using UnityEngine;

public static class BillingStandIn
{
    /// <summary>Set only by a test: the next purchase is paid. Used up by that purchase.</summary>
    public static bool NextPurchasePaid;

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

    /// <summary>There is nothing to give back: calls back (null, false) once.</summary>
    public static void Restore(Action<string, bool> pOnFinished)
    {
        Debug.Log("billing: restore gives back 0 product(s)");
        if (pOnFinished != null)
        {
            pOnFinished(null, false);
        }
    }
}
