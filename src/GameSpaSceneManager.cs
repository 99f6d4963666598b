/*
 * Runs a spa mini-game on a separate doll copy of the dressed character. The doll's face starts
 * painted with blemish layers, and the player clears them by dragging tray buttons or a spray
 * nozzle across the face. The base-class lifecycle overrides set up and tear down background,
 * content and UI, and PlayUpdate moves from DressIconPrepare to DressPlay once the icon atlases
 * and the nozzle exist. Each step counts hits on fixed texture-space marks through MarksResult
 * objects and sets mIsCurrentOperationFinished. OnOperationFinlshed then records the step in
 * mOperationsResults and selects the next unfinished category in a fixed chain. CleanContent turns
 * the recorded results into a score of 10 points per finished step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TallenorCommon.DressOrganization;
using TallenorCommon.GlobalCommon;
using TallenorCommon.MakeupSalon;
using TallenorCommon.SceneManagement;

/// <summary>
/// Combines inspector-assigned prefabs (the public GameObject fields) with per-run state. Most of
/// that state is created in Init, InitContent or the createCharacter coroutine and released again
/// in CleanContent and CleanUI.
/// </summary>
public class GameSpaSceneManager : GameSceneManagerBase
{
    /// <summary>
    /// Resource name passed to GenerateBackgroundUiTexture in InitBackground. The resulting texture
    /// is destroyed in CleanBackground.
    /// </summary>
    public string backgroundResourceName = "party_spa_background";
    /// <summary>
    /// Loaded in InitUI through LoadResourceMatchDevice. It is assigned to every UI sprite that has
    /// no atlas and to each category button, and its texture is unloaded in CleanUI.
    /// </summary>
    public string needMatchedUIAtlasResourceName = "uiatlas_spa";

    /// <summary>
    /// Within this class only None, DressIconPrepare, DressPlay and SwitchCategory are ever
    /// assigned. PlayUpdate acts only on DressIconPrepare, and both touch gates require DressPlay.
    /// </summary>
    enum PlayStatus
    {
        None,
        DressPrepare,
        DressIconPrepare,
        DressPlay,
        DressSkinSwitch,
        DressMakeUpMode,
        SwitchCategory,
        PressStyleIcon,
        ReleaseStyleIcon,
    }

    #region 构造、初始化
    /// <summary>
    /// Stays None until PlayStart calls SwitchDressUICategoryStep, which sets DressIconPrepare.
    /// </summary>
    private PlayStatus mPlayStatus;
    private GameData mData;
    private TallenorDressController mDressController;
    private TallenorDressAssetManager mDressAssetManager;
    /// <summary>
    /// Set in createCharacter to the doll's transform. FocusSceneContent waits each frame until it
    /// is non-null, so focus requests made before the doll exists are deferred, not lost.
    /// </summary>
    private Transform mStoogeTrans = null;
    private Transform mPropRootTrans;
    private Transform mNozzleRootTrans;
    private UITexture mBackground;
    private Transform mBackgroundTrans;
    private UIAtlas mNeedMatchedUIAtlas;
    public GameObject uiCategoryButtonObjectPrefab;
    private UIPanel mUiDressCategoryPanel;
    private GameUIDressCategoryFrameSpriteButton mCurrSelectedCategoryButton;
    /// <summary>
    /// Captured once in InitUI. SwitchDressUiCategoryButtons restores the panel to this y after
    /// rebuilding the buttons, undoing any scroll made by MovePanel.
    /// </summary>
    private float mUiDressCategoryPanelOriginPosY;
    /// <summary>
    /// Written only through UpdateDressPanel and consumed by PlayUpdate. When true, the category
    /// buttons are rebuilt before the next category switch; it is reset right after.
    /// </summary>
    private bool mUICategoryPanelShouldReload;
    private UIPanel mUiDressIconPanel;
    private float mUiDressIconPanelOriginPosX;
    private TallenorUITransitionPlayer mUiDressIconTransition;
    private Vector3 mHitPointPos;
    private Vector3 mHitPointOffset;
    private float mBackgroundEdgeRatio;
    private float mBackgroundUpperEdgeScreenPosY;
    private float mBackgroundLowerEdgeScreenPosY;
    /// <summary>
    /// Starts at -1 from PlayStart, so the first SwitchDressUICategoryStep call makes it 0. It
    /// indexes mDressUICategoryStepDatas.
    /// </summary>
    private int mCurrDressUICategoryStepIndex;
    /// <summary>
    /// Allocated lazily in InitUICategoryStepData, with one slot per entry of
    /// DressCategoryStepOrders.
    /// </summary>
    private GameDressUICategoryStepData[] mDressUICategoryStepDatas;
    private TallenorUIDressCategoryData mCurrUICategoryData;
    private TallenorUITransitionPlayer mMakeUpBGPanelTransition;
    private GameObject makeupTarget;
    private MeshCollider mTargetCollider;
    /// <summary>
    /// The kit that painting, erasing and scour checks currently use. PreparePanit picks between
    /// the two kits below for each press, and createCharacter leaves it on the detail-texture kit.
    /// </summary>
    private TallenorMakeupPaintKit mMakeupKit;
    /// <summary>
    /// Paints the face's main texture (no property name is passed). The one-time erase helpers
    /// CleanDust, CleanScar, CleanNoseStrip and CleanWrinkle always use this kit, whichever kit is
    /// active.
    /// </summary>
    private TallenorMakeupPaintKit mMainMakeupKit;
    /// <summary>
    /// Paints the face material's "_DetailTex1" property. It is the default kit for the nozzle
    /// categories and for steam, perfume and nose strips.
    /// </summary>
    private TallenorMakeupPaintKit mDetailTexMakeupKit;
    private MakeupStepData mCurrMakeupStepData;
    /// <summary>
    /// -1 means no step textures were loaded. SwitchMakeupStepCategory sets it to a layer id, and
    /// CleanAssets unloads the step textures only when it is not -1.
    /// </summary>
    private int mCurrMakeupStepIndex = -1;
    private GameObject resTarget;
    /// <summary>
    /// Models behind the tray buttons of the current category, rebuilt by switchCategory. Index 0
    /// supplies the layer that the nozzle drag compares against before it enables water painting.
    /// </summary>
    private List<SpaItemPropModel> mTrayItemModels;
    private GameObject mNozzleRes;
    private TweenScale mNozzleResTweenScale;
    private ParticleSystem mNozzleParticle;
    private TallenorMakeupShowerhead showerhead;
    public GameObject mDollPrefab;
    private TallenorAnimationFlowRole mAnimRole;
    private Color mHairColor;
    private Color mFaceColor;
    /// <summary>
    /// Three morph percentages read from the original face in InitContent and copied onto the
    /// doll's face, eyelash, eyecolor and eyebrow meshes in createCharacter, so the doll keeps the
    /// player's face shape.
    /// </summary>
    private float[] mMegaMorphs = new float[3];
    /// <summary>
    /// MeshCollider added to the face object. PaintSomething and the steam drag raycast against it
    /// to get a UV coordinate on the face texture.
    /// </summary>
    private MeshCollider mMeshCollider;
    private SpaPropManager mSpaPropManager;
    private List<SpaCategoryPropModel> mSpaCategoryPropModels;
    private bool mPropIsMoving;
    /// <summary>
    /// Name of the active category, which selects the tray contents, the focus pose and the step's
    /// completion logic. mLastItemDataName holds the previous one, so ClickSwitchCategory knows
    /// which category's leftovers to clear.
    /// </summary>
    private string mCurrItemDataName = string.Empty;
    private string mLastItemDataName = string.Empty;
    /// <summary>
    /// Tagged SpaTray_Item and found in InitUI. Tray buttons, placed cucumber slices and nose-strip
    /// sprites are all created under it, so ClearItemObjFun can remove them by destroying every
    /// UISprite below it.
    /// </summary>
    private GameObject PanelSpaItemParent;
    public GameObject UiSpriteButtonSpaCleanserIcon;
    public GameObject UiSpriteButtonSpaConcealerIcon;
    public GameObject UiSpriteButtonSpaMaskIcon;
    public GameObject UiSpriteButtonSpaNoseStripIcon;
    public GameObject UiSpriteButtonSpaPerfumeIcon;
    public GameObject UiSpriteButtonSpaPimpleIcon;
    public GameObject UiSpriteButtonSpaCottonIcon;
    public GameObject UiSpriteButtonSpaPouchIcon;
    public GameObject UiSpriteButtonSpaSteamIcon;
    public GameObject UiSpriteButtonSpaCukeIcon;
    public GameObject nosestrip1;
    public GameObject nosestrip2;
    public GameObject nosestrip3;
    public UIAtlas UIAtlasPropUI;
    public GameObject SteamParticleSystem;
    public GameObject PerfumeParticleSystem;
    private GameObject mSteamParticleSystemClone;
    private GameObject mPerfumeParticleSystemClone;
    public GameObject FaceEffectObject;
    public GameObject RingProgressBar;
    /// <summary>
    /// Set when a step's smear or ring stage completes (smear marks all hit, ring progress bar
    /// done, or nose strip dragged off). It is consumed at drag end by FinishOperationAfterDrag or,
    /// for nozzle categories, by the scour check in OnShowerCollision.
    /// </summary>
    private bool mIsCurrentOperationFinished;
    /// <summary>
    /// One flag per scored step, filled in Init with all eight set to false. OnOperationFinlshed
    /// sets the current category's flag to true, GetNextOperation skips steps already true, and
    /// CleanContent adds 10 points per true entry.
    /// </summary>
    public Dictionary<string, bool> mOperationsResults;
    private GameScoreManager mScore;
    /// <summary>
    /// One MarksResult per stage. Smear is the tray-button stroke stage, and scour is the nozzle or
    /// second-tool stage. Each is indexed by mark number against a position table in GameData.
    /// </summary>
    private MarksResult mCleanserSmearResult;
    private MarksResult mCleanserScourResult;
    private MarksResult mCorneumSmearResult;
    private MarksResult mCorneumScourResult;
    private MarksResult mPimpleSmearResult;
    private MarksResult mPimpleScourResult;
    private MarksResult mMaskSmearResult;
    private MarksResult mMaskScourResult;
    private MarksResult mPouchSmearResult;
    private MarksResult mConcealerSmearResult;
    private List<MarksResult> mMarksResults;
    /// <summary>
    /// Hint objects placed under the UI root. CleanSign destroys them and swaps in a new empty
    /// list, and CleanUI destroys them and leaves the field null.
    /// </summary>
    private List<GameObject> mSignObj;
    /// <summary>
    /// Set in FinishOperationAfterDrag once the concealer and pouch steps end, so their hint signs
    /// are shown only until the step has been done once.
    /// </summary>
    private bool concealerSignUsed;
    private bool pouchSignUsed;
    private UIPlayTween mCurrUIPlayTween;
    /// <summary>
    /// Tells OnDressIconPanelDisappeared to bring the icon panel back. It is set by a category
    /// click and cleared in OnDressIconPanelAppeared.
    /// </summary>
    private bool mIsClickSwitchCategory;
    /// <summary>
    /// Set in OnShowerCollision when the nozzle scour completes, and consumed when the nozzle drag
    /// ends, which then calls OnOperationFinlshed. This keeps completion to one call per scour.
    /// </summary>
    private bool isCollisionFinished;
    /// <summary>
    /// Shared RaycastHit filled by PaintSomething and the steam branch of
    /// OnDragUpdatePropItemManager.
    /// </summary>
    private RaycastHit hit;
    private GameObject mNozzleLookAtGameObject;
    private UIDragDropItem[] mUIDragDropItem;
    /// <summary>
    /// The single ring progress bar for steam or perfume. It is a child of the pressed tray button,
    /// replaced on each new press, and destroyed when the drag ends.
    /// </summary>
    private GameObject mRingProgressBar;
    private List<GameObject> mUsedCukeObject;
    /// <summary>
    /// Guards for the one-time full-layer erases, so each blemish layer is cleared at most once per
    /// scene load.
    /// </summary>
    private bool isDustCleaned;
    private bool isScarCleaned;
    private bool isNoseStripCleaned;
    private bool isWrinkleCleaned;
    public GameObject mCuke;
    /// <summary>
    /// Sprite names for the cucumber tray button. MoveCukeToPosition shows index 1 after the first
    /// slice is placed and index 2 after the second, and CleanCukes resets the item to index 0.
    /// </summary>
    private string[] mCukes = new string[] { "summer_spa_gj_huagua", "summer_spa_gj_huagua_yipan", "summer_spa_gj_huagua_panzi" };
    public GameObject pimpleFinishedParticleSystem;
    public GameObject pimpleUiSignObj;
    /// <summary>
    /// UI-local positions for the six pimple marks, indexed in the same order as
    /// mData.mRandPimplePos. They place both the hint signs and the finished-pimple particle.
    /// </summary>
    private Vector3[] pimpleUIPos = new Vector3[]
    {
        new Vector3(-200f, -113f, 0f),
        new Vector3(-233f, -46f, 0f),
        new Vector3(-135f, 125f, 0f),
        new Vector3(-74f, 128f, 0f),
        new Vector3(-30f, -80f, 0f),
        new Vector3(-80f, 46f, 0f)
    };
    private Texture2D mPimple001;
    private Texture2D mPimple002;
    /// <summary>
    /// mContentFocusForceStop is set when a non-nozzle drag starts while mContentIsFocusing is
    /// true.
    /// </summary>
    private bool mContentIsFocusing;
    private bool mContentFocusForceStop;
    /// <summary>
    /// Sign of the vertical drag delta at drag start. A positive or zero value picks the look-up
    /// animations, and a negative value picks the bow animations.
    /// </summary>
    private float mDelataMoveY;
    private bool mAniPlayed;
    private bool isReadyToShowingSign;
    private GameObject mDraggingObject;
    private bool isNoseStriping;
    /// <summary>
    /// True from OnOperationFinlshed until OnSomeOperationFinished finishes about 0.8 seconds
    /// later. AllowUITouch rejects input during that window, so the auto-advance cannot be
    /// interrupted.
    /// </summary>
    private bool isAutoToNexting;
    /// <summary>
    /// Cucumber slot flags. While either is set, vertical and horizontal scene drags are ignored
    /// and eye animations are not swapped.
    /// </summary>
    private bool mLeftCuke;
    private bool mRightCuke;
    /// <summary>
    /// Set by CleanUsedCukeObject once both slots were filled. CheckScourIsOver refuses to count
    /// mask scour hits until it is true.
    /// </summary>
    private bool mCukeFinished;
    private List<GameObject> mCukeObjs;
    private TallenorMakeupBrush mNozzileCleanTallenorMakeupBrush;
    /// <summary>
    /// Set when either pimple tool has hit all its marks. OnDragEndPropItem then clears it and
    /// rebuilds the tray.
    /// </summary>
    private bool somePimpleFinished;
    private GameObject PimpleParticleSystemObject;
    /// <summary>
    /// Cleared when a tray button press is accepted and set again on release, so scene and UI
    /// touches are blocked while a prop is held.
    /// </summary>
    private bool allowProcess = true;

    /// <summary>
    /// The base setter runs first so mGameMainController is available. The prop and nozzle roots
    /// are then looked up by tag, so both tagged objects must exist when the controller is
    /// assigned.
    /// </summary>
    public override ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;
            if (mGameMainController != null)
            {
                mPropRootTrans = GameObject.FindWithTag("Scene_Prop_Root").transform;
                mNozzleRootTrans = GameObject.FindWithTag("Scene_Nozzle_Root").transform;
            }
        }
    }

    /// <summary>
    /// Runs once per scene setup. It creates the step results dictionary and the per-stage mark
    /// trackers that PaintSomething and CheckScourIsOver update later.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        // Kept false here; createCharacter sets it back to true only after the doll is fully
        // built.
        mGameMainController.CopyDressStartPrepared = false;

        mDressController = TallenorDressController.SharedController;
        mDressAssetManager = TallenorDressAssetManager.SharedManager;
        mData = GameData.SharedData;

        //process sceneobject
        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);

        mSpaPropManager = new SpaPropManager();
        mSpaCategoryPropModels = mSpaPropManager.SpaCategoryPropModels();

        mScore = GameScoreManager.SharedScore;

        // The keys are the category names that OnOperationFinlshed looks up by mCurrItemDataName.
        // A category without a key, such as corneum, is never scored.
        mOperationsResults = new Dictionary<string, bool>();
        mOperationsResults.Add("cleanser", false);
        mOperationsResults.Add("nosestrip", false);
        mOperationsResults.Add("pimple", false);
        mOperationsResults.Add("mask", false);
        mOperationsResults.Add("steam", false);
        mOperationsResults.Add("pouch", false);
        mOperationsResults.Add("concealer", false);
        mOperationsResults.Add("perfume", false);

        mMarksResults = new List<MarksResult>();

        // The argument is 6 for the cleanser, pimple, corneum and mask stages and 2 for pouch and
        // concealer. The loops over these results index the matching GameData position tables with
        // the same mark numbers.
        mCleanserSmearResult = new MarksResult(6);
        mMarksResults.Add(mCleanserSmearResult);
        mCleanserScourResult = new MarksResult(6);
        mMarksResults.Add(mCleanserScourResult);

        mPimpleSmearResult = new MarksResult(6);
        mMarksResults.Add(mPimpleSmearResult);
        mPimpleScourResult = new MarksResult(6);
        mMarksResults.Add(mPimpleScourResult);

        mCorneumSmearResult = new MarksResult(6);
        mMarksResults.Add(mCorneumSmearResult);
        mCorneumScourResult = new MarksResult(6);
        mMarksResults.Add(mCorneumScourResult);

        mMaskSmearResult = new MarksResult(6);
        mMarksResults.Add(mMaskSmearResult);
        mMaskScourResult = new MarksResult(6);
        mMarksResults.Add(mMaskScourResult);

        mPouchSmearResult = new MarksResult(2);
        mMarksResults.Add(mPouchSmearResult);

        mConcealerSmearResult = new MarksResult(2);
        mMarksResults.Add(mConcealerSmearResult);
    }
    #endregion

    #region 场景初始化
    /// <summary>
    /// Holds scene initialization until the dress controller reports that the basic dress prepared
    /// in InitContent is ready, then defers to the base checks.
    /// </summary>
    protected override bool IsSceneReadyForInitialization
    {
        get
        {
            if (!mDressController.AllBasicDressPrepareIsReady)
            {
                return false;
            }

            return base.IsSceneReadyForInitialization;
        }
    }

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();

        // Adds the UI, Content and Background elements to whatever the base class owns, so their
        // Init and Clean overrides below run.
        mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content | SceneElementType.Background;
    }

    protected override void InitBackgroundDistance()
    {
        base.InitBackgroundDistance();

        // Shrinks the base background distance by a factor of 1.5; for example, 15 becomes 10.
        mBackgroundDistance = mBackgroundDistance / 1.5f;
    }

    /// <summary>
    /// Builds the background UITexture from backgroundResourceName at unit scale and normalizes its
    /// UV rect for a texture that is not an atlas.
    /// </summary>
    protected override void InitBackground()
    {
        base.InitBackground();

        //background
        mBackground = GenerateBackgroundUiTexture(new Vector3(1f, 1f, 1f), 0, null, backgroundResourceName);
        mBackground.transform.localScale = new Vector3(1f, 1f, 1f);

        // Normalize UVRect, Need NOT Atlas Texture
        TallenorGlobalDefs.NormalizeUITextureUVRect(mBackground, false);
    }

    protected override void CleanBackground()
    {
        if (mBackground != null)
        {
            Destroy(mBackground.gameObject);
            mBackground = null;
        }

        base.CleanBackground();
    }

    private GameObject mDoll;
    private float mNozzleTargetOffestX;
    private float mNozzleTargetOffestY;

    #endregion
    /// <summary>
    /// Started at the end of InitContent. It waits for the dress controller, dresses the doll with
    /// a towel plus the selected face's eyecolor and eyebrow, and locates the face mesh. It then
    /// builds the two paint kits and lays every initial blemish layer. Afterwards it creates the
    /// nozzle, places the character root, restores colours and morphs, and sets
    /// CopyDressStartPrepared.
    /// </summary>
    IEnumerator createCharacter()
    {
        while (!mDressController.AllWillAddedStyleItemsIsReady)
        {
            yield return new WaitForEndOfFrame();
        }

        // Parenting under the character root lets FocusSceneContent move and scale the doll
        // together with the rest of the character content.
        mDoll.transform.parent = mCharacterRootTrans;
        mDoll.tag = "Player";
        mStoogeTrans = mDoll.transform;
        
        
        mDressController.StopCharacterIdleAnimation(false);
        mStoogeTrans.gameObject.SetActive(true);

        // Only these items are requested for the doll: a towel plus the eyecolor and eyebrow
        // entries of the selected face mode's design dresses. Other face entries are skipped.
        Dictionary<string, string> tDesignStyleItems = new Dictionary<string, string>();

        tDesignStyleItems.Add("towel", "towel");

        GameSelectFaceType tCurrentFaceType = mData.SelectedFaceType;
        SelectFaceModes tCurrentFaceModes = mData.SelectFaceModes(tCurrentFaceType);
        Dictionary<string, string> tCurrentFace = tCurrentFaceModes.designDresses;
        foreach (KeyValuePair<string, string> kvp in tCurrentFace)
        {
            if (kvp.Key == mData.GetCategoryName(GameDressSubCategory.eyecolor) || kvp.Key == mData.GetCategoryName(GameDressSubCategory.eyebrow))
            {
                tDesignStyleItems.Add(kvp.Key, kvp.Value);
            }
        }

        // Preparation is asynchronous, so the loop below waits for AllWillAddedStyleItemsIsReady
        // before the items are applied.
        mDressController.PrepareDesignStyleItems(tDesignStyleItems);

        while (!mDressController.AllWillAddedStyleItemsIsReady)
        {
            yield return new WaitForEndOfFrame();
        }

        mDressController.UpdateStyleItems(false, false, true);

        mCharacterAnimationPlayer = mDoll.GetComponent<TallenorRoleIdleAnimationPlayer>();

        // Finds the first MegaMorph on an object named "character_face". That object becomes the
        // paint and raycast target for the whole scene.
        MegaMorph[] tMegaMorphs = mCharacterAnimationPlayer.transform.GetComponentsInChildren<MegaMorph>();
        foreach (MegaMorph tMegaMorph in tMegaMorphs)
        {
            if (tMegaMorph.gameObject.name == "character_face")
            {
                makeupTarget = tMegaMorph.gameObject;
                break;
            }
        }

        // The collider uses the skinned renderer's shared mesh, because RaycastHit.textureCoord,
        // which every paint call uses, is only filled when the hit comes from a MeshCollider.
        mMeshCollider = makeupTarget.AddComponent<MeshCollider>();
        SkinnedMeshRenderer tSkinnedMeshRenderer = makeupTarget.GetComponent<SkinnedMeshRenderer>();
        MeshCollider tMeshCollider = makeupTarget.GetComponent<MeshCollider>();
        tMeshCollider.sharedMesh = tSkinnedMeshRenderer.sharedMesh;

        // Both kits paint the same face object. The main kit targets the default texture and the
        // detail kit targets "_DetailTex1", so detail paint and main blemish layers can be edited
        // separately.
        mMainMakeupKit = new TallenorMakeupPaintKit(makeupTarget, null);
        mDetailTexMakeupKit = new TallenorMakeupPaintKit(makeupTarget, "_DetailTex1");

        mTargetCollider = makeupTarget.GetComponent<MeshCollider>();
        // Anchor that the nozzle's LookAtTarget points at during a nozzle drag. It is a child of
        // the doll, so it follows the doll's rotation.
        mNozzleLookAtGameObject = TallenorGlobalDefs.AddChild(mDoll, "nozzleLookAt", null);
        mNozzleLookAtGameObject.transform.localPosition = new Vector3(0.0f, 0.5732f, -0.05f);

        // Steam and perfume particle clones live under the prop root. OnDragUpdatePropItemManager
        // moves them to follow the dragged prop, and CleanContent destroys them along with every
        // other particle system there.
        mSteamParticleSystemClone = TallenorGlobalDefs.AddChild(mPropRootTrans.gameObject, SteamParticleSystem);
        mSteamParticleSystemClone.transform.localEulerAngles = new Vector3(-90f, 90f, 0f);
        mPerfumeParticleSystemClone = TallenorGlobalDefs.AddChild(mPropRootTrans.gameObject, PerfumeParticleSystem);

        // The constructor loads the default brush and erase masks. Each category below reuses this
        // one object and overwrites its layer and canvas and pattern masks.
        mCurrMakeupStepData = new MakeupStepData();
        // For each category with an initPaint texture, SwitchMakeupStepCategory moves the main kit
        // to that category's layer. A brush twice the screen width then fills the whole layer in
        // one stroke at the centre (0.5, 0.5).
        foreach (SpaCategoryPropModel tSCPM in mSpaCategoryPropModels)
        {
            if (string.IsNullOrEmpty(tSCPM.initPaint))
            {
                continue;
            }
            //画面部细节
            SwitchMakeupStepCategory(tSCPM);
            //设置笔刷宽度
            MakeupKit.CurrentBrush.Size = Screen.width * 2;
            // Pimples are painted as six small dots instead of one fill. The brush is set to size
            // 32, and the mRandPimplePos rows are used as UV centres, the same positions that
            // PaintSomething later tests for hits.
            if (tSCPM.category == "pimple")
            {
                MakeupKit.CurrentBrush.Size = 32f;
                for (int i = 0; i < 6; i++)
                {
                    MakeupKit.Paint(new Vector2(mData.mRandPimplePos[i, 0], mData.mRandPimplePos[i, 1]));
                    MakeupKit.PaintEnd();
                }
                // 设置粉刺细节层
                mCurrMakeupStepData.layerId = 103;
                // A second pass repaints the same six dots on layer 103 with mPimple002 as both
                // canvas and pattern. mPimple002 is loaded in InitContent before this coroutine
                // starts.
                mCurrMakeupStepData.canvasMask = mPimple002;
                mCurrMakeupStepData.patternMask = mPimple002;
                MakeupKit.SetCurrentCanvasLayer(mCurrMakeupStepData.layerId);
                MakeupKit.CurrentPaintMask = new TallenorMakeupMask(mCurrMakeupStepData.canvasMask);
                MakeupKit.CurrentPattern = new TallenorMakeupPattern(mCurrMakeupStepData.patternMask, mCurrMakeupStepData.patternFillMode);

                MakeupKit.CurrentBrush.Size = 32f;
                for (int i = 0; i < 6; i++)
                {
                    MakeupKit.Paint(new Vector2(mData.mRandPimplePos[i, 0], mData.mRandPimplePos[i, 1]));
                    MakeupKit.PaintEnd();
                }
            }
            else
            {
                // A single centre stroke; the full-screen brush size set just before covers the
                // whole layer.
                MakeupKit.Paint(new Vector2(0.5f, 0.5f));
                MakeupKit.PaintEnd();
            }
        }
        // From here on the detail kit is the active kit until PreparePanit chooses per press.
        mMakeupKit = mDetailTexMakeupKit;
        //画笔资源
        mNozzleRes = TallenorGlobalDefs.AddChild(mNozzleRootTrans.gameObject, Resources.Load("Prop/nozzle_001", typeof(GameObject)) as GameObject);
        // The nozzle is parked at local x -0.2. ClickSwitchCategory and OnOperationFinlshed tween
        // it back to this point, and it moves to x 0 for the mask and cleanser categories.
        mNozzleResTweenScale = mNozzleRes.GetComponent<TweenScale>();
        mNozzleRes.transform.localPosition = new Vector3(-0.2f, 0f, 0f);
        mNozzleRes.transform.localEulerAngles = new Vector3(-43.5f, -100.4f, -84.6f);

        mNozzleRes.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
        mNozzleParticle = mNozzleRes.GetComponentInChildren<ParticleSystem>();
        showerhead = mNozzleRes.GetComponentInChildren<TallenorMakeupShowerhead>();

        // Loads the spa idle animation set into the doll's idle player, which createCharacter
        // obtained from the component added in InitContent.
        mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterSpaAnimPlayerData, true, true);

        // adjust scene positioin and scale
        mCharacterRootTrans.position = new Vector3(0.09f, -3.13f, 0.0f);
        // Scale 6 at this fixed position frames the doll for the spa. CleanContent resets the root
        // to the origin at scale 1.
        mCharacterRootTrans.localScale = new Vector3(6f, 6f, 6f);

        // Signals that the doll copy is ready; Init cleared this flag.
        mGameMainController.CopyDressStartPrepared = true;

        // Reapplies the colours captured in InitContent from the original character. Hair uses the
        // "_Graycolor" shader colour, and both body and face receive the captured face colour.
        SkinnedMeshRenderer tHairSkinRenderer = FindCurDressedStyleMeshRenderer("hair");
        if (tHairSkinRenderer != null)
        {
            tHairSkinRenderer.material.SetColor("_Graycolor", mHairColor);
        }

        SkinnedMeshRenderer tBodySkinRenderer = FindCurDressedStyleMeshRenderer("body");
        if (tBodySkinRenderer != null)
        {
            tBodySkinRenderer.material.color = mFaceColor;
        }

        SkinnedMeshRenderer tFaceSkinRenderer = FindCurDressedStyleMeshRenderer("face");
        if (tFaceSkinRenderer != null)
        {
            tFaceSkinRenderer.material.color = mFaceColor;
            // Copies the three saved morph percentages onto the doll's face, then the same values
            // onto eyelash, eyecolor and eyebrow below, so those meshes deform together with the
            // face.
            for (int i = 0; i < mMegaMorphs.Length; i++)
            {
                tFaceSkinRenderer.gameObject.GetComponent<MegaMorph>().SetPercent(i, mMegaMorphs[i]);
            }
        }

        SkinnedMeshRenderer tEyelashSkinRenderer = FindCurDressedStyleMeshRenderer("eyelash");
        MegaMorph tEyelashMegaMorph = tEyelashSkinRenderer.gameObject.GetComponent<MegaMorph>();
        for (int i = 0; i < mMegaMorphs.Length; i++)
        {
            tEyelashMegaMorph.SetPercent(i, mMegaMorphs[i]);
        }

        SkinnedMeshRenderer tEyecolorSkinRenderer = FindCurDressedStyleMeshRenderer("eyecolor");
        MegaMorph tEyecolorMegaMorph = tEyecolorSkinRenderer.gameObject.GetComponent<MegaMorph>();
        for (int i = 0; i < mMegaMorphs.Length; i++)
        {
            tEyecolorMegaMorph.SetPercent(i, mMegaMorphs[i]);
        }

        SkinnedMeshRenderer tEyeBrowSkinRenderer = FindCurDressedStyleMeshRenderer("eyebrow");
        MegaMorph tEyeBrowMegaMorph = tEyeBrowSkinRenderer.gameObject.GetComponent<MegaMorph>();
        for (int i = 0; i < mMegaMorphs.Length; i++)
        {
            tEyeBrowMegaMorph.SetPercent(i, mMegaMorphs[i]);
        }
    }

    /// <summary>
    /// Reads hair colour, face colour and morph percentages from the currently dressed main
    /// character. It then hides that character and instantiates a doll, which the dress controller
    /// dresses from then on. Mask, pattern and brush textures are loaded, and createCharacter is
    /// started to finish the doll asynchronously.
    /// </summary>
    protected override void InitContent()
    {
        base.InitContent();

        // Applies pending style items to the main character before its renderers are read, so the
        // captured colours and morphs reflect the current outfit.
        mDressController.UpdateStyleItems(true, true, true);
        mDressController.StopCharacterIdleAnimation(false);
        //获取需要的东西，hair颜色，BodyColor，
        SkinnedMeshRenderer tHairSkinRenderer = FindCurDressedStyleMeshRenderer("hair");
        if (tHairSkinRenderer != null)
        {
            // Read now because SetDressCharacter below switches the controller to the doll, after
            // which FindCurDressedStyleMeshRenderer returns the doll's renderers.
            mHairColor = tHairSkinRenderer.material.GetColor("_Graycolor");
        }
        SkinnedMeshRenderer tFaceSkinRenderer = FindCurDressedStyleMeshRenderer("face");
        if (tFaceSkinRenderer != null)
        {
            mFaceColor = tFaceSkinRenderer.material.color;
        }
        // GetPercent for indices 0 to 2 fills mMegaMorphs, which createCharacter writes back onto
        // the doll.
        MegaMorph tMegaMorph = tFaceSkinRenderer.gameObject.GetComponent<MegaMorph>();
        for (int i = 0; i < mMegaMorphs.Length; i++)
        {
            mMegaMorphs[i] = tMegaMorph.GetPercent(i);
        }

        // The main character is hidden for the whole spa scene. PlayEnd points the dress
        // controller back at it, and CleanContent leaves it inactive.
        mCharacterTrans.gameObject.SetActive(false);
        mDoll = Instantiate(mDollPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        mDoll.name = "stooge";
        mDoll.AddComponent<TallenorRoleIdleAnimationPlayer>();
        // The animation-flow role wraps the doll using the game's root bone name, and the dress
        // controller then targets the role's object instead of the main character.
        mAnimRole = new TallenorAnimationFlowRole(mDoll, mData.CharacterRootBoneName);
        mDressController.SetDressCharacter(mAnimRole.RoleObject.transform, mData.CharacterRootBoneName);
        // IsSceneReadyForInitialization waits on the result of this preparation.
        mDressController.PrepareBasicDress();

        // The two pimple textures must be loaded before createCharacter runs, because its pimple
        // branch paints with mPimple002.
        mPimple001 = Resources.Load("Spa/pimple_001") as Texture2D;
        mPimple002 = Resources.Load("Spa/pimple_002") as Texture2D;
        // Each mask, pattern and brush is created only when null. CleanContent nulls them all, so
        // a new scene load reloads them.
        if (mWaterTallenorMakeupMask == null)
        {
            mWaterTallenorMakeupMask = new TallenorMakeupMask(Resources.Load("Spa/water_001") as Texture2D);
        }
        if (mWaterTallenorMakeupPattern == null)
        {
            mWaterTallenorMakeupPattern = new TallenorMakeupPattern(Resources.Load("Spa/water_001") as Texture2D, TallenorMakeupPattern.FillMode.CanvasArea);
        }
        if (mNozzileCleanTallenorMakeupBrush == null)
        {
            mNozzileCleanTallenorMakeupBrush = new TallenorMakeupBrush(Resources.Load("brush/brush_a10") as Texture2D);
        }
        if (mDustTallenorMakeupMask == null)
        {
            mDustTallenorMakeupMask = new TallenorMakeupMask(Resources.Load("Spa/cleanser_002") as Texture2D);
        }
        if (mDustTallenorMakeupPattern == null)
        {
            mDustTallenorMakeupPattern = new TallenorMakeupPattern(Resources.Load("Spa/cleanser_002") as Texture2D, TallenorMakeupPattern.FillMode.CanvasArea);
        }
        if (mScarTallenorMakeupMask == null)
        {
            mScarTallenorMakeupMask = new TallenorMakeupMask(Resources.Load("Spa/mask_004") as Texture2D);
        }
        if (mScarTallenorMakeupPattern == null)
        {
            mScarTallenorMakeupPattern = new TallenorMakeupPattern(Resources.Load("Spa/mask_004") as Texture2D, TallenorMakeupPattern.FillMode.CanvasArea);
        }
        if (mNoseStripTallenorMakeupMask == null)
        {
            mNoseStripTallenorMakeupMask = new TallenorMakeupMask(Resources.Load("Spa/nosestrip_001") as Texture2D);
        }
        if (mNoseStripTallenorMakeupPattern == null)
        {
            mNoseStripTallenorMakeupPattern = new TallenorMakeupPattern(Resources.Load("Spa/nosestrip_001") as Texture2D, TallenorMakeupPattern.FillMode.CanvasArea);
        }
        if (mWrinkleTallenorMakeupMask == null)
        {
            mWrinkleTallenorMakeupMask = new TallenorMakeupMask(Resources.Load("Spa/steam_001") as Texture2D);
        }
        if (mWrinkleTallenorMakeupPattern == null)
        {
            mWrinkleTallenorMakeupPattern = new TallenorMakeupPattern(Resources.Load("Spa/steam_001") as Texture2D, TallenorMakeupPattern.FillMode.CanvasArea);
        }

        // The doll build continues over later frames; PlayUpdate does not leave DressIconPrepare
        // until the nozzle created at the end of this coroutine exists.
        StartCoroutine(createCharacter());

        // Created here; CleanSign and CleanUI both read its Count.
        mSignObj = new List<GameObject>();
    }

    /// <summary>
    /// Converts the step results into a score, then tears down everything the spa created:
    /// particles, nozzle, doll, cucumbers, ring, tray items and their paint kits, masks and
    /// patterns. After that it runs the base cleanup, unloads the step textures and collects
    /// garbage.
    /// </summary>
    protected override void CleanContent()
    {
        if (mScore != null)
        {
            // Adds 10 points per finished step; for example, five finished steps give 50. Nothing
            // is recorded and FromSpa stays unchanged when no step was finished.
            int tSpaScore = 0;
            foreach (KeyValuePair<string, bool> kvp in mOperationsResults)
            {
                Debug.LogWarning(kvp.Key + " : " + kvp.Value);
                if (kvp.Value)
                {
                    tSpaScore += 10;
                }
            }

            if (tSpaScore > 0)
            {
                mScore.setModelWithoutItem(GameSceneNames.SPA, tSpaScore);
                mData.FromSpa = true;
            }
        }
			
        // Destroys every particle system under the prop root, which includes the steam and perfume
        // clones created in createCharacter.
        if (mPropRootTrans != null)
        {

            // GetComponentsInChildren gathers the list before any Destroy runs, and Unity defers
            // Destroy to the end of the frame, so the loop keeps working on the gathered list.
            ParticleSystem[] tParticleSystems = mPropRootTrans.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < tParticleSystems.Length; i++)
            {
                Destroy(tParticleSystems[i].gameObject);
            }
            if (resTarget != null)
            {
                resTarget = null;
            }
            TallenorGlobalDefs.CleanUnusedAssets();
        }
        if (mNozzleRes != null)
        {
            Destroy(mNozzleRes);
            mNozzleRes = null;
        }
        mCurrItemDataName = string.Empty;

        // Passing true here pairs with the false passed in InitContent and createCharacter.
        if (mDressController != null)
        {
            mDressController.StopCharacterIdleAnimation(true);
        }
        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);
        }
        if (mStoogeTrans != null)
        {
            Destroy(mStoogeTrans.gameObject);
        }
        // Returns the root to the origin at scale 1, undoing the spa placement from
        // createCharacter, and deactivates it.
        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.position = Vector3.zero;
            mCharacterRootTrans.localScale = new Vector3(1f, 1f, 1f);
            mCharacterRootTrans.gameObject.SetActive(false);
        }
        // The idle player component is destroyed before the doll, and the doll is detached from
        // the character root so that root no longer holds it once the destroy takes effect.
        if (mDoll != null)
        {
            Destroy(mDoll.GetComponent<TallenorRoleIdleAnimationPlayer>());
            mDoll.transform.parent = null;
            Destroy(mDoll);
            mDoll = null;
        }
        if (mUsedCukeObject != null)
        {
            for (int i = 0; i < mUsedCukeObject.Count; i++)
            {
                Destroy(mUsedCukeObject[i]);
            }
        }
        if (mRingProgressBar != null)
        {
            Destroy(mRingProgressBar);
        }
        if (mNozzleLookAtGameObject != null)
        {
            Destroy(mNozzleLookAtGameObject);
        }
        mSpaItemPropModel = null;

        mCurrTallenorMakeupMask = null;
        mCurrTallenorMakeupPattern = null;

        mWaterTallenorMakeupMask = null;
        mWaterTallenorMakeupPattern = null;
        mDustTallenorMakeupMask = null;
        mScarTallenorMakeupMask = null;
        mNoseStripTallenorMakeupMask = null;
        mWrinkleTallenorMakeupMask = null;
        mNozzileCleanTallenorMakeupBrush = null;

        if (mDustTallenorMakeupPattern != null)
        {
            mDustTallenorMakeupPattern = null;
        }
        if (mScarTallenorMakeupPattern != null)
        {
            mScarTallenorMakeupPattern = null;
        }
        if (mNoseStripTallenorMakeupPattern != null)
        {
            mNoseStripTallenorMakeupPattern = null;
        }
        if (mWrinkleTallenorMakeupPattern != null)
        {
            mWrinkleTallenorMakeupPattern = null;
        }
        // Destroys each tray button and releases its paint kit data, then frees unused assets once
        // for the whole list.
        if (mTrayItemModels != null)
        {
            for (int i = 0; i < mTrayItemModels.Count; i++)
            {
                Destroy(mTrayItemModels[i].Instance);
                mTrayItemModels[i].DestoryPaintKit();
                mTrayItemModels[i] = null;
            }
            mTrayItemModels = null;
            Resources.UnloadUnusedAssets();
        }
        // All four kit references are cleared so no painting can run against the destroyed face.
        MakeupKit = null;
        mMakeupKit = null;
        mMainMakeupKit = null;
        mDetailTexMakeupKit = null;

        if (mCukeObjs != null)
        {
            foreach (GameObject tCuke in mCukeObjs)
            {
                Destroy(tCuke);
            }
            mCukeObjs = null;
        }
        if (PimpleParticleSystemObject != null)
        {
            Destroy(PimpleParticleSystemObject);
            PimpleParticleSystemObject = null;
        }
        mPimple001 = null;
        mPimple002 = null;
        // For every item of every category, unloads the textures of its UITextures and of its
        // sprites' atlases, then destroys the instance and releases its paint kit data.
        if (mSpaCategoryPropModels != null)
        {
            foreach (SpaCategoryPropModel tSCPM in mSpaCategoryPropModels)
            {
                foreach (SpaItemPropModel tSIPM in tSCPM.mItems)
                {
                    if (tSIPM.Instance != null)
                    {
                        // Only items whose Instance still exists are searched for textures; the
                        // destroy and kit release below run for every item.
                        UITexture[] tUITextures = tSIPM.Instance.GetComponentsInChildren<UITexture>();
                        for (int i = 0; i < tUITextures.Length; i++)
                        {
                            if (tUITextures[i].mainTexture != null)
                            {
                                Resources.UnloadAsset(tUITextures[i].mainTexture);
                            }
                        }
                        tUITextures = null;
                        UISprite[] tUISprites = tSIPM.Instance.GetComponentsInChildren<UISprite>();
                        for (int j = 0; j < tUISprites.Length; j++)
                        {
                            if (tUISprites[j].atlas != null && tUISprites[j].atlas.texture != null)
                            {
                                Resources.UnloadAsset(tUISprites[j].atlas.texture);
                            }
                        }
                        tUISprites = null;
                    }
                    Destroy(tSIPM.Instance);
                    tSIPM.Instance = null;
                    //数据销毁
                    tSIPM.DestoryPaintKit();
                }
            }
            mSpaCategoryPropModels = null;
        }
        // The base cleanup runs after the scene objects are gone. CleanAssets and the final unload
        // and GC then release whatever is no longer referenced.
        base.CleanContent();

        CleanAssets();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Unloads the four textures held by mCurrMakeupStepData only when a makeup step was set up,
    /// then marks the step as unset.
    /// </summary>
    private void CleanAssets()
    {
        // SwitchMakeupStepCategory sets this index to a layer id; -1 means the step textures were
        // never loaded or were already unloaded.
        if (mCurrMakeupStepIndex != -1)
        {
            Resources.UnloadAsset(mCurrMakeupStepData.brushMask);
            mCurrMakeupStepData.brushMask = null;
            Resources.UnloadAsset(mCurrMakeupStepData.eraseMask);
            mCurrMakeupStepData.eraseMask = null;
            Resources.UnloadAsset(mCurrMakeupStepData.canvasMask);
            mCurrMakeupStepData.canvasMask = null;
            Resources.UnloadAsset(mCurrMakeupStepData.patternMask);
            mCurrMakeupStepData.patternMask = null;
        }
        // Reset regardless, so a second call does nothing.
        mCurrMakeupStepIndex = -1;

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Loads the device-matched atlas, gives it to sprites without an atlas, and finds the category
    /// and icon panels by tag. It hooks the icon panel's appear and disappear events to drive
    /// category switching and wires sound to the global music setting.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        mUiRootTrans.gameObject.name = "UI Root (2D) - Spa";

        // LoadResourceMatchDevice resolves needMatchedUIAtlasResourceName to a device-appropriate
        // atlas; its texture is unloaded in CleanUI.
        mNeedMatchedUIAtlas = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(needMatchedUIAtlasResourceName);
		
        #region dressUI process

        // The true argument includes inactive sprites, so hidden UI also receives the atlas.
        UISprite[] uisprites = mUiRootTrans.GetComponentsInChildren<UISprite>(true);
        if (uisprites != null && uisprites.Length > 0)
        {
            foreach (UISprite uisprite in uisprites)
            {
                if (uisprite.atlas == null)
                {
                    uisprite.atlas = mNeedMatchedUIAtlas;
                }
            }
        }

        // Both panels are found by tag and must exist in the UI when InitUI runs.
        GameObject tCategoryPanelObj = GameObject.FindWithTag("UIPanel_DressCategory");
        mUiDressCategoryPanel = tCategoryPanelObj.GetComponent<UIPanel>();
        mUiDressCategoryPanelOriginPosY = mUiDressCategoryPanel.transform.localPosition.y;

        // The icon panel's transition player drives category switching. Its disappear event can
        // bring the panel back, and its appear event rebuilds the tray.
        GameObject tIconPanelObj = GameObject.FindWithTag("UIPanel_DressIcon");
        mUiDressIconTransition = tIconPanelObj.GetComponent<TallenorUITransitionPlayer>();
        // Appear is requested before the handlers below are attached.
        mUiDressIconTransition.Appear();
        mUiDressIconTransition.onUIAppeared += OnDressIconPanelAppeared;
        mUiDressIconTransition.onUIDisappeared += OnDressIconPanelDisappeared;

        // Read once; buttons created later get their own reading in SwitchDressUiCategoryButtons
        // and switchCategory.
        bool tMusicIsOn = mMainController.MusicIsOn;

        //button
        GameUISpriteIDButton[] tSpriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        // Every sprite-ID button under the UI root routes clicks and presses to the base handlers,
        // which end in ProcessButtonClick below.
        foreach (GameUISpriteIDButton tSpriteButton in tSpriteButtons)
        {
            tSpriteButton.onWidgetClicked += OnSpriteButtonClicked;
            tSpriteButton.onWidgetPressed += OnSpriteButtonPressed;

            // Button click sounds are enabled only while music is on.
            UIPlaySound tPlaySound = tSpriteButton.GetComponent<UIPlaySound>();
            if (tPlaySound != null)
            {
                tPlaySound.enabled = tMusicIsOn;
            }
        }

        #endregion
        //spa资源加载
        PanelSpaItemParent = GameObject.FindWithTag("SpaTray_Item");
    }

    /// <summary>
    /// Unloads the atlas texture, destroys the category buttons and the sign objects, and clears
    /// root textures before the base cleanup.
    /// </summary>
    protected override void CleanUI()
    {
        if (mNeedMatchedUIAtlas != null)
        {
            Resources.UnloadAsset(mNeedMatchedUIAtlas.texture);
            mNeedMatchedUIAtlas = null;
        }

        // Buttons are deactivated before Destroy because Destroy only takes effect at the end of
        // the frame.
        if (mUiDressCategoryPanel != null)
        {
            UIGrid tDressCategoryGrid = mUiDressCategoryPanel.GetComponentInChildren<UIGrid>();
            GameUIDressCategoryFrameSpriteButton[] tDressCategoryButtons =
				tDressCategoryGrid.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
            foreach (GameUIDressCategoryFrameSpriteButton tDressCategoryButton in tDressCategoryButtons)
            {
                tDressCategoryButton.gameObject.SetActive(false);
                Destroy(tDressCategoryButton.gameObject);
            }

            mUiDressCategoryPanel = null;
        }
        //清除标示
        if (mSignObj.Count > 0)
        {
            // After destroying the signs this sets the list to null, unlike CleanSign, which
            // replaces it with an empty list.
            foreach (GameObject tSignObj in mSignObj)
            {
                Destroy(tSignObj);
            }
            mSignObj = null;
        }

        // Releases textures referenced under the UI root before the base class tears the UI down.
        CleanUIRootTextures();

        base.CleanUI();
    }
    #region 场景初始化
    /// <summary>
    /// Returns whatever the base class reports.
    /// </summary>
    protected override bool IsSceneReadyForExit
    {
        get
        {
            if (!base.IsSceneReadyForExit)
            {
                return false;
            }

            return true;
        }
    }
    #endregion
    #region Play Control
    protected override void ProcessWhenSceneInited()
    {
        base.ProcessWhenSceneInited();
    }

    public override void SwitchSceneSound(bool pEnabled)
    {
        base.SwitchSceneSound(pEnabled);
    }

    /// <summary>
    /// Starts the spa background music and opens the first category step. Setting the index to -1
    /// first makes SwitchDressUICategoryStep land on step 0.
    /// </summary>
    protected override void PlayStart()
    {

        base.PlayStart();

        GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.Spa), true);

        mCurrDressUICategoryStepIndex = -1;
        SwitchDressUICategoryStep(true);
    }

    /// <summary>
    /// Only DressIconPrepare has work here. It waits until the category icon atlases are loaded and
    /// the nozzle exists (both asynchronous), rebuilds the category buttons if flagged, switches
    /// the props, then enables play.
    /// </summary>
    protected override void PlayUpdate()
    {
        switch (mPlayStatus)
        {
            case PlayStatus.DressIconPrepare:
            {
                if (!mDressController.UiCategoryIconUiAtlasesIsReady(mCurrUICategoryData))
                {
                    return;
                }

                // The nozzle is created at the end of createCharacter, so this also waits for the
                // doll to be ready.
                if (mNozzleRes == null)
                {
                    return;
                }

                // True after SwitchDressUICategoryStep and PlayEnd; category clicks and
                // auto-advance pass false, so existing buttons are kept.
                if (mUICategoryPanelShouldReload)
                {
                    SwitchDressUiCategoryButtons(mUiDressCategoryPanel);

                    mUICategoryPanelShouldReload = false;
                }

                // Clears the previous category's props and paint and prepares the new one before
                // touches are allowed again by the status change below.
                ClickSwitchCategory();
                mPlayStatus = PlayStatus.DressPlay;
                break;
            }
        }
    }

    /// <summary>
    /// Resets step state and hands the dress controller back to the hidden main character,
    /// reversing the switch made in InitContent, before the base ends play.
    /// </summary>
    protected override void PlayEnd()
    {
        mCurrDressUICategoryStepIndex = -1;
        mCurrUICategoryData = null;
        mPlayStatus = PlayStatus.None;

        UpdateDressPanel(true);

        // Without this the controller would keep dressing the doll, which CleanContent destroys.
        mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);

        base.PlayEnd();
    }
    #endregion
    #region Scene Gesture
    /// <summary>
    /// Adds tap, drag, finger-down and finger-up to the gestures the base class delivers to this
    /// scene.
    /// </summary>
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();

        mValidGestureTypes |= (TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Down | TallenorGestureType.Up);
    }

    /// <summary>
    /// Adds TwoFingerDrag under Pinch in the base's inferiority map.
    /// </summary>
    protected override void InitSceneGestureMaps()
    {
        base.InitSceneGestureMaps();

        mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new TallenorGestureType[] { TallenorGestureType.TwoFingerDrag });
    }

    /// <summary>
    /// A nozzle drag in progress always keeps scene touch open, so its update and end phases arrive
    /// even if another condition changes mid-drag. Otherwise touch needs DressPlay, no held tray
    /// prop and no nose strip on the face.
    /// </summary>
    protected override bool AllowSceneTouch
    {
        get
        {
            if (isNozzleResMoving)
            {
                return true;
            }

            if (mPlayStatus != PlayStatus.DressPlay)
            {
                return false;
            }

            if (!allowProcess)
            {
                return false;
            }

            if (isNoseStriping)
            {
                return false;
            }

            return base.AllowSceneTouch;
        }
    }

    /// <summary>
    /// On finger down over the nozzle, plays its sound when music is on and runs its scale tween in
    /// reverse. PressSceneUp below runs it forward again. A touch that misses the nozzle is still
    /// reported as handled.
    /// </summary>
    protected override bool ProcessScenePress(FingerDownEvent pDownEvent)
    {
        if (!AllowSceneTouch)
        {
            return false;
        }
        if (mNozzleRes == null)
        {
            return false;
        }

        // The nozzle's collider is tested directly with Collider.Raycast, so only the nozzle is
        // hit, up to 100 units from the camera.
        Collider tCollider = mNozzleRes.GetComponent<Collider>();
        Ray tRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit tHit;
        if (tCollider.Raycast(tRay, out tHit, 100.0f))
        {
            if (TallenorGlobalDefs.Settings_MusicIsOn)
            {
                mNozzleRes.GetComponent<AudioSource>().Play();
            }
            mNozzleResTweenScale.PlayReverse();
        }
        return true;
    }

    /// <summary>
    /// Mirror of ProcessScenePress: a release over the nozzle plays its scale tween forward.
    /// </summary>
    protected override bool ProcessSceneUp(FingerUpEvent pUpEvent)
    {
        if (!AllowSceneTouch)
        {
            return false;
        }
        if (mNozzleRes == null)
        {
            return false;
        }

        Collider tCollider = mNozzleRes.GetComponent<Collider>();
        Ray tRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit tHit;
        if (tCollider.Raycast(tRay, out tHit, 100.0f))
        {
            mNozzleResTweenScale.PlayForward();
        }
        return true;
    }

    /// <summary>
    /// Taps are consumed whether or not the base handles them.
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }

		
        return true;
    }

    /// <summary>
    /// Taps are consumed here too, before and after the base.
    /// </summary>
    protected override bool ProcessSceneTapBeforeBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapBeforeBase(pTapGesture))
        {
            return true;
        }

        return true;
    }

    /// <summary>
    /// Chosen at drag start: true when the horizontal delta outweighs the vertical one, so the drag
    /// rotates the doll instead of playing look-up or bow animations.
    /// </summary>
    bool mIsDragRotating;
    /// <summary>
    /// A drag that starts on the nozzle moves the nozzle over the face to wash and scour. Any other
    /// drag either rotates the doll or tilts its head. The phase handling below keeps that choice
    /// for the whole gesture through isNozzleResMoving and mIsDragRotating.
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }

        if (!AllowSceneTouch)
        {
            return false;
        }
        if (mNozzleRes == null)
        {
            return false;
        }
        // The ray uses Input.mousePosition, while nozzle positioning below uses the gesture
        // position.
        Collider tCollider = mNozzleRes.GetComponent<Collider>();
        Ray tRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
            {
                RaycastHit tHit;
                // Only a drag that begins on the nozzle enters nozzle mode.
                if (tCollider.Raycast(tRay, out tHit, 100.0f))
                {
                    // Focuses the camera pose stored for the current category, closes the doll's
                    // eyes and holds them, and aims the nozzle at the look-at anchor.
                    TallenorDressGlobalCatetoryInfo tDressPlayCategoryInfo = mDressAssetManager.GetDressCategoryInfo(mCurrItemDataName);
                    StartCoroutine(FocusSceneContent(tDressPlayCategoryInfo.focusPos, Vector3.one * tDressPlayCategoryInfo.focusScale, tDressPlayCategoryInfo.focusAngle, 0.3f));
                    isNozzleResMoving = true;
                    StartCoroutine(PlayOperationAnimationThenPause(mData.mCharacterClosedEyes.AnimName));
                    LookAtTarget tLookAtTarget = mNozzleRes.GetComponent<LookAtTarget>();
                    tLookAtTarget.enabled = true;
                    tLookAtTarget.target = mNozzleLookAtGameObject.transform;
                    // Remembered so the nozzle can be restored when the drag ends.
                    mItemOriginPosition = mNozzleRes.transform.localPosition;
                    Vector3 tobjPos = mNozzleRes.transform.position;
                    // The offset between finger and nozzle keeps the nozzle from jumping to the
                    // finger. For example, a finger at world (1.2, 0.5) and a nozzle at (1.0, 0.4)
                    // give an offset of (0.2, 0.1), which each update subtracts.
                    Vector3 tPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, tobjPos.z);
                    mNozzleTargetOffestX = tPointPos.x - tobjPos.x;
                    mNozzleTargetOffestY = tPointPos.y - tobjPos.y;
                    mNozzleParticle.Play();
                    if (TallenorGlobalDefs.Settings_MusicIsOn)
                    {
                        mNozzleParticle.gameObject.GetComponentInChildren<AudioSource>().Play();
                    }
                    // Starting a mask scour slides away any placed cucumber slices and, when both
                    // slots were filled, unlocks mask scouring in CheckScourIsOver.
                    if (mCurrItemDataName == "mask" && mCukeObjs != null && mCukeObjs.Count > 0)
                    {
                        StartCoroutine(CleanUsedCukeObject());
                    }
                    // mSpaItemPropModel is the last dragged tray item. Water painting and the
                    // one-time dust and scar erases run only when that item's category is mask,
                    // cleanser or corneum and its layer matches the first tray item's layer.
                    if (mSpaItemPropModel != null)
                    {
                        if (mSpaItemPropModel.mSpaCategoryPropModel.category == "mask"
                            || mSpaItemPropModel.mSpaCategoryPropModel.category == "cleanser"
                            || mSpaItemPropModel.mSpaCategoryPropModel.category == "corneum")
                        {
                            if (mSpaItemPropModel.mSpaCategoryPropModel.layer == mTrayItemModels[0].mSpaCategoryPropModel.layer)
                            {
                                mWaterUsed = true;
                                CleanDust();
                                CleanScar();
                                // Collisions from the showerhead drive OnShowerCollision only
                                // during this drag; the Ended phase unsubscribes.
                                showerhead.OnShowerCollision += OnShowerCollision;
                            }
                        }
                    }
                }
                else
                {
                    // While a cucumber slice is placed, non-nozzle drags are ignored so the doll
                    // does not turn or tilt.
                    if (mLeftCuke || mRightCuke)
                    {
                        return false;
                    }
                    if (mContentIsFocusing)
                    {
                        mContentFocusForceStop = true;
                    }
                    // The dominant axis of the first delta fixes the drag type. For example, a
                    // delta of (12, 5) rotates, and (3, -8) bows.
                    mIsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
                    mDelataMoveY = pDragGesture.DeltaMove.y;
                    mAniPlayed = false;
                }
                break;
            }
			case ContinuousGesturePhase.Updated:
			{
				// The nozzle follows the clamped finger position minus the start offset, keeping
				// its original depth.
				if (isNozzleResMoving) {
					Vector3 tobjPos = mNozzleRes.transform.position;
					// LimitRange keeps the nozzle inside a screen box, so it cannot be dragged
					// off-screen or over the left and right UI strips.
					Vector3 tPointPos = TallenorGlobalDefs.GetWorldPos (mMainCamera, LimitRange(pDragGesture.Position), tobjPos.z);
					mNozzleRes.transform.position = new Vector3 (tPointPos.x - mNozzleTargetOffestX, tPointPos.y - mNozzleTargetOffestY, tPointPos.z);
				} else {
					if (mLeftCuke || mRightCuke) {
						return false;
					}
					// Turns the doll around its vertical axis by half the horizontal pixel delta,
					// in degrees; a 40 px move to the right turns it -20 degrees.
					if (mIsDragRotating) {
						mDoll.transform.Rotate (0f, -pDragGesture.DeltaMove.x / 2f, 0f);
					} else {
						// The head animation is requested once per drag, picked by the sign of the
						// starting vertical delta.
						if (!mAniPlayed) {
							if (mDelataMoveY >= 0f) {
								StopAniPlayOperationAni(mData.mCharacterLookUp.AnimName);
							} else {
								StopAniPlayOperationAni(mData.mCharacterBow.AnimName);
							}
							mAniPlayed = true;
						}
					}
				}
				break;
			}
            case ContinuousGesturePhase.Ended:
            {
                // Ending a nozzle drag reopens the eyes, stops spray particles and sound, detaches
                // the collision handler, and returns the nozzle to its rest rotation and the local
                // origin. It finishes the step if the scour completed during this drag.
                if (isNozzleResMoving)
                {
                    StartCoroutine(PlayOperationAnimationThenReStart(mData.mCharacterOpenEyes.AnimName));
                    isNozzleResMoving = false;

                    mNozzleParticle.Stop();

                    mNozzleParticle.gameObject.GetComponentInChildren<AudioSource>().Stop();
                    // Removing a handler that was never added does nothing in C#, so this is
                    // harmless when the water branch did not subscribe.
                    showerhead.OnShowerCollision -= OnShowerCollision;
                    mNozzleRes.GetComponent<LookAtTarget>().enabled = false;
                    mItemOriginPosition = Vector3.zero;
                    mNozzleRes.transform.localEulerAngles = new Vector3(-43.5f, -100.4f, -84.6f);
                    // Returns to local (0, 0, 0), the active spot used for mask and cleanser;
                    // OnOperationFinlshed later parks it at x -0.2.
                    iTween.MoveTo(mNozzleRes, iTween.Hash("position", new Vector3(-0f, 0f, 0f), "movetopath", false, "islocal", true, "time", 0.3f));
                    // isCollisionFinished and mCukeFinished are cleared before OnOperationFinlshed
                    // so the next mask or cleanser round starts fresh.
                    if (isCollisionFinished)
                    {
                        isCollisionFinished = false;
						mCukeFinished = false;
                        OnOperationFinlshed();
                    }
                    mNozzleResTweenScale.PlayForward();
                }
                else
                {
                    // For head-tilt drags, the matching return animation plays; rotation drags
                    // need none. Either way the drag gesture prompt is marked as used.
                    if (mLeftCuke || mRightCuke)
                    {
                        return false;
                    }
                    if (!mIsDragRotating)
                    {
                        if (mDelataMoveY >= 0f)
                        {
                            StartCoroutine(PlayOperationAnimation(mData.mCharacterReLookUp));
                        }
                        else
                        {
                            StartCoroutine(PlayOperationAnimation(mData.mCharacterReBow));
                        }
                    }

                    mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);
                }

                break;
            }
        }
        // Every phase that gets here reports the drag as handled.
        return true;
    }

    protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
    {
        if (base.ProcessScenePinchAfterBase(pPinchGesture))
        {
            return true;
        }

        return true;
    }
    #endregion

    #region UI Touch process
    /// <summary>
    /// UI input needs DressPlay, no held tray prop, no nozzle drag and no auto-advance in progress,
    /// in addition to the base conditions.
    /// </summary>
    protected override bool AllowUITouch
    {
        get
        {
            if (mPlayStatus != PlayStatus.DressPlay)
            {
                return false;
            }

            if (!allowProcess)
            {
                return false;
            }

            if (isNozzleResMoving)
            {
                return false;
            }
            if (isAutoToNexting)
            {
                return false;
            }
            return base.AllowUITouch;
        }
    }
    #endregion
    #region dressUI
    private void OnDressCategoryPanelAppeared(TallenorUITransitionPlayer pPanel)
    {
    }

    private void OnDressCategoryPanelDisappeared(TallenorUITransitionPlayer pPanel)
    {
    }

    /// <summary>
    /// Handles a click on a category button. It selects the button, remembers the old and new
    /// category names, and cycles the icon panel: hiding it and showing it again makes
    /// OnDressIconPanelAppeared rebuild the tray. The DressIconPrepare status lets PlayUpdate run
    /// ClickSwitchCategory.
    /// </summary>
    private void OnDressCategoryButtonClicked(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }

        // Clicking the category that is already selected does nothing.
        if (pItem == mCurrSelectedCategoryButton)
        {
            return;
        }
        // Remembered so OnOperationFinlshed can fall back to the panel's tween only when no button
        // was clicked.
        mCurrUIPlayTween = pItem.gameObject.GetComponentInChildren<UIPlayTween>();
        SwitchUICategoryButton((GameUIDressCategoryFrameSpriteButton)pItem);

        mCurrSelectedCategoryButton = (GameUIDressCategoryFrameSpriteButton)pItem;
        mLastItemDataName = mCurrItemDataName;
        mCurrItemDataName = mCurrSelectedCategoryButton.ItemData.Name;
        // false keeps the existing category buttons instead of rebuilding them.
        UpdateDressPanel(false);

        // When the panel is already hidden there will be no disappear event, so the handler is
        // called directly; the flag is set first because the handler reads it.
        if (mUiDressIconTransition.IsHided)
        {
            mIsClickSwitchCategory = true;
            OnDressIconPanelDisappeared(null);
        }
        else
        {
            // The disappear handler then shows the panel again, because mIsClickSwitchCategory is
            // set just below, before the transition reports back.
            mUiDressIconTransition.Disappear();
        }
        mPlayStatus = PlayStatus.DressIconPrepare;
        mIsClickSwitchCategory = true;
    }

    /// <summary>
    /// Rebuilds the tray for the new category, except on the first category, where
    /// ClickSwitchCategory builds it directly because no previous category name exists yet.
    /// </summary>
    private void OnDressIconPanelAppeared(TallenorUITransitionPlayer pPanel = null)
    {
        if (!string.IsNullOrEmpty(mLastItemDataName))
        {
            switchCategory();
            mIsClickSwitchCategory = false;
        }
    }

    /// <summary>
    /// Each hide clears the pending finish flag, and the panel is shown again only when the hide
    /// came from a category click. Auto-advance calls Appear itself in OnSomeOperationFinished.
    /// </summary>
    private void OnDressIconPanelDisappeared(TallenorUITransitionPlayer pPanel = null)
    {
        mIsCurrentOperationFinished = false;
        if (mIsClickSwitchCategory)
        {
            mUiDressIconTransition.Appear();
        }
    }

    /// <summary>
    /// Runs from PlayUpdate when a category becomes active. It destroys the props under the prop
    /// root and undoes what the previous category left on the face: mask paint, water, cucumbers
    /// and paused animation. It positions the nozzle, shows one-time hints for pouch and concealer,
    /// empties the tray, and on first use builds the new tray.
    /// </summary>
    private void ClickSwitchCategory()
    {
        // Props under the prop root are found by their BoxCollider components.
        BoxCollider[] tChildItems = mPropRootTrans.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < tChildItems.Length; i++)
        {
            Destroy(tChildItems[i].gameObject);
        }
        if (resTarget != null)
        {
            resTarget = null;
        }
        // When no category has been chosen yet, "mask" is used.
        if (string.IsNullOrEmpty(mCurrItemDataName))
        {
            mCurrItemDataName = "mask";
        }
        // Leaving mask or cleanser parks the nozzle, erases the previous category's paint layer
        // and the water layer, and resets the cucumber button sprite.
        if (mLastItemDataName == "cleanser" || mLastItemDataName == "mask")
        {
            iTween.MoveTo(mNozzleRes, iTween.Hash("position", new Vector3(-0.2f, 0f, 0f), "movetopath", false, "islocal", true, "time", 0.5f));
            CleanMask();
            CleanWater();
            CleanCukes();
        }
        // The mask and nose-strip steps disable the idle animation player, so it is re-enabled
        // here when leaving them.
        if (mLastItemDataName == "mask" || mLastItemDataName == mData.GetCategoryName(GameDressSubCategory.nosestrip))
        {
            mCharacterAnimationPlayer.enabled = true;
            mCharacterAnimationPlayer.SwitchAnimation(true);
        }
        // Entering mask or cleanser from a different category brings the nozzle to its active spot
        // at local (0, 0, 0).
        if (mCurrItemDataName == "mask" || mCurrItemDataName == "cleanser")
        {
            if (mNozzleRes != null && mLastItemDataName != mCurrItemDataName)
            {
                iTween.MoveTo(mNozzleRes, iTween.Hash("position", new Vector3(0f, 0f, 0f), "movetopath", false, "islocal", true, "time", 0.5f));
            }
        }

        // Hints belong to one category, so any left over are destroyed before new ones are made.
        CleanSign();

        mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterSpaAnimPlayerData, true, true);
        // Pouch and concealer switch to the eye animation set and show their hint until the step
        // has been done once. The pouch hint is delayed by CreatSignObj, and the concealer hint
        // appears immediately.
        if (mCurrItemDataName == "pouch" && !pouchSignUsed)
        {
            mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterSpaEyeAnimPlayerData, true, true);
            StartCoroutine(CreatSignObj(mCurrItemDataName, "sign_yandai"));
        }
        if (mCurrItemDataName == "concealer" && !concealerSignUsed)
        {
            mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterSpaEyeAnimPlayerData, true, true);
            mSignObj.Add(TallenorGlobalDefs.AddChild(mUiRootTrans.gameObject, Resources.Load("sign_queban") as GameObject));
        }

        // Removes every tray sprite and resets the cucumber slots before the tray is rebuilt.
        ClearItemObjFun();
        // With no previous category, OnDressIconPanelAppeared skips its rebuild, so the tray is
        // built here.
        if (string.IsNullOrEmpty(mLastItemDataName))
        {
            switchCategory();
        }
        // Both flags are reset so the new category starts without movement or cucumber state from
        // the last one.
        mPropIsMoving = false;
        mCukeFinished = false;

        TallenorGlobalDefs.CleanUnusedAssets();
    }

    /// <summary>
    /// Sets isReadyToShowingSign, waits half a second, and adds the hint only if the player is
    /// still on the same category, so a quick switch leaves no stale hint.
    /// </summary>
    private IEnumerator CreatSignObj(string pItemName, string pRes)
    {
        isReadyToShowingSign = true;
        yield return new WaitForSeconds(0.5f);
        if (pItemName == mCurrItemDataName)
        {
            mSignObj.Add(TallenorGlobalDefs.AddChild(mUiRootTrans.gameObject, Resources.Load(pRes) as GameObject));
        }
    }

    /// <summary>
    /// Builds the tray for mCurrItemDataName. It destroys old tray buttons, instantiates one button
    /// per item of the matching category from the icon chosen by GetUiSpriteButtonSpaIcon, binds
    /// each item model and sound, and hooks NGUI press and drag events. It then focuses the camera
    /// on the category.
    /// </summary>
    private void switchCategory()
    {
        // With no selected button the category becomes "cleanser"; otherwise it follows the
        // selected button.
        if (mCurrSelectedCategoryButton == null)
        {
            mCurrItemDataName = "cleanser";
        }
        else
        {
            mCurrItemDataName = mCurrSelectedCategoryButton.ItemData.Name;
        }
        // Old tray buttons are destroyed here, but their paint kit data is kept; CleanContent
        // releases it.
        if (mTrayItemModels != null)
        {
            for (int i = 0; i < mTrayItemModels.Count; i++)
            {
                Destroy(mTrayItemModels[i].Instance);
                mTrayItemModels[i] = null;
            }
            mTrayItemModels = null;
            Resources.UnloadUnusedAssets();
        }
        // Rebuilding the tray also ends any nose-strip lock on scene touch.
        isNoseStriping = false;
        bool tMusicIsOn = TallenorGlobalDefs.Settings_MusicIsOn;

        List<SpaItemPropModel> tCurrentSpaItemPropModels = new List<SpaItemPropModel>();
        
        // The loop stops after the first category whose name matches; an unmatched name leaves the
        // tray empty.
        foreach (SpaCategoryPropModel tSCPM in mSpaCategoryPropModels)
        {
            if (tSCPM.category == mCurrItemDataName)
            {
                foreach (SpaItemPropModel tSIPM in tSCPM.Items)
                {
                    //实例化图片
                    GameObject tSpaOperationButton = TallenorGlobalDefs.AddChild(PanelSpaItemParent, GetUiSpriteButtonSpaIcon(tSCPM.category, tSIPM.name));
                    // Each item model stores its own tray position.
                    tSpaOperationButton.transform.localPosition = tSIPM.texturePos;
                    tSpaOperationButton.GetComponentInChildren<UIPlaySound>().enabled = tMusicIsOn;

                    // This one pimple tool is turned 90 degrees on the tray.
                    if (tSIPM.name == "spa_01_pimple_01")
                    {
                        tSpaOperationButton.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                    }

                    //为按钮赋加数据
                    GameUIDragButton tGameUIDragButton = tSpaOperationButton.GetComponent<GameUIDragButton>();
                    // The button's ItemData is the shared model object from
                    // mSpaCategoryPropModels. Its paint kit data is prepared here, and Instance
                    // points back at the new button.
                    tGameUIDragButton.ItemData = tSIPM;
                    tGameUIDragButton.ItemData.InitPaintKitDates();
                    tGameUIDragButton.ItemData.Instance = tSpaOperationButton;
                    tCurrentSpaItemPropModels.Add(tGameUIDragButton.ItemData);

                    //赋加声音
                    AudioSource tAudioSource = tSpaOperationButton.GetComponent<AudioSource>();
                    // The item's voice clip plays once per Play call; OnDragStartPropItemManager
                    // turns looping on for steam and pouch.
                    tAudioSource.loop = false;
                    tAudioSource.clip = Resources.Load(tSIPM.voice) as AudioClip;

                    // All four NGUI events route through this class so it can gate them and drive
                    // painting before and after the button's own drag handling.
                    UIEventListener.Get(tGameUIDragButton.ItemData.Instance).onPress = OnPressPropItem;
                    UIEventListener.Get(tGameUIDragButton.ItemData.Instance).onDragStart = OnDragStartPropItem;
                    UIEventListener.Get(tGameUIDragButton.ItemData.Instance).onDrag = OnDragUpdatePropItem;
                    UIEventListener.Get(tGameUIDragButton.ItemData.Instance).onDragEnd = OnDragEndPropItem;
                }
                break;
            }
        }
        // Replaces the old list; CleanMask and the nozzle drag read this list.
        mTrayItemModels = tCurrentSpaItemPropModels;

        // Every tray rebuild also focuses the camera on the category's stored pose over 0.3
        // seconds.
        TallenorDressGlobalCatetoryInfo tDressPlayCategoryInfo = mDressAssetManager.GetDressCategoryInfo(mCurrItemDataName);
        StartCoroutine(FocusSceneContent(tDressPlayCategoryInfo.focusPos, Vector3.one * tDressPlayCategoryInfo.focusScale, tDressPlayCategoryInfo.focusAngle, 0.3f));
    }

    /// <summary>
    /// Maps a category and item name to the inspector prefab used for its tray button. The pimple
    /// and mask categories each have one item with its own icon, pimple_02 for cotton and mask_04
    /// for cucumber.
    /// </summary>
    private GameObject GetUiSpriteButtonSpaIcon(string pCategory, string pName)
    {
        switch (pCategory)
        {
            case "pimple":
                if (pName == "spa_01_pimple_02")
                {
                    return UiSpriteButtonSpaCottonIcon;
                }
                else
                {
                    return UiSpriteButtonSpaPimpleIcon;
                }
            case "cleanser":
                return UiSpriteButtonSpaCleanserIcon;
            case "concealer":
                return UiSpriteButtonSpaConcealerIcon;
            case "pouch":
                return UiSpriteButtonSpaPouchIcon;
            case "perfume":
                return UiSpriteButtonSpaPerfumeIcon;
            case "nosestrip":
                return UiSpriteButtonSpaNoseStripIcon;
            case "steam":
                return UiSpriteButtonSpaSteamIcon;
            case "mask":
                if (pName == "spa_01_mask_04")
                {
                    return UiSpriteButtonSpaCukeIcon;
                }
                else
                {
                    return UiSpriteButtonSpaMaskIcon;
                }
            // Any other category, including corneum, logs an error and returns null.
            default:
                Debug.LogError("can't find gameobj");
                return null;
        }
    }

    /// <summary>
    /// NGUI press handler for tray buttons. On press it decides whether this item may be dragged;
    /// if so it locks other input, focuses the camera and prepares painting. On release it unlocks
    /// input only for a press that was allowed. Both paths then forward to the button and clear
    /// hints.
    /// </summary>
    private void OnPressPropItem(GameObject pGo, bool pStatus)
    {
        GameUIDragButton tGameUIDragButton = pGo.GetComponent<GameUIDragButton>();
        // Dragging starts disabled and is enabled only after every check below passes; the drag
        // handlers read AllowDragItem.
        if (pStatus)
        {
            tGameUIDragButton.AllowDragItem = false;
            if (!allowProcess)
            {
                return;
            }
            // The condition reads as (both slots filled) or finished, because && binds tighter
            // than ||. In either case a cucumber (mask, select mode) press is refused.
            if (mLeftCuke && mRightCuke || mCukeFinished)
            {
                if (tGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.mask) && tGameUIDragButton.ItemData.operateMode == OperateMode.select)
                {
                    return;
                }
            }
            // A press during a nozzle drag is refused and is not forwarded to the button.
            if (isNozzleResMoving)
            {
                return;
            }
            // Blocks scene touches and other tray presses until this button is released.
            allowProcess = false;
            tGameUIDragButton.AllowDragItem = true;
            //物体进入移动状态
            TallenorDressGlobalCatetoryInfo tDressPlayCategoryInfo = mDressAssetManager.GetDressCategoryInfo(mCurrItemDataName);
            StartCoroutine(FocusSceneContent(tDressPlayCategoryInfo.focusPos, Vector3.one * tDressPlayCategoryInfo.focusScale, tDressPlayCategoryInfo.focusAngle, 0.3f));
            // Chooses the paint kit, binds it to the item and starts the steam or perfume ring.
            OnPressPropItemManager(tGameUIDragButton);
        }
        else
        {
            // A release that follows a refused press returns early, so allowProcess stays as it
            // was.
            if (!tGameUIDragButton.AllowDragItem)
            {
                return;
            }

            if (isNozzleResMoving)
            {
                return;
            }

            // Unlocks input only after an accepted press ends outside a nozzle drag.
            allowProcess = true;
        }
        // The button's own press handling runs for both press and release, then hints are cleared.
        tGameUIDragButton.OnPressItem(pGo, pStatus);
        CleanSign();
            
    }

    /// <summary>
    /// Starts a drag of an accepted tray item: swaps in the eye animation set unless a cucumber is
    /// placed, lets the button begin its own drag, then records the item and starts animations.
    /// </summary>
    private void OnDragStartPropItem(GameObject pGo)
    {
        GameUIDragButton tGameUIDragButton = pGo.GetComponent<GameUIDragButton>();

        if (!tGameUIDragButton.AllowDragItem)
        {
            return;
        }
        if (!mLeftCuke && !mRightCuke)
        {
            mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterSpaEyeAnimPlayerData, true, true);
        }
        tGameUIDragButton.OnDragItemStart(pGo);
        OnDragStartPropItemManager(tGameUIDragButton);
    }

    /// <summary>
    /// Moves the button with the drag, then shifts its atlas sprite to the point at a local offset
    /// from its own transform, so the visible prop sits away from the finger: (-30, 20) for pouch,
    /// (0, 10) for nose strips, (0, 20) otherwise.
    /// </summary>
    private void OnDragUpdatePropItem(GameObject pGo, Vector2 delta)
    {
        GameUIDragButton tGameUIDragButton = pGo.GetComponent<GameUIDragButton>();
        if (!tGameUIDragButton.AllowDragItem)
        {
            return;
        }

        tGameUIDragButton.OnDragItemUpdate(pGo, delta);
        if (mCurrItemDataName == mData.GetCategoryName(GameDressSubCategory.pouch))
        {
            tGameUIDragButton.propButtonAtlas.transform.position = tGameUIDragButton.propButtonAtlas.transform.TransformPoint(-30, 20, 0);
        }
        else if (mCurrItemDataName == mData.GetCategoryName(GameDressSubCategory.nosestrip))
        {
            tGameUIDragButton.propButtonAtlas.transform.position = tGameUIDragButton.propButtonAtlas.transform.TransformPoint(0, 10, 0);
        }
        else
        {
            tGameUIDragButton.propButtonAtlas.transform.position = tGameUIDragButton.propButtonAtlas.transform.TransformPoint(0, 20, 0);
        }
        // Painting and particle work happen after the visual move, so the prop point position is
        // current.
        OnDragUpdatePropItemManager(tGameUIDragButton);
    }

    /// <summary>
    /// Ends a tray drag in one of three ways. A cucumber is dropped into a slot. A nose strip is
    /// placed on the face and waits to be pulled off. Anything else is stopped and reset. Then
    /// pimple trays rebuild once a tool finished, and a step whose finish flag is set completes.
    /// </summary>
    private void OnDragEndPropItem(GameObject pGo)
    {
        GameUIDragButton tGameUIDragButton = pGo.GetComponent<GameUIDragButton>();
        if (!tGameUIDragButton.AllowDragItem)
        {
            return;
        }

        string tCategory = tGameUIDragButton.ItemData.mSpaCategoryPropModel.category;

        // Depth 0 drops the button back to tray depth after it was raised to -50 during the drag.
        pGo.GetComponent<UISprite>().depth = 0;
        tGameUIDragButton.OnDragItemEnd(pGo);
        // A cucumber drop only places a slice while a slot is free; with both filled the drop just
        // ends.
        if (tCategory == mData.GetCategoryName(GameDressSubCategory.mask) && tGameUIDragButton.ItemData.operateMode == OperateMode.select)
        {
            if (!mLeftCuke || !mRightCuke)
            {
                pGo.GetComponent<UISprite>().enabled = false;
                GameObject tCukeGo = TallenorGlobalDefs.AddChild(PanelSpaItemParent, mCuke);
                tCukeGo.transform.position = tGameUIDragButton.propButtonAtlas.transform.position;
                // Depth -51 keeps the slice just below the dragged button's depth of -50.
                tCukeGo.GetComponentInChildren<UISprite>().depth = -51;
                //动画代码放在这里
                StartCoroutine(MoveCukeToPosition(tCukeGo, tGameUIDragButton));
            }
        }
        else if (tCategory == mData.GetCategoryName(GameDressSubCategory.nosestrip))
        {
            // The dropped item's name picks the matching nose-strip sprite; any name other than
            // the first two uses the third.
            GameObject tNoseStrip;
            if (tGameUIDragButton.ItemData.name == "spa_01_corneum_01")
            {
                tNoseStrip = nosestrip1;
            }
            else if (tGameUIDragButton.ItemData.name == "spa_01_corneum_02")
            {
                tNoseStrip = nosestrip2;
            }
            else
            {
                tNoseStrip = nosestrip3;
            }
            UISprite tUiNoseStrip = AddDynamicChildObject<UISprite>(PanelSpaItemParent, tNoseStrip);
            tUiNoseStrip.transform.position = tGameUIDragButton.propButtonAtlas.transform.position;
            // The idle player stays disabled while the strip is on; ClickSwitchCategory re-enables
            // it when the nose-strip category is left.
            mCharacterAnimationPlayer.enabled = false;
            if (TallenorGlobalDefs.Settings_MusicIsOn)
            {
                pGo.audio.Play();
                tUiNoseStrip.gameObject.AddComponent<AudioSource>();
                tUiNoseStrip.gameObject.audio.loop = false;
                tUiNoseStrip.gameObject.audio.clip = Resources.Load("2.6") as AudioClip;

            }
            // Blocks scene touch until OnNosestripDragEnd.
            isNoseStriping = true;
            UIEventListener.Get(tUiNoseStrip.gameObject).onDragStart = OnNosestripDragStart;
            UIEventListener.Get(tUiNoseStrip.gameObject).onDragEnd = OnNosestripDragEnd;
            // The strip slides to mNoseStripObjectPos in 0.3 seconds, and CleanNoseStrip waits the
            // same 0.3 seconds before erasing, so the erase lands as the strip arrives.
            iTween.MoveTo(tUiNoseStrip.gameObject, iTween.Hash("position", mNoseStripObjectPos, "islocal", true, "time", 0.3f));
            StartCoroutine(CleanNoseStrip());
            // Every other tray sprite is hidden so only the strip can be touched; the next tray
            // rebuild brings them back.
            UISprite[] tTraySprites = PanelSpaItemParent.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < tTraySprites.Length; i++)
            {
                if (tTraySprites[i] == tUiNoseStrip)
                    continue;
                tTraySprites[i].enabled = false;
            }
        }
        else
        {
            // These categories closed the eyes at drag start, so they reopen them here. A mask
            // drag counts only when no cucumber slot is filled.
            if (tCategory == mData.GetCategoryName(GameDressSubCategory.cleanser) || (tCategory == mData.GetCategoryName(GameDressSubCategory.mask) && !mLeftCuke && !mRightCuke) || tCategory == mData.GetCategoryName(GameDressSubCategory.pouch))
            {
                StartCoroutine(PlayOperationAnimationThenReStart(mData.mCharacterOpenEyes.AnimName));
            }
            if (pGo.audio.isPlaying)
            {
                pGo.audio.Stop();
            }
            // Returns to the normal eye state unless a cucumber is placed.
            if (!mLeftCuke && !mRightCuke)
            {
                PlayAnimationWithStatus(tGameUIDragButton.ItemData, false);
            }
            // Uses the model recorded at drag start, which is the same item for a normal drag.
            if (mSpaItemPropModel.mSpaCategoryPropModel.category == "steam")
            {
                mSteamParticleSystemClone.particleSystem.Stop();
            }
            if (mSpaItemPropModel.mSpaCategoryPropModel.category == "perfume")
            {
                mPerfumeParticleSystemClone.particleSystem.Stop();
            }
            // The ring is tied to a single drag and is removed when the drag ends.
            if (mRingProgressBar != null)
            {
                Destroy(mRingProgressBar);
                mRingProgressBar = null;
            }
        }
        // Once one pimple tool has hit all its marks, the tray is rebuilt.
        if ((tGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.pimple) && somePimpleFinished))
        {
            somePimpleFinished = false;
            switchCategory();
        }

        // Steps whose finish flag was set during the drag, for example by the ring or the smear
        // marks, are completed after the drag ends.
        if (mIsCurrentOperationFinished)
        {
            StartCoroutine(FinishOperationAfterDrag(tGameUIDragButton));
        }
    }

    /// <summary>
    /// The strip's own clip, added in OnDragEndPropItem when music was on, plays when the player
    /// starts pulling it.
    /// </summary>
    private void OnNosestripDragStart(GameObject pGo)
    {
        if (TallenorGlobalDefs.Settings_MusicIsOn)
        {
            pGo.audio.Play();
        }
    }

    /// <summary>
    /// Pulling the strip off completes the step. The flag is set first because
    /// FinishOperationAfterDrag reads it, then the face effect plays, the strip slides to x -100,
    /// and scene touch is unlocked.
    /// </summary>
    private void OnNosestripDragEnd(GameObject pGo)
    {
        mIsCurrentOperationFinished = true;
        FaceEffectShow();
        iTween.MoveTo(pGo, iTween.Hash("position", new Vector3(-100f, pGo.transform.localPosition.y, 0), "islocal", true, "time", 0.3f));
        isNoseStriping = false;
        // No drag button is passed in, so the first GameUIDragButton still under the tray parent
        // is used to read the category.
        StartCoroutine(FinishOperationAfterDrag(PanelSpaItemParent.GetComponentInChildren<GameUIDragButton>()));
    }

    /// <summary>
    /// Marks the hint signs as used for pouch and concealer, erases the wrinkle layer for steam,
    /// waits one frame, then completes the step for the categories that finish on drag end.
    /// </summary>
    private IEnumerator FinishOperationAfterDrag(GameUIDragButton pGameUIDragButton)
    {
        if (pGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.pouch))
        {
            pouchSignUsed = true;
        }
        if (pGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.concealer))
        {
            concealerSignUsed = true;
        }
        if (pGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.steam))
        {
            CleanWrinkle();
        }
        // Waiting to the end of the frame lets the drag-end handling of the same frame finish
        // before the step ends and the tray starts to change.
        yield return new WaitForEndOfFrame();
        // Cleanser, mask and corneum are not listed: they finish through the nozzle scour in
        // OnShowerCollision and the nozzle drag end.
        if (pGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.pouch)
            ||
            pGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.concealer)
            ||
            pGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.pimple)
            ||
            pGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.steam)
            ||
            pGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.perfume)
            ||
            pGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.nosestrip))
        {
            mIsCurrentOperationFinished = false;
            OnOperationFinlshed();
        }
    }

    /// <summary>
    /// Places a dropped cucumber slice in the nearer free slot and tweens it there. It marks the
    /// slot, advances the tray button sprite, and after the tween plays the sound and shows the
    /// button again.
    /// </summary>
    private IEnumerator MoveCukeToPosition(GameObject pGo, GameUIDragButton pGameUIDragButton)
    {
        Vector3 tToPos = Vector3.zero;
        Vector3 tCukePos = pGo.transform.localPosition;
            
        // Ties go left. For example, a drop at (50, 0) is 49 from the left slot (99, 0) and 175
        // from the right (-125, 0), so it goes left if that slot is free and otherwise right.
        if (Vector3.Distance(tCukePos, LeftCukePos) <= Vector3.Distance(tCukePos, RightCukePos))
        {
            if (!mLeftCuke)
            {
                tToPos = LeftCukePos;
            }
            else
            {
                tToPos = RightCukePos;
            }
        }
        else
        {
            if (!mRightCuke)
            {
                tToPos = RightCukePos;
            }
            else
            {
                tToPos = LeftCukePos;
            }
        }
        // Sets the slot flag for whichever slot was chosen.
        if (tToPos == LeftCukePos)
        {
            mLeftCuke = true;
        }
        if (tToPos == RightCukePos)
        {
            mRightCuke = true;
        }
        // ClearItemObjFun normally supplies an empty list; this covers the case where it is still
        // null.
        if (mCukeObjs == null)
        {
            mCukeObjs = new List<GameObject>();
        }
        mCukeObjs.Add(pGo);

        iTween.MoveTo(pGo, iTween.Hash("position", tToPos, "islocal", true, "time", 0.3f));
        // Picks the sprite by the slice count after adding: mCukes[1] after the first slice and
        // mCukes[2] after the second.
        pGameUIDragButton.uiButtonAtlas.spriteName = mCukes[mCukeObjs.Count];
        // The wait matches the 0.3 second tween.
        yield return new WaitForSeconds(0.3f);
        pGameUIDragButton.gameObject.audio.loop = false;
        if (TallenorGlobalDefs.Settings_MusicIsOn)
        {
            pGameUIDragButton.gameObject.audio.Play();
        }
        // Shows the button again; it was hidden while the slice was moving.
        pGameUIDragButton.gameObject.GetComponent<UISprite>().enabled = true;

        yield return null;
    }


    private void OnDressCategoryButtonPressed(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem, bool pIsDown)
    {
    }
    #endregion
    #region UI
    /// <summary>
    /// Handles sprite-ID button clicks. Next leaves for the Dress scene and ends play. Perfume_1
    /// sets the SwitchCategory status, which neither PlayUpdate nor the touch gates accept, so
    /// scene and UI input stay closed until the status changes. Anything else goes to the base
    /// class.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool result = true;

        switch (pButton.ButtonId)
        {
            // WillSwitchNextScene is called before PlayEnd, which hands the dress controller back
            // to the main character.
            case GameButtonId.Common_Next:
            {
                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Dress);
                PlayEnd();
                break;
            }
            case GameButtonId.perfume_1:
            {
                mPlayStatus = PlayStatus.SwitchCategory;				
                break;
            }
            default:
            {
                result = false;
                break;
            }
        }

        if (!result)
        {
            result = base.ProcessButtonClick(pButton);
        }

        return result;
    }
    #endregion
    #region 内容区域表现--移动框架
    /// <summary>
    /// Coroutine that blends the character root towards a target local position and scale and the
    /// doll towards a target y angle, keeping the root's current x. After each step it refits the
    /// background edges. Angles are wrapped first, and a negative duration is replaced by one
    /// computed from how far there is to go.
    /// </summary>
    private IEnumerator FocusSceneContent(Vector3 pPosition, Vector3 pScale, float pCharacterAngle, float pDuration)
    {
        // initialize
        while (mStoogeTrans == null)
        {
            yield return new WaitForEndOfFrame();
        }
        // The x coordinate is never changed by focusing; it is re-read each frame, so only y and z
        // move.
        pPosition.x = mCharacterRootTrans.localPosition.x;

        Vector3 characterEulerAngles = mStoogeTrans.localEulerAngles;
        characterEulerAngles.y = TallenorGlobalDefs.WrapAngle(characterEulerAngles.y);

        pCharacterAngle = TallenorGlobalDefs.WrapAngle(pCharacterAngle);
        // The wrapped angle difference is only used to size an automatic duration.
        float angle = TallenorGlobalDefs.WrapAngle(pCharacterAngle - characterEulerAngles.y);

        // Only negative durations are computed; every call shown passes 0.3. For example, a
        // distance of 2 gives 0.5, plus a scale difference of 1 gives 1.5, plus 45 degrees gives
        // 2.0, which is kept within the range 1 to 2 seconds.
        if (pDuration < 0)
        {
            pDuration = Vector3.Distance(pPosition, mCharacterRootTrans.localPosition) / 4;
            pDuration += Vector3.Distance(pScale, mCharacterRootTrans.localScale);
            pDuration += Mathf.Abs(angle) / 90;
            pDuration = Mathf.Clamp(pDuration, 1f, 2f);
        }

        // new coroutine process
        float time = 0f;
        // Each frame lerps from the current state by time/duration, so the motion starts fast and
        // slows down. The final assignments after the loop snap exactly to the target.
        while (time < pDuration)
        {
            yield return new WaitForEndOfFrame();

            time += Time.deltaTime;
            pPosition.x = mCharacterRootTrans.localPosition.x;
            // The lerp factor can pass 1 on the last frame; Vector3.Lerp clamps it, and the snap
            // below sets the exact values anyway.
            mCharacterRootTrans.localPosition = Vector3.Lerp(mCharacterRootTrans.localPosition, pPosition, time / pDuration);
            mCharacterRootTrans.localScale = Vector3.Lerp(mCharacterRootTrans.localScale, pScale, time / pDuration);
            characterEulerAngles.y = Mathf.Lerp(characterEulerAngles.y, pCharacterAngle, time / pDuration);
            characterEulerAngles.x = mStoogeTrans.localEulerAngles.x;
            characterEulerAngles.z = mStoogeTrans.localEulerAngles.z;
            mStoogeTrans.localEulerAngles = characterEulerAngles;

            FitToBackgroundEdges();
        }

        // Final snap to the exact targets, keeping the x and z rotation the doll already had.
        pPosition.x = mCharacterRootTrans.localPosition.x;
        mCharacterRootTrans.localPosition = pPosition;
        mCharacterRootTrans.localScale = pScale;
        characterEulerAngles.y = pCharacterAngle;
        characterEulerAngles.x = mStoogeTrans.localEulerAngles.x;
        characterEulerAngles.z = mStoogeTrans.localEulerAngles.z;
        mStoogeTrans.localEulerAngles = characterEulerAngles;
        FitToBackgroundEdges();
    }

    /// <summary>
    /// Moves the character root vertically so the background's upper edge point does not sit below
    /// mBackgroundUpperEdgeScreenPosY on screen, or, failing that, so the lower edge point does not
    /// sit above mBackgroundLowerEdgeScreenPosY. It returns at once while either transform is null.
    /// </summary>
    private void FitToBackgroundEdges()
    {
        if (mBackgroundTrans == null || mCharacterRootTrans == null)
        {
            return;
        }
        // character contrast background upper edge
        float blanceDistance = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2f;
        // The edge point is half the scaled background height, times mBackgroundEdgeRatio, above
        // the background centre, converted to world space through the background root.
        Vector3 backgroundPosition = mBackgroundTrans.localPosition;
        backgroundPosition.y += blanceDistance;
        backgroundPosition = mBackgroundRootTrans.TransformPoint(backgroundPosition);

        // Compared in screen pixels, where larger y is higher on screen.
        Vector3 screenPosition = mMainCamera.WorldToScreenPoint(backgroundPosition);
        if (screenPosition.y < mBackgroundUpperEdgeScreenPosY)
        {
            Vector3 to = TallenorGlobalDefs.GetWorldPos(mMainCamera, new Vector2(Screen.width / 2, mBackgroundUpperEdgeScreenPosY), backgroundPosition.z);
            Vector3 offset = to - backgroundPosition;
            offset.x = 0f;
            offset.z = 0f;
            // Only the y component of the world offset is applied, so horizontal placement and
            // depth stay as they were.
            mCharacterRootTrans.position += offset;
            return;
        }

        // character contrast background lower edge
        backgroundPosition = mBackgroundTrans.localPosition;
        // Same test for the lower edge point, below the centre by the same distance.
        backgroundPosition.y -= blanceDistance;
        backgroundPosition = mBackgroundRootTrans.TransformPoint(backgroundPosition);

        screenPosition = mMainCamera.WorldToScreenPoint(backgroundPosition);
        if (screenPosition.y > mBackgroundLowerEdgeScreenPosY)
        {
            Vector3 to = TallenorGlobalDefs.GetWorldPos(mMainCamera, new Vector2(Screen.width / 2, mBackgroundLowerEdgeScreenPosY), backgroundPosition.z);
            Vector3 offset = to - backgroundPosition;
            offset.x = 0f;
            offset.z = 0f;
            mCharacterRootTrans.position += offset;
        }
    }
    #endregion
    #region 界面返回
    /// <summary>
    /// The base class gets the back event first. After that, back only leaves to the Map scene
    /// during DressPlay; in other states the event is left unhandled.
    /// </summary>
    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }

        if (mPlayStatus != PlayStatus.DressPlay)
        {
            return false;
        }
        mGameMainController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();
        return true;
    }
    #endregion
    #region 分类步骤显示
    /// <summary>
    /// Builds step data for the current step index. It carries forward the dressed slots of the
    /// previous step, then collects, for each Spa sub-category shown in the panel, the icon items
    /// that have icons, are compatible with the step and do not come from a hidden model pack.
    /// </summary>
    private void InitUICategoryStepData(UIPanel pUIPanel)
    {
        // An index past the configured steps leaves the data unchanged.
        if (mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length)
        {
            return;
        }

        if (mDressUICategoryStepDatas == null)
        {
            mDressUICategoryStepDatas = new GameDressUICategoryStepData[mData.DressCategoryStepOrders.Length];
        }

        GameDressUICategoryStepData tDressUICategoryStepData = new GameDressUICategoryStepData();
        // Step 0 has no predecessor; later steps inherit the previous step's dressed slot info
        // before filtering.
        if (mCurrDressUICategoryStepIndex > 0)
        {
            tDressUICategoryStepData.AddDressedSlotInfo(mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex - 1].DressedSlotInfo);
        }

        // Only the sub-categories registered for the Spa main category are considered.
        Dictionary<GameDressSubCategory, string> tDressUISubCategoryInfos = mData.DressUISubCategoryInfos(GameDressMainCategory.Spa);
        foreach (string tDressCategoryName in tDressUISubCategoryInfos.Values)
        {
            TallenorUIDressCategoryData tDressCategoryData = mDressAssetManager.DressUICategoryData(tDressCategoryName);
            // Categories without data, hidden from the panel, or without item packs are skipped.
            if (tDressCategoryData == null || !tDressCategoryData.ShouldShowInPanel)
            {
                continue;
            }

            List<TallenorDressCategoryItemPackData> tItemPackDatas = tDressCategoryData.CategoryItemPackDatas;
            if (tItemPackDatas == null || tItemPackDatas.Count <= 0)
            {
                continue;
            }

            List<TallenorDressIconCategoryItemData> tDressIconItemDatas = new List<TallenorDressIconCategoryItemData>();
            foreach (TallenorDressCategoryItemPackData tItemPackData in tItemPackDatas)
            {
                if (!tDressUICategoryStepData.IsCompatibleWithCategoryData(tItemPackData))
                {
                    continue;
                }

                Dictionary<string, TallenorDressIconCategoryItemData> tItemDatas = tItemPackData.ItemDatas;
                foreach (TallenorDressIconCategoryItemData tItemData in tItemDatas.Values)
                {
                    // An item needs both an icon and an icon inside a UI atlas to appear.
                    if ((string.IsNullOrEmpty(tItemData.itemInfo.icon)) || string.IsNullOrEmpty(tItemData.itemInfo.iconInUiAtlas))
                    {
                        continue;
                    }

                    if (!tDressUICategoryStepData.IsCompatibleWithIconItemData(tItemData))
                    {
                        continue;
                    }

                    // Style items whose model pack is hidden by the asset manager are left out.
                    if (tItemData is TallenorDressStyleCategoryItemData &&
                        (mDressAssetManager.DressModelPackIsHidden((tItemData as TallenorDressStyleCategoryItemData).StyleItemInfo.modelPack)))
                    {
                        continue;
                    }

                    tDressIconItemDatas.Add(tItemData);
                }

                tDressUICategoryStepData.AddAvailableIconItemDatas(tDressCategoryData, tDressIconItemDatas);
            }
        }

        // Stored under the current index; SwitchDressUiCategoryButtons and
        // SwitchDressUICategoryStep read it from there.
        mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex] = tDressUICategoryStepData;
    }

    /// <summary>
    /// Replaces all category buttons in the panel's grid with one button per category available in
    /// the current step. It reselects the button matching mCurrUICategoryData and resets the
    /// panel's position and clipping so the list starts at the top.
    /// </summary>
    private void SwitchDressUiCategoryButtons(UIPanel pUIPanel)
    {
        UIGrid tDressCategoryGrid = pUIPanel.GetComponentInChildren<UIGrid>();
        GameUIDressCategoryFrameSpriteButton[] tDressCategoryButtons =
            tDressCategoryGrid.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
        // Old buttons are deactivated before Destroy, which only takes effect at the end of the
        // frame.
        foreach (GameUIDressCategoryFrameSpriteButton tDressCategoryButton in tDressCategoryButtons)
        {
            tDressCategoryButton.gameObject.SetActive(false);
            Destroy(tDressCategoryButton.gameObject);
        }

        // With the index out of range, the old buttons are still removed but no new ones are made.
        if (mCurrDressUICategoryStepIndex >= 0 && mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length)
        {
            bool tMusicIsOn = mMainController.MusicIsOn;

            List<TallenorUIDressCategoryData> tUICategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
            foreach (TallenorUIDressCategoryData tUICategoryData in tUICategoryDatas)
            {
                // A null result from AddChild skips that category.
                GameObject tUICategoryButtonObject = TallenorGlobalDefs.AddChild(tDressCategoryGrid.gameObject, uiCategoryButtonObjectPrefab);
                if (tUICategoryButtonObject == null)
                {
                    continue;
                }

                GameUIDressCategoryFrameSpriteButton tUICategoryButton =
                    tUICategoryButtonObject.GetComponent<GameUIDressCategoryFrameSpriteButton>();
                tUICategoryButton.onWidgetClicked += OnDressCategoryButtonClicked;
                tUICategoryButton.onWidgetPressed += OnDressCategoryButtonPressed;
                tUICategoryButton.ItemUiAtlas = mNeedMatchedUIAtlas;
                tUICategoryButton.ItemData = tUICategoryData;

                UIPlaySound tPlaySound = tUICategoryButton.GetComponent<UIPlaySound>();
                if (tPlaySound != null)
                {
                    tPlaySound.enabled = tMusicIsOn;
                }

                // Restores the highlight for the category already current, for example the first
                // one chosen by SwitchDressUICategoryStep.
                if (mCurrUICategoryData == tUICategoryData)
                {
                    SwitchUICategoryButton(tUICategoryButton);
                }
            }

            // Returns the panel to the y captured in InitUI and zeroes the clip offset, undoing
            // any MovePanel scroll; the grid lays out its children again on its next update.
            Vector3 tLocalPosition = pUIPanel.transform.localPosition;
            tLocalPosition.y = mUiDressCategoryPanelOriginPosY;
            pUIPanel.transform.localPosition = tLocalPosition;
            pUIPanel.clipOffset = Vector2.zero;
            tDressCategoryGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// Deselects the old button and selects the new one, keeping mCurrUICategoryData in step with
    /// the selection. A null button leaves nothing selected; it always returns true.
    /// </summary>
    private bool SwitchUICategoryButton(GameUIDressCategoryFrameSpriteButton pCategoryButton)
    {
        if (mCurrSelectedCategoryButton != null)
        {
            mCurrSelectedCategoryButton.Selected = false;
            mCurrUICategoryData = null;
        }

        mCurrSelectedCategoryButton = pCategoryButton;
        if (mCurrSelectedCategoryButton != null)
        {
            mCurrSelectedCategoryButton.Selected = true;
            mCurrUICategoryData = mCurrSelectedCategoryButton.ItemData;
        }

        return true;
    }

    /// <summary>
    /// Advances to the next category step (from -1 to 0 on PlayStart), builds its data, and makes
    /// its first available category current. It then sets DressIconPrepare and requests a button
    /// rebuild. The step must have at least one available category.
    /// </summary>
    private void SwitchDressUICategoryStep(bool pToNext)
    {
        mCurrDressUICategoryStepIndex += 1;

        InitUICategoryStepData(mUiDressCategoryPanel);

        List<TallenorUIDressCategoryData> tAvailableUICategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;

        // No button exists yet; the rebuild in PlayUpdate selects it through mCurrUICategoryData.
        mCurrUICategoryData = tAvailableUICategoryDatas[0];
        mCurrSelectedCategoryButton = null;
        mPlayStatus = PlayStatus.DressIconPrepare;

        UpdateDressPanel(true);
    }

    private void UpdateDressPanel(bool pUpdateCategory)
    {
        mUICategoryPanelShouldReload = pUpdateCategory;
    }
    #endregion
    #region makeup
    /// <summary>
    /// Points the main kit, and the MakeupKit property, at a category's layer. It loads the
    /// category's initPaint texture as both canvas and pattern mask and builds a brush from the
    /// step data's brush mask. createCharacter then paints the initial blemish layer with this
    /// setup.
    /// </summary>
    private void SwitchMakeupStepCategory(SpaCategoryPropModel pSCPM)
    {
            // The initial layers always go on the main kit, never the detail kit.
            mMakeupKit = mMainMakeupKit;
            MakeupKit = mMakeupKit;
            mCurrMakeupStepData.stepType = pSCPM.category;
            mCurrMakeupStepData.layerId = pSCPM.layer;
            mCurrMakeupStepData.canvasMask  = Resources.Load(pSCPM.initPaint) as Texture2D;
            mCurrMakeupStepData.patternMask = Resources.Load(pSCPM.initPaint) as Texture2D;
            mCurrMakeupStepData.patternFillMode   = TallenorMakeupPattern.FillMode.CanvasArea;
            // Pimple patterns fill per brush stamp, so each dot carries the pattern; every other
            // category fills the canvas area.
            if (pSCPM.category == "pimple")
            {
                mCurrMakeupStepData.patternFillMode = TallenorMakeupPattern.FillMode.BrushArea;
            }

            // Records a layer id so CleanAssets knows step textures are loaded.
            mCurrMakeupStepIndex = pSCPM.layer;
            MakeupKit.SetCurrentCanvasLayer(mCurrMakeupStepData.layerId);
            // A new brush is made from brushMask, loaded in the MakeupStepData constructor.
            MakeupKit.CurrentBrush = new TallenorMakeupBrush(mCurrMakeupStepData.brushMask);
            MakeupKit.CurrentPaintMask = new TallenorMakeupMask(mCurrMakeupStepData.canvasMask);
            MakeupKit.CurrentPattern = new TallenorMakeupPattern(mCurrMakeupStepData.patternMask, mCurrMakeupStepData.patternFillMode);
    }
    /// <summary>
    /// The kit used by pimple scour and concealer painting and by OnOperationFinlshed. It is
    /// assigned by SwitchMakeupStepCategory and PreparePanit and nulled in CleanContent.
    /// </summary>
    public TallenorMakeupPaintKit MakeupKit
    {
        get;
        set;
    }
    #endregion
    #region 界面部分UI制作方法
    /// <summary>
    /// Runs for each showerhead collision during a nozzle drag. If a ray from the camera through
    /// the collision centre hits the face, it erases the current prop's layer at that UV with the
    /// cleaning brush and paints water on layer 100 at the same spot. The hit then counts towards
    /// the scour marks.
    /// </summary>
    private void OnShowerCollision(Bounds pBounds)
    {
        // The ray runs from the main camera through the centre of the collision bounds, with no
        // distance limit.
        Vector3 tFrom = Camera.main.transform.position;
        Ray tRay = new Ray(tFrom, pBounds.center - tFrom);
        RaycastHit tHit;
        if (mTargetCollider.Raycast(tRay, out tHit, float.PositiveInfinity))
        {
            // Erase stroke on the current category's layer, using the cleaning brush at 1.8 times
            // its mask width and that item's own mask and pattern.
            mMakeupKit.IsEraseMode = true;
            mMakeupKit.SetCurrentCanvasLayer(mSpaItemPropModel.mSpaCategoryPropModel.layer);

            mMakeupKit.CurrentBrush = mNozzileCleanTallenorMakeupBrush;
            mMakeupKit.CurrentBrush.Size = mMakeupKit.CurrentBrush.MaskWidth * 1.8f;
            //画笔选择，注意赋入的是一个层的所有图标的作画kit数据
            mMakeupKit.CurrentPaintMask = mSpaItemPropModel.mTallenorMakeupMask;
            mMakeupKit.CurrentPattern = mSpaItemPropModel.mTallenorMakeupPattern;
            mMakeupKit.Paint(tHit.textureCoord);
            mMakeupKit.PaintEnd();
            mMakeupKit.IsEraseMode = false;
            // Water goes on layer 100; CleanWater erases that whole layer later.
            mMakeupKit.SetCurrentCanvasLayer(100);
            mMakeupKit.CurrentBrush = mSpaItemPropModel.mTallenorMakeupBrush;
            mMakeupKit.CurrentBrush.Size = mMakeupKit.CurrentBrush.MaskWidth;
            mMakeupKit.CurrentPaintMask = mWaterTallenorMakeupMask;
            mMakeupKit.CurrentPattern = mWaterTallenorMakeupPattern;
            mMakeupKit.Paint(tHit.textureCoord);
            mMakeupKit.PaintEnd();
            // A scour mark hit counts toward completion on every collision. The operation is
            // flagged done only once the smear stage has set mIsCurrentOperationFinished, and only once
            // per scour, because isCollisionFinished is reset only when the nozzle drag ends.
            if (CheckScourIsOver(mSpaItemPropModel, tHit.textureCoord))
            {
                if (!isCollisionFinished && mIsCurrentOperationFinished)
                {
                    isCollisionFinished = true;
					mIsCurrentOperationFinished = false;
                    FaceEffectShow();
                    CleanMask();
                }
            }
        }
    }

    /// <summary>
    /// Counts a scour hit for the cleanser, mask or corneum stage. Each unfinished mark whose box
    /// contains the hit UV is marked done. It returns true only on the hit that makes all marks of
    /// that stage finished. Mask hits count only after the cucumber stage is finished.
    /// </summary>
    private bool CheckScourIsOver(SpaItemPropModel pSpaItemPropModel, Vector2 pHitPoint)
    {
        // Size 40 gives a box half-width of 40/512, about 0.078 in UV units, around each mark in
        // mRandMaskMarkPos.
        float HitSize = 40f;
        // The category comes from mSpaItemPropModel, the last dragged tray item.
        if (mSpaItemPropModel.mSpaCategoryPropModel.category == "cleanser")
        {
            for (int i = 0; i < mCleanserScourResult.marksResults.Length; i++)
            {
                if (!mCleanserScourResult.marksResults[i] && IsHitMark(pHitPoint, mData.mRandMaskMarkPos, i, HitSize))
                {
                    mCleanserScourResult.SomeFinished(i);
                    if (mCleanserScourResult.AllFinished(true))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        if (mSpaItemPropModel.mSpaCategoryPropModel.category == "mask")
        {
            // Before both cucumber slices were placed and cleared away, mask scouring counts
            // nothing.
            if (!mCukeFinished)
            {
                return false;
            }
            for (int i = 0; i < mMaskScourResult.marksResults.Length; i++)
            {
                if (!mMaskScourResult.marksResults[i] && IsHitMark(pHitPoint, mData.mRandMaskMarkPos, i, HitSize))
                {
                    mMaskScourResult.SomeFinished(i);
                    if (mMaskScourResult.AllFinished(true))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        // The same marks table as cleanser and mask, tracked in the corneum result.
        if (mSpaItemPropModel.mSpaCategoryPropModel.category == "corneum")
        {
            for (int i = 0; i < mCorneumScourResult.marksResults.Length; i++)
            {
                if (!mCorneumScourResult.marksResults[i] && IsHitMark(pHitPoint, mData.mRandMaskMarkPos, i, HitSize))
                {
                    mCorneumScourResult.SomeFinished(i);
                    if (mCorneumScourResult.AllFinished(true))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        return false;
    }

    //角色动画实现
    private IEnumerator PlayOperationAnimation(TallenorRoleIdleAnimData pRoleIdleAnimData)
    {
        // Turns off the idle player, plays the clip once with its audio when music is on, waits
        // for the clip's length, then hands control back to the idle player.
        mCharacterAnimationPlayer.enabled = false;
        AnimationClip tAnimationClip = mStoogeTrans.animation.GetClip(pRoleIdleAnimData.AnimName);
        mStoogeTrans.animation.Play(pRoleIdleAnimData.AnimName);
        if (TallenorGlobalDefs.Settings_MusicIsOn)
        {
            PlayAudio(pRoleIdleAnimData.AnimAudioData);
        }
        // The clip must exist on the doll's Animation component, because its length sets the wait.
        yield return new WaitForSeconds(tAnimationClip.length);
        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.SwitchAnimation(true);
    }

    /// <summary>
    /// Looping mode disables the idle player and loops the clip. Otherwise the clip plays once and
    /// the idle player is re-enabled in the same frame.
    /// </summary>
    private void PlayOperationAnimationWithLoopStatus(TallenorRoleIdleAnimData pRoleIdleAnimData, bool pLoop = false)
    {
        if (pLoop)
        {
            mCharacterAnimationPlayer.enabled = false;
            mStoogeTrans.animation.wrapMode = WrapMode.Loop;
            mStoogeTrans.animation.Play(pRoleIdleAnimData.AnimName);
        }
        else
        {
            mStoogeTrans.animation.wrapMode = WrapMode.Once;

            mStoogeTrans.animation.Play(pRoleIdleAnimData.AnimName);
            mCharacterAnimationPlayer.enabled = true;
        }
    }

    /// <summary>
    /// Plays the clip either with the idle player disabled (pause) or enabled.
    /// PlayAnimationWithStatus uses this for the close-eye and open-eye clips.
    /// </summary>
    private void PlayOperationAnimationWithAfterStatus(TallenorRoleIdleAnimData pRoleIdleAnimData, bool isPause)
    {
        if (isPause)
        {
            mCharacterAnimationPlayer.enabled = false;
            mStoogeTrans.animation.Play(pRoleIdleAnimData.AnimName);
        }
        else
        {
            mCharacterAnimationPlayer.enabled = true;
            mStoogeTrans.animation.Play(pRoleIdleAnimData.AnimName);
        }
    }
    /// <summary>
    /// This is set while a pause animation plays, and checked by PlayOperationAnimationThenReStart.
    /// </summary>
    bool isAnimationThenPauseing;
    //播放动画后暂停在某一帧，结束请改一下isAnimationThenPauseing
    private IEnumerator PlayOperationAnimationThenPause(string pAnimationName)
    {
        // Stops and disables the idle player and plays the clip. The flag stays set for the clip's
        // length. The idle player is not re-enabled here, so the doll stays in the clip's pose
        // until something else restarts it.
        isAnimationThenPauseing = true;
        mCharacterAnimationPlayer.StopAnimation();
        mCharacterAnimationPlayer.enabled = false;
        mStoogeTrans.animation.Play(pAnimationName);
        AnimationClip tAnimationClip = mStoogeTrans.animation.GetClip(pAnimationName);
        // While this wait runs, PlayOperationAnimationThenReStart will not restart the idle
        // player.
        yield return new WaitForSeconds(tAnimationClip.length);

        isAnimationThenPauseing = false;
    }

    /// <summary>
    /// Plays the clip and, after its length, restarts the idle player, unless a pause clip started
    /// meanwhile and is still running.
    /// </summary>
    private IEnumerator PlayOperationAnimationThenReStart(string pAnimationName)
    {
        mStoogeTrans.animation.Play(pAnimationName);
        AnimationClip tAnimationClip = mStoogeTrans.animation.GetClip(pAnimationName);
        yield return new WaitForSeconds(tAnimationClip.length);
        // This keeps a reopen-eyes clip from overriding a close-eyes pause started during its
        // wait.
        if (!isAnimationThenPauseing)
        {
            mCharacterAnimationPlayer.enabled = true;
            mCharacterAnimationPlayer.SwitchAnimation(true);
        }


    }
    //连续播放上下睁眼动画的方法，弃用
    private IEnumerator PlayOperationsAnimationThenPause(string pAnimationName1, string pAnimationName2)
    {
        // Plays the first clip, waits for its length, then starts the second and clears the flag
        // without waiting for it.
        isAnimationThenPauseing = true;
        mCharacterAnimationPlayer.StopAnimation();
        mCharacterAnimationPlayer.enabled = false;
        mStoogeTrans.animation.Play(pAnimationName1);
        AnimationClip tAnimationClip1 = mStoogeTrans.animation.GetClip(pAnimationName1);
        yield return new WaitForSeconds(tAnimationClip1.length);
        mStoogeTrans.animation.Play(pAnimationName2);

        isAnimationThenPauseing = false;
    }

    private void StopAniPlayOperationAni(string pAnimationName)
    {
    }

    /// <summary>
    /// Plays a clip with the idle player off and restores the idle player after the clip's length.
    /// </summary>
    private IEnumerator StopPlayOperationAnimation(string pAnimationName)
    {
        mCharacterAnimationPlayer.StopAnimation();
        mCharacterAnimationPlayer.enabled = false;
        mStoogeTrans.animation.Play(pAnimationName);
        AnimationClip tAnimationClip = mStoogeTrans.animation.GetClip(pAnimationName);
        yield return new WaitForSeconds(tAnimationClip.length);
        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.SwitchAnimation(true);
    }

    /// <summary>
    /// Returns the renderer of the first dressed style item whose category equals the name,
    /// ignoring case. It returns null for an empty name or when nothing matches.
    /// </summary>
    private SkinnedMeshRenderer FindCurDressedStyleMeshRenderer(string categoryName)
    {
        if (string.IsNullOrEmpty(categoryName))
        {
            return null;
        }

        // Searches the dress controller's links of dressed items to their renderers, which point
        // at the doll once InitContent has switched characters.
        foreach (KeyValuePair<string, SkinnedMeshRenderer> linkedRenderer in mDressController.mDressedSytleItemLinkedRenderers)
        {
            if (linkedRenderer.Value != null)
            {
                TallenorDressStyleCategoryItemData itemData = mDressController.GetDressStyleCategoryItemData(linkedRenderer.Value.gameObject);
                // Null renderers and items without style data are skipped.
                if (itemData != null && itemData.StyleItemInfo.category.Equals(categoryName, StringComparison.OrdinalIgnoreCase))
                {
                    return linkedRenderer.Value;
                }
            }
        }

        return null;
    }
    #endregion

    #region 快速处理方法
    /// <summary>
    /// 清楚全局的水粉层
    /// </summary>
    private void CleanWater()
    {
        // Runs only when a nozzle drag painted water. It erases the whole water layer 100 in one
        // full-screen stroke at the centre, then clears the flag.
        if (mWaterUsed)
        {
            mMakeupKit.IsEraseMode = true;

            mMakeupKit.SetCurrentCanvasLayer(100);

            // Twice the screen width makes one stamp at the UV centre cover the whole layer; the
            // other full-layer erases use the same size.
            mMakeupKit.CurrentBrush.Size = Screen.width * 2;
            mMakeupKit.CurrentPaintMask = mWaterTallenorMakeupMask;
            mMakeupKit.CurrentPattern = mWaterTallenorMakeupPattern;
            mMakeupKit.Paint(new Vector2(0.5f, 0.5f));
            mMakeupKit.PaintEnd();
            mMakeupKit.IsEraseMode = false;
            mWaterUsed = false;
        }
    }

    /// <summary>
    /// Erases the current prop category's whole layer using that category's first item's mask and
    /// pattern. It returns true when an erase ran. It returns false with no recorded prop, no
    /// current brush, or no tray item outside update mode.
    /// </summary>
    private bool CleanMask()
    {
        if (mSpaItemPropModel == null)
        {
            return false;
        }
        if (mMakeupKit.CurrentBrush != null)
        {
            // Runs at most once: the first tray item not in update mode triggers the erase, and
            // the method then returns.
            foreach (SpaItemPropModel tSIPM in mTrayItemModels)
            {
                if (tSIPM.operateMode != OperateMode.update)
                {
                    mMakeupKit.IsEraseMode = true;
                    // 县转换图层，再设置被擦除的图层
                    mMakeupKit.SetCurrentCanvasLayer(mSpaItemPropModel.mSpaCategoryPropModel.layer);
                    //画笔选择,在起笔的时候已经做出了，这里赋的是这一类画笔的图标的画笔
                    //画笔擦除材质
                    mMakeupKit.CurrentBrush.Size = Screen.width * 2;
                    // The mask and pattern come from the category's first item, not from the item
                    // that was dragged.
                    mMakeupKit.CurrentPaintMask = mSpaItemPropModel.mSpaCategoryPropModel.Items[0].mTallenorMakeupMask;
                    mMakeupKit.CurrentPattern = mSpaItemPropModel.mSpaCategoryPropModel.Items[0].mTallenorMakeupPattern;
                    mMakeupKit.Paint(new Vector2(0.5f, 0.5f));
                    mMakeupKit.PaintEnd();

                    mMakeupKit.IsEraseMode = false;
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region 移粉和重新加载UI数据源
    /// <summary>
    /// The current mask and pattern are only nulled in CleanContent. The water, dust, scar,
    /// nose-strip and wrinkle pairs are loaded in InitContent when null.
    /// </summary>
    TallenorMakeupMask mCurrTallenorMakeupMask;
    TallenorMakeupPattern mCurrTallenorMakeupPattern;

    TallenorMakeupMask mWaterTallenorMakeupMask;
    TallenorMakeupPattern mWaterTallenorMakeupPattern;
    TallenorMakeupMask mDustTallenorMakeupMask;
    TallenorMakeupPattern mDustTallenorMakeupPattern;
    TallenorMakeupMask mScarTallenorMakeupMask;
    TallenorMakeupPattern mScarTallenorMakeupPattern;
    TallenorMakeupMask mNoseStripTallenorMakeupMask;
    TallenorMakeupPattern mNoseStripTallenorMakeupPattern;
    TallenorMakeupMask mWrinkleTallenorMakeupMask;
    TallenorMakeupPattern mWrinkleTallenorMakeupPattern;

    /// <summary>
    /// Last tray item whose drag started, set in OnDragStartPropItemManager. Collision, scour and
    /// erase code read its category and layer, so those paths expect a drag to have started first.
    /// </summary>
    private SpaItemPropModel mSpaItemPropModel;
    /// <summary>
    /// One-time erase of main-kit layer 7 with the dust mask and pattern. It runs only for the
    /// cleanser category and when both textures loaded, and returns whether the erase ran.
    /// </summary>
    private bool CleanDust()
    {
        if (isDustCleaned)
        {
            return false;
        }
        if (mSpaItemPropModel.mSpaCategoryPropModel.category != "cleanser")
        {
            return false;
        }
        if (mDustTallenorMakeupMask == null || mDustTallenorMakeupPattern == null)
        {
            return false;
        }
        // Erase mode is switched on only for this stroke and switched off right after, so later
        // paint on the main kit is unaffected.
        mMainMakeupKit.IsEraseMode = true;
        mMainMakeupKit.SetCurrentCanvasLayer(7);
        mMainMakeupKit.CurrentBrush.Size = Screen.width * 2;
        mMainMakeupKit.CurrentPaintMask = mDustTallenorMakeupMask;
        mMainMakeupKit.CurrentPattern = mDustTallenorMakeupPattern;
        mMainMakeupKit.Paint(new Vector2(0.5f, 0.5f));
        mMainMakeupKit.PaintEnd();
        mMainMakeupKit.IsEraseMode = false;
        isDustCleaned = true;
        return true;
    }

    /// <summary>
    /// One-time erase of main-kit layer 3 with the scar mask and pattern. It runs only while the
    /// current prop is a mask.
    /// </summary>
    private bool CleanScar()
    {
        if (isScarCleaned)
        {
            return false;
        }
        if (mSpaItemPropModel.mSpaCategoryPropModel.category != "mask")
        {
            return false;
        }
        if (mScarTallenorMakeupMask == null || mScarTallenorMakeupPattern == null)
        {
            return false;
        }
        mMainMakeupKit.IsEraseMode = true;
        mMainMakeupKit.SetCurrentCanvasLayer(3);
        mMainMakeupKit.CurrentBrush.Size = Screen.width * 2;
        mMainMakeupKit.CurrentPaintMask = mScarTallenorMakeupMask;
        mMainMakeupKit.CurrentPattern = mScarTallenorMakeupPattern;
        mMainMakeupKit.Paint(new Vector2(0.5f, 0.5f));
        mMainMakeupKit.PaintEnd();
        mMainMakeupKit.IsEraseMode = false;
        isScarCleaned = true;
        return true;
    }

    /// <summary>
    /// One-time erase of main-kit layer 2 for the nose-strip category, after the 0.3 second delay
    /// that matches the strip's slide onto the face.
    /// </summary>
    private IEnumerator CleanNoseStrip()
    {
        if (isNoseStripCleaned)
        {
            yield break;
        }
        if (mSpaItemPropModel.mSpaCategoryPropModel.category != "nosestrip")
        {
            yield break;
        }
        if (mNoseStripTallenorMakeupMask == null || mNoseStripTallenorMakeupPattern == null)
        {
            yield break;
        }

        mMainMakeupKit.IsEraseMode = true;
        mMainMakeupKit.SetCurrentCanvasLayer(2);
        mMainMakeupKit.CurrentBrush.Size = Screen.width * 2;
        mMainMakeupKit.CurrentPaintMask = mNoseStripTallenorMakeupMask;
        mMainMakeupKit.CurrentPattern = mNoseStripTallenorMakeupPattern;
        // Erase mode and textures are set before the wait, so any main-kit stroke made by other
        // code during this 0.3 seconds would also erase.
        yield return new WaitForSeconds(0.3f);
        mMainMakeupKit.Paint(new Vector2(0.5f, 0.5f));
        mMainMakeupKit.PaintEnd();
        mMainMakeupKit.IsEraseMode = false;
        isNoseStripCleaned = true;
    }

    /// <summary>
    /// One-time erase of main-kit layer 4 with the wrinkle texture. It runs only for the steam
    /// category, from FinishOperationAfterDrag.
    /// </summary>
    private bool CleanWrinkle()
    {
        if (isWrinkleCleaned)
        {
            return false;
        }
        if (mSpaItemPropModel.mSpaCategoryPropModel.category != "steam")
        {
            return false;
        }
        if (mWrinkleTallenorMakeupMask == null || mWrinkleTallenorMakeupPattern == null)
        {
            return false;
        }

        mMainMakeupKit.IsEraseMode = true;
        mMainMakeupKit.SetCurrentCanvasLayer(4);
        mMainMakeupKit.CurrentBrush.Size = Screen.width * 2;
        mMainMakeupKit.CurrentPaintMask = mWrinkleTallenorMakeupMask;
        mMainMakeupKit.CurrentPattern = mWrinkleTallenorMakeupPattern;
        mMainMakeupKit.Paint(new Vector2(0.5f, 0.5f));
        mMainMakeupKit.PaintEnd();
        mMainMakeupKit.IsEraseMode = false;
        isWrinkleCleaned = true;
        return true;
    }

    /// <summary>
    /// Destroys every object under the tray parent that carries a UISprite, which covers buttons,
    /// cucumber slices and nose strips. It then empties both cucumber slots.
    /// </summary>
    private void ClearItemObjFun()
    {
        UISprite[] tChildItems = PanelSpaItemParent.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < tChildItems.Length; i++)
        {
            Destroy(tChildItems[i].gameObject);
        }
        mLeftCuke = false;
        mRightCuke = false;
        // A fresh list, since the slice objects it tracked are among the destroyed sprites.
        mCukeObjs = new List<GameObject>();
    }

    /// <summary>
    /// Tested in CleanCukes; it starts at 0.
    /// </summary>
    private int mCurrentCukeNums = 0;
	GameObject mNewCukeDesh;
    /// <summary>
    /// When the counter is non-zero, resets it and sets the cucumber item's textureUI back to the
    /// first name in mCukes.
    /// </summary>
    private void CleanCukes()
    {
        // With the counter at 0 nothing is reset.
        if (mCurrentCukeNums != 0)
        {
			mCurrentCukeNums = 0;
			mNewCukeDesh = null;
            foreach (SpaCategoryPropModel tSCPM in mSpaCategoryPropModels)
            {
                if (tSCPM.category == "mask")
                {
                    foreach (SpaItemPropModel tSIPM in tSCPM.Items)
                    {
                        if (tSIPM.name == "spa_01_mask_04")
                        {
                            // Only the mask item named spa_01_mask_04 holds the cucumber sprite.
                            tSIPM.textureUI = mCukes[0];
                        }
                    }
                }
            }
        }
    }
    #endregion
    #region 操作完成后，切换到下一个工序

    /// <summary>
    /// Completes the current step. It blocks UI, hides the icon panel, reopens the eyes, parks the
    /// nozzle and records the result, then starts the auto-advance to the next unfinished step.
    /// </summary>
    private void OnOperationFinlshed()
    {
        // Cleared at the end of OnSomeOperationFinished.
        isAutoToNexting = true;

        MakeupKit.IsEraseMode = false;
        // Hiding the panel also clears mIsCurrentOperationFinished in the disappear handler.
        mUiDressIconTransition.Disappear();
        StartCoroutine(PlayOperationAnimationThenReStart(mData.mCharacterOpenEyes.AnimName));

        if (mCurrUIPlayTween == null)
        {
            GameObject tCategoryPanelObj = GameObject.FindWithTag("UIPanel_DressCategory");
            mCurrUIPlayTween = tCategoryPanelObj.GetComponentInChildren<UIPlayTween>();
        }
        // The nozzle is parked at x -0.2 after every finished step, not only the nozzle steps.
        iTween.MoveTo(mNozzleRes, iTween.Hash("position", new Vector3(-0.2f, 0f, 0f), "movetopath", false, "islocal", true, "time", 0.5f));
        // Only categories with a key in mOperationsResults are recorded; others complete without
        // counting towards the score.
        if (mOperationsResults.ContainsKey(mCurrItemDataName))
        {
            mOperationsResults[mCurrItemDataName] = true;
        }
        // The next step is chosen in a coroutine so the panel show and the unlock can be timed.
        StartCoroutine(OnSomeOperationFinished());
    }

    /// <summary>
    /// Looks up the next unfinished step among the category buttons. If found, it selects that
    /// button, sets DressIconPrepare so PlayUpdate switches props, and scrolls the panel when the
    /// button is far down. After 0.5 seconds it shows the icon panel, and 0.3 seconds later it
    /// unlocks UI.
    /// </summary>
    private IEnumerator OnSomeOperationFinished()
    {
        mPropIsMoving = false;
        GameObject tCategoryPanelObj = GameObject.FindWithTag("UIPanel_DressCategory");
        GameUIDressCategoryFrameSpriteButton[] tGameUIDressCategoryFrameSpriteButton = tCategoryPanelObj.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();

        bool tHasNext = false;
        mLastItemDataName = mCurrItemDataName;
        // mLastItemDataName is set first so the appear handler rebuilds the tray.
        // ClickSwitchCategory, run from PlayUpdate, also cleans up after this category.
        string tNextOperation = NextOperation(mCurrItemDataName);
        for (int i = 0; i < tGameUIDressCategoryFrameSpriteButton.Length; i++)
        {
            GameUIDressCategoryFrameSpriteButton tCategoryButton = tGameUIDressCategoryFrameSpriteButton[i];
            // Category names match button data names directly; with no match no button is selected
            // and the panel stays hidden.
            if (tCategoryButton.ItemData.Name == tNextOperation)
            {
                tHasNext = true;
				mCurrUIPlayTween = tCategoryButton.gameObject.GetComponentInChildren<UIPlayTween>();
                SwitchUICategoryButton(tCategoryButton);
                mCurrSelectedCategoryButton = tCategoryButton;
                mCurrItemDataName = mCurrSelectedCategoryButton.ItemData.Name;
                UpdateDressPanel(false);
                // PlayUpdate then calls ClickSwitchCategory and returns to DressPlay.
                mPlayStatus = PlayStatus.DressIconPrepare;
                Vector3 tCategoryPanelObjPos = tCategoryPanelObj.transform.localPosition;
                Vector3 tGameUIDressCategoryFrameSpriteButtonPos = tCategoryButton.gameObject.transform.localPosition;
                // A button whose y plus the panel's y is below -500 is scrolled towards view. For
                // example, a button at -620 in a panel at 0 gives -620, so the panel is asked to
                // move 620.
                if (tGameUIDressCategoryFrameSpriteButtonPos.y + tCategoryPanelObjPos.y < -500)
                {
                    float tPos = -tGameUIDressCategoryFrameSpriteButtonPos.y - tCategoryPanelObjPos.y;
                    StartCoroutine(MovePanel(tCategoryPanelObj, tPos));
                }
                break;
            }
        }
        // The delay lets the disappear transition finish before the panel is shown again.
        yield return new WaitForSeconds(0.5f);
        // Showing the panel triggers OnDressIconPanelAppeared, which builds the tray for the new
        // category.
        if (tHasNext)
            mUiDressIconTransition.Appear();
        yield return new WaitForSeconds(0.3f);
        isAutoToNexting = false;
    }

    /// <summary>
    /// Over 0.3 seconds, moves the panel up and its clip offset down by about (distance - 500) in
    /// total, so the content scrolls while the visible window stays put. For example, 620 becomes a
    /// scroll of about 120 units.
    /// </summary>
    private IEnumerator MovePanel(GameObject pGO, float pDistance)
    {
        float tTime = 0.3f;
        float tStartTime = Time.time;
        Debug.LogWarning("pDistance : " + pDistance);
        // Subtracting 500 leaves the selected button near the panel's lower range instead of at
        // its top.
        pDistance -= 500f;
        // Each frame adds distance × deltaTime / 0.3, so the total only approximates the distance
        // and depends on frame timing.
        while ((Time.time - tStartTime) < tTime)
        {
            pGO.transform.localPosition += new Vector3(0, (pDistance) * Time.deltaTime / (tTime), 0);
            pGO.GetComponent<UIPanel>().clipOffset += new Vector2(0, -(pDistance) * Time.deltaTime / (tTime));
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// Fixed step chain: cleanser, mask, pimple, nosestrip, steam, pouch, concealer, perfume. For a
    /// known step it asks GetNextOperation about the step after it. Perfume and any unknown name
    /// return empty.
    /// </summary>
    private string NextOperation(string pCurrOperation)
    {
        if (pCurrOperation == "cleanser")
        {
            return GetNextOperation("mask");
        }
        if (pCurrOperation == "mask")
        {
            return GetNextOperation("pimple");
        }
        if (pCurrOperation == "pimple")
        {
            return GetNextOperation("nosestrip");
        }
        if (pCurrOperation == "nosestrip")
        {
            return GetNextOperation("steam");
        }
        if (pCurrOperation == "steam")
        {
            return GetNextOperation("pouch");
        }
        if (pCurrOperation == "pouch")
        {
            return GetNextOperation("concealer");
        }
        if (pCurrOperation == "concealer")
        {
            return GetNextOperation("perfume");
        }
        // Perfume is the last step, so nothing follows.
        if (pCurrOperation == "perfume")
        {
            return string.Empty;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns the candidate when it is still unfinished, otherwise continues down the chain. For
    /// example, after cleanser with mask done and pimple not, NextOperation("cleanser") checks
    /// mask, finds it finished, asks for the step after mask, and returns "pimple".
    /// </summary>
    private string GetNextOperation(string pNextOperation)
    {
        // Keys are compared one by one; a candidate with no key in mOperationsResults counts as
        // finished.
        foreach (KeyValuePair<string, bool> kvp in mOperationsResults)
        {
            if (kvp.Key == pNextOperation && !kvp.Value)
            {
                return pNextOperation;
            }
        }
        // A finished step is passed over for the one after it; past the last step the props are cleared.
        if (pNextOperation != "perfume")
        {
            return NextOperation(pNextOperation);
        }
        // With perfume already finished there is no next step, so the props are switched off here
        // and an empty name is returned.
        ClickSwitchCategory();
        return string.Empty;
    }
    #endregion

    #region 操作方法
    /// <summary>
    /// Plays the face effect prefab on the doll's face mesh at a fixed local offset, rotation and
    /// scale, with its sound when music is on. Each call creates a new instance.
    /// </summary>
    private void FaceEffectShow()
    {
        SkinnedMeshRenderer tFaceMeshRenderer = FindCurDressedStyleMeshRenderer("face");
        GameObject tFaceObj = tFaceMeshRenderer.gameObject;
        // Attached to the face renderer's object, so it follows the doll's rotation.
        GameObject tFaceEffectObj = TallenorGlobalDefs.AddChild(tFaceObj, FaceEffectObject);
        tFaceEffectObj.transform.localPosition = new Vector3(0, -0.024f, 0.5752f);
        tFaceEffectObj.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
        tFaceEffectObj.transform.localScale = new Vector3(0.13f, 0.13f, 0.16f);
        if (TallenorGlobalDefs.Settings_MusicIsOn)
        {
            tFaceEffectObj.audio.Play();
        }
    }

    /// <summary>
    /// Slides placed cucumber slices off to local x -1000 over 0.3 seconds and destroys them. It
    /// then empties both slots, and marks the cucumber stage finished if both slots were filled.
    /// </summary>
    private IEnumerator CleanUsedCukeObject()
    {
        foreach (GameObject tCuke in mCukeObjs)
        {
            Vector3 tCurrentCukePos = tCuke.transform.localPosition;
            Vector3 tCurrentCukeToPos = new Vector3(-1000, tCurrentCukePos.y, tCurrentCukePos.z);
            iTween.MoveTo(tCuke, iTween.Hash("position", tCurrentCukeToPos, "movetopath", false, "islocal", true, "time", 0.3f));
        }
        // Checked before the slots are emptied below; it unlocks mask scouring in
        // CheckScourIsOver.
        if (!mCukeFinished)
        {
            if (mLeftCuke && mRightCuke)
            {
                mCukeFinished = true;
            }
        }
        // The wait matches the slide tween before the slices are destroyed.
        yield return new WaitForSeconds(0.3f);
        foreach (GameObject tCuke in mCukeObjs)
        {
            Destroy(tCuke);
            mCukeObjs = new List<GameObject>();
        }
        // Emptying the slots lets scene drags and normal eye animations work again.
        mLeftCuke = false;
        mRightCuke = false;
    }

    /// <summary>
    /// Square hit test in UV space: true when the hit lies within pHitSize/512 of mark pOrder on
    /// both axes, edges included. For example, with a mark at (0.5, 0.4) and a hit at (0.55, 0.45),
    /// size 45 (±0.088) hits, while size 6 (±0.012) misses.
    /// </summary>
    private bool IsHitMark(Vector2 pHitPoint, float[,] pMarks, int pOrder, float pHitSize)
    {
        // Each of the four tests rejects one side of the box; passing all four means inside.
        if (pHitPoint.x < pMarks[pOrder, 0] - pHitSize / 512)
        {
            return false;
        }
        if (pHitPoint.x > pMarks[pOrder, 0] + pHitSize / 512)
        {
            return false;
        }
        if (pHitPoint.y < pMarks[pOrder, 1] - pHitSize / 512)
        {
            return false;
        }
        if (pHitPoint.y > pMarks[pOrder, 1] + pHitSize / 512)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The tray button's prop point, recorded at drag start. Its screen projection is the spot that
    /// paints and raycasts onto the face.
    /// </summary>
    private Transform mPropPointTrans;
    /// <summary>
    /// Set by a nozzle wash and cleared by CleanWater.
    /// </summary>
    private bool mWaterUsed;
    Vector3 mItemOriginPosition;

    /// <summary>
    /// Prepares an accepted press: picks the paint kit for the category, binds it to the item,
    /// starts a ring for steam or perfume, and plays the pouch sound.
    /// </summary>
    private void OnPressPropItemManager(GameUIDragButton pGameUIDragButton)
    {
        // The kit must be chosen before InitPaintKit binds the item to MakeupKit.
        PreparePanit(pGameUIDragButton);
        // Binds the item's paint data to the kit just chosen; PaintSomething paints through the
        // item's PaintKit.
        pGameUIDragButton.ItemData.InitPaintKit(MakeupKit);
        StartSteamAndPerfume(pGameUIDragButton);
        if (pGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.pouch))
        {
            if (TallenorGlobalDefs.Settings_MusicIsOn)
            {
                pGameUIDragButton.gameObject.audio.Play();
            }
        }
    }

    /// <summary>
    /// Records the dragged item as mSpaItemPropModel for all later collision, scour and drag-end
    /// code. It then plays the closed-eye state, shows pimple hints for marks still to do, and
    /// raises the button above the tray.
    /// </summary>
    private void OnDragStartPropItemManager(GameUIDragButton pGameUIDragButton)
    {
        SpaItemPropModel tSpaItemPropModel = pGameUIDragButton.ItemData;
        // Set before anything else so every handler after this point sees the same item.
        mSpaItemPropModel = tSpaItemPropModel;
        if (!mLeftCuke && !mRightCuke)
        {
            PlayAnimationWithStatus(tSpaItemPropModel, true);
        }
        mPropPointTrans = pGameUIDragButton.propPoint.transform;
        // Each pimple tool shows hints for its own unfinished marks.
        if (pGameUIDragButton.ItemData.mSpaCategoryPropModel.category == mData.GetCategoryName(GameDressSubCategory.pimple))
        {
            if (pGameUIDragButton.ItemData.name == "spa_01_pimple_01")
            {
                ShowPimpleSign(mPimpleSmearResult);
            }
            if (pGameUIDragButton.ItemData.name == "spa_01_pimple_02")
            {
                ShowPimpleSign(mPimpleScourResult);
            }
        }
        // Depth -50 during the drag; OnDragEndPropItem resets it to 0 and a placed cucumber uses
        // -51.
        pGameUIDragButton.gameObject.GetComponent<UISprite>().depth = -50;

        string tCategory = pGameUIDragButton.ItemData.mSpaCategoryPropModel.category;
        // Steam and pouch sounds loop while dragging; other items play once per trigger.
        if (tCategory == mData.GetCategoryName(GameDressSubCategory.steam) || tCategory == mData.GetCategoryName(GameDressSubCategory.pouch))
        {
            pGameUIDragButton.gameObject.audio.loop = true;
        }
        // Same category test as the reopen-eyes call in OnDragEndPropItem, so every close has a
        // matching reopen.
        if (tCategory == mData.GetCategoryName(GameDressSubCategory.cleanser) || (tCategory == mData.GetCategoryName(GameDressSubCategory.mask) && !mLeftCuke && !mRightCuke) || tCategory == mData.GetCategoryName(GameDressSubCategory.pouch))
        {
            StartCoroutine(PlayOperationAnimationThenPause(mData.mCharacterClosedEyes.AnimName));
        }
    }

    /// <summary>
    /// Runs on each drag update after the button moves. Add and delete items paint on the face.
    /// Select items drive steam or perfume: particles follow the prop, and the ring progresses only
    /// while steam points at the face or each time perfume spraying restarts.
    /// </summary>
    private void OnDragUpdatePropItemManager(GameUIDragButton pGameUIDragButton)
    {
        SpaItemPropModel tSpaItemPropModel = pGameUIDragButton.ItemData;
        // Only add and delete modes paint; select mode is handled below.
        if (tSpaItemPropModel.operateMode == OperateMode.add || tSpaItemPropModel.operateMode == OperateMode.delete)
        {
            PaintSomething(pGameUIDragButton);
        }
        // The prop point is projected with the UI camera for the button's layer, giving the screen
        // pixel that the main camera then uses.
        Camera tCamera = NGUITools.FindCameraForLayer(pGameUIDragButton.gameObject.layer);
        Vector3 tPointPos = tCamera.WorldToScreenPoint(mPropPointTrans.position);
        if (tSpaItemPropModel.operateMode == OperateMode.select)
        {
            // Steam progresses only while the prop point's ray hits the face collider; moving off
            // the face stops particles, ring and sound until it returns.
            if (tSpaItemPropModel.mSpaCategoryPropModel.category == "steam")
            {
                Ray tRay = Camera.main.ScreenPointToRay(new Vector3(tPointPos.x, tPointPos.y, 0));
                if (mRingProgressBar != null)
                {
                    // The ring is kept 60 pixels left of and 60 above the prop point.
                    Vector3 pos = new Vector3(tPointPos.x - 60f, tPointPos.y + 60, 0);
                    mRingProgressBar.transform.position = tCamera.ScreenToWorldPoint(pos);
                }

                // The particles take the prop point's screen position while keeping their own
                // depth from the camera.
                Vector3 tCurrenPosition = Camera.main.WorldToScreenPoint(mSteamParticleSystemClone.transform.position);
                Vector3 tscreenPosition = new Vector3(tPointPos.x, tPointPos.y, tCurrenPosition.z);
                Vector3 worldPosition = Camera.main.ScreenToWorldPoint(tscreenPosition);
                mSteamParticleSystemClone.transform.position = worldPosition;
                // This branch uses mRingProgressBar without a null check, so it relies on the ring
                // created in StartSteamAndPerfume for steam presses.
                if (mMeshCollider.Raycast(tRay, out hit, float.PositiveInfinity))
                {

                    if (mSteamParticleSystemClone.particleSystem.isStopped)
                    {

                        mSteamParticleSystemClone.particleSystem.Play();
                    }
                    if (mRingProgressBar.GetComponentInChildren<RingProgressBar>().Status == global::RingProgressBar.RingStatus.Stop)
                    {
                        mRingProgressBar.GetComponentInChildren<RingProgressBar>().Status = global::RingProgressBar.RingStatus.Work;
                    }
                    if (!pGameUIDragButton.gameObject.audio.isPlaying)
                    {
                        if (TallenorGlobalDefs.Settings_MusicIsOn)
                        {
                            pGameUIDragButton.gameObject.audio.Play();
                        }
                    }
                }
                else
                {
                    // Leaving the face pauses every steam effect without resetting the ring's
                    // progress.
                    if (mSteamParticleSystemClone.particleSystem.isPlaying)
                    {
                        mSteamParticleSystemClone.particleSystem.Stop();
                    }
                    if (mRingProgressBar.GetComponentInChildren<RingProgressBar>().Status == global::RingProgressBar.RingStatus.Work)
                    {
                        mRingProgressBar.GetComponentInChildren<RingProgressBar>().Status = global::RingProgressBar.RingStatus.Stop;
                    }
                    if (pGameUIDragButton.gameObject.audio.isPlaying)
                    {
                        pGameUIDragButton.gameObject.audio.Stop();
                    }

                }
            }
            else if (mSpaItemPropModel.mSpaCategoryPropModel.category == "perfume")
            {
                if (mRingProgressBar != null)
                {
                    Vector3 pos = new Vector3(tPointPos.x - 60f, tPointPos.y + 60, 0);
                    mRingProgressBar.transform.position = tCamera.ScreenToWorldPoint(pos);
                }

                // Perfume particles follow the prop point like steam, but without a face test.
                Vector3 tCurrenPosition = Camera.main.WorldToScreenPoint(mPerfumeParticleSystemClone.transform.position);
                Vector3 tscreenPosition = new Vector3(tPointPos.x, tPointPos.y, tCurrenPosition.z);
                Vector3 worldPosition = Camera.main.ScreenToWorldPoint(tscreenPosition);
                mPerfumeParticleSystemClone.transform.position = worldPosition;
                // A spray counts each time the particles start from stopped: the ring's counter
                // goes up by one, and the third count plays the smell animation.
                if (mPerfumeParticleSystemClone.particleSystem.isStopped)
                {
                    if (mRingProgressBar != null)
                    {
                        mPerfumeParticleSystemClone.particleSystem.Play();
                        // mStartNum feeds the ring's NumCount mode set in StartSteamAndPerfume.
                        mRingProgressBar.GetComponentInChildren<RingProgressBar>().mStartNum = mRingProgressBar.GetComponentInChildren<RingProgressBar>().mStartNum + 1;
                        // The smell animation plays exactly when the count reaches 3, not again
                        // after that.
                        if (mRingProgressBar.GetComponentInChildren<RingProgressBar>().mStartNum == 3)
                        {
                            StartCoroutine(PlayOperationAnimation(mData.mCharacterSmell));
                        }
                        pGameUIDragButton.gameObject.audio.loop = false;
                        if (TallenorGlobalDefs.Settings_MusicIsOn)
                        {
                            pGameUIDragButton.gameObject.audio.Play();
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Selects the paint kit for a press. Pimple, pouch and concealer paint the main texture, and
    /// every other category paints the detail texture. MakeupKit is updated to match.
    /// </summary>
    private void PreparePanit(GameUIDragButton pGameUIDragButton)
    {
        SpaItemPropModel tSpaItemPropModel = pGameUIDragButton.ItemData;
        string tCategory = tSpaItemPropModel.mSpaCategoryPropModel.category;
        // The detail kit is the default, chosen before the category test.
        mMakeupKit = mDetailTexMakeupKit;

        if (tCategory == mData.GetCategoryName(GameDressSubCategory.pimple) || tCategory == mData.GetCategoryName(GameDressSubCategory.pouch) || tCategory == mData.GetCategoryName(GameDressSubCategory.concealer))
        {
            mMakeupKit = mMainMakeupKit;
        }
        MakeupKit = mMakeupKit;
    }

    /// <summary>
    /// Creates the ring progress bar on the pressed button for steam (time-counted, starting
    /// stopped) or perfume (spray-counted). Both call OnRingProgressBarFinlshed when full.
    /// </summary>
    private void StartSteamAndPerfume(GameUIDragButton pGameUIDragButton)
    {
        SpaItemPropModel tSpaItemPropModel = pGameUIDragButton.ItemData;
        // A ring left by a press that ended without a drag goes before a new one is made.
        if (mRingProgressBar != null)
        {
            Destroy(mRingProgressBar);
        }

        // The steam ring starts stopped and only runs while steam points at the face.
        if (tSpaItemPropModel.mSpaCategoryPropModel.category == "steam")
        {
            mRingProgressBar = TallenorGlobalDefs.AddChild(pGameUIDragButton.gameObject, RingProgressBar);
            RingProgressBar tRingProgressBar = mRingProgressBar.GetComponentInChildren<RingProgressBar>();
            tRingProgressBar.Status = global::RingProgressBar.RingStatus.Stop;
            tRingProgressBar.RingProgressBarFinlshed += OnRingProgressBarFinlshed;
            tRingProgressBar.mType = global::RingProgressBar.CountType.TimeCount;
            mRingProgressBar.transform.localPosition = new Vector3(60f, 130f, 0);
        }
        // Perfume's ring counts sprays instead of time; it is advanced by mStartNum in
        // OnDragUpdatePropItemManager.
        if (tSpaItemPropModel.mSpaCategoryPropModel.category == "perfume")
        {
            mRingProgressBar = TallenorGlobalDefs.AddChild(pGameUIDragButton.gameObject, RingProgressBar);
            mRingProgressBar.GetComponentInChildren<RingProgressBar>().RingProgressBarFinlshed += OnRingProgressBarFinlshed;
            mRingProgressBar.transform.localPosition = new Vector3(60f, 130f, 0);
            mRingProgressBar.GetComponentInChildren<RingProgressBar>().mType = global::RingProgressBar.CountType.NumCount;
        }
    }

    /// <summary>
    /// Only the flag and the face effect are set here. The operation completes in
    /// FinishOperationAfterDrag when the drag ends.
    /// </summary>
    private void OnRingProgressBarFinlshed()
    {
        mIsCurrentOperationFinished = true;
        FaceEffectShow();
    }

    /// <summary>
    /// For the listed categories, plays the close-eye clip with the idle player paused when a drag
    /// starts and the open-eye clip with it resumed when it ends. Pimple, nose strip and any other
    /// category play nothing.
    /// </summary>
    private void PlayAnimationWithStatus(SpaItemPropModel pSpaItemPropModel, bool isStart)
    {
        string tCategory = pSpaItemPropModel.mSpaCategoryPropModel.category;
        switch (tCategory)
        {

            // Pimple and nosestrip fall into this default and play nothing.
            default:
                break;
            case "cleanser":
            case "corneum":
            case "mask":
            case "pouch":
            case "perfume":
            case "concealer":
            case "steam":
                if (isStart)
                {
                    PlayOperationAnimationWithAfterStatus(mData.mCharacterCloseEyeAfterSteam, isStart);
                }
                else
                {
                    PlayOperationAnimationWithAfterStatus(mData.mCharacterOpenEyeAfterSteam, isStart);
                }
                break;
        }
    }

    /// <summary>
    /// Paints where the dragged prop points on the face and counts marks. Pimple tools stamp each
    /// mark they cover once. Other categories stroke at the hit UV and count smear marks, finishing
    /// the step when all are hit; pouch and concealer also clear their whole layer. The sound plays
    /// while on the face and stops off it.
    /// </summary>
    private void PaintSomething(GameUIDragButton pGameUIDragButton)
    {
        GameObject tCategoryObject = pGameUIDragButton.gameObject;
        SpaItemPropModel tSpaItemPropModel = pGameUIDragButton.ItemData;
        // The prop point's screen position comes from the UI camera, and a main-camera ray through
        // it is tested against the face collider.
        Camera tCamera = NGUITools.FindCameraForLayer(tCategoryObject.layer);
        Vector3 tPointPos = tCamera.WorldToScreenPoint(mPropPointTrans.position);

        Ray tRay = Camera.main.ScreenPointToRay(new Vector3(tPointPos.x, tPointPos.y, 0));
        if (mMeshCollider.Raycast(tRay, out hit, float.PositiveInfinity))
        {
            // Pimple hits use the 6-unit box (about ±0.012 UV) around each mark in mRandPimplePos.
            if (tSpaItemPropModel.mSpaCategoryPropModel.category == "pimple")
            {
                tCategoryObject.audio.loop = false;
                switch (tSpaItemPropModel.name)
                {
                    // The first pimple tool stamps each hit mark once at the mark's exact centre
                    // through its own kit, plays the pain animation and a particle at that mark's
                    // UI position.
                    case "spa_01_pimple_01":
                        // The loop can mark several marks in one update if the hit box covers more
                        // than one.
                        for (int i = 0; i < mPimpleSmearResult.marksResults.Length; i++)
                        {
                            if (!mPimpleSmearResult.marksResults[i] && IsHitMark(hit.textureCoord, mData.mRandPimplePos, i, 6))
                            {
                                Debug.Log("pimple : " + i);
                                mPimpleSmearResult.SomeFinished(i);
                                // Painted at the stored mark centre, not at the hit point, so the
                                // result lines up with the original dots.
                                tSpaItemPropModel.PaintKit.Paint(new Vector2(mData.mRandPimplePos[i, 0], mData.mRandPimplePos[i, 1]));
                                tSpaItemPropModel.PaintKit.PaintEnd();

                                if (TallenorGlobalDefs.Settings_MusicIsOn)
                                {
                                    tCategoryObject.audio.Play();
                                }
                                StartCoroutine(PlayOperationAnimation(mData.mCharacterPain));
                                StartCoroutine(PlayPimpleParticle(i));
                                // The step is finished only when both pimple tools have cleared
                                // all six marks.
                                if (mPimpleScourResult.AllFinished(false) && mPimpleSmearResult.AllFinished(false))
                                {
                                    mIsCurrentOperationFinished = true;
                                }
                                // This tool being finished alone is enough to rebuild the tray at
                                // drag end.
                                if (mPimpleSmearResult.AllFinished(false))
                                {
                                    somePimpleFinished = true;
                                }
                                CleanSign();
                            }
                        }
                        break;
                    // The second pimple tool paints through MakeupKit, the main kit chosen by
                    // PreparePanit, and plays no pain animation.
                    case "spa_01_pimple_02":
                        for (int i = 0; i < mPimpleScourResult.marksResults.Length; i++)
                        {
                            if (!mPimpleScourResult.marksResults[i] && IsHitMark(hit.textureCoord, mData.mRandPimplePos, i, 6))
                            {
                                mPimpleScourResult.SomeFinished(i);
                                MakeupKit.Paint(new Vector2(mData.mRandPimplePos[i, 0], mData.mRandPimplePos[i, 1]));
                                MakeupKit.PaintEnd();
                                if (TallenorGlobalDefs.Settings_MusicIsOn)
                                {
                                    tCategoryObject.audio.Play();
                                }
                                StartCoroutine(PlayPimpleParticle(i));
                                if (mPimpleScourResult.AllFinished(false) && mPimpleSmearResult.AllFinished(false))
                                {
                                    mIsCurrentOperationFinished = true;
                                }
                                if (mPimpleScourResult.AllFinished(false))
                                {
                                    somePimpleFinished = true;
                                }
                                CleanSign();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Pouch and concealer remove paint instead of adding it.
                if (tSpaItemPropModel.mSpaCategoryPropModel.category == "pouch" || tSpaItemPropModel.mSpaCategoryPropModel.category == "concealer")
                {
                    MakeupKit.IsEraseMode = true;
                }
                // Every face hit leaves a stroke, even after all marks are done.
                tSpaItemPropModel.PaintKit.Paint(hit.textureCoord);
                tSpaItemPropModel.PaintKit.PaintEnd();

                // Box half-widths are 45/512 (about 0.088 UV) for the cleanser, corneum and mask
                // marks and 20/512 (about 0.039) for pouch marks.
                float HitSize = 45f;
                float HitSize_pouch = 20f;
                // Smear marks for cleanser, corneum and mask are counted only until the finish
                // flag is set. The nozzle scour in OnShowerCollision then uses that flag.
                if (mSpaItemPropModel.mSpaCategoryPropModel.category == "cleanser" && !mIsCurrentOperationFinished)
                {
                    for (int i = 0; i < mCleanserSmearResult.marksResults.Length; i++)
                    {
                        if (!mCleanserSmearResult.marksResults[i] && IsHitMark(hit.textureCoord, mData.mRandMaskMarkPos, i, HitSize))
                        {
                            mCleanserSmearResult.SomeFinished(i);
                            if (mCleanserSmearResult.AllFinished(true))
                            {
                                mIsCurrentOperationFinished = true;
                            }
                        }
                    }
                }
                if (mSpaItemPropModel.mSpaCategoryPropModel.category == "corneum" && !mIsCurrentOperationFinished)
                {
                    for (int i = 0; i < mCorneumSmearResult.marksResults.Length; i++)
                    {
                        if (!mCorneumSmearResult.marksResults[i] && IsHitMark(hit.textureCoord, mData.mRandMaskMarkPos, i, HitSize))
                        {
                            mCorneumSmearResult.SomeFinished(i);
                            if (mCorneumSmearResult.AllFinished(true))
                            {
                                mIsCurrentOperationFinished = true;
                            }
                        }
                    }
                }
                if (mSpaItemPropModel.mSpaCategoryPropModel.category == "mask" && !mIsCurrentOperationFinished)
                {
                    for (int i = 0; i < mMaskSmearResult.marksResults.Length; i++)
                    {
                        if (!mMaskSmearResult.marksResults[i] && IsHitMark(hit.textureCoord, mData.mRandMaskMarkPos, i, HitSize))
                        {
                            mMaskSmearResult.SomeFinished(i);
                            if (mMaskSmearResult.AllFinished(true))
                            {
                                mIsCurrentOperationFinished = true;
                            }
                        }
                    }

                }
                // Pouch marks use mRandPouchMarkPos. Completing both enlarges the item's brush to
                // twice the screen width for one centre stroke on the main kit, then restores the
                // saved size.
                if (mSpaItemPropModel.mSpaCategoryPropModel.category == "pouch")
                {
                    for (int i = 0; i < mPouchSmearResult.marksResults.Length; i++)
                    {
                        if (!mPouchSmearResult.marksResults[i] && IsHitMark(hit.textureCoord, mData.mRandPouchMarkPos, i, HitSize_pouch))
                        {
                            mPouchSmearResult.SomeFinished(i);
                            if (mPouchSmearResult.AllFinished(true))
                            {
                                mIsCurrentOperationFinished = true;
                                FaceEffectShow();
                                // The saved size is put back so later strokes with this item keep
                                // their normal width.
                                float tSavedBrushSize = tSpaItemPropModel.PaintKit.CurrentBrush.Size;
                                tSpaItemPropModel.PaintKit.CurrentBrush.Size = Screen.width * 2;
                                mMainMakeupKit.Paint(new Vector2(0.5f, 0.5f));
                                tSpaItemPropModel.PaintKit.PaintEnd();
                                tSpaItemPropModel.PaintKit.CurrentBrush.Size = tSavedBrushSize;
                            }
                        }
                    }
                }
                // Concealer marks use mRandconcealerMarkPos. Completing them repaints the whole
                // layer at the centre with a full-screen brush on MakeupKit, then flags the step
                // and plays the face effect.
                if (mSpaItemPropModel.mSpaCategoryPropModel.category == "concealer")
                {
                    for (int i = 0; i < mConcealerSmearResult.marksResults.Length; i++)
                    {
                        if (!mConcealerSmearResult.marksResults[i] && IsHitMark(hit.textureCoord, mData.mRandconcealerMarkPos, i, HitSize))
                        {
                            mConcealerSmearResult.SomeFinished(i);
                            if (mConcealerSmearResult.AllFinished(true))
                            {
                                // The brush size is set on mMakeupKit, and the stroke is made
                                // through MakeupKit; PreparePanit points both at the same kit.
                                mMakeupKit.CurrentBrush.Size = Screen.width * 2;
                                MakeupKit.Paint(new Vector2(0.5f, 0.5f));
                                MakeupKit.PaintEnd();

                                mIsCurrentOperationFinished = true;
                                FaceEffectShow();
                            }
                        }
                    }
                }
                // Starts the item sound while on the face if it is not already playing.
                if (!tCategoryObject.audio.isPlaying)
                {
                    if (TallenorGlobalDefs.Settings_MusicIsOn)
                    {
                        tCategoryObject.audio.Play();
                    }
                }
            }
        }
        else
        {
            // Leaving the face stops the item sound.
            if (tCategoryObject.audio.isPlaying)
            {
                tCategoryObject.audio.Stop();
            }
        }
    }
    #endregion
    #region 拖动

    /// <summary>
    /// Clamps a screen position into a box from 10% to 80% of the width and 5% to 95% of the
    /// height. On a 1000×600 screen, (950, 10) becomes (800, 30).
    /// </summary>
    private Vector2 LimitRange(Vector2 pCurrentPosition)
    {
        pCurrentPosition.x = Mathf.Clamp(pCurrentPosition.x, Screen.width * 0.1f, Screen.width * 0.8f);
        pCurrentPosition.y = Mathf.Clamp(pCurrentPosition.y, Screen.height * 0.05f, Screen.height * 0.95f);
        return pCurrentPosition;
    }
    #endregion

    #region 工序特殊方法
    /// <summary>
    /// Plays the first particle system found on the object or its children, if there is one.
    /// </summary>
    private void PlayParticle(GameObject pGo)
    {
        ParticleSystem tParticle = pGo.GetComponentInChildren<ParticleSystem>();
        if (tParticle != null)
        {
            tParticle.Play();
        }
    }

    /// <summary>
    /// Reuses one particle object under the UI root, created on first use. It moves the object to
    /// the mark's UI position and plays it on the next frame end, so a new hit restarts the effect
    /// at the new spot.
    /// </summary>
    private IEnumerator PlayPimpleParticle(int pIndex)
    {
        if (PimpleParticleSystemObject == null)
        {
            PimpleParticleSystemObject = TallenorGlobalDefs.AddChild(mUiRootTrans.gameObject, pimpleFinishedParticleSystem);
        }
        PimpleParticleSystemObject.transform.localPosition = pimpleUIPos[pIndex];
        ParticleSystem tPimpleParticleSystem = PimpleParticleSystemObject.GetComponentInChildren<ParticleSystem>();
        // Playing after the move has taken effect keeps the burst from appearing at the previous
        // position.
        yield return new WaitForEndOfFrame();
        tPimpleParticleSystem.Play();
    }

    /// <summary>
    /// Adds a hint sign at the UI position of each mark still unfinished in the first result. If a
    /// second result is passed, only marks already finished in that one are shown.
    /// </summary>
    public void ShowPimpleSign(MarksResult pMarksResult, MarksResult pDoneMarksResult = null)
    {
        bool[] tpimpleResult = pMarksResult.marksResults;
        for (int i = 0; i < tpimpleResult.Length; i++)
        {
            if (!tpimpleResult[i])
            {
                // Marks that the second result has not finished are skipped.
                if (pDoneMarksResult != null && !pDoneMarksResult.marksResults[i])
                {
                    continue;
                }
                GameObject tObj = TallenorGlobalDefs.AddChild(mUiRootTrans.gameObject, pimpleUiSignObj);
                tObj.transform.localPosition = pimpleUIPos[i];
                mSignObj.Add(tObj);
            }
        }
    }

    /// <summary>
    /// Destroys all hint signs and replaces the list with an empty one.
    /// </summary>
    private void CleanSign()
    {
        if (mSignObj.Count > 0)
        {
            foreach (GameObject tSignObj in mSignObj)
            {
                Destroy(tSignObj);
            }
            // A new list is made only when there were signs to destroy.
            mSignObj = new List<GameObject>();
        }
    }
    #endregion

    /// <summary>
    /// Set while the nozzle is being dragged; it keeps scene touch open and blocks UI touch and
    /// tray presses.
    /// </summary>
    private bool isNozzleResMoving;
    /// <summary>
    /// Tray-local target of the nose strip's slide onto the face.
    /// </summary>
    Vector3 mNoseStripObjectPos = new Vector3(-10f, -40f, 0f);
    /// <summary>
    /// Tray-local cucumber slot positions. MoveCukeToPosition compares distances to these and uses
    /// exact equality with them to set the slot flags.
    /// </summary>
    Vector3 LeftCukePos = new Vector3(99f, 0f, 0f);
    Vector3 RightCukePos = new Vector3(-125f, 0f, 0f);

    /// <summary>
    /// Texture set for one makeup step. SwitchMakeupStepCategory fills the layer, canvas, pattern
    /// and fill mode, and CleanAssets unloads all four textures.
    /// </summary>
    public class MakeupStepData
    {
        public string stepType;
        public string stepName;
        public int layerId;
        public Texture2D brushMask;
        public Texture2D eraseMask;
        public Texture2D canvasMask;
        public Texture2D patternMask;
        public TallenorMakeupPattern.FillMode patternFillMode;

        /// <summary>
        /// Every instance loads the default brush and erase masks from Resources at construction.
        /// </summary>
        public MakeupStepData()
        {
            brushMask = Resources.Load("brush/brush") as Texture2D;
            eraseMask = Resources.Load("brush/brush_a10") as Texture2D;
        }
    }
}
