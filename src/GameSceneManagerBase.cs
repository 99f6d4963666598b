using TallenorCommon.GlobalCommon;
using TallenorCommon.SceneManagement;

/// <summary>
/// The game's scene base: the main and store controllers, the scene's id (given by the main controller),
/// leaving for another scene, the UI buttons' clicks (Common_Map goes to the map), the back key, and the
/// purchase lock: a scene that GameData does not let in (ShouldLockScene) locks once it is built, holding
/// scene and UI touch and showing the mini store for its product; a purchase or restore that opens the
/// scene lifts the lock, and closing the mini store while locked leaves for the map.
/// </summary>
public abstract class GameSceneManagerBase : TallenorSceneManagerBase
{
    protected GameMainController mGameMainController;
    protected GameStoreController mStoreController;
    protected bool mSceneIsLocking;
    private GameSceneId mSceneId;

    public GameSceneId SceneId
    {
        get { return mSceneId; }
        set { mSceneId = value; }
    }

    public override ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;
            mGameMainController = (GameMainController)value;
            mStoreController = mGameMainController.GetComponent<GameStoreController>();
        }
    }

    protected override bool IsSceneReadyForExit
    {
        get { return mGameMainController.CopyDressStartPrepared && base.IsSceneReadyForExit; }
    }

    protected override void Clean()
    {
        mStoreController.onStoreEvent -= OnLockStoreEvent;
        base.Clean();
    }

    public void EnterGameScene(GameSceneId pSceneId)
    {
        mGameMainController.WillSwitchNextScene(pSceneId);
        PlayEnd();
    }

    #region Buttons
    protected virtual bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        if (pButton.ButtonId != GameButtonId.Common_Map)
        {
            return false;
        }
        EnterGameScene(GameSceneId.Map);
        return true;
    }

    // The back key closes the mini store first.
    public virtual bool ProcessBackEvent()
    {
        return mStoreController.ProcessBackEvent();
    }

    protected void OnSpriteButtonClicked<T>(TallenorUIWidget<T> pButton)
    {
        if (AllowUITouch)
        {
            ProcessButtonClick((IGameUIButtonIdentifier)pButton);
        }
    }

    protected void OnSpriteButtonPressed<T>(TallenorUIWidget<T> pButton, bool pIsDown)
    {
        pButton.Pressed = pIsDown && AllowUITouch;
    }

    protected void OnSwitchSpriteButtonClicked<T>(TallenorUIWidget<T> pButton)
    {
        OnSpriteButtonClicked(pButton);
    }

    protected void OnSwitchSpriteButtonPressed<T>(TallenorUIWidget<T> pButton, bool pIsDown)
    {
        OnSpriteButtonPressed(pButton, pIsDown);
    }

    // The store has refreshed the products' infos.
    public virtual void UpdateStoreProductItemPriceLabels()
    {
    }
    #endregion

    #region Purchase Lock
    protected bool ShouldLockScene
    {
        get { return !GameData.SharedData.IsSceneAllowEnter(mSceneId); }
    }

    protected override bool AllowSceneTouch
    {
        get { return !mSceneIsLocking && base.AllowSceneTouch; }
    }

    protected override bool AllowUITouch
    {
        get { return !mSceneIsLocking && base.AllowUITouch; }
    }

    // Subscribed after the scene's own UI, so a scene's store handler sees the lock before it is lifted here.
    protected override void ProcessWhenSceneInited()
    {
        base.ProcessWhenSceneInited();
        if (!ShouldLockScene)
        {
            return;
        }
        mSceneIsLocking = true;
        mStoreController.onStoreEvent += OnLockStoreEvent;
        StartCoroutine(mStoreController.UpdateProductInfosAndShowMiniStore(LockProductId, true));
    }

    private void OnLockStoreEvent(GameStoreController.EventState pState)
    {
        if (!mSceneIsLocking)
        {
            return;
        }
        if (!ShouldLockScene)
        {
            mSceneIsLocking = false;
        }
        else if (pState == GameStoreController.EventState.Closed)
        {
            EnterGameScene(GameSceneId.Map);
        }
    }

    private GameStoreProductId LockProductId
    {
        get
        {
            switch (mSceneId)
            {
                case GameSceneId.Spa:
                    return GameStoreProductId.SceneLimitation_Spa;
                case GameSceneId.Photo:
                    return GameStoreProductId.SceneLimitation_Photo;
                default:
                    return GameStoreProductId.SceneLimitation_Dance;
            }
        }
    }
    #endregion
}
