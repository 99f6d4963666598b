using System;
using System.Collections;
using System.Linq;
using TallenorCommon.GlobalCommon;
using UnityEngine;

/// <summary>
/// The store, on the main controller's object: it refreshes the products' infos, then enters the store
/// scene or shows the mini store (one product's popup on the screen UI root). Buying and restoring go to
/// the billing service; a paid or restored product is applied (GameData.PurchaseStoreProduct) and the
/// listeners hear BuySuccessful or Restored; a refused purchase is BuyFailed; the close button is Closed.
/// </summary>
public class GameStoreController : MonoBehaviour
{
    public enum EventState
    {
        BuySuccessful,
        BuyFailed,
        Restored,
        Closed
    }

    public GameObject miniStorePrefab;
    public event Action<EventState> onStoreEvent;
    private bool mStoreProductInfoIsUpdating;
    private GameObject mMiniStore;

    #region Product Infos
    public bool StoreProductInfoIsUpdating
    {
        get { return mStoreProductInfoIsUpdating; }
    }

    public IEnumerator UpdateProductInfosAndEnterStore(bool pBlockTouch)
    {
        yield return StartCoroutine(UpdateProductInfos(pBlockTouch));
        FindObjectOfType<GameSceneManagerBase>().EnterGameScene(GameSceneId.Store);
    }

    public IEnumerator UpdateProductInfosAndShowMiniStore(GameStoreProductId pProductId, bool pBlockTouch)
    {
        yield return StartCoroutine(UpdateProductInfos(pBlockTouch));
        ShowMiniStore(GamePluginManager.ShareManager.StoreProductBundleIdentifier(pProductId));
    }

    // The store service answers the product query on the next frame; the screen mask takes the touches
    // meanwhile when asked to. The scene then updates its price labels.
    private IEnumerator UpdateProductInfos(bool pBlockTouch)
    {
        GameScreenMask tMask = GameMainController.SharedController.MainScreenMask;
        bool tMaskColliderEnabled = tMask.ColliderEnabled;
        mStoreProductInfoIsUpdating = true;
        tMask.ColliderEnabled = tMaskColliderEnabled || pBlockTouch;
        yield return null;
        tMask.ColliderEnabled = tMaskColliderEnabled;
        mStoreProductInfoIsUpdating = false;
        FindObjectOfType<GameSceneManagerBase>().UpdateStoreProductItemPriceLabels();
    }
    #endregion

    #region Mini Store
    private void ShowMiniStore(string pBundleId)
    {
        CloseMiniStore();
        GameMainController tMainController = GameMainController.SharedController;
        TallenorStoreProductItemData tProduct = GameData.SharedData.StoreProductDatas.First(p => p.BundleId == pBundleId);
        mMiniStore = TallenorGlobalDefs.AddChild(tMainController.ScreenRootTrans.gameObject, miniStorePrefab);
        mMiniStore.transform.Find("Label - Title").GetComponent<UILabel>().text = Localization.Get(tProduct.Title);
        UIEventListener.Get(mMiniStore.transform.Find("Button - Buy").gameObject).onClick = o => BillingStandIn.Purchase(pBundleId, OnPurchaseFinished);
        UIEventListener.Get(mMiniStore.transform.Find("Button - Restore").gameObject).onClick = o => BillingStandIn.Restore(OnRestoreFinished);
        UIEventListener.Get(mMiniStore.transform.Find("Button - Close").gameObject).onClick = o => ProcessBackEvent();
        tMainController.MainScreenMask.ColliderEnabled = true;
        tMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0.5f), 0.3f);
    }

    private void CloseMiniStore()
    {
        if (mMiniStore == null)
        {
            return;
        }
        Destroy(mMiniStore);
        mMiniStore = null;
        GameMainController.SharedController.MainScreenMask.ColliderEnabled = false;
        GameMainController.SharedController.ScreenFadeMask(Color.clear, 0.3f);
    }

    // The back key closes the mini store.
    public bool ProcessBackEvent()
    {
        if (mMiniStore == null)
        {
            return false;
        }
        CloseMiniStore();
        Raise(EventState.Closed);
        return true;
    }
    #endregion

    #region Billing
    private void OnPurchaseFinished(string pBundleId, bool pPaid)
    {
        if (!pPaid)
        {
            Raise(EventState.BuyFailed);
            return;
        }
        GameData.SharedData.PurchaseStoreProduct(pBundleId);
        CloseMiniStore();
        Raise(EventState.BuySuccessful);
    }

    private void OnRestoreFinished(string pBundleId, bool pRestored)
    {
        if (!pRestored)
        {
            return;
        }
        GameData.SharedData.PurchaseStoreProduct(pBundleId);
        CloseMiniStore();
        Raise(EventState.Restored);
    }

    private void Raise(EventState pState)
    {
        Debug.Log("store: " + pState);
        if (onStoreEvent != null)
        {
            onStoreEvent(pState);
        }
    }
    #endregion
}
