/*
 * Runs the makeup scene as a state machine that PlayUpdate advances each frame and that decides
 * when touch input is accepted. Init, InitContent and InitUI prepare the shared option results in
 * GameData, the character's pose and the tagged NGUI panels. PlayStart moves to step 0, which sets
 * DressIconPrepare so that PlayUpdate builds the icon page once its atlases are loaded and the
 * panel has hidden. Icon clicks queue dress or skin changes, which PlayUpdate applies once they
 * are loaded. Dragging an icon loads a MakeupStepData and streams screen points to the makeup
 * controller. CleanContent turns the option results into a score, and CleanContent and CleanUI
 * undo and release what the scene changed.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using TallenorCommon.DressOrganization;
using TallenorCommon.GlobalCommon;
using TallenorCommon.MakeupSalon;
using TallenorCommon.SceneManagement;

public class GameMakeUpSceneManager : GameSceneManagerBase {

    /// <summary>
    /// GetMakeUpStepData casts these values to int and stores them as MakeupStepData.layerId. The
    /// enum is public and nested, so other classes reach it as
    /// GameMakeUpSceneManager.MakeupLayerId.
    /// </summary>
    public enum MakeupLayerId {
        LayerId_Foundation = 0,
        LayerId_LipGloss = 1,
        LayerId_Rouge = 2,
        LayerId_EyeShadow = 3,
        LayerId_LipStick = 1,
        LayerId_EyeLine = 4,
        LayerId_EyeBrow = 5,
        LayerId_FacePainting = 6,
    }

    /// <summary>
    /// DressPlay is the only state in which AllowUITouch and AllowSceneTouch can pass.
    /// DressPrepare, DressIconPrepare and DressSkinSwitch are waits that PlayUpdate polls every
    /// frame until the dress controller reports the needed assets ready; ResumeDressPlayStatus then
    /// returns to DressPlay. PlayEnd sets None, and in None PlayUpdate does nothing.
    /// </summary>
    private enum PlayStatus {
        None,
        DressPrepare,
        DressIconPrepare,
        DressPlay,
        DressSkinSwitch,
        DressMakeUpMode,
    }

    private bool mMakeUpMode;
    private PlayStatus mPlayStatus;
    private GameData mData;
    private TallenorDressController mDressController;
    private TallenorDressAssetManager mDressAssetManager;

    /// <summary>
    /// Resource name that InitBackground passes to GenerateBackgroundUiTexture.
    /// </summary>
    public string backgroundResourceName;
    /// <summary>
    /// InitUI loads this atlas for the device and assigns it to every UISprite under the UI root
    /// that has no atlas. SwitchDressUiCategoryButtons also gives it to every category button it
    /// creates.
    /// </summary>
    public string needMatchedUIAtlasResourceName = "uiatlas_common";
    private UITexture mBackground;
    private UIAtlas mNeedMatchedUIAtlas;

    /// <summary>
    /// SwitchDressUiCategoryButtons instantiates this prefab once per available UI category of the
    /// current step.
    /// </summary>
    public GameObject uiCategoryButtonObjectPrefab;

    private UIPanel mUiDressCategoryPanel;
    /// <summary>
    /// The highlighted category button. SwitchUICategoryButton keeps it in step with
    /// mCurrUICategoryData, which it copies from the button's ItemData.
    /// </summary>
    private GameUIDressCategoryFrameSpriteButton mCurrSelectedCategoryButton;
    /// <summary>
    /// UpdateDressPanel sets this flag, and PlayUpdate reads and clears it. A step change passes
    /// true, so the category buttons are rebuilt; a category click passes false, so they are left
    /// as they are.
    /// </summary>
    private bool mUICategoryPanelShouldUpdated;
    /// <summary>
    /// Captured in InitUI. SwitchDressUiCategoryButtons restores this y and a zero clipOffset after
    /// each rebuild, which undoes any scrolling of the old list.
    /// </summary>
    private float mUiDressCategoryPanelOriginPosY;

    /// <summary>
    /// GetCategoryIconItemPrefab picks one of these per category name. CleanContent nulls them all,
    /// so after CleanContent no icon page can be built with them.
    /// </summary>
    public GameObject uiIconItemObjectPrefab_eyebrows_shap;
    public GameObject uiIconItemObjectPrefab_eyelash;
    public GameObject uiIconItemObjectPrefab_eyeline;
    public GameObject uiIconItemObjectPrefab_eyeshadow;
    public GameObject uiIconItemObjectPrefab_lip_gloss;
    public GameObject uiIconItemObjectPrefab_lipstick;
    public GameObject uiIconItemObjectPrefab_painting;
    public GameObject uiIconItemObjectPrefab_pupil;
    public GameObject uiIconItemObjectPrefab_rouge;
    /// <summary>
    /// Prefab for the "__Clear" button. It is added before the item buttons, and only when
    /// DressUICategoryAllowCleaned holds for the shown UI category.
    /// </summary>
    public GameObject uiIconClearItemObjectPrefab;
    /// <summary>
    /// Found as a parent of the icon panel. PlayUpdate waits for IsHided before it rebuilds the
    /// page, and the icon handlers ignore input unless IsShowed is true.
    /// </summary>
    private TallenorUITransitionPlayer mUiDressIconTransition;
    private UIPanel mUiDressIconPanel;

    private Vector3 mHitPointPos;
    private Vector3 mHitPointOffset;

    /// <summary>
    /// True while a FocusSceneContent run is moving the character, which blocks scene touch. A new
    /// focus request sets mContentFocusForceStop and waits until this flag clears.
    /// </summary>
    private bool mContentIsFocusing;
    private bool mContentFocusForceStop;

    /// <summary>
    /// Index into mData.DressCategoryStepOrders. It is -1 before PlayStart's first step and again
    /// after PlayEnd. A value outside 0..Length-1 leaves the category panel empty when it is
    /// rebuilt.
    /// </summary>
    private int mCurrDressUICategoryStepIndex;
    /// <summary>
    /// One entry per step, sized to DressCategoryStepOrders the first time InitUICategoryStepData
    /// runs. Each entry starts from the dressed slots of the entry before it.
    /// </summary>
    private GameDressUICategoryStepData[] mDressUICategoryStepDatas;
    /// <summary>
    /// The UI category whose icons are shown or about to be shown. PlayUpdate checks its atlases
    /// and builds the page from it.
    /// </summary>
    private TallenorUIDressCategoryData mCurrUICategoryData;

    private TallenorUITransitionPlayer mMakeUpBGPanelTransition;

    /// <summary>
    /// Renderers of mData.makeupHideCategorys that InitContent deactivates and CleanContent
    /// activates again.
    /// </summary>
    private List<SkinnedMeshRenderer> mHiddenRenderers;

    private MeshCollider mMeshCollider;

    private GameScoreManager mGameScore;

    /// <summary>
    /// Given to each GameUnlockItemController that CheckItemHasRemainingCount adds to a locked
    /// button.
    /// </summary>
    public GameObject unlockEffectPrefab;

    private UITexture mLeftBgTexture;
    private UITexture mRightBgTexture;
    private GameMakeupController mMakeupController;
    /// <summary>
    /// X position of the icon panel. InitUI first sets it from Screen.width, and
    /// SwitchUiDressIconButtons recomputes it on every page build from the clip width and the
    /// category's cell width.
    /// </summary>
    private float mUiDressIconPanelOriginPosX;

    /// <summary>
    /// Grid cell width for each category. SwitchUiDressIconButtons reads it with the indexer, so a
    /// category shown without an entry here throws KeyNotFoundException. The keys match the names
    /// that GetCategoryIconItemPrefab switches on.
    /// </summary>
    private Dictionary<string, float> mCategoryUiGridCellWidth = new Dictionary<string, float>();
    /// <summary>
    /// Local position of the icon UIGrid for each category. The same rule applies: every category
    /// that can be shown needs an entry.
    /// </summary>
    private Dictionary<string, Vector3> mCategoryUiGridPosition = new Dictionary<string, Vector3>();

    /// <summary>
    /// Fills the shared option result tables. Categories that allow makeup are reset to false on
    /// every visit. The other makeup-step categories are only added when missing, so a true result
    /// from an earlier visit stays. SetOptionResult turns entries true, and CleanContent counts
    /// them for the score.
    /// </summary>
    protected override void Init() {
        base.Init();
        mDressController = TallenorDressController.SharedController;
        mDressAssetManager = TallenorDressAssetManager.SharedManager;
        mData = GameData.SharedData;
        mMakeupController = GameMakeupController.SharedController;
        // The character objects must be active before InitContent looks them up, because
        // GetComponentInChildren skips inactive objects by default.
        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);
        if (mData.makeupMakeOptionResult == null) {
            mData.makeupMakeOptionResult = new Dictionary<string, bool>();
        }
        if (mData.makeupDressOptionResult == null) {
            mData.makeupDressOptionResult = new Dictionary<string, bool>();
        }
        foreach (string category in mData.DressStepCategoryNames(GameDressMainCategory.Makeup)) {
            if (mData.DressUICategoryAllowMakeup(category)) {
                if (mData.makeupMakeOptionResult.ContainsKey(category)) {
                    mData.makeupMakeOptionResult[category] = false;
                } else {
                    mData.makeupMakeOptionResult.Add(category, false);
                }
            } else {
                if (!mData.makeupDressOptionResult.ContainsKey(category)) {
                    mData.makeupDressOptionResult.Add(category, false);
                }
            }
        }
        mGameScore = GameScoreManager.SharedScore;
        mCategoryUiGridCellWidth.Add("eyebrow", 140f);
        mCategoryUiGridCellWidth.Add("lipstick", 120f);
        mCategoryUiGridCellWidth.Add("lip_gloss", 120f);
        mCategoryUiGridCellWidth.Add("cheek", 130f);
        mCategoryUiGridCellWidth.Add("eyeshadow", 130f);
        mCategoryUiGridCellWidth.Add("eyeliner", 145f);
        mCategoryUiGridCellWidth.Add("eyelash", 135f);
        mCategoryUiGridCellWidth.Add("eyecolor", 168f);
        mCategoryUiGridCellWidth.Add("painting", 135f);
        mCategoryUiGridPosition.Add("eyebrow", new Vector3(0f, -20.3f, 0f));
        mCategoryUiGridPosition.Add("lipstick", new Vector3(-50f, 23.11f, 0f));
        mCategoryUiGridPosition.Add("lip_gloss", new Vector3(-50f, 28f, 0f));
        mCategoryUiGridPosition.Add("cheek", new Vector3(-10f, -16.5f, 0f));
        mCategoryUiGridPosition.Add("eyeshadow", new Vector3(0f, -16.9f, 0f));
        mCategoryUiGridPosition.Add("eyeliner", new Vector3(10f, -14.4f, 0f));
        mCategoryUiGridPosition.Add("eyelash", new Vector3(0f, -23.46f, 0f));
        mCategoryUiGridPosition.Add("eyecolor", new Vector3(30f, -22.1f, 0f));
        mCategoryUiGridPosition.Add("painting", new Vector3(0f, -22.1f, 0f));
    }

    /// <summary>
    /// Holds scene initialisation back until the dress controller has every basic dress item
    /// prepared; after that the base checks decide.
    /// </summary>
    protected override bool IsSceneReadyForInitialization {
        get {
            if (!mDressController.AllBasicDressPrepareIsReady) {
                return false;
            }
            return base.IsSceneReadyForInitialization;
        }
    }

    protected override void InitSceneElementTypes() {
        base.InitSceneElementTypes();
        mOwnedSceneElementTypes |= SceneElementType.UI |
                                    SceneElementType.Content |
                                    SceneElementType.Background;
    }

    /// <summary>
    /// Moves the background closer by a factor of 1.5, so a base distance of 30 becomes 20.
    /// </summary>
    protected override void InitBackgroundDistance() {
        base.InitBackgroundDistance();
        mBackgroundDistance /= 1.5f;
    }

    protected override void InitBackground() {
        base.InitBackground();
        // Scales the background by 1.2 on x only.
        mBackground = GenerateBackgroundUiTexture(new Vector3(1.2f, 1f, 1f), 0, null, backgroundResourceName);
    }

    /// <summary>
    /// Destroys every background texture this scene holds before the base cleanup. Each field is
    /// nulled, so a second call does nothing.
    /// </summary>
    protected override void CleanBackground() {
        if (mBackground != null) {
            GameObject.Destroy(mBackground.gameObject);
            mBackground = null;
        }
        if (mLeftBgTexture != null) {
            GameObject.Destroy(mLeftBgTexture.gameObject);
            mLeftBgTexture = null;
        }
        if (mRightBgTexture != null) {
            GameObject.Destroy(mRightBgTexture.gameObject);
            mRightBgTexture = null;
        }
        base.CleanBackground();
    }

    protected override void InitContent() {
        base.InitContent();
        mDressController.UpdateStyleItems(true, true, true);
        mDressController.StopCharacterIdleAnimation(false);
        // Uses the first MegaMorph under the character as the makeup target. Reading .material
        // gives that renderer its own material instance, so putting a fresh Texture into
        // _DetailTex3 does not reach the shared material. Shaders without that slot are left
        // alone.
        MegaMorph megaMorph = mCharacterTrans.GetComponentInChildren<MegaMorph>();
        SkinnedMeshRenderer tRender = megaMorph.GetComponentInChildren<SkinnedMeshRenderer>();
        if (tRender.material.HasProperty("_DetailTex3")) {
            tRender.material.SetTexture("_DetailTex3", new Texture());
        }
        mMakeupController.SetMakeupTarget(megaMorph.transform);
        // Switches the idle animation set to the makeup pose animations.
        mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterMakeupPoseAnimPlayerData);
        mHiddenRenderers = new List<SkinnedMeshRenderer>();

        // For each hide category, the dressed renderer, if there is one, is deactivated and
        // remembered so CleanContent can bring it back. Categories with nothing dressed are passed
        // over.
        foreach (string hideCategory in mData.makeupHideCategorys) {
            SkinnedMeshRenderer hidenRender = FindCurDressedStyleMeshRenderer(hideCategory);
            if (hidenRender != null) {
                hidenRender.gameObject.SetActive(false);
                mHiddenRenderers.Add(hidenRender);
            }
        }
        // Fixed close-up placement: the root goes to (0.05, -3.17, 0) at 6x scale and the
        // character faces forward. Later FocusSceneContent runs move from here and keep this x.
        mCharacterRootTrans.position = new Vector3(0.05f, -3.17f, 0);
        mCharacterRootTrans.localScale = new Vector3(6, 6, 6);
        mCharacterTrans.localEulerAngles = Vector3.zero;


        // A painting saved by OnDressupModeIconItemClicked on an earlier visit is applied again,
        // asynchronously.
        if (mData.lastMakeupPainting != null) {
            StartCoroutine(addLastPainting());
        }
    }

    /// <summary>
    /// Queues the saved painting design and polls once per frame until every queued item is loaded,
    /// then applies them. The saved map holds at most the painting category, mapped to the item's
    /// icon.
    /// </summary>
    private IEnumerator addLastPainting() {
        mDressController.PrepareDesignStyleItems(mData.lastMakeupPainting);

        while (!mDressController.AllWillAddedStyleItemsIsReady) {
            yield return new WaitForEndOfFrame();
        }

        mDressController.UpdateStyleItems(false, false, false);
    }

    protected override void CleanContent() {

        // Each true result in either table adds 10 points. For example, two true makeup results
        // and one true dress result give 3 × 10 = 30.
        int tMakeUpScore = 0;
        foreach (KeyValuePair<string, bool> item in mData.makeupMakeOptionResult) {
            if (item.Value) {
                tMakeUpScore += 10;
            }
        }
        foreach (KeyValuePair<string, bool> item in mData.makeupDressOptionResult) {
            if (item.Value) {
                tMakeUpScore += 10;
            }
        }
        Debug.LogWarning("tMakeUpScore : " + tMakeUpScore);
        mGameScore.setModelWithoutItem(GameSceneNames.MakeUp, tMakeUpScore);

        // A renderer destroyed in the meantime compares equal to null under Unity's overloaded ==,
        // so it is skipped.
        foreach (SkinnedMeshRenderer tHiddenRenderer in mHiddenRenderers) {
            if (tHiddenRenderer != null) {
                tHiddenRenderer.gameObject.SetActive(true);
            }
        }
        if (mCharacterTrans != null) {
            mCharacterTrans.gameObject.SetActive(false);
        }
        // Drops the inspector prefab references, so this component no longer points at them once
        // content is cleaned.
        uiIconItemObjectPrefab_eyebrows_shap = null;
        uiIconItemObjectPrefab_eyelash = null;
        uiIconItemObjectPrefab_eyeline = null;
        uiIconItemObjectPrefab_eyeshadow = null;
        uiIconItemObjectPrefab_lip_gloss = null;
        uiIconItemObjectPrefab_lipstick = null;
        uiIconItemObjectPrefab_painting = null;
        uiIconItemObjectPrefab_pupil = null;
        uiIconItemObjectPrefab_rouge = null;
        uiIconClearItemObjectPrefab = null;

        // Clearing this lets the next drag of any icon load its step again in
        // LoadSwitchMakeupStep.
        mLastIconItem = null;

        CleanUsingAssets();

        base.CleanContent();
    }

    /// <summary>
    /// The scene must contain objects tagged UIPanel_DressCategory and UIPanel_DressIcon.
    /// FindWithTag returns null when a tag is missing, and the GetComponent call right after it
    /// then throws.
    /// </summary>
    protected override void InitUI() {
        base.InitUI();
        mUiRootTrans.gameObject.name = "UI Root (2D) - MakeUp";
        mNeedMatchedUIAtlas = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(needMatchedUIAtlasResourceName);

        UISprite[] tSprites = mUiRootTrans.GetComponentsInChildren<UISprite>(true);
        if (tSprites != null && tSprites.Length > 0) {
            foreach (UISprite tSprite in tSprites) {
                if (tSprite.atlas == null) {
                    tSprite.atlas = mNeedMatchedUIAtlas;
                }
            }
        }
        GameObject tPanelObject = GameObject.FindWithTag("UIPanel_DressCategory");
        mUiDressCategoryPanel = tPanelObject.GetComponent<UIPanel>();
        mUiDressCategoryPanelOriginPosY = mUiDressCategoryPanel.transform.localPosition.y;

        GameObject tDressIconPanelObject = GameObject.FindWithTag("UIPanel_DressIcon");
        mUiDressIconPanel = tDressIconPanelObject.GetComponentInChildren<UIPanel>();
        Vector3 tPanelPos = mUiDressIconPanel.transform.localPosition;
        // Puts the icon panel's local x at (-Screen.width + 123) / 2 plus the clip softness. For a
        // 1024-wide screen and a softness of 10 that is -450.5 + 10 = -440.5.
        // SwitchUiDressIconButtons replaces this value on every page build.
        mUiDressIconPanel.transform.localPosition = new Vector3((-Screen.width + 123f) / 2f + mUiDressIconPanel.clipSoftness.x, tPanelPos.y, tPanelPos.z);
        mUiDressIconPanelOriginPosX = mUiDressIconPanel.transform.localPosition.x;
        mUiDressIconTransition = tDressIconPanelObject.GetComponentInParent<TallenorUITransitionPlayer>();
        mUiDressIconTransition.onUIAppeared += OnDressIconPanelAppeared;
        mUiDressIconTransition.onUIDisappeared += OnDressIconPanelDisappeared;

        // Click sounds follow the music setting as read here, once. Buttons created later read the
        // setting again when they are built.
        bool tMusicIsOn = mMainController.MusicIsOn;
        GameUISpriteIDButton[] tSpriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton tButton in tSpriteButtons) {
            tButton.onWidgetClicked += OnSpriteButtonClicked;
            tButton.onWidgetPressed += OnSpriteButtonPressed;
            UIPlaySound tPlaySound = tButton.GetComponent<UIPlaySound>();
            if (tPlaySound != null) {
                tPlaySound.enabled = tMusicIsOn;
            }
        }
        GameUISwitchSpriteIDButton[] tSwitchButtons = mUiRootTrans.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
        foreach (GameUISwitchSpriteIDButton tButton in tSwitchButtons) {
            tButton.onWidgetClicked += OnSwitchSpriteButtonClicked;
            tButton.onWidgetPressed += OnSwitchSpriteButtonPressed;
            UIPlaySound tPlaySound = tButton.GetComponent<UIPlaySound>();
            if (tPlaySound != null) {
                tPlaySound.enabled = tMusicIsOn;
            }
        }
        // CleanUI removes this handler.
        mStoreController.onStoreEvent += OnMiniStoreFinished;
        // Turns multi-touch off on the screen UI camera while the scene runs. The previous setting
        // is saved here and restored in CleanUI.
        mScreenUICamera = mGameMainController.ScreenRootTrans.GetComponent<UICamera>();
        if (mScreenUICamera != null) {
            mScreenUICameraMultiTouch = mScreenUICamera.allowMultiTouch;
            mScreenUICamera.allowMultiTouch = false;
        }
    }

    private UICamera mScreenUICamera;
    private bool mScreenUICameraMultiTouch;
    /// <summary>
    /// True from press to release of a makeup drag button, as set by OnPressItem. It blocks scene
    /// gestures, so painting does not also rotate the character.
    /// </summary>
    private bool mUiDraging;
    /// <summary>
    /// The first vertical delta of the current scene drag. When the drag ends it chooses between
    /// the look-up and bow animations.
    /// </summary>
    private float mDelataMoveY;
    /// <summary>
    /// Item of the last clicked icon. CleanUsingAssets releases the textures of its linked model
    /// item and clears this field.
    /// </summary>
    private TallenorDressStyleCategoryItemData mSelectedIconItemData;

    /// <summary>
    /// Passing null to SwitchUiDressIconButtons takes its teardown path, which also unloads the
    /// textures shown on the category panel. SwitchDressUiCategoryButtons always destroys the
    /// category buttons, and rebuilds them only when the step index is in range; the -1 that
    /// PlayEnd leaves means nothing is rebuilt.
    /// </summary>
    protected override void CleanUI() {
        if (mScreenUICamera != null) {
            mScreenUICamera.allowMultiTouch = mScreenUICameraMultiTouch;
        }
        if (mNeedMatchedUIAtlas != null) {
            mNeedMatchedUIAtlas = null;
        }
        if (mUiDressIconPanel != null) {
            SwitchUiDressIconButtons(mUiDressIconPanel, null);
            mUiDressIconPanel = null;
        }
        if (mUiDressCategoryPanel != null) {
            SwitchDressUiCategoryButtons(mUiDressCategoryPanel);
            mUiDressCategoryPanel = null;
        }
        mStoreController.onStoreEvent -= OnMiniStoreFinished;
        CleanUsingAssets();
        CleanUIRootTextures();
        base.CleanUI();
    }

    protected override bool IsSceneReadyForExit {
        get {
            if (!base.IsSceneReadyForExit) {
                return false;
            }
            return true;
        }
    }

    protected override void ProcessWhenSceneInited() {
        base.ProcessWhenSceneInited();
    }

    public override void SwitchSceneSound(bool pEnabled) {
        base.SwitchSceneSound(pEnabled);
    }

    /// <summary>
    /// Starts the shared dress-and-makeup music, then steps from -1 to step 0. That builds the step
    /// data and begins the first icon page.
    /// </summary>
    protected override void PlayStart() {
        base.PlayStart();
        GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.DressupAndMakeup), true);
        mCurrDressUICategoryStepIndex = -1;
        SwitchDressUICategoryStep(true);

    }

    /// <summary>
    /// When a case's checks fail it leaves the state unchanged, so the same check runs again next
    /// frame.
    /// </summary>
    protected override void PlayUpdate() {
        switch (mPlayStatus) {
            // The page is rebuilt only once the category's icon atlases are loaded and the hide
            // transition has finished, so buttons are never swapped while they are on screen.
            // Category buttons are rebuilt only when a step change asked for it.
            case PlayStatus.DressIconPrepare: {
                    if (!mDressController.UiCategoryIconUiAtlasesIsReady(mCurrUICategoryData)) {
                        break;
                    }
                    if (!mUiDressIconTransition.IsHided) {
                        break;
                    }
                    SwitchUiDressIconButtons(mUiDressIconPanel, mCurrUICategoryData);
                    if (mUICategoryPanelShouldUpdated) {
                        SwitchDressUiCategoryButtons(mUiDressCategoryPanel);
                        mUICategoryPanelShouldUpdated = false;
                    }
                    mUiDressIconTransition.Appear();
                    ResumeDressPlayStatus();
                    break;
                }
            // Applies the queued style changes and asks the main controller to clean assets. It
            // then copies the face morph onto the eye parts before returning to DressPlay.
            case PlayStatus.DressPrepare: {
                    if (!mDressController.AllWillAddedStyleItemsIsReady) {
                        break;
                    }
                    mDressController.UpdateStyleItems(true, false, true);
                    mGameMainController.RequestCleanAssets();
                    StartCoroutine(ResetEyelashAndEyeMorph());
                    ResumeDressPlayStatus();
                    break;
                }
            // Applies the pending skin once its items are loaded, cleans assets and returns to
            // DressPlay.
            case PlayStatus.DressSkinSwitch: {
                    if (!mDressController.AllWillSwitchSkinItemsIsReady) {
                        break;
                    }
                    mDressController.UpdateDressSkin();
                    mGameMainController.RequestCleanAssets();
                    ResumeDressPlayStatus();
                    break;
                }
        }
    }
    private void iconClick() { }


    /// <summary>
    /// Resets the step, category and status, then starts hiding the icon panel with a category
    /// rebuild requested. In None, PlayUpdate does not rebuild the page afterwards.
    /// </summary>
    protected override void PlayEnd() {
        mCurrDressUICategoryStepIndex = -1;
        mCurrUICategoryData = null;
        mPlayStatus = PlayStatus.None;
        UpdateDressPanel(true);
        base.PlayEnd();
    }

    protected override void InitSceneGestureTypes() {
        base.InitSceneGestureTypes();
        mValidGestureTypes |= TallenorGestureType.Tap |
                               TallenorGestureType.Drag |
                               TallenorGestureType.Pinch |
                               TallenorGestureType.TwoFingerDrag;
    }

    protected override void InitSceneGestureMaps() {
        base.InitSceneGestureMaps();
        mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new TallenorGestureType[] { TallenorGestureType.TwoFingerDrag });
    }

    /// <summary>
    /// Scene gestures need all of these: DressPlay, no store product update running, no makeup
    /// button held, and no focus animation running.
    /// </summary>
    protected override bool AllowSceneTouch {
        get {
            if (mPlayStatus != PlayStatus.DressPlay || mStoreController.StoreProductInfoIsUpdating) {
                return false;
            }
            if (mUiDraging) {
                return false;
            }
            if (mContentIsFocusing) {
                return false;
            }
            return base.AllowSceneTouch;
        }
    }

    /// <summary>
    /// Claims the press only when scene touch is allowed.
    /// </summary>
    protected override bool ProcessScenePress(FingerDownEvent pDownEvent) {
        if (!AllowSceneTouch) {
            return false;
        }
        return true;
    }

    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture) {
        if (base.ProcessSceneTapAfterBase(pTapGesture)) {
            return true;
        }
        return true;
    }

    /// <summary>
    /// A drag turns the character about y by half the horizontal movement; a 40-unit move right
    /// turns it by -20 degrees. Started removes any active hint without marking its tutorial done.
    /// Ended plays the look-up animation when the first vertical delta was zero or positive, and
    /// the bow animation otherwise.
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture) {
        if (base.ProcessSceneDragAfterBase(pDragGesture)) {
            return true;
        }
        switch (pDragGesture.Phase) {
            case ContinuousGesturePhase.Started:
                CleanSigns();
                mDelataMoveY = pDragGesture.DeltaMove.y;
                break;
            case ContinuousGesturePhase.Updated:
                mCharacterTrans.Rotate(0, -pDragGesture.DeltaMove.x / 2, 0);
                break;
            case ContinuousGesturePhase.Ended:
                if (mDelataMoveY >= 0) {
                    StartCoroutine(PlayOperationAnimation(mData.mCharacterReLookUp.AnimName));
                } else {
                    StartCoroutine(PlayOperationAnimation(mData.mCharacterReBow.AnimName));
                }
                break;
        }
        return true;
    }

    protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture) {
        if (base.ProcessScenePinchAfterBase(pPinchGesture)) {
            return true;
        }
        return true;
    }

    /// <summary>
    /// UI input is taken only in DressPlay, so clicks made during loading or panel transitions are
    /// dropped.
    /// </summary>
    protected override bool AllowUITouch {
        get {
            if (mPlayStatus != PlayStatus.DressPlay) {
                return false;
            }
            return base.AllowUITouch;
        }
    }

    private void onMakeUpBGPanelAppeared(TallenorUITransitionPlayer pPanel) {

    }

    private void onMakeUpBGPanelDisappeared(TallenorUITransitionPlayer pPanel) {
    }

    private void OnDressCategoryPanelAppeared(TallenorUITransitionPlayer pPanel) {
        if (mUiDressIconTransition.IsHided) {
            mUiDressIconTransition.Appear();
        }
    }

    private void OnDressCategoryPanelDisappeared(TallenorUITransitionPlayer pPanel) {
    }

    /// <summary>
    /// Clicking the already selected button does nothing. Clicking another button selects it and
    /// hides the icon panel without a category rebuild. It then moves the character to the focus
    /// pose of the category and sets DressIconPrepare, so PlayUpdate builds the new page once the
    /// panel is hidden and the atlases are loaded.
    /// </summary>
    private void OnDressCategoryButtonClicked(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem) {
        if (!AllowUITouch) {
            return;
        }
        if (pItem == mCurrSelectedCategoryButton) {
            return;
        }
        SwitchUICategoryButton(pItem as GameUIDressCategoryFrameSpriteButton);
        UpdateDressPanel(false);

        // Only the first category name of the UI category decides the focus pose.
        string tCategoryName = mCurrUICategoryData.Categories[0];
        TallenorDressGlobalCatetoryInfo tDataInfo = mDressAssetManager.GetDressCategoryInfo(tCategoryName);
        StartCoroutine(FocusSceneContent(tDataInfo.focusPos, Vector3.one * tDataInfo.focusScale, tDataInfo.focusAngle, -1));
        mPlayStatus = PlayStatus.DressIconPrepare;
    }

    private void OnDressCategoryButtonPressed(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem, bool pIsDown) {
    }

    private void OnDressIconPanelAppeared(TallenorUITransitionPlayer pPanel) {

    }

    private void OnDressIconPanelDisappeared(TallenorUITransitionPlayer pPanel) {
    }

    /// <summary>
    /// Releases the textures of the selected icon's item, then clears the selection, the makeup
    /// controller's assets and unloads unused assets.
    /// </summary>
    private void CleanUsingAssets() {
        if (mSelectedIconItemData != null) {
            TallenorDressModelPackBundleRefData tRefData = mSelectedIconItemData.linkedModelPackBundleData;
            // Releases the first texture of every material of the item. GetMakeUpStepData takes
            // the first material's first texture with UseTexture.
            foreach (TallenorDressMaterialInfo tMaterialInfo in mSelectedIconItemData.linkedModelItemInfo.materialInfos) {
                tRefData.UnuseTexture(tMaterialInfo.commonPropertyInfo.textures[0]);
            }
            tRefData.CleanAllUnusedDatas();
            mDressAssetManager.CleanAllUnusedModelDatas();
        }
        mSelectedIconItemData = null;
        mMakeupController.CleanAssets();
        TallenorGlobalDefs.CleanUnusedAssets();
    }

    /// <summary>
    /// Toggles a non-makeup style item. A dressed item is queued for removal; any other item has
    /// its new-unlock flag cleared and is queued for adding. PlayUpdate applies the change in
    /// DressPrepare. Skin items switch the skin unless that skin is already worn.
    /// </summary>
    private void OnDressupModeIconItemClicked(GameUIDressIconSpriteButton iconItem) {
        if (iconItem.ItemData is TallenorDressStyleCategoryItemData) {
            TallenorDressStyleCategoryItemData tItemData = (TallenorDressStyleCategoryItemData)iconItem.ItemData;
            // Button names carry a "_" prefix when the button was built unlocked. The prefix is
            // stripped to get the style item name, so "_brow01" becomes "brow01".
            string tItemDataName = iconItem.name;
            if (tItemDataName.StartsWith("_")) {
                tItemDataName = tItemDataName.Remove(0, 1);
            }
            bool tIsDressed = mDressController.StyleItemIsDressed(tItemDataName);
            if (tIsDressed) {
                mDressController.PrepareRemoveStyleItem(tItemDataName, tItemData);
            } else {
                mDressAssetManager.DressStylePackCancelNewUnlockFlag(tItemData.linkedIconPackBundleData.IconPackInfo, tItemData.StyleItemInfo.id);
                iconItem.IsNew = false;
                mDressController.PrepareAddStyleItem(tItemDataName, tItemData);
            }
            mPlayStatus = PlayStatus.DressPrepare;

            // Keeps only the newest painting put on (none once it is taken off), so the next visit
            // can restore it in addLastPainting.
            if (tItemData.StyleItemInfo.category == mData.GetCategoryName(GameDressSubCategory.painting)) {
                if (mData.lastMakeupPainting == null) {
                    mData.lastMakeupPainting = new Dictionary<string, string>();
                } else {
                    mData.lastMakeupPainting.Clear();
                }
                if (!tIsDressed) mData.lastMakeupPainting.Add(mData.GetCategoryName(GameDressSubCategory.painting), tItemData.StyleItemInfo.icon);
                // A painting plays the face-see clip with the idle player stopped. Every other
                // style item just resumes the idle animation player.
                StartCoroutine(StopPlayOperationAnimation(mData.mCharacterFaceSee.AnimName));
            } else {
                mCharacterAnimationPlayer.SwitchAnimation(true);
            }
            // Sets GameData.FromMakeup.
            SetFromMakeup();

        } else if (iconItem.ItemData is TallenorDressSkinCategoryItemData) {
            TallenorDressSkinCategoryItemData tItemData = (TallenorDressSkinCategoryItemData)iconItem.ItemData;
            // A skin that is already worn is ignored.
            if (mDressController.StyleItemIsSkinned(tItemData.SkinItemInfo.name)) {
                return;
            }
            mDressController.PrepareSwitchSkin(tItemData);
            mPlayStatus = PlayStatus.DressSkinSwitch;
        }
    }

    /// <summary>
    /// Only the eyeline, eyeshadow, rouge, lipstick and lip gloss types switch the idle set to the
    /// spa eye animations. The makeup itself is painted by dragging.
    /// </summary>
    private void OnMakeupModeIconItemClicked(GameUIDressIconSpriteButton iconItem) {

        // The cast requires makeup categories to hold only style items.
        TallenorDressStyleCategoryItemData tItemData = (TallenorDressStyleCategoryItemData)iconItem.ItemData;
        MakeupStepType tType = mData.GetMakeupType(tItemData.StyleItemInfo.category);

        if (tType == MakeupStepType.EyeLine || tType == MakeupStepType.EyeShadow || tType == MakeupStepType.Rouge || tType == MakeupStepType.LipStick || tType == MakeupStepType.LipGloss) {
            mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterSpaEyeAnimPlayerData);
        }
    }

    /// <summary>
    /// Pressing down on an icon moves the character to that category's focus pose at once, before
    /// the click is resolved.
    /// </summary>
    private void OnDressIconItemPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown) {
        if (!AllowUITouch) {
            return;
        }

        if (!mUiDressIconTransition.IsShowed) {
            return;
        }
        if (pItem is GameUIDressIconSpriteButton) {
            GameUIDressIconSpriteButton tIconItem = (GameUIDressIconSpriteButton)pItem;
            if (pIsDown) {
                string tCategory = ((TallenorDressStyleItemInfo)tIconItem.ItemData.itemInfo).category;
                resetCharacterPos(tCategory);
            }
        }
    }

    /// <summary>
    /// A locked icon starts the ad or store flow and stops here. Otherwise the previous selection
    /// is deselected and its assets released before the new item becomes mSelectedIconItemData.
    /// Makeup items stay visually unselected and dress items show as selected. Either way the
    /// category's option result turns true.
    /// </summary>
    private void OnDressIconItemClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem) {
        if (!AllowUITouch) {
            return;
        }
        if (!mUiDressIconTransition.IsShowed) {
            return;
        }

        if (!CheckItemHasRemainingCount(pItem.gameObject)) {
            return;
        }
        if (mSelectedIconItemData != null) {
            mSelectedIconItemData.linkedUiIconItem.Selected = false;
        }
        CleanUsingAssets();
        GameUIDressIconSpriteButton tIconItem = (GameUIDressIconSpriteButton)pItem;
        mSelectedIconItemData = (TallenorDressStyleCategoryItemData)tIconItem.ItemData;

        if (mData.DressUICategoryAllowMakeup(mSelectedIconItemData.StyleItemInfo.category)) {
            mSelectedIconItemData.linkedUiIconItem.Selected = false;
            OnMakeupModeIconItemClicked(tIconItem);
        } else {
            mSelectedIconItemData.linkedUiIconItem.Selected = true;
            OnDressupModeIconItemClicked(tIconItem);
        }

        SetOptionResult(mSelectedIconItemData.StyleItemInfo.category);
    }

    /// <summary>
    /// After a successful purchase, recomputes each style button's lock: locked when its model pack
    /// is locked and the item has no reward unlock. Only unlocked buttons may then drag.
    /// </summary>
    private void OnMiniStoreFinished(GameStoreController.EventState pState) {
        if (pState == GameStoreController.EventState.BuySuccessful) {
            UIGrid tUiGrid = mUiDressIconPanel.GetComponentInChildren<UIGrid>();
            if (tUiGrid != null) {
                GameUIDressIconSpriteButton[] tButtons = tUiGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
                foreach (GameUIDressIconSpriteButton tButton in tButtons) {
                    TallenorDressIconCategoryItemData tItemData = tButton.ItemData;
                    if (tItemData is TallenorDressStyleCategoryItemData) {
                        TallenorDressStyleCategoryItemData tStyleItemData = (TallenorDressStyleCategoryItemData)tItemData;
                        TallenorDressStyleItemInfo tStyleItem = ((TallenorDressStyleCategoryItemData)tItemData).StyleItemInfo;
                        tButton.Locked = mDressAssetManager.DressModelPackIsLocked(tStyleItem.modelPack) && !mDressController.DressItemIsRewardUnlocked(tStyleItemData.StyleItemInfo.modelItem);
                        GameMakeupDragButton tDragButton = tButton.GetComponent<GameMakeupDragButton>();
                        if (tDragButton != null) {
                            tDragButton.AllowDrag = !tButton.Locked;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts a focus move to the category's stored position, scale and angle. FocusSceneContent
    /// derives the duration because -1 is passed.
    /// </summary>
    private void resetCharacterPos(string pCategory) {
        TallenorDressGlobalCatetoryInfo tDataInfo = mDressAssetManager.GetDressCategoryInfo(pCategory);
        StartCoroutine(FocusSceneContent(tDataInfo.focusPos, Vector3.one * tDataInfo.focusScale, tDataInfo.focusAngle, -1));
    }

    /// <summary>
    /// The clear button only mirrors its pressed look; the action happens on click.
    /// </summary>
    private void OnDressIconClearItemPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown) {
        if (!AllowUITouch) {
            return;
        }

        if (!mUiDressIconTransition.IsShowed) {
            return;
        }
        if (pItem is GameUIDressIconSpriteButton) {
            GameUIDressIconSpriteButton tIconItem = (GameUIDressIconSpriteButton)pItem;
            tIconItem.Pressed = pIsDown;
        }
    }

    /// <summary>
    /// Queues removal of every style item in the current UI category. PlayUpdate applies it in
    /// DressPrepare.
    /// </summary>
    private void OnDressIconClearItemClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem) {
        if (!AllowUITouch) {
            return;
        }
        if (!mUiDressIconTransition.IsShowed) {
            return;
        }
        mDressController.PrepareRemoveStyleItemsByUICategory(mCurrUICategoryData);
        mMakeUpMode = false;
        mPlayStatus = PlayStatus.DressPrepare;
    }

    /// <summary>
    /// Back chooses the Dress scene and Next the Photo scene, and both end play. Any other button
    /// goes to the base handler.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton) {
        bool tResult = true;
        switch (pButton.ButtonId) {
            case GameButtonId.Common_Back: {
                    GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Dress);
                    PlayEnd();
                    break;
                }
            case GameButtonId.Common_Next: {
                    GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Photo);
                    PlayEnd();
                    break;
                }
            default: {
                    tResult = false;
                    break;
                }
        }
        if (!tResult) {
            tResult = base.ProcessButtonClick(pButton);
        }
        return tResult;
    }

    /// <summary>
    /// Once the base handler declines, back steps to the previous category step while in DressPlay.
    /// From step 0 this leads to the Map scene. In any other state the event is not handled.
    /// </summary>
    public override bool ProcessBackEvent() {
        if (base.ProcessBackEvent()) {
            return true;
        }
        if (mPlayStatus != PlayStatus.DressPlay) {
            return false;
        }
        SwitchDressUICategoryStep(false);
        return true;
    }

    /// <summary>
    /// Builds the current step's data. It inherits the previous step's dressed slots. Then, for
    /// each makeup UI category that should show and has packs, it collects the icons that have both
    /// an icon and an atlas name, are compatible with the step, and whose model pack is not hidden.
    /// Past the last step it returns without building.
    /// </summary>
    private void InitUICategoryStepData() {
        if (mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length) {
            return;
        }
        if (mDressUICategoryStepDatas == null) {
            mDressUICategoryStepDatas = new GameDressUICategoryStepData[mData.DressCategoryStepOrders.Length];
        }
        GameDressUICategoryStepData tStepData = new GameDressUICategoryStepData();
        if (mCurrDressUICategoryStepIndex > 0) {
            tStepData.AddDressedSlotInfo(mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex - 1].DressedSlotInfo);
        }
        Dictionary<GameDressSubCategory, string> tUICategorys = mData.DressUISubCategoryInfos(GameDressMainCategory.Makeup);
        foreach (string tUICategoryName in tUICategorys.Values) {
            TallenorUIDressCategoryData tUICategoryData = mDressAssetManager.DressUICategoryData(tUICategoryName);
            if (tUICategoryData == null || !tUICategoryData.ShouldShowInPanel) {
                continue;
            }
            List<TallenorDressCategoryItemPackData> tCategoryItemPacks = tUICategoryData.CategoryItemPackDatas;
            if (tCategoryItemPacks == null || tCategoryItemPacks.Count <= 0) {
                continue;
            }
            List<TallenorDressIconCategoryItemData> tAvailableItems = new List<TallenorDressIconCategoryItemData>();
            foreach (TallenorDressCategoryItemPackData tCategoryItemPackData in tCategoryItemPacks) {
                // An incompatible pack is skipped whole, before any of its items are checked.
                if (!tStepData.IsCompatibleWithCategoryData(tCategoryItemPackData)) {
                    continue;
                }
                Dictionary<string, TallenorDressIconCategoryItemData> tIconItemDatas = tCategoryItemPackData.ItemDatas;
                foreach (TallenorDressIconCategoryItemData tIconItemData in tIconItemDatas.Values) {
                    if (string.IsNullOrEmpty(tIconItemData.itemInfo.icon) ||
                        string.IsNullOrEmpty(tIconItemData.itemInfo.iconInUiAtlas)) {
                        continue;
                    }
                    if (!tStepData.IsCompatibleWithIconItemData(tIconItemData)) {
                        continue;
                    }
                    if (tIconItemData is TallenorDressStyleCategoryItemData &&
                        mDressAssetManager.DressModelPackIsHidden(((TallenorDressStyleCategoryItemData)tIconItemData).StyleItemInfo.modelPack)) {
                        continue;
                    }
                    tAvailableItems.Add(tIconItemData);
                }
                tStepData.AddAvailableIconItemDatas(tUICategoryData, tAvailableItems);
            }
        }
        mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex] = tStepData;
    }

    /// <summary>
    /// Destroys every category button. For a step in range it then adds one button per available UI
    /// category, highlights the current one, and resets the panel's y and scroll.
    /// </summary>
    private void SwitchDressUiCategoryButtons(UIPanel pUIPanel) {
        UIGrid tUiGrid = pUIPanel.GetComponentInChildren<UIGrid>();
        GameUIDressCategoryFrameSpriteButton[] tOldButtons = tUiGrid.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
        foreach (GameUIDressCategoryFrameSpriteButton tOldButton in tOldButtons) {
            // Deactivating first takes the buttons out of the grid layout at once, because Destroy
            // only takes effect at the end of the frame.
            tOldButton.gameObject.SetActive(false);
            GameObject.Destroy(tOldButton.gameObject);
        }
        if (mCurrDressUICategoryStepIndex >= 0 && mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length) {
            bool tMusicIsOn = mMainController.MusicIsOn;
            List<TallenorUIDressCategoryData> tAvailableUiCategorys = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
            foreach (TallenorUIDressCategoryData tUiCategory in tAvailableUiCategorys) {
                GameObject tButton = TallenorGlobalDefs.AddChild(tUiGrid.gameObject, uiCategoryButtonObjectPrefab);
                if (tButton == null) {
                    continue;
                }
                GameUIDressCategoryFrameSpriteButton tSpriteButton = tButton.GetComponent<GameUIDressCategoryFrameSpriteButton>();
                tSpriteButton.onWidgetClicked += OnDressCategoryButtonClicked;
                tSpriteButton.onWidgetPressed += OnDressCategoryButtonPressed;
                tSpriteButton.ItemUiAtlas = mNeedMatchedUIAtlas;
                tSpriteButton.ItemData = tUiCategory;
                UIPlaySound tPlaySound = tSpriteButton.GetComponent<UIPlaySound>();
                if (tPlaySound != null) {
                    tPlaySound.enabled = tMusicIsOn;
                }
                // Highlights the current category again after the rebuild.
                if (mCurrUICategoryData == tUiCategory) {
                    SwitchUICategoryButton(tSpriteButton);
                }
            }
            Vector3 tUiDressCategoryPanelLocaPos = pUIPanel.transform.localPosition;
            tUiDressCategoryPanelLocaPos.y = mUiDressCategoryPanelOriginPosY;
            pUIPanel.transform.localPosition = tUiDressCategoryPanelLocaPos;

            pUIPanel.clipOffset = Vector2.zero;
            tUiGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// Rebuilds the icon page for pUICategoryData, or only tears the page down when it is null. In
    /// order it releases the selected item's assets, destroys the old buttons while noting their
    /// icon packs, adds the clear and item buttons, sets the hint and animation, and sizes and
    /// places the grid and panel. The old packs and unused atlases are cleaned last, after the new
    /// page holds its data.
    /// </summary>
    private void SwitchUiDressIconButtons(UIPanel pUIPanel, TallenorUIDressCategoryData pUICategoryData) {
        CleanUsingAssets();
        UIGrid tUiGrid = pUIPanel.GetComponentInChildren<UIGrid>();
        GameMakeupDragButton tDragButton = tUiGrid.GetComponentInChildren<GameMakeupDragButton>();
        // Unloads the pressed atlas texture of the first drag button found in the grid.
        if (tDragButton != null && tDragButton.pressedAtlas != null) {
            Resources.UnloadAsset(tDragButton.pressedAtlas.texture);
        }
        // Teardown only: unloads the textures and atlas textures shown on the category panel.
        if (pUICategoryData == null) {
            GameObject tPanelObject = GameObject.FindWithTag("UIPanel_DressCategory");
            UITexture[] tTextures = tPanelObject.GetComponentsInChildren<UITexture>();
            for (int i = 0; i < tTextures.Length; i++) {
                if (tTextures[i].mainTexture != null) {
                    Resources.UnloadAsset(tTextures[i].mainTexture);
                }
            }
            tTextures = null;
            UISprite[] tSprites = tPanelObject.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < tSprites.Length; i++) {
                if (tSprites[i].atlas != null && tSprites[i].atlas.texture != null) {
                    Resources.UnloadAsset(tSprites[i].atlas.texture);
                }
            }
            tSprites = null;
        }
        List<TallenorAssetBundleRefData> tUsedIconPacks = new List<TallenorAssetBundleRefData>();
        GameUIDressIconSpriteButton[] tOldButtons = tUiGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
        foreach (GameUIDressIconSpriteButton tOldButton in tOldButtons) {
            // The icon pack of each old button is remembered here and cleaned at the end.
            if (tOldButton.ItemData != null && tOldButton.ItemData.linkedIconPackBundleData != null) {
                tUsedIconPacks.Add(tOldButton.ItemData.linkedIconPackBundleData);
                tOldButton.ItemData = null;
            }
            tOldButton.gameObject.SetActive(false);
            GameObject.Destroy(tOldButton.gameObject);
        }
        if (pUICategoryData != null) {
            bool tMusicIsOn = mMainController.MusicIsOn;

            if (mData.DressUICategoryAllowCleaned(pUICategoryData.Name)) {
                GameObject tIconItemClear = TallenorGlobalDefs.AddChild(tUiGrid.gameObject, uiIconClearItemObjectPrefab);
                tIconItemClear.name = "__Clear";
                GameUIDressIconSpriteButton tIconItemClearSpriteButton = tIconItemClear.GetComponent<GameUIDressIconSpriteButton>();
                Vector3 tClearPosition = tIconItemClear.transform.position;
                tClearPosition.y = 50;
                tIconItemClearSpriteButton.onWidgetClicked += OnDressIconClearItemClicked;
                tIconItemClearSpriteButton.onWidgetPressed += OnDressIconClearItemPressed;
                UIPlaySound tPlaySound = tIconItemClearSpriteButton.GetComponent<UIPlaySound>();
                if (tPlaySound != null) {
                    tPlaySound.enabled = tMusicIsOn;
                }
            }
            TallenorGlobalDefs.CleanUnusedAssets();
            string tCategoryName = pUICategoryData.Categories[0];
            GameObject tItemIconPrefab = GetCategoryIconItemPrefab(tCategoryName);

            // Items come from the current step's data, so mCurrDressUICategoryStepIndex must be in
            // range here.
            List<TallenorDressIconCategoryItemData> tAvailableItems = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].GetAvailableIconItemDatas(pUICategoryData);

            foreach (TallenorDressIconCategoryItemData tIconItemData in tAvailableItems) {
                GameObject tButton = TallenorGlobalDefs.AddChild(tUiGrid.gameObject, tItemIconPrefab);
                if (tButton == null) {
                    continue;
                }
                GameUIDressIconSpriteButton tSpriteButton = tButton.GetComponent<GameUIDressIconSpriteButton>();
                tSpriteButton.onWidgetClicked += OnDressIconItemClicked;
                tSpriteButton.onWidgetPressed += OnDressIconItemPressed;
                tSpriteButton.selectTarget.depth = -1;

                tSpriteButton.ItemData = tIconItemData;

                // The name decides the button's place in the alphabetic grid order. The "_" prefix
                // comes from Locked as it reads right after ItemData is assigned, and
                // OnDressupModeIconItemClicked strips it again.
                tButton.name = (tSpriteButton.Locked ? string.Empty : "_") + tIconItemData.itemInfo.name;

                if (tIconItemData is TallenorDressStyleCategoryItemData) {
                    TallenorDressStyleCategoryItemData tStyleItemData = (TallenorDressStyleCategoryItemData)tIconItemData;
                    TallenorDressStyleItemInfo tStyleItem = ((TallenorDressStyleCategoryItemData)tIconItemData).StyleItemInfo;

                    // A button is selected when its item is dressed. It is locked when its model
                    // pack is locked and the item has no reward unlock. It is marked new only when
                    // unlocked and flagged as newly unlocked in its style pack.
                    tSpriteButton.Selected = mDressController.StyleItemIsDressed(tIconItemData.itemInfo.name);
                    tSpriteButton.Locked = mDressAssetManager.DressModelPackIsLocked(tStyleItem.modelPack) && !mDressController.DressItemIsRewardUnlocked(tStyleItemData.StyleItemInfo.modelItem);
                    tSpriteButton.IsNew = !tSpriteButton.Locked &&
                                          mDressAssetManager.DressStylePackIsItemNewUnlocked((TallenorDressStylePackInfo)tStyleItemData.linkedIconPackBundleData.IconPackInfo, tStyleItem.id);
                }

                // 添加自定义的拖拽
                GameMakeupDragButton tMakeupDragButton = tButton.GetComponent<GameMakeupDragButton>();
                // Drag buttons get the painting handlers, and only unlocked ones may drag.
                if (tMakeupDragButton != null) {
                    tMakeupDragButton.AllowDrag = !tSpriteButton.Locked;
                    tMakeupDragButton.onDragStart += OnStartDragItem;
                    tMakeupDragButton.onDragUpdate += OnUpdateDragItem;
                    tMakeupDragButton.onDragEnd += OnEndDragItem;
                    tMakeupDragButton.onPress += OnPressItem;
                }

                // Each collider first gets a 200 × 114 box; the loop below sets its width to the
                // category's cell width.
                BoxCollider tCollider = tSpriteButton.gameObject.GetComponent<BoxCollider>();
                tCollider.center = Vector3.zero;
                tCollider.size = new Vector3(200, 114, 0);
                UIPlaySound tPlaySound = tSpriteButton.GetComponent<UIPlaySound>();
                if (tPlaySound != null) {
                    tPlaySound.enabled = tMusicIsOn;
                }
            }

            // remove and add current sign
            CleanSigns();
            if (CreateSigns(tCategoryName)) {
                mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterSpaEyeAnimPlayerData);
                mCharacterAnimationPlayer.SwitchAnimation(true);
            } else {
                mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterMakeupPoseAnimPlayerData);
                mCharacterAnimationPlayer.SwitchAnimation(true);
            }

            // The indexer throws for any category missing from the width or position tables.
            tUiGrid.cellWidth = mCategoryUiGridCellWidth[tCategoryName];
            tUiGrid.transform.localPosition = mCategoryUiGridPosition[tCategoryName];

            BoxCollider[] tBoxColliders = tUiGrid.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider tBoxCollider in tBoxColliders) {
                UISprite uiSprite = tBoxCollider.gameObject.GetComponent<UISprite>();
                // For example, an eyeliner collider becomes 145 wide, keeps its sprite's height
                // and keeps its own depth.
                tBoxCollider.size = new Vector3(mCategoryUiGridCellWidth[tCategoryName], uiSprite.localSize.y, tBoxCollider.size.z);
            }


            tUiGrid.sorting = UIGrid.Sorting.Alphabetic;
            tUiGrid.repositionNow = true;
            // -(UiPanelWidth - HideHandleBtnWidth)/2 -  moveButtonWidth/2
            Vector3 uiPos = pUIPanel.transform.localPosition;
            // For a clip width of 1024, a softness of 10 and an eyebrow cell of 140: -((1024 -
            // 123) / 2 - 10) - 70 = -440.5 - 70 = -510.5.
            mUiDressIconPanelOriginPosX = -((pUIPanel.baseClipRegion.z - 123f) / 2f - pUIPanel.clipSoftness.x) - mCategoryUiGridCellWidth[tCategoryName] / 2;
            uiPos.x = mUiDressIconPanelOriginPosX;
            pUIPanel.transform.localPosition = uiPos;
            pUIPanel.clipOffset = Vector2.zero;

            SpringPanel springPanel = pUIPanel.GetComponentInChildren<SpringPanel>();
            if (springPanel != null) {
                // The spring target x is -clipWidth / 2 + softness, so -512 + 10 = -502 for a clip
                // width of 1024.
                springPanel.target.x = -pUIPanel.baseClipRegion.z / 2f + pUIPanel.clipSoftness.x;
                springPanel.enabled = true;
            }
        }
        foreach (TallenorAssetBundleRefData tUsedIconPack in tUsedIconPacks) {
            tUsedIconPack.CleanAllUnusedDatas();
        }
        mDressAssetManager.CleanAllUnusedUiAtlasDatas();
        mGameMainController.RequestCleanAssets();
    }

    /// <summary>
    /// For eyeliner, eyeshadow, cheek, lipstick or lip gloss whose tutorial is not done, spawns the
    /// hint prefab under the character and disables the idle animation player. The hint is posed at
    /// -90 degrees on x with a uniform scale of 25.36, and the method returns true. It returns
    /// false for any other category or a finished tutorial. Lipstick and lip gloss load the same
    /// prefab, and one call spawns at most one hint.
    /// </summary>
    private bool CreateSigns(string pCategoryName) {
        if (pCategoryName == mData.GetCategoryName(GameDressSubCategory.eyeliner) && !mEyelineCourse) {
            mEyelineAni = AddDynamicChildObject<Transform>(mCharacterTrans.gameObject, (Resources.Load("Prop/spa@yanxian") as GameObject)).gameObject;
            mCharacterAnimationPlayer.enabled = false;
            mEyelineAni.transform.localEulerAngles = new Vector3(-90, 0, 0);
            mEyelineAni.transform.localScale = new Vector3(25.36f, 25.36f, 25.36f);
            return true;
        } else if (pCategoryName == mData.GetCategoryName(GameDressSubCategory.eyeshadow) && !mEyeshadowCourse) {
            mEyeshadowAni = AddDynamicChildObject<Transform>(mCharacterTrans.gameObject, (Resources.Load("Prop/spa@yanying") as GameObject)).gameObject;
            mCharacterAnimationPlayer.enabled = false;
            mEyeshadowAni.transform.localEulerAngles = new Vector3(-90, 0, 0);
            mEyeshadowAni.transform.localScale = new Vector3(25.36f, 25.36f, 25.36f);
            return true;
        } else if (pCategoryName == mData.GetCategoryName(GameDressSubCategory.cheek) && !mRougeCourse) {
            mRougeAni = AddDynamicChildObject<Transform>(mCharacterTrans.gameObject, (Resources.Load("Prop/spa@saihong") as GameObject)).gameObject;
            mCharacterAnimationPlayer.enabled = false;
            mRougeAni.transform.localEulerAngles = new Vector3(-90, 0, 0);
            mRougeAni.transform.localScale = new Vector3(25.36f, 25.36f, 25.36f);
            return true;
        } else if (pCategoryName == mData.GetCategoryName(GameDressSubCategory.lipstick) && !mLipStickCourse) {
            mLipStickAni = AddDynamicChildObject<Transform>(mCharacterTrans.gameObject, (Resources.Load("Prop/spa@zuichun") as GameObject)).gameObject;
            mCharacterAnimationPlayer.enabled = false;
            mLipStickAni.transform.localEulerAngles = new Vector3(-90, 0, 0);
            mLipStickAni.transform.localScale = new Vector3(25.36f, 25.36f, 25.36f);
            return true;
        } else if (pCategoryName == mData.GetCategoryName(GameDressSubCategory.lip_gloss) && !mLipGlossCourse) {
            mLipGlossAni = AddDynamicChildObject<Transform>(mCharacterTrans.gameObject, (Resources.Load("Prop/spa@zuichun") as GameObject)).gameObject;
            mCharacterAnimationPlayer.enabled = false;
            mLipGlossAni.transform.localEulerAngles = new Vector3(-90, 0, 0);
            mLipGlossAni.transform.localScale = new Vector3(25.36f, 25.36f, 25.36f);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only the first active hint is removed on each call. When pMarkCourseDone is true, that category's
    /// tutorial is marked done so its hint is not spawned again.
    /// </summary>
    private void CleanSigns(bool pMarkCourseDone = false) {
        if (mEyelineAni != null) {
            GameObject.Destroy(mEyelineAni);
            mCharacterAnimationPlayer.enabled = true;
            mEyelineAni = null;
            if (pMarkCourseDone) {
                mEyelineCourse = true;
            }
        } else if (mEyeshadowAni != null) {
            GameObject.Destroy(mEyeshadowAni);
            mCharacterAnimationPlayer.enabled = true;
            mEyeshadowAni = null;
            if (pMarkCourseDone) {
                mEyeshadowCourse = true;
            }
        } else if (mRougeAni != null) {
            GameObject.Destroy(mRougeAni);
            mCharacterAnimationPlayer.enabled = true;
            mRougeAni = null;
            if (pMarkCourseDone) {
                mRougeCourse = true;
            }
        } else if (mLipStickAni != null) {
            GameObject.Destroy(mLipStickAni);
            mCharacterAnimationPlayer.enabled = true;
            mLipStickAni = null;
            if (pMarkCourseDone) {
                mLipStickCourse = true;
            }
        } else if (mLipGlossAni != null) {
            GameObject.Destroy(mLipGlossAni);
            mCharacterAnimationPlayer.enabled = true;
            mLipGlossAni = null;
            if (pMarkCourseDone) {
                mLipGlossCourse = true;
            }
        }
    }

    /// <summary>
    /// Maps a category name to its inspector prefab. An unknown name logs an error and returns
    /// null.
    /// </summary>
    private GameObject GetCategoryIconItemPrefab(string pCategoryName) {
        GameObject tPrefab = null;
        switch (pCategoryName) {
            case "eyebrow":
                tPrefab = uiIconItemObjectPrefab_eyebrows_shap;
                break;
            case "eyelash":
                tPrefab = uiIconItemObjectPrefab_eyelash;
                break;
            case "eyeliner":
                tPrefab = uiIconItemObjectPrefab_eyeline;
                break;
            case "eyeshadow":
                tPrefab = uiIconItemObjectPrefab_eyeshadow;
                break;
            case "lip_gloss":
                tPrefab = uiIconItemObjectPrefab_lip_gloss;
                break;
            case "lipstick":
                tPrefab = uiIconItemObjectPrefab_lipstick;
                break;
            case "painting":
                tPrefab = uiIconItemObjectPrefab_painting;
                break;
            case "eyecolor":
                tPrefab = uiIconItemObjectPrefab_pupil;
                break;
            case "cheek":
                tPrefab = uiIconItemObjectPrefab_rouge;
                break;
            default:
                Debug.LogError("[Makeup] UI Prefab is null : " + pCategoryName);
                break;
        }
        return tPrefab;
    }

    /// <summary>
    /// Deselects the old button and selects the new one, and mCurrUICategoryData follows the new
    /// button's data. Passing null while a button was selected clears both.
    /// </summary>
    private bool SwitchUICategoryButton(GameUIDressCategoryFrameSpriteButton pCategoryButton) {
        if (mCurrSelectedCategoryButton != null) {
            mCurrSelectedCategoryButton.Selected = false;
            mCurrUICategoryData = null;
        }
        mCurrSelectedCategoryButton = pCategoryButton;
        if (mCurrSelectedCategoryButton != null) {
            mCurrSelectedCategoryButton.Selected = true;
            mCurrUICategoryData = mCurrSelectedCategoryButton.ItemData;
        }
        return true;
    }

    /// <summary>
    /// Forward advances the index and builds that step's data; past the last step it ends play, so
    /// with 3 steps moving forward from index 2 reaches 3 and calls PlayEnd. Backward steps down;
    /// below 0 it sets Map as the next scene and ends play. Otherwise the first available UI
    /// category becomes current and the panel hides with a category rebuild requested.
    /// </summary>
    private void SwitchDressUICategoryStep(bool pToNext) {
        if (pToNext) {
            mCurrDressUICategoryStepIndex++;
            if (mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length) {
                InitUICategoryStepData();
            }
            if (mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length) {
                PlayEnd();
                return;
            }
        } else {
            mCurrDressUICategoryStepIndex--;
            if (mCurrDressUICategoryStepIndex < 0) {
                mGameMainController.WillSwitchNextScene(GameSceneId.Map);
                PlayEnd();
                return;
            }
        }
        // Every step must offer at least one UI category, because element [0] is read.
        List<TallenorUIDressCategoryData> tAvailableUiCategorys = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
        mCurrUICategoryData = tAvailableUiCategorys[0];
        mCurrSelectedCategoryButton = null;
        mPlayStatus = PlayStatus.DressIconPrepare;
        UpdateDressPanel(true);
    }

    /// <summary>
    /// Only starts the hide transition. PlayUpdate's DressIconPrepare case finishes the switch once
    /// the panel has hidden.
    /// </summary>
    private void UpdateDressPanel(bool pUpdateCategory) {
        mUICategoryPanelShouldUpdated = pUpdateCategory;
        mUiDressIconTransition.Disappear();
    }

    private IEnumerator DressIconPanelAppear(float pNormalizedTime, Action pEndAction) {
        UIScrollView tScrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
        tScrollView.enabled = false;
        UIPanel tPanel = mUiDressIconTransition.GetComponent<UIPanel>();
        Vector3 tPos = tPanel.transform.localPosition;
        tPos.y += tPanel.clipOffset.y;
        SpringPanel tSpringPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, tPos, 13f);
        bool tIsFinished = false;
        tSpringPanel.onFinished = delegate
        {
            tIsFinished = true;
        };
        while (!tIsFinished) {
            yield return new WaitForEndOfFrame();
        }
        if (pEndAction != null) {
            pEndAction();
        }
        tScrollView.enabled = true;
    }

    private IEnumerator DressIconPanelDisappear(float pNormalizedTime, Action pEndAction) {
        UIScrollView tScrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
        tScrollView.enabled = false;
        UIPanel tPanel = mUiDressIconTransition.GetComponent<UIPanel>();
        Vector3 tPos = tPanel.transform.localPosition;
        tPos.y += tPanel.clipOffset.y - tPanel.baseClipRegion.w;
        SpringPanel tSpringPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, tPos, 13f);
        bool tIsFinished = false;
        tSpringPanel.onFinished = delegate
        {
            tIsFinished = true;
        };
        while (!tIsFinished) {
            yield return new WaitForEndOfFrame();
        }
        if (pEndAction != null) {
            pEndAction();
        }
        tScrollView.enabled = true;
    }

    private IEnumerator FocusSceneContent(Vector3 pPosition, Vector3 pScale, float pCharacterAngle, float pDuration) {
        // A running focus is told to stop, and this one waits until it has exited, so only one
        // focus run moves the character at a time.
        if (mContentIsFocusing) {
            mContentFocusForceStop = true;
        }
        while (mContentIsFocusing) {
            yield return new WaitForEndOfFrame();
        }
        mContentIsFocusing = true;
        // The root keeps its current x; only y and z move toward the target.
        pPosition.x = mCharacterRootTrans.localPosition.x;
        Vector3 tCharacterEulerAngles = mCharacterTrans.localEulerAngles;
        tCharacterEulerAngles.y = TallenorGlobalDefs.WrapAngle(tCharacterEulerAngles.y);
        pCharacterAngle = TallenorGlobalDefs.WrapAngle(pCharacterAngle);
        float tAngle = TallenorGlobalDefs.WrapAngle(pCharacterAngle - tCharacterEulerAngles.y);
        // A negative duration is derived as position distance / 4 + scale distance + |angle| / 90,
        // clamped to 1–2 seconds. Moving 2 units with the same scale and a 45-degree turn gives
        // 0.5 + 0 + 0.5 = 1 second.
        if (pDuration < 0) {
            pDuration = Vector3.Distance(pPosition, mCharacterRootTrans.localPosition) / 4f;
            pDuration += Vector3.Distance(pScale, mCharacterRootTrans.localScale);
            pDuration += Mathf.Abs(tAngle) / 90f;
            pDuration = Mathf.Clamp(pDuration, 1f, 2f);
        }
        float tTime = 0f;
        while (tTime < pDuration) {
            yield return new WaitForEndOfFrame();
            tTime += Time.deltaTime;
            pPosition.x = mCharacterRootTrans.localPosition.x;
            // Each frame lerps from the current value with a growing t, so the motion eases out
            // and lands on the target when t reaches 1.
            mCharacterRootTrans.localPosition = Vector3.Lerp(mCharacterRootTrans.localPosition, pPosition, tTime / pDuration);
            mCharacterRootTrans.localScale = Vector3.Lerp(mCharacterRootTrans.localScale, pScale, tTime / pDuration);
            tCharacterEulerAngles.y = Mathf.Lerp(tCharacterEulerAngles.y, pCharacterAngle, tTime / pDuration);
            tCharacterEulerAngles.x = mCharacterTrans.localEulerAngles.x;
            tCharacterEulerAngles.z = mCharacterTrans.localEulerAngles.z;
            mCharacterTrans.localEulerAngles = tCharacterEulerAngles;
            // An interrupted run exits without snapping to its target, leaving the character where
            // it is for the next focus.
            if (mContentFocusForceStop) {
                mContentFocusForceStop = false;
                mContentIsFocusing = false;
                yield break;
            }
        }
        // Snaps to the exact targets once the time is up, so the pose no longer depends on the
        // last frame's t.
        pPosition.x = mCharacterRootTrans.localPosition.x;
        mCharacterRootTrans.localPosition = pPosition;
        mCharacterRootTrans.localScale = pScale;
        tCharacterEulerAngles.y = pCharacterAngle;
        tCharacterEulerAngles.x = mCharacterTrans.localEulerAngles.x;
        tCharacterEulerAngles.z = mCharacterTrans.localEulerAngles.z;
        mCharacterTrans.localEulerAngles = tCharacterEulerAngles;
        mContentIsFocusing = false;
    }

    private void ResumeDressPlayStatus() {
        mPlayStatus = PlayStatus.DressPlay;
    }

    /// <summary>
    /// Rouge uses the full mask width. The other types use half the width plus one: a MaskWidth of
    /// 9 gives (9 + 1) / 2 = 5, and 9 for rouge. An unknown type logs an error and returns 0.
    /// </summary>
    private float GetMakeUpBrushSize(MakeupStepType pType) {
        float tBrushSize = 0;
        switch (pType) {
            case MakeupStepType.LipGloss:
                tBrushSize = (mMakeupController.MakeupKit.CurrentBrush.MaskWidth + 1) / 2;
                break;
            case MakeupStepType.Rouge:
                tBrushSize = (mMakeupController.MakeupKit.CurrentBrush.MaskWidth);
                break;
            case MakeupStepType.EyeShadow:
                tBrushSize = (mMakeupController.MakeupKit.CurrentBrush.MaskWidth + 1) / 2;
                break;
            case MakeupStepType.LipStick:
                tBrushSize = (mMakeupController.MakeupKit.CurrentBrush.MaskWidth + 1) / 2;
                break;
            case MakeupStepType.EyeLine:
                tBrushSize = (mMakeupController.MakeupKit.CurrentBrush.MaskWidth + 1) / 2;
                break;
            default:
                Debug.LogError("[Makeup] Error Makeup Type : " + pType);
                break;
        }
        return tBrushSize;
    }

    /// <summary>
    /// Builds a step with its type, layer id, brush and erase masks, and the canvas mask of its
    /// face region. The pattern is the first texture of the item's first material, taken with
    /// UseTexture and later released by CleanUsingAssets. An unknown type returns a step with
    /// default fields.
    /// </summary>
    private MakeupStepData GetMakeUpStepData(MakeupStepType pType, TallenorDressStyleCategoryItemData pItemData) {
        MakeupStepData tMakeUpStepData = new MakeupStepData();
        switch (pType) {
            case MakeupStepType.LipGloss:
                tMakeUpStepData.stepType = MakeupStepType.LipGloss;
                tMakeUpStepData.layerId = (int)MakeupLayerId.LayerId_LipGloss;
                tMakeUpStepData.brushMask = Resources.Load("brush/brush") as Texture2D;
                tMakeUpStepData.eraseMask = Resources.Load("brush/brush") as Texture2D;
                tMakeUpStepData.canvasMask = Resources.Load("Makeup/lipstick_mask") as Texture2D;
                TallenorDressModelPackBundleRefData tRefData0 = pItemData.linkedModelPackBundleData;
                TallenorDressMaterialInfo tMaterialInfo0 = pItemData.linkedModelItemInfo.materialInfos[0];
                tMakeUpStepData.patternMask = (Texture2D)tRefData0.UseTexture(tMaterialInfo0.commonPropertyInfo.textures[0]);
                tMakeUpStepData.patternFillMode = TallenorMakeupPattern.FillMode.CanvasArea;
                break;
            case MakeupStepType.LipStick:
                tMakeUpStepData.stepType = MakeupStepType.LipStick;
                tMakeUpStepData.layerId = (int)MakeupLayerId.LayerId_LipStick;
                tMakeUpStepData.brushMask = Resources.Load("brush/brush") as Texture2D;
                tMakeUpStepData.eraseMask = Resources.Load("brush/brush") as Texture2D;
                tMakeUpStepData.canvasMask = Resources.Load("Makeup/lipstick_mask") as Texture2D;
                TallenorDressModelPackBundleRefData tRefData1 = pItemData.linkedModelPackBundleData;
                TallenorDressMaterialInfo tMaterialInfo1 = pItemData.linkedModelItemInfo.materialInfos[0];
                tMakeUpStepData.patternMask = (Texture2D)tRefData1.UseTexture(tMaterialInfo1.commonPropertyInfo.textures[0]);
                tMakeUpStepData.patternFillMode = TallenorMakeupPattern.FillMode.CanvasArea;
                break;
            case MakeupStepType.Rouge:
                tMakeUpStepData.stepType = MakeupStepType.Rouge;
                tMakeUpStepData.layerId = (int)MakeupLayerId.LayerId_Rouge;
                tMakeUpStepData.brushMask = Resources.Load("brush/brush") as Texture2D;
                tMakeUpStepData.eraseMask = Resources.Load("brush/brush") as Texture2D;
                tMakeUpStepData.canvasMask = Resources.Load("Makeup/cheek_mask") as Texture2D;
                TallenorDressModelPackBundleRefData tRefData2 = pItemData.linkedModelPackBundleData;
                TallenorDressMaterialInfo tMaterialInfo2 = pItemData.linkedModelItemInfo.materialInfos[0];
                tMakeUpStepData.patternMask = (Texture2D)tRefData2.UseTexture(tMaterialInfo2.commonPropertyInfo.textures[0]);
                tMakeUpStepData.patternFillMode = TallenorMakeupPattern.FillMode.CanvasArea;
                break;
            case MakeupStepType.EyeShadow:
                tMakeUpStepData.stepType = MakeupStepType.EyeShadow;
                tMakeUpStepData.layerId = (int)MakeupLayerId.LayerId_EyeShadow;
                tMakeUpStepData.brushMask = Resources.Load("brush/brush_a10") as Texture2D;
                tMakeUpStepData.eraseMask = Resources.Load("brush/brush_a10") as Texture2D;
                tMakeUpStepData.canvasMask = Resources.Load("Makeup/eyeshadow_mask") as Texture2D;
                TallenorDressModelPackBundleRefData tRefData3 = pItemData.linkedModelPackBundleData;
                TallenorDressMaterialInfo tMaterialInfo3 = pItemData.linkedModelItemInfo.materialInfos[0];
                tMakeUpStepData.patternMask = (Texture2D)tRefData3.UseTexture(tMaterialInfo3.commonPropertyInfo.textures[0]);
                tMakeUpStepData.patternFillMode = TallenorMakeupPattern.FillMode.CanvasArea;
                break;
            case MakeupStepType.EyeLine:
                tMakeUpStepData.stepType = MakeupStepType.EyeLine;
                tMakeUpStepData.layerId = (int)MakeupLayerId.LayerId_EyeLine;
                tMakeUpStepData.brushMask = Resources.Load("brush/brush") as Texture2D;
                tMakeUpStepData.eraseMask = Resources.Load("brush/brush") as Texture2D;
                tMakeUpStepData.canvasMask = Resources.Load("Makeup/eyeline_mask") as Texture2D;
                TallenorDressModelPackBundleRefData tRefData4 = pItemData.linkedModelPackBundleData;
                TallenorDressMaterialInfo tMaterialInfo4 = pItemData.linkedModelItemInfo.materialInfos[0];
                tMakeUpStepData.patternMask = (Texture2D)tRefData4.UseTexture(tMaterialInfo4.commonPropertyInfo.textures[0]);
                tMakeUpStepData.patternFillMode = TallenorMakeupPattern.FillMode.CanvasArea;
                break;
        }
        return tMakeUpStepData;
    }

    /// <summary>
    /// The last icon whose step LoadSwitchMakeupStep loaded. Dragging the same icon again skips the
    /// reload.
    /// </summary>
    private GameUIDressIconSpriteButton mLastIconItem;
    /// <summary>
    /// Plays the clip on the character's Animation and waits for the clip's length, then turns the
    /// idle animation player back on.
    /// </summary>
    private IEnumerator PlayOperationAnimation(string pAnimationName) {
        mCharacterTrans.animation.Play(pAnimationName);
        AnimationClip tAnimationClip = mCharacterTrans.animation.GetClip(pAnimationName);
        yield return new WaitForSeconds(tAnimationClip.length);
        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.SwitchAnimation(true);
    }

    private void StopAniPlayOperationAni(string pAnimationName) {
        mCharacterAnimationPlayer.StopAnimation();
        mCharacterAnimationPlayer.enabled = false;
        mCharacterTrans.animation.Play(pAnimationName);
    }

    /// <summary>
    /// Stops the idle player before playing the clip, so the idle player does not replace it while
    /// it plays.
    /// </summary>
    private IEnumerator StopPlayOperationAnimation(string pAnimationName) {
        mCharacterAnimationPlayer.StopAnimation();
        mCharacterAnimationPlayer.enabled = false;
        mCharacterTrans.animation.Play(pAnimationName);
        AnimationClip tAnimationClip = mCharacterTrans.animation.GetClip(pAnimationName);
        yield return new WaitForSeconds(tAnimationClip.length);
        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.SwitchAnimation(true);
    }

    /// <summary>
    /// Returns the first dressed renderer whose style item category matches the name, ignoring
    /// case. Returns null for an empty name or when nothing matches.
    /// </summary>
    private SkinnedMeshRenderer FindCurDressedStyleMeshRenderer(string categoryName) {
        if (string.IsNullOrEmpty(categoryName)) {
            return null;
        }
        foreach (KeyValuePair<string, SkinnedMeshRenderer> tKeyValue in mDressController.mDressedSytleItemLinkedRenderers) {
            SkinnedMeshRenderer tRenderer = tKeyValue.Value;
            if (tRenderer != null) {
                TallenorDressStyleCategoryItemData tStyleData = mDressController.GetDressStyleCategoryItemData(tRenderer.gameObject);
                if (tStyleData != null && tStyleData.StyleItemInfo.category.Equals(categoryName, StringComparison.OrdinalIgnoreCase)) {
                    return tRenderer;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Face morph percentages for channels 0–2. They are captured from the face once per manager
    /// and then reused, so later face changes are not picked up.
    /// </summary>
    private float[] mFaceMegaMorphVal;
    private IEnumerator ResetEyelashAndEyeMorph() {
        if (mFaceMegaMorphVal == null) {
            GameObject tFaceObj = FindCurDressedStyleMeshRenderer("face").gameObject;
            MegaMorph tFaceMegaMorph = tFaceObj.GetComponent<MegaMorph>();
            mFaceMegaMorphVal = new float[3];
            for (int i = 0; i < mFaceMegaMorphVal.Length; i++) {
                mFaceMegaMorphVal[i] = tFaceMegaMorph.GetPercent(i);
            }
        }

        // Waits one frame after UpdateStyleItems before looking up the renderers. Then it copies
        // the three face percentages onto the eye, eyelash and eyebrow morphs.
        yield return new WaitForEndOfFrame();
        // A part that is not dressed has no renderer and is passed over.
        SkinnedMeshRenderer tEyeRenderer = FindCurDressedStyleMeshRenderer(mData.GetCategoryName(GameDressSubCategory.eyecolor));
        SkinnedMeshRenderer tEyelashRenderer = FindCurDressedStyleMeshRenderer(mData.GetCategoryName(GameDressSubCategory.eyelash));
        SkinnedMeshRenderer tEyebrowRenderer = FindCurDressedStyleMeshRenderer(mData.GetCategoryName(GameDressSubCategory.eyebrow));
        MegaMorph tEyeMegaMorph = tEyeRenderer != null ? tEyeRenderer.GetComponent<MegaMorph>() : null;
        MegaMorph tEyelashMegaMorph = tEyelashRenderer != null ? tEyelashRenderer.GetComponent<MegaMorph>() : null;
        MegaMorph tEyebrowMegaMorph = tEyebrowRenderer != null ? tEyebrowRenderer.GetComponent<MegaMorph>() : null;

        for (int i = 0; i < mFaceMegaMorphVal.Length; i++) {
            if (tEyeMegaMorph != null) tEyeMegaMorph.SetPercent(i, mFaceMegaMorphVal[i]);
            if (tEyelashMegaMorph != null) tEyelashMegaMorph.SetPercent(i, mFaceMegaMorphVal[i]);
            if (tEyebrowMegaMorph != null) tEyebrowMegaMorph.SetPercent(i, mFaceMegaMorphVal[i]);
        }
    }

    /// <summary>
    /// Dragging the same icon as last time returns at once. Otherwise it clears the makeup data,
    /// queues the item so its assets load, and waits for them plus 0.1 seconds. It then sets the
    /// step and brush size on the makeup controller and withdraws the queued add.
    /// </summary>
    private IEnumerator LoadSwitchMakeupStep(GameUIDressIconSpriteButton iconItem) {
        if (mLastIconItem == iconItem) yield break;
        mLastIconItem = iconItem;
        mMakeupController.ClearMakeupData();

        TallenorDressStyleCategoryItemData itemData = (TallenorDressStyleCategoryItemData)iconItem.ItemData;
        mDressController.PrepareAddStyleItem(iconItem.name, itemData);
        while (!mDressController.AllWillAddedStyleItemsIsReady) {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);

        string categoryName = itemData.StyleItemInfo.category;
        MakeupStepType makeupType = mData.GetMakeupType(categoryName);
        MakeupStepData makeupStepData = GetMakeUpStepData(makeupType, itemData);
        mMakeupController.SetMakeupData(makeupStepData);
        float brushSize = GetMakeUpBrushSize(makeupType);
        mMakeupController.UpdateBrushSize(brushSize);
        mDressController.removePrepareAddStyleItem(iconItem.name);
    }

    private void SetFromMakeup() {
        mData.FromMakeup = true;
    }

    /// <summary>
    /// A locked item opens the unlock flow and does not start. Starting a drag removes the active
    /// hint and marks that tutorial done.
    /// </summary>
    private void OnStartDragItem(GameObject pGo) {
        if (!CheckItemHasRemainingCount(pGo)) {
            return;
        }
        CleanSigns(true);
       
        GameUIDressIconSpriteButton tIconItem = pGo.GetComponent<GameUIDressIconSpriteButton>();
        StartCoroutine(LoadSwitchMakeupStep(tIconItem));
        mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterSpaEyeAnimPlayerData);
    }

    /// <summary>
    /// Projects the button's makeupPoint to screen space with the camera that draws its layer. The
    /// makeup controller receives that screen point.
    /// </summary>
    private void OnUpdateDragItem(GameObject pGo) {
        GameMakeupDragButton tMakeupButton = pGo.GetComponent<GameMakeupDragButton>();
        Camera tCamera = NGUITools.FindCameraForLayer(pGo.layer);
        Vector3 tScreenPoint = tCamera.WorldToScreenPoint(tMakeupButton.makeupPoint.position);
        mMakeupController.ProcessMakeupUpdate(tScreenPoint);
    }

    /// <summary>
    /// When a drag ends, restores the pose animations, sets FromMakeup and marks the category's
    /// option result true.
    /// </summary>
    private void OnEndDragItem(GameObject pGo) {
        mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterMakeupPoseAnimPlayerData);
        SetFromMakeup();
        TallenorDressStyleCategoryItemData tItemData = (TallenorDressStyleCategoryItemData)pGo.GetComponent<GameUIDressIconSpriteButton>().ItemData;
        SetOptionResult(tItemData.StyleItemInfo.category);
    }

    /// <summary>
    /// On press, every drag button is deselected and the other buttons' colliders are disabled, so
    /// no second button takes input during the drag; mUiDraging blocks scene gestures. On release,
    /// every collider is disabled and re-enabled two frames later.
    /// </summary>
    private void OnPressItem(GameObject pGo, bool isPressed) {
        GameMakeupDragButton[] tMakeupButtons = pGo.transform.parent.GetComponentsInChildren<GameMakeupDragButton>();
        GameMakeupDragButton tCurrentButton = pGo.GetComponentInChildren<GameMakeupDragButton>();

        if (isPressed) {
            foreach (GameMakeupDragButton item in tMakeupButtons) {
                item.Selected = false;
                if (item.gameObject != tCurrentButton.gameObject) {
                    item.gameObject.GetComponent<BoxCollider>().enabled = false;
                }
            }
            mUiDraging = true;
        } else {
            mUiDraging = false;
            foreach (GameMakeupDragButton item in tMakeupButtons) {
                item.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
            StartCoroutine(SetButtonsBoxCollider(tMakeupButtons));
        }
    }

    /// <summary>
    /// Waits for the end of two frames, then enables every collider.
    /// </summary>
    IEnumerator SetButtonsBoxCollider(GameMakeupDragButton[] buttons) {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Returns true only for an unlocked button. A locked one starts the reward-ad unlock when the
    /// free offer is shown, and the mini store otherwise. Both ways it returns false, so the user
    /// must press again after unlocking.
    /// </summary>
    private bool CheckItemHasRemainingCount(GameObject pGo) {
        GameUIDressIconSpriteButton tIconItem = pGo.GetComponent<GameUIDressIconSpriteButton>();
        if (!(tIconItem.Locked)) {
            return true;
        }
        if (tIconItem.IsGetFreeShowed) {
            GameUnlockItemController tGameUnlockItemController = tIconItem.GetComponent<GameUnlockItemController>();
            if (tGameUnlockItemController == null) {
                tGameUnlockItemController = tIconItem.gameObject.AddComponent<GameUnlockItemController>();
                tGameUnlockItemController.unlockEffectObjectPrefab = unlockEffectPrefab;
            }
            // The callback refreshes the lock flags of every button in the grid. On success it
            // also unlocks this button, records the reward unlock and allows dragging.
            StartCoroutine(tGameUnlockItemController.ShowRewardAdsUnlockItem(delegate(bool pResult) {
                UIGrid tUiGrid = tIconItem.GetComponentInParent<UIGrid>();
                if (tUiGrid != null) {
                    GameUIDressIconSpriteButton[] tButtons = tUiGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
                    foreach (GameUIDressIconSpriteButton tButton in tButtons) {
                        tButton.UpdateLockFlag();
                    }
                }
                if (pResult) {
                    tIconItem.Locked = false;
                    TallenorDressStyleCategoryItemData tItemData = (TallenorDressStyleCategoryItemData)tIconItem.ItemData;
                    mDressController.AddRewardUnlockDressItem(tItemData.StyleItemInfo.modelItem);
                    GameMakeupDragButton tDragButton = tIconItem.GetComponent<GameMakeupDragButton>();
                    if (tDragButton != null) {
                        tDragButton.AllowDrag = true;
                    }
                }
            }));
        } else {
            StartCoroutine(mStoreController.UpdateProductInfosAndShowMiniStore(GameStoreProductId.Dresses, true));
        }
        return false;
    }

    /// <summary>
    /// Marks the category true in whichever table holds it. An empty or unknown name changes
    /// nothing.
    /// </summary>
    private void SetOptionResult(string pCategory) {
        if (string.IsNullOrEmpty(pCategory)) {
            return;
        }
        if (mData.makeupMakeOptionResult.ContainsKey(pCategory)) {
            mData.makeupMakeOptionResult[pCategory] = true;
        }
        if (mData.makeupDressOptionResult.ContainsKey(pCategory)) {
            mData.makeupDressOptionResult[pCategory] = true;
        }
    }

    /// <summary>
    /// Hint objects that CreateSigns spawns under the character and CleanSigns destroys.
    /// </summary>
    private GameObject mEyelineAni;
    private GameObject mEyeshadowAni;
    private GameObject mRougeAni;
    private GameObject mLipStickAni;
    private GameObject mLipGlossAni;
    /// <summary>
    /// Set by CleanSigns(true). Once a flag is true, CreateSigns does not spawn that hint again for
    /// this manager instance.
    /// </summary>
    private bool mEyelineCourse = false;
    private bool mEyeshadowCourse = false;
    private bool mRougeCourse = false;
    private bool mLipStickCourse = false;
    private bool mLipGlossCourse = false;
}
