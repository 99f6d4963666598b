using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's bridge to the platform plug-ins.
/// </summary>
public class GamePluginManager
{
    #region Share Manager
    private static GamePluginManager mShareManager;

    public static GamePluginManager ShareManager
    {
        get
        {
            if (mShareManager == null)
            {
                mShareManager = new GamePluginManager();
            }
            return mShareManager;
        }
    }
    #endregion

    #region Store
    /// <summary>
    /// The store's bundle id of a product, e.g. "game.store.unlock_all".
    /// </summary>
    public string StoreProductBundleIdentifier(GameStoreProductId pProductId)
    {
        return "game.store." + pProductId.ToString().ToLowerInvariant();
    }
    #endregion

    #region Settings
    // The device build lets the map be dragged and pinched, and keeps the parents' page behind the gate.
    public bool MapSceneAllowGesture
    {
        get { return true; }
    }

    public bool IsParentalGateEnabled
    {
        get { return true; }
    }
    #endregion

    #region Parental Gate
    // The device's parental-gate dialog; the result comes when the person has answered it.
    public IEnumerator ShowParentalGate(Action<bool> pOnFinished)
    {
        bool? tVerified = null;
        ParentalGateStandIn.Show(pVerified => tVerified = pVerified);
        while (tVerified == null)
        {
            yield return null;
        }
        pOnFinished(tVerified.Value);
    }

    public void ShowForParents()
    {
        Debug.Log("GamePluginManager: the page for parents opened");
    }
    #endregion
}
