/*
 * Drives the map scene, where building buttons lead to the other game scenes and the map itself
 * can be dragged and pinch-zoomed. InitUI wires buttons, the invitation controller, the phone news
 * icons and the store listener, and CleanUI detaches most of these handlers. PlayStart then either
 * runs the first-run tutorial or may show a rating prompt, and PlayUpdate counts idle time while
 * polling for phone messages. mPlayStatus, mPopupFinished, the invitation controller's
 * daily-present state and mRateUsIsProcessing together gate UI touch, scene gestures and the back
 * key. Building buttons start a zoom toward the button and then ask the main controller to switch
 * scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TallenorCommon.DressOrganization;
using TallenorCommon.GlobalCommon;
using TallenorCommon.SceneManagement;

[AddComponentMenu("Game/Global/Scene Manager - Map")]
public class GameMapSceneManager : GameSceneManagerBase
{
    #region Enum

    /// <summary>
    /// Scene state checked by AllowUITouch, AllowSceneTouch, SceneIsIdling and ProcessBackEvent;
    /// only Play lets input through, so Animationing and VerifyParentalGate block touches and the
    /// back key while a zoom or parental gate runs.
    /// </summary>
    private enum PlayStatus
    {
        None = 0,
        Play,
        Animationing,
        VerifyParentalGate,
    }

    #endregion Enum


    #region Funciton for MonoBehaviour

    //1.0.2 修正駐留過久造成的閃退問題
    public string backgroundResourceName = "princess_map_bg";
    /// <summary>
    /// Starts at None, becomes Play in PlayStart or when the transition finishes appearing, and
    /// returns to None in PlayEnd.
    /// </summary>
    private PlayStatus mPlayStatus;
    private TallenorDressController mDressController;
    private GameData mData;
    
    private GameUISpriteIDButton mForParentsButton ;                  // 給家長感到按鈕物件
    private TallenorUITransitionPlayer mSceneTransPlayer;
    private GameInvitationController mInvitationController;     // 邀請函控制器
    private Transform mFingerGestureTrans;                      // 手指物件的Transform物件
    private float mLimitWidth;                                  // 手指可以拖曳的螢幕寬度
    private float mLimitHeight;                                 // 手指可以拖曳的螢幕高度
    private float mClampScaleX;                                 // X方向Clamp所需的放大倍率
    private float mClampScaleY;                                 // Y方向Clamp所需的放大倍率

    //首次執行遊戲的教學畫面
    public GameObject firstGameTutorialPrefab;               //第一次開啟遊戲看的到東西
    /// <summary>
    /// Set to true every frame by PlayUpdate once the game is past its first run, and by
    /// OnInvitationFinished; while it is false, UI and scene touches are refused.
    /// </summary>
    private bool mPopupFinished = false;                     //是否有圖片正在跳出
    private bool mRateUsIsProcessing = false;
    private GameRateUs mGameRateUs;
    private GameObject HasNewsObj;
    private GameObject NoNewsObj;

    /// <summary>
    /// Seconds since the last button click; reset in ProcessButtonClick and paused while the daily
    /// present is being handled.
    /// </summary>
    private float mOperationIntervalTime;
    /// <summary>
    /// Screen position from the previous drag or pinch event, so each Updated phase moves the map
    /// only by the change since then.
    /// </summary>
    private Vector3 mHitPointPos;

    // 20200312 add
    private bool mFirstGameTutorialIsProcessing = false;
    /// <summary>
    /// Records which tutorial button closed the tutorial, so ShowFirstGameTutorial knows what to do
    /// after it cleans up.
    /// </summary>
    private GameButtonId mTutorialClickedButtonId;

    /// <summary>
    /// Passes the controller to the base class; this class does no extra work with it.
    /// </summary>
    public override ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;
            if (mGameMainController != null)
            {
            }
        }
    }

    /// <summary>
    /// Caches the shared dress controller and game data used throughout the scene.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;
    }

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        // Marks UI as an element type this scene owns, in addition to whatever the base class
        // registers.
        mOwnedSceneElementTypes |= SceneElementType.UI;
    }

    /// <summary>
    /// 初始化畫面元件
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        // The background texture is swapped for one chosen by LoadResourceMatchDevice; the UV rect
        // is reset to the full texture and the widget is given a fixed size.
        Transform backGround = GameObject.Find("BackGround").transform;
        if (backGround != null)
        {
            //改變背景素材
            Texture texture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture>(backgroundResourceName);
            if (texture != null)
            {
                backGround.GetComponent<UITexture>().mainTexture = texture;
                backGround.GetComponent<UITexture>().uvRect = new Rect(0,0,1,1);
                backGround.GetComponent<UITexture>().SetDimensions(1366, 768);
            }
        }

        // The invitation controller must be initialised before the loop below gives it the
        // DanceDay button as its parent object.
        mInvitationController = GetComponent<GameInvitationController>();
        mInvitationController.Init();
        mInvitationController.onInvitationFinished += OnInvitationFinished;

        // Every sprite button under the UI root gets the shared click and press handlers. The
        // DanceDay and For Parents buttons are also handed to the invitation controller or hidden
        // until the scene transition appears.
        GameUISpriteIDButton[] uiSpriteIDButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton uiButton in uiSpriteIDButtons)
        {
            switch (uiButton.buttonId)
            {
                case GameButtonId.Map_DanceDay:
                    mInvitationController.InvitationParentObject = uiButton.gameObject;
                    mInvitationController.onRemainingLabelFinished += OnRemainingLabelFinished;
                    break;
                case GameButtonId.Main_ForParents:
                    mForParentsButton = uiButton.GetComponent<GameUISpriteIDButton>();
                    mForParentsButton.gameObject.SetActive(false);
                    break;
            }

            uiButton.onWidgetClicked += OnSpriteButtonClicked;
            uiButton.onWidgetPressed += OnSpriteButtonPressed;
        }

        // Sets the locked or unlocked label of each building before the scene is shown.
        UpdateMapBuildingLockStatus();

        // Appear starts the entry transition; OnSceneTransitionAppeared then shows the For Parents
        // button and the invitation and sets the status to Play.
        mSceneTransPlayer = mUiRootTrans.GetComponentInChildren<TallenorUITransitionPlayer>();
        if (mSceneTransPlayer != null)
        {
            mSceneTransPlayer.onUIAppeared += OnSceneTransitionAppeared;
            mSceneTransPlayer.Appear();
        }

        // The transition player's transform is also the object that drag and pinch move and scale,
        // so its on-screen bounds are measured here for later clamping.
        mFingerGestureTrans = mSceneTransPlayer.transform;
        InitFingerGesture();

        // Shows the character and applies the current dress items to it through the dress
        // controller.
        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);
        mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
        mDressController.UpdateStyleItems(false, false, true);

        // Store purchases and restores refresh the building locks through OnStoreProcessEvent.
        mStoreController.onStoreEvent += OnStoreProcessEvent;

        // Both phone icons start hidden; CheckPhoneMessage later shows the one that matches the
        // message state.
        HasNewsObj = GameObject.FindWithTag("Map_Phone_HasNews");
        NoNewsObj = GameObject.FindWithTag("Map_Phone_NoNews");

        if(HasNewsObj != null)
        {
            HasNewsObj.SetActive(false);
        }
        if(NoNewsObj != null)
        {
            NoNewsObj.SetActive(false);
        }
    }

    protected override void CleanUI()
    {
        // Detaches the handlers added in InitUI before the base class cleans up, so the buttons no
        // longer call into this scene.
        if (mUiRootTrans != null)
        {
            GameUISpriteIDButton[] uiSpriteIDButtons =
                mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (GameUISpriteIDButton uiButton in uiSpriteIDButtons)
            {
                uiButton.onWidgetClicked -= OnSpriteButtonClicked;
                uiButton.onWidgetPressed -= OnSpriteButtonPressed;
            }
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.gameObject.SetActive(false);
        }
        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);
        }

        mStoreController.onStoreEvent -= OnStoreProcessEvent;
        mInvitationController.onRemainingLabelFinished -= OnRemainingLabelFinished;

        base.CleanUI();
    }

    /// <summary>
    /// 場景開始後要進行的程序
    /// </summary>
    protected override void PlayStart()
    {
        base.PlayStart();
        // Allows input from here on, unless the scene transition or a popup is still blocking it.
        mPlayStatus = PlayStatus.Play;
        GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.CoverAndMap), true);
        CheckPhoneMessage();
        // On the first run the tutorial is shown instead of the rating prompt. When no face has
        // been chosen yet, the news icon's rotation tween is also stopped.
        if (mData.isFristOpenGame)
        {
            if (mData.SelectedFaceType == GameSelectFaceType.Default)
            {
                if (HasNewsObj != null)
                {
                    TweenRotation tween = HasNewsObj.GetComponentInChildren<TweenRotation>();

                    if (tween != null)
                    {
                        tween.enabled = false;
                    }
                }
            }

            StartCoroutine(ShowFirstGameTutorial());
        }
        else
        {
            if (mData.canShowRateUsPopup)
            {
                showRateUs();
            }
        }
        // The rating prompt is offered at most once per time canShowRateUsPopup is set, and never
        // on the first run.
        mData.canShowRateUsPopup = false;
    }

    /// <summary>
    /// 場景結束前要進行的程序
    /// </summary>
    protected override void PlayEnd()
    {
        // Set before the base call so no input is accepted while the scene is closing.
        mPlayStatus = PlayStatus.None;
        base.PlayEnd();
    }

    /// <summary>
    /// 每個幀數會進行的呼叫函式
    /// </summary>
    protected override void PlayUpdate()
    {
        base.PlayUpdate();
        // Nothing here runs on the first run, so mPopupFinished stays false then and touches
        // remain blocked until the tutorial or invitation flow moves on.
        if (!mData.isFristOpenGame)
        {
            mPopupFinished = true;
            if (!mInvitationController.DailyPresentIsProcessing)
            {
                mOperationIntervalTime += Time.deltaTime;
            }

            // Once idle time passes IdleTimeoutTime the flag stays set; this method does not clear
            // it.
            if (mOperationIntervalTime > mData.IdleTimeoutTime)
            {
                mData.IdleTimeout = true;
            }

            // Polled every frame so the phone icon follows new messages as they arrive.
            CheckPhoneMessage();
        }
    }

    /// <summary>
    /// Switches between the news and no-news icons only when the state changes. The notification
    /// sound therefore plays once per change to "has news", and only when music is on. Nothing
    /// happens unless both icons were found.
    /// </summary>
    public void CheckPhoneMessage()
    {
        if (HasNewsObj != null && NoNewsObj != null)
        {
            if (mData.HasNewMessage())
            {
                if (!HasNewsObj.activeSelf)
                {
                    HasNewsObj.SetActive(true);
                    NoNewsObj.SetActive(false);

                    if (TallenorGlobalDefs.Settings_MusicIsOn)
                    {
                        HasNewsObj.audio.Play();
                    }
                }
            }
            else
            {
                if (!NoNewsObj.activeSelf)
                {
                    HasNewsObj.SetActive(false);
                    NoNewsObj.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// The base handler goes first. After it come the rating popup, then the invitation controller,
    /// and otherwise the scene returns to the main scene. Outside the Play status the event is not
    /// consumed.
    /// </summary>
    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }

        if (mPlayStatus != PlayStatus.Play)
        {
            return false;
        }

        if (mRateUsIsProcessing && mGameRateUs != null)
        {
            mGameRateUs.ProcessBackEvent();
            return true;
        }

        if (mInvitationController != null && mInvitationController.ProcessBackEvent())
        {
            return true;
        }

        // 20200312 add
        if (mFirstGameTutorialIsProcessing)
        {
            HideFirstGameTutorial();
        }

        EnterGameScene(GameSceneId.Main);
        return true;
    }

    #endregion Function for MonoBehaviour


    #region Private Function

    /// <summary>
    /// Projects the gesture object's world bounds to screen space to get its on-screen size. The
    /// clamp scales are the factors needed for that size to cover the screen. For example, a
    /// 1600-pixel-wide map on a 1920-pixel screen gives mClampScaleX = 1920 / 1600 = 1.2.
    /// </summary>
    private void InitFingerGesture()
    {
        Camera nguiCamera = NGUITools.FindCameraForLayer(mFingerGestureTrans.gameObject.layer);
        Bounds widgetBounds = NGUIMath.CalculateAbsoluteWidgetBounds(mFingerGestureTrans);
        Vector3 worldMinPosition = new Vector3(mFingerGestureTrans.position.x - widgetBounds.size.x / 2,
                                               mFingerGestureTrans.position.y - widgetBounds.size.y / 2,
                                               0.0f);
        Vector3 worldMaxPosition = new Vector3(mFingerGestureTrans.position.x + widgetBounds.size.x / 2,
                                               mFingerGestureTrans.position.y + widgetBounds.size.y / 2,
                                               0.0f);

        Vector3 screenMinPosition = nguiCamera.WorldToScreenPoint(worldMinPosition);
        Vector3 screenMaxPosition = nguiCamera.WorldToScreenPoint(worldMaxPosition);

        mLimitWidth = screenMaxPosition.x - screenMinPosition.x;
        mLimitHeight = screenMaxPosition.y - screenMinPosition.y;
        mClampScaleX = Screen.width / mLimitWidth;
        mClampScaleY = Screen.height / mLimitHeight;
    }

    /// <summary>
    /// Adds the "_locked" suffix to the label's localization key at most once, or removes every
    /// occurrence of it. The displayed text is then refreshed from the new key. Buttons without a
    /// UILocalize child are left unchanged.
    /// </summary>
    private void ShowLockFlag(GameUISpriteIDButton pButton, bool pShow)
    {
        UILocalize localize = pButton.GetComponentInChildren<UILocalize>();

        if (localize == null) return;

        if (pShow)
        {
            if (!localize.key.EndsWith("_locked"))
                localize.key += "_locked";
        }
        else
        {
            localize.key = localize.key.Replace("_locked", string.Empty);
        }

        //1.0.2 當家長鎖後又將字換成半形英文的解決方法
        //在切換UILocalize前先強制更新一次字，防治UILocalize的字被切換了，下次進來的時候會抓不到原本的字。
        localize.value = Localization.Get(localize.key);
    }

    #endregion


    #region Override Function - For GameSceneManagerBase

    /// <summary>
    /// Any handled click resets the idle timer. Building buttons zoom toward themselves before the
    /// scene switch, Photo zooming further (3x instead of 2x). Unhandled IDs fall through to the
    /// base class.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        mOperationIntervalTime = 0;
        bool result = true;

        switch (pButton.ButtonId)
        {
            case GameButtonId.Map_Role:
				EnterGameScene(GameSceneId.Role);
                break;

            //1.0.1 加上部件切入的動畫
            case GameButtonId.Map_SPA:
                StartCoroutine(TransitionEnterScene(GameSceneId.Spa, pButton, Vector3.one * 2));
                
                break;
            case GameButtonId.Map_Makeup:
                StartCoroutine(TransitionEnterScene(GameSceneId.Makeup, pButton, Vector3.one * 2));
                break;
            case GameButtonId.Map_Dressup:
                StartCoroutine(TransitionEnterScene(GameSceneId.Dress, pButton, Vector3.one * 2));
                break;
            case GameButtonId.Map_DanceDay:
                StartCoroutine(TransitionEnterScene(GameSceneId.DanceDay, pButton, Vector3.one * 2));
                break;
            case GameButtonId.Map_DanceNight:
                StartCoroutine(TransitionEnterScene(GameSceneId.DanceNight, pButton, Vector3.one * 2));
                break;
			case GameButtonId.Map_Store:
                StartCoroutine(mStoreController.UpdateProductInfosAndEnterStore(true));
				break;
            case GameButtonId.Map_Photo:
                StartCoroutine(TransitionEnterScene(GameSceneId.Photo, pButton, new Vector3(3.0f, 3.0f, 3.0f)));
                break;
            case GameButtonId.Main_ForParents:
                // Opens the For Parents page only after the parental gate passes, and reports the
                // click as a "Map" activity count.
                StartCoroutine(VerifyParentalGateAndProcessAction(GamePluginManager.ShareManager.ShowForParents));

                //更新事件次數
                TallenorAdRewardController.SharedController.ActivitiesNumberCount("Map", new Dictionary<string, string>() { { "Clicks", "For_Parents" } });
                break;
            case GameButtonId.Map_PhoneNews:
                mInvitationController.ShowMessage();
                break;
            default:
                result = false;
                break;
        }

        if (!result)
        {
            result = base.ProcessButtonClick(pButton);
        }

        return result;
    }

    /// <summary>
    /// Hides the app shelf and the For Parents button, then, when map gestures are allowed, zooms
    /// toward the button. After that it asks the main controller to switch scene and ends this
    /// scene.
    /// </summary>
    private IEnumerator TransitionEnterScene(GameSceneId pEnterSceneId, IGameUIButtonIdentifier pButton, Vector3 targetScale)
    {
        //播放動畫時隱藏右上角的關閉按鈕
        mGameMainController.ShowOrHideAppShelf(false);

        //1.0.1 動畫播的時候隱藏小朋友木頭人的按鈕
        mForParentsButton.gameObject.SetActive(false);

        //Enter motion.
        if (GamePluginManager.ShareManager.MapSceneAllowGesture)
        {
            // Blocks all input until the zoom finishes and the scene ends.
            mPlayStatus = PlayStatus.Animationing;

            float targetTime = 4.0f;
            Vector3 targetPosition = Vector3.zero;
            if (pButton != null)
            {
                GameUISpriteIDButton buttonItem = (GameUISpriteIDButton)pButton;
                // The map is moved opposite to the button, scaled by the target zoom, so the
                // button ends up near the centre. A button at (200, 300) with a 2x zoom gives
                // (-400, -600), and y is then clamped to -384.
                targetPosition = buttonItem.transform.localPosition;
                targetPosition.Scale(targetScale * -1.0f);

                //將X, Y座標限制在背景圖的範圍內
                float backgroundHeight = 768.0f;
                targetPosition.y = Mathf.Clamp(targetPosition.y, -backgroundHeight / 2.0f,
                                               backgroundHeight / 2.0f);
            }

            float passedTime = 0.0f;
            // Each frame eases from the current transform toward the target. Once passedTime
            // reaches targetTime the Lerp factor is 1 and returns the target exactly, so the loop
            // ends within about four seconds.
            while (mSceneTransPlayer.transform.localScale != targetScale)
            {
                passedTime += Time.deltaTime;

                Vector3 scale = Vector3.Lerp(mSceneTransPlayer.transform.localScale, targetScale, passedTime / targetTime);
                mSceneTransPlayer.transform.localScale = scale;
                Vector3 pos = Vector3.Lerp(mSceneTransPlayer.transform.localPosition, targetPosition, passedTime / targetTime);
                mSceneTransPlayer.transform.localPosition = pos;

                yield return new WaitForEndOfFrame();
            }
        }

       if (pEnterSceneId == GameSceneId.Store)
        {
            StartCoroutine(mStoreController.UpdateProductInfosAndEnterStore(true));
        }
        else
        {
            // Skipped when gestures are off, in which case the scene is left without any zoom.
            GameMainController.SharedController.WillSwitchNextScene(pEnterSceneId);

            //場景播放結束
            PlayEnd();
        }
    }

    /// <summary>
    /// Maps each button chosen in the invitation to its scene and then allows touches again; other
    /// IDs only clear the popup block.
    /// </summary>
    void OnInvitationFinished(GameButtonId pButtonId)
	{
		switch(pButtonId)
		{
            case GameButtonId.Invitation_Dressup:
                EnterGameScene(GameSceneId.Dress);
                break;
            case GameButtonId.Invitation_Makeup:
                EnterGameScene(GameSceneId.Makeup);
                break;
            case GameButtonId.Invitation_Photo:
                EnterGameScene(GameSceneId.Photo);
                break;
            case GameButtonId.Invitation_Stage:
                EnterGameScene(GameSceneId.DanceDay);
                break;
            case GameButtonId.Invitation_SPA:
                EnterGameScene(GameSceneId.Spa);
                break;
		}

        mPopupFinished = true;
	}

    /// <summary>
    /// 確認是否是家長？
    /// </summary>
    /// <param name="pAction">是家長點進去之後要做啥事。</param>
    private IEnumerator VerifyParentalGateAndProcessAction(System.Action pAction)
    {
        if (pAction == null)
        {
            yield break;
        }

        mPlayStatus = PlayStatus.VerifyParentalGate;

        bool isVerifyed = !GamePluginManager.ShareManager.IsParentalGateEnabled;
        if (!isVerifyed)
        {
            yield return StartCoroutine(GamePluginManager.ShareManager.ShowParentalGate(delegate(bool pIsverified)
            {
                isVerifyed = pIsverified;
            }));
        }

        if (isVerifyed)
        {
            pAction();
        }
		
		mPlayStatus = PlayStatus.Play;
	}

    /// <summary>
    /// UI buttons respond only in Play status, with no daily present in progress and no pending
    /// popup; the base class then has the final say.
    /// </summary>
    protected override bool AllowUITouch
    {
        get
        {
            if (mPlayStatus != PlayStatus.Play)
            {
                return false;
            }

            if (mInvitationController != null && mInvitationController.DailyPresentIsProcessing)
            {
                return false;
            }

            if (!mPopupFinished)
            {
                return false;
            }

            return base.AllowUITouch;
        }
    }

    /// <summary>
    /// Runs when the entry transition ends; only then are the For Parents button and the invitation
    /// card or remaining time shown.
    /// </summary>
    private void OnSceneTransitionAppeared(TallenorUITransitionPlayer pPanel)
    {
        mForParentsButton.gameObject.SetActive(true);
        mInvitationController.ShowInvitationCardOrRemainTime();

        mPlayStatus = PlayStatus.Play;
    }

    /// <summary>
    /// True only in Play status while neither store product info nor a daily present is being
    /// processed.
    /// </summary>
    private bool SceneIsIdling
    {
        get
        {
            if (mPlayStatus != PlayStatus.Play)
            {
                return false;
            }

            if (mStoreController.StoreProductInfoIsUpdating)
            {
                return false;
            }

            if (mInvitationController != null && mInvitationController.DailyPresentIsProcessing)
            {
                return false;
            }

            return true;
        }
    }

    #endregion Override Function - For GameSceneManagerBase


    #region Override Function - For Scene Touch


    /// <summary>
    /// Adds tap, drag and pinch to the gestures the base class accepts in this scene.
    /// </summary>
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        // add this scene supported gesture
        mValidGestureTypes |= TallenorGestureType.Tap |
                              TallenorGestureType.Drag |
                              TallenorGestureType.Pinch;
    }


    /// <summary>
    /// Unlike AllowUITouch, map gestures are also refused while the rating prompt is open, and the
    /// base class is not consulted.
    /// </summary>
    protected override bool AllowSceneTouch
    {
        get
        {
            if (mPlayStatus != PlayStatus.Play)
            {
                return false;
            }

            if (mInvitationController != null && mInvitationController.DailyPresentIsProcessing)
            {
                return false;
            }

            if (!mPopupFinished)
            {
                return false;
            }

            if (mRateUsIsProcessing)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Adds no tap handling of its own; the base result is returned unchanged.
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 處理拖曳的地方，遊戲規格要求在地圖場景時，拖曳可以用手指換位置。
    /// </summary>
    /// <param name="pDragGesture"></param>
    /// <returns></returns>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }

        if (!GamePluginManager.ShareManager.MapSceneAllowGesture) return true;
        if (mGameMainController.ScreenPopupIsShowing) return true;

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                mHitPointPos = pDragGesture.Position;
                break;
            case ContinuousGesturePhase.Updated:
                Vector3 currentPosition = pDragGesture.Position;
                Vector3 offset = currentPosition - mHitPointPos;
                mHitPointPos = currentPosition;
                UpdateFingerGestureTransform(offset, mFingerGestureTrans.localScale.x);
                break;
            case ContinuousGesturePhase.Ended:
                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);
                break;
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// 處理兩指手勢：縮放並移動地圖。
    /// </summary>
    /// <param name="pPinchGesture">捏合手勢</param>
    protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
    {
        if (base.ProcessScenePinchAfterBase(pPinchGesture))
        {
            return true;
        }

        if (!GamePluginManager.ShareManager.MapSceneAllowGesture) return true;

        switch (pPinchGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                mHitPointPos = pPinchGesture.Position;
                break;
            case ContinuousGesturePhase.Updated:
                float delta = pPinchGesture.Delta;
                float scale = Mathf.Clamp(mFingerGestureTrans.localScale.x * (1.0f + (delta * 0.002f)), 0.5f, 2.0f);
                Vector3 currentPosition = pPinchGesture.Position;
                Vector3 offset = currentPosition - mHitPointPos;
                mHitPointPos = currentPosition;
                UpdateFingerGestureTransform(offset * scale, scale);
                break;
            case ContinuousGesturePhase.Ended:
                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Pinch);
                break;
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// Applies an offset and scale to the map while keeping it covering the screen. The scale is
    /// raised to at least the clamp scales, and the map centre is clamped to the screen centre plus
    /// or minus half the overhang.
    /// </summary>
    private void UpdateFingerGestureTransform(Vector3 pOffset, float pScale)
    {
        // Add Drag amount:
        Camera nguiCamera = NGUITools.FindCameraForLayer(mFingerGestureTrans.gameObject.layer);

        // Taking the maximum means the lower pinch limit of 0.5 never shrinks the map below screen
        // size.
        float adjustScale = Mathf.Max(pScale, mClampScaleX, mClampScaleY);
        float limitWidth = mLimitWidth * adjustScale;
        float limitHeight = mLimitHeight * adjustScale;
        // With a 1920-pixel screen and a 2400-pixel scaled width the overhang is 480, so the
        // centre x is kept between 720 and 1200.
        Vector3 screenMinPosition = new Vector3(Screen.width / 2 - (limitWidth - Screen.width) / 2,
                                                Screen.height / 2 - (limitHeight - Screen.height) / 2,
                                                0);
        Vector3 screenMaxPosition = new Vector3(Screen.width / 2 + (limitWidth - Screen.width) / 2,
                                                Screen.height / 2 + (limitHeight - Screen.height) / 2,
                                                0);

        // The offset is added in screen space, and the result is converted back to world space
        // after clamping.
        Vector3 screenFingerPosition = nguiCamera.WorldToScreenPoint(mFingerGestureTrans.position) + pOffset;
        screenFingerPosition.x = Mathf.Clamp(screenFingerPosition.x, screenMinPosition.x, screenMaxPosition.x);
        screenFingerPosition.y = Mathf.Clamp(screenFingerPosition.y, screenMinPosition.y, screenMaxPosition.y);

        mFingerGestureTrans.localScale = Vector3.one * adjustScale;
        mFingerGestureTrans.position = nguiCamera.ScreenToWorldPoint(screenFingerPosition);
    }

    #endregion Override Function - For Scene Touch


    /** The activity paused event callback
	 *  Pause the game.
	 */
    void OnApplicationPause(bool paused)
    {
        // Stops time-based updates while the application is paused and restores normal speed on
        // resume.
        if (paused)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    /// <summary>
    /// 商店有產物(家長鎖購買後)，會呼叫這個方法進行"lock換回非lock"就可以玩了
    /// </summary>
    /// <param name="pState"></param>
    private void OnStoreProcessEvent(GameStoreController.EventState pState)
    {
        if (pState == GameStoreController.EventState.BuySuccessful ||
            pState == GameStoreController.EventState.Restored)
        {
            UpdateMapBuildingLockStatus();
            mInvitationController.UpdateRemainingTimeLabelStatus();
        }
    }


    /// <summary>
    /// Price label refreshes also re-run the lock update by simulating a successful purchase event.
    /// </summary>
    public override void UpdateStoreProductItemPriceLabels()
    {
        base.UpdateStoreProductItemPriceLabels();
        OnStoreProcessEvent(GameStoreController.EventState.BuySuccessful);
    }

    /// <summary>
    /// SPA, DanceDay, DanceNight and Photo are locked or unlocked according to IsSceneAllowEnter.
    /// Makeup, Dressup and Store are always shown unlocked, and Role is left as it is.
    /// </summary>
    private void UpdateMapBuildingLockStatus()
    {
        bool isSceneAllowEnter = false;
        GameUISpriteIDButton[] uiSpriteIDButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton uiButton in uiSpriteIDButtons)
        {
            switch (uiButton.buttonId)
            {
                case GameButtonId.Map_Role:
                    break;
                case GameButtonId.Map_SPA:
                    isSceneAllowEnter = GameData.SharedData.IsSceneAllowEnter(GameSceneId.Spa);
                    ShowLockFlag(uiButton, !isSceneAllowEnter);
                    break;
                case GameButtonId.Map_Makeup:
                    ShowLockFlag(uiButton, false);
                    break;
                case GameButtonId.Map_Dressup:
                    ShowLockFlag(uiButton, false);
                    break;
                case GameButtonId.Map_DanceDay:
                    isSceneAllowEnter = GameData.SharedData.IsSceneAllowEnter(GameSceneId.DanceDay);
                    ShowLockFlag(uiButton, !isSceneAllowEnter);
                    break;
                case GameButtonId.Map_DanceNight:
                    isSceneAllowEnter = GameData.SharedData.IsSceneAllowEnter(GameSceneId.DanceNight);
                    ShowLockFlag(uiButton, !isSceneAllowEnter);
                    break;
                case GameButtonId.Map_Photo:
                    isSceneAllowEnter = GameData.SharedData.IsSceneAllowEnter(GameSceneId.Photo);
                    ShowLockFlag(uiButton, !isSceneAllowEnter);
                    break;
                case GameButtonId.Map_Store:
                    ShowLockFlag(uiButton, false);
                    break;
            }
        }
    }

    /// <summary>
    /// Recomputes the building locks when the invitation's remaining-time label finishes.
    /// </summary>
    void OnRemainingLabelFinished()
    {
        UpdateMapBuildingLockStatus();
    }

    // 20200312 add
    // Tutorial
    IEnumerator ShowFirstGameTutorial()
    {
        if (mFirstGameTutorialIsProcessing)
        {
            yield break;
        }

        mFirstGameTutorialIsProcessing = true;
        GameObject selectFaceButton = null;
        GameObject phoneNewsButton = null;

        GameObject tutorialObj = TallenorGlobalDefs.AddChild(mGameMainController.ScreenRootTrans.gameObject, firstGameTutorialPrefab);
        GameUISpriteIDButton[] buttons = tutorialObj.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton button in buttons)
        {
            if (button.buttonId == GameButtonId.Map_Tutorial_SelectRole)
            {
                selectFaceButton = button.gameObject;
            }
            else if (button.buttonId == GameButtonId.Map_Tutorial_PhoneNews)
            {
                phoneNewsButton = button.gameObject;
            }

            // Tutorial buttons get their own handlers, and their click sounds follow the music
            // setting.
            button.onWidgetClicked += OnTutorialButtonClicked;
            button.onWidgetPressed += OnTutorialButtonPressed;

            UIPlaySound buttonSound = button.GetComponent<UIPlaySound>();
            if (buttonSound != null)
            {
                buttonSound.enabled = mMainController.MusicIsOn;
            }
        }

        //判斷有沒有選過娃娃臉
        //1.奶油娃娃：只會顯示地圖場景跟選擇場景
        //2.沒選過，需要顯示​教學步驟介面 => 顯示電話介面
        if (mData.isFristOpenGame)
        {
            // With the default face the player is sent to choose a role, so the phone step is
            // hidden; otherwise the select-role step is hidden.
            if (mData.SelectedFaceType == GameSelectFaceType.Default)
            {
                phoneNewsButton.SetActive(false);
            }
            else
            {
                selectFaceButton.SetActive(false);
            }
        }

        mGameMainController.MainScreenMask.ColliderEnabled = true;
        Vector3 savedScreenMaskPos = mGameMainController.MainScreenMask.transform.localPosition;
        // The mask is moved in front of the map with its collider on, which blocks touches behind
        // the overlay; its old position is restored afterwards.
        mGameMainController.MainScreenMask.transform.localPosition = new Vector3(0, 0, 0.01f);
        mGameMainController.ScreenFadeMask(new Color(0, 0, 0, 0.5f), 0.3f);

        while (mFirstGameTutorialIsProcessing)
        {
            yield return new WaitForEndOfFrame();
        }
        // Clears the mask and the popup flag that ProcessSceneDragAfterBase checks before the map
        // can be dragged again.
        mGameMainController.ScreenFadeMask(Color.clear, 0.3f);
        mGameMainController.ScreenPopupIsShowing = false;
        mGameMainController.MainScreenMask.ColliderEnabled = false;
        mGameMainController.MainScreenMask.transform.localPosition = savedScreenMaskPos;
        //Destroy game object.
        GameObject.Destroy(tutorialObj);
        tutorialObj = null;

        switch (mTutorialClickedButtonId)
        {
            case GameButtonId.Map_Tutorial_SelectRole:
                EnterGameScene(GameSceneId.Role);
                break;
            case GameButtonId.Map_Tutorial_PhoneNews:
                // After the phone step the message is shown, and the invitation card and locks are
                // refreshed so the map is up to date on return.
                mInvitationController.ShowMessage();
                //爲了跳完電話教學後，回到地圖能顯示出邀請卡
                mInvitationController.ShowInvitationCardOrRemainTime();

                UpdateMapBuildingLockStatus();
                break;
        }
    }

    /// <summary>
    /// Ends the wait loop in ShowFirstGameTutorial, which then does the cleanup.
    /// </summary>
    void HideFirstGameTutorial()
    {
        mFirstGameTutorialIsProcessing = false;
    }

    // Tutorial Button Clicked
    void OnTutorialButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        IGameUIButtonIdentifier button = (IGameUIButtonIdentifier)pButton;
        switch (button.ButtonId)
        {
            case GameButtonId.Map_Tutorial_SelectRole:
                mFirstGameTutorialIsProcessing = false;
                mTutorialClickedButtonId = button.ButtonId;
                break;
            case GameButtonId.Map_Tutorial_PhoneNews:
                mFirstGameTutorialIsProcessing = false;
                mTutorialClickedButtonId = button.ButtonId;
                break;
        }
    }

    // Tutorial Button Pressed
    void OnTutorialButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        // Mirrors press state on the button so it shows its pressed look.
        pButton.Pressed = pIsDown;
    }

    /// <summary>
    /// Loads and instantiates the rating prompt from Resources. While it is open, back events go to
    /// it and map gestures are refused, until it reports that it has finished.
    /// </summary>
    private void showRateUs()
    {
        GameObject rateUs = Instantiate(Resources.Load("common_retaus")) as GameObject;

        if(rateUs != null)
        {
            mGameRateUs = rateUs.GetComponent<GameRateUs>();
            mGameRateUs.onRateUsProcessFinished += OnRateUsProcessFinished;
            mRateUsIsProcessing = true;
        }
    }

    private void OnRateUsProcessFinished()
    {
        mRateUsIsProcessing = false;
    }
}
