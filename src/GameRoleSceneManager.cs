/*
 * Shows four face presets as dressed role models and lets the player pick one before returning to
 * the map scene. InitContent builds one role per face type and starts CreateRoles, which points
 * the shared dress controller at each role in turn, loads and applies its face mode, then hands
 * the controller back to the main character and sets CopyDressStartPrepared. Taps on a role make
 * it the only highlighted role and name, and remember its face type. The Map and Confirm buttons
 * run LeaveScene, which can save that face type and waits for the face update before entering the
 * map. InitUI reads the role count, so it needs InitContent to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TallenorCommon.GlobalCommon;
using TallenorCommon.DressOrganization;
using TallenorCommon.SceneManagement;

/// <summary>
/// Scene manager for the role (face) selection scene; lifecycle hooks are overrides called by
/// GameSceneManagerBase.
/// </summary>
public class GameRoleSceneManager : GameSceneManagerBase
{
    //---------------------------------
    #region Play status

    private enum PlayStatus
    {
        None,
        DressPlay
    }

    /// <summary>
    /// Set to DressPlay in PlayStart and back to None in PlayEnd.
    /// </summary>
    private PlayStatus mPlayStatus;

    /// <summary>
    /// Shared GameData cached in Init; supplies animation data, the root bone name, face modes and
    /// the stored selected face type.
    /// </summary>
    private GameData mData;

    #endregion

    //--------------------------------
    #region Play dress status

    private TallenorDressController mDressController;

    #endregion

    //-----------------------------------
    #region Background

    public string backgroundResourceName;

    /// <summary>
    /// Built in InitBackground from backgroundResourceName and destroyed in CleanBackground.
    /// </summary>
    private UITexture mBackground;

    private Transform mBackgroundTrans;

    private float mBackgroundEdgeRatio;

    private float mBackgroundUpperEdgeScreenPosY;

    private float mBackgroundLowerEdgeScreenPosY;

    #endregion

    //--------------------------------------
    #region Content Parameters
    private bool mContentIsFocusing;    // 物品是否處于聚焦狀態，表示有滑動等效果正在發生，並決定要不要啓用其它的鍵盤互動操作
    private bool mContentFocusForceStop;

    //for slider drag
    private UISlider[] mUiSliders;
    private GameSliderDrag[] mSliderDrags;

    private float mDelataMoveY;
    private bool mAniPlayed;

    //--------------------------------------
    #region Background Parameters

    private bool mIsDragRotating;           // 表示正在拖曳旋轉角色
    private Vector3 mHitPointPos;           // 點擊的那個擊中點的世界坐標     
    private Vector3 mHitPointOffset;        // 擊中點的表面位置與角色原點位置的偏移量

    private UITexture mLeftBgTexture;
    private UITexture mRightBgTexture;
    #endregion

    #endregion

    //--------------------------------

    public GameObject roleContentPrefab;
    public GameObject roleCharacterPrefab;
    /// <summary>
    /// One transform per face type, in the order Face1 to Face4; index i matches mRoleNames[i].
    /// </summary>
    private List<Transform> mRoleContents;
    private List<Transform> mRoleNames;
    /// <summary>
    /// Face type currently highlighted; it reaches mData only when LeaveScene is run with saving
    /// on.
    /// </summary>
    private GameSelectFaceType mSelectedFaceType;

    /// <summary>
    /// Set by the first LeaveScene call so that repeated clicks cannot start a second exit.
    /// </summary>
    private bool mLeavingScene;
    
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

    protected override void Init()
    {
        base.Init();

        // Both shared singletons are cached here, and InitContent and CreateRoles depend on them
        // being set.
        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;
    }

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();

        // ORed into the existing flags, so element types owned by the base are kept.
        mOwnedSceneElementTypes = mOwnedSceneElementTypes |
                                 SceneElementType.UI |
                                 SceneElementType.Content |
                                 SceneElementType.Background;
    }

    protected override void InitBackgroundDistance()
    {
        base.InitBackgroundDistance();

    }

    protected override void InitBackground()
    {
        // A missing name is only logged; the background is still generated with it.
        if (string.IsNullOrEmpty(backgroundResourceName))
        {
            Debug.LogError("Background image is not set!!!");
        }
        base.InitBackground();

        mBackground = GenerateBackgroundUiTexture(new Vector3(1f, 1f, 1f), 0, null, backgroundResourceName);
        TallenorGlobalDefs.NormalizeUITextureUVRect(mBackground, false);
    }

    protected override void CleanBackground()
    {
        // Each texture is destroyed and its field nulled, so a second cleanup does nothing; base
        // cleanup runs last.
        if (mBackground != null)
        {
            Destroy(mBackground.gameObject);
            mBackground = null;
        }

        if (mLeftBgTexture != null)
        {
            Destroy(mLeftBgTexture.gameObject);
            mLeftBgTexture = null;
        }

        if (mRightBgTexture != null)
        {
            Destroy(mRightBgTexture.gameObject);
            mRightBgTexture = null;
        }

        base.CleanBackground();
    }

    protected override void InitContent()
    {
        base.InitContent();

        // This order fixes each role's index, its position and which RoleName child labels it.
        List<GameSelectFaceType> faceTypes = new List<GameSelectFaceType>();
        faceTypes.Add(GameSelectFaceType.Face1);
        faceTypes.Add(GameSelectFaceType.Face2);
        faceTypes.Add(GameSelectFaceType.Face3);
        faceTypes.Add(GameSelectFaceType.Face4);

        mRoleContents = new List<Transform>();
        for (int i = 0; i < faceTypes.Count; i++)
        {
            // Roles are spaced 0.32 apart around x = 0: i = 0 gives 0.48, 1 gives 0.16, 2 gives
            // -0.16 and 3 gives -0.48.
            float tPosX = 0.48f - i * 0.32f;
            GameObject tRoleContent = TallenorGlobalDefs.AddChild(mContentRootTrans.gameObject, null, roleContentPrefab);
            tRoleContent.transform.position = new Vector3(tPosX, -0.02f, -0.3f);
            tRoleContent.name = "Role Content " + i;
            GameRoleData tData = tRoleContent.GetComponent<GameRoleData>();
            // The face type is stored on the role so that taps and PlayStart can map a role back
            // to its face.
            tData.faceType = faceTypes[i];

            GameObject tRole = TallenorGlobalDefs.AddChild(tRoleContent, null, roleCharacterPrefab);
            // This animation player also serves as the handle for finding the role's character in
            // CreateRoles and CleanContent.
            TallenorRoleIdleAnimationPlayer tAnimationPlayer = tRole.AddComponent<TallenorRoleIdleAnimationPlayer>();
            tAnimationPlayer.UpdateAnimationDatas(mData.CharacterRoleAnimPlayerData, false, false);
            
            mRoleContents.Add(tRoleContent.transform);
        }

        // Cleared before dressing starts, so that LeaveScene waits until CreateRoles has finished.
        mGameMainController.CopyDressStartPrepared = false;
        StartCoroutine(CreateRoles());
    }

    /// <summary>
    /// Dresses the roles one at a time, because the shared dress controller works on a single dress
    /// character; it yields until each role's style items are loaded before applying them.
    /// </summary>
    IEnumerator CreateRoles()
    {

        for (int i = 0; i < mRoleContents.Count; i++)
        {
            // Makes this role's character the target of the shared dress controller.
            mDressController.SetDressCharacter(mRoleContents[i].GetComponentInChildren<TallenorRoleIdleAnimationPlayer>().transform, mData.CharacterRootBoneName);

            GameSelectFaceType tGameSelectFaceType = mRoleContents[i].GetComponent<GameRoleData>().faceType;
            SelectFaceModes tSelectFaceModes = mData.SelectFaceModes(tGameSelectFaceType);
            mDressController.PrepareDesignStyleItems(tSelectFaceModes.designDresses);
            TallenorSceneObjectShadow shadowObj = mRoleContents[i].GetComponentInChildren<TallenorSceneObjectShadow>();
            shadowObj.gameObject.SetActive(false);

            // Polls once per frame; UpdateStyleItems must not run until every queued style item is
            // ready.
            while (!mDressController.AllWillAddedStyleItemsIsReady)
            {
                yield return new WaitForEndOfFrame();
            }
            mDressController.UpdateStyleItems(false, false, true);

            // Applies the face mode's morph settings once the role's style items have been
            // updated.
            GameFaceController.SharedController.SetMegaMorph(tSelectFaceModes);
        }

        // Returns the dress controller to the main character; only then is CopyDressStartPrepared
        // set to true.
        mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);

        mGameMainController.CopyDressStartPrepared = true;
        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);
        // Places the main character at x = 2, outside the -0.48 to 0.48 span used by the roles.
        mCharacterRootTrans.position = new Vector3(2f, 0f, 0f);
    }

    protected override void CleanContent()
    {

        // Each role's character is released from the dress controller before its object is
        // destroyed, and the list is cleared so that a later InitContent starts empty.
        foreach (Transform trans in mRoleContents)
        {
            mDressController.CleanDressCharacter(trans.GetComponentInChildren<TallenorRoleIdleAnimationPlayer>().transform);
            Destroy(trans.gameObject);
        }
        mRoleContents.Clear();

        base.CleanContent();
    }

    protected override void InitUI()
    {
        base.InitUI();

        mUiRootTrans.gameObject.name = "UI Root (2D) - Role";

        // Button click sounds are enabled only while music is on.
        bool isOn = mMainController.MusicIsOn;

        GameUISpriteIDButton[] buttons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton button in buttons)
        {
            button.onWidgetClicked += OnSpriteButtonClicked;
            button.onWidgetPressed += OnSpriteButtonPressed;

            UIPlaySound playSound = button.GetComponent<UIPlaySound>();
            if (playSound != null)
            {
                playSound.enabled = isOn;
            }
        }

        mRoleNames = new List<Transform>();
        // Needs an object tagged RoleNames with children RoleName0 to RoleName3; a missing child
        // leaves a null entry that PlayStart and tap handling would then dereference.
        GameObject tNamesObj = GameObject.FindGameObjectWithTag("RoleNames");
        for (int i = 0; i < mRoleContents.Count; i++)
        {
            mRoleNames.Add(tNamesObj.transform.Find("RoleName" + i));
        }
    }

    protected override void CleanUI()
    {
        base.CleanUI();
    }

    protected override void PlayStart()
    {
        base.PlayStart();

        GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.PhotoAndRole), true);

        mPlayStatus = PlayStatus.DressPlay;

        mSelectedFaceType = mData.SelectedFaceType;
        // Default means no face has been saved yet, so Face1 is highlighted.
        if (mSelectedFaceType == GameSelectFaceType.Default)
        {
            mSelectedFaceType = GameSelectFaceType.Face1;
        }

        // Only the first role that matches, and its name, are highlighted; the rest keep their
        // built state.
        for (int i = 0; i < mRoleContents.Count; i++)
        {
            GameRoleData data = mRoleContents[i].GetComponent<GameRoleData>();
            if (data.faceType == mSelectedFaceType)
            {
                mRoleContents[i].GetComponentInChildren<ToggleTexture>().IsSelected = true;
                mRoleNames[i].GetComponent<ToggleSprite>().IsSelected = true;
                break;
            }
        }
    }

    protected override void PlayUpdate()
    {
    }

    protected override void PlayEnd()
    {
        mPlayStatus = PlayStatus.None;

        base.PlayEnd();
    }

    public override bool ProcessBackEvent()
    {
        // If the base does not handle it, back goes to the map directly, without saving and
        // without LeaveScene's guard.
        if (base.ProcessBackEvent())
        {
            return true;
        }

        EnterGameScene(GameSceneId.Map);

        return true;
    }

    /// <summary>
    /// Map saves Face1 when no face was ever saved, and otherwise leaves without saving; Confirm
    /// saves the current selection. Other ids go to the base.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool tHandled = true;

        switch (pButton.ButtonId)
        {
            case GameButtonId.Common_Map:
                if (mData.SelectedFaceType == GameSelectFaceType.Default)
                {
                    mSelectedFaceType = GameSelectFaceType.Face1;
                    StartCoroutine(LeaveScene(true));
                }
                else
                    StartCoroutine(LeaveScene(false));
                break;
            case GameButtonId.Role_Confirm:
                StartCoroutine(LeaveScene(true));
                break;
            default:
                tHandled = false;
                break;
        }

        if (!tHandled)
        {
            tHandled = base.ProcessButtonClick(pButton);
        }

        return tHandled;
    }

    /// <summary>
    /// Returns the first dressed renderer, in dictionary enumeration order, whose style category
    /// matches case-insensitively; returns null for an empty name or when nothing matches.
    /// </summary>
    private SkinnedMeshRenderer FindCurDressedStyleMeshRenderer(string categoryName)
    {
        if (string.IsNullOrEmpty(categoryName))
        {
            return null;
        }

        foreach (KeyValuePair<string, SkinnedMeshRenderer> tDressedItemPair in mDressController.mDressedSytleItemLinkedRenderers)
        {
            SkinnedMeshRenderer tSkinnedMeshRenderer = tDressedItemPair.Value;
            
            if (tSkinnedMeshRenderer != null)
            {
                TallenorDressStyleCategoryItemData tDressedData = mDressController.GetDressStyleCategoryItemData(tSkinnedMeshRenderer.gameObject);
                if (tDressedData != null && tDressedData.StyleItemInfo.category.Equals(categoryName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return tSkinnedMeshRenderer;
                }
            }
        }

        return null;
    }

    protected override void InitSceneGestureTypes() 
    {
        base.InitSceneGestureTypes();
        // Tap is added so that ProcessSceneTapAfterBase receives taps in this scene.
        mValidGestureTypes = mValidGestureTypes | TallenorGestureType.Tap;
    }

    protected override void InitSceneGestureMaps()
    {
        base.InitSceneGestureMaps();
        mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new TallenorGestureType[] {TallenorGestureType.TwoFingerDrag});
        mInferiorityGestureMaps.Add(TallenorGestureType.Swipe, new TallenorGestureType[] {TallenorGestureType.Drag});        
    }

    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }

        #region Process Content Pickup
        // Only a hit object that itself carries GameRoleData counts, so the collider must sit on
        // the role content root and not on a child.
        GameObject tHitObject = TallenorGlobalDefs.PickObject(mMainCamera, pTapGesture.Position, mMainCamera.cullingMask);
        GameRoleData tRoleData = tHitObject != null ? tHitObject.GetComponent<GameRoleData>() : null;
        if (tRoleData != null)
        {
            // Selection is exclusive: the tapped role and its name are selected and every other
            // one is deselected.
            for (int i = 0; i < mRoleContents.Count; i++)
            {
                if (mRoleContents[i] == tRoleData.transform)
                {
                    tHitObject.GetComponentInChildren<ToggleTexture>().IsSelected = true;
                    mRoleNames[i].GetComponent<ToggleSprite>().IsSelected = true;
                }
                else
                {
                    mRoleContents[i].GetComponentInChildren<ToggleTexture>().IsSelected = false;
                    mRoleNames[i].GetComponent<ToggleSprite>().IsSelected = false;
                }
            }

            mSelectedFaceType = tRoleData.faceType;
            TallenorRoleIdleAnimationPlayer tAnimationPlayer = tRoleData.transform.GetComponentInChildren<TallenorRoleIdleAnimationPlayer>();
            tAnimationPlayer.SwitchAnimation(true);
        }
        #endregion

        // Returns true even when no role was hit, so the tap is treated as handled.
        return true;
    }

    #region Coroutine

    /// <summary>
    /// Leaves for the map at most once; when saving, it first waits for role dressing to end, then
    /// stores the face type and waits for GameFaceController to finish its update.
    /// </summary>
    IEnumerator LeaveScene(bool pSaveSelected)
    {
        if (mLeavingScene)
        {
            yield break;
        }

        mLeavingScene = true;

        if (pSaveSelected )
        {
            // The roles are dressed first: until then the dress controller works on a role, not the main character.
            while (!mGameMainController.CopyDressStartPrepared)
            {
                yield return new WaitForEndOfFrame();
            }
            mData.SelectedFaceType = mSelectedFaceType;
            // Setting UpDate starts the face update; the loop below waits until the controller
            // sets the status back to None.
            GameFaceController.SharedController.ChangeFaceStatus = GameFaceController.PlayStatus.UpDate;
            while (GameFaceController.SharedController.ChangeFaceStatus != GameFaceController.PlayStatus.None)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        EnterGameScene(GameSceneId.Map);
    }

    /// <summary>
    /// Waits for one end of frame, then switches the animation on the first idle animation player
    /// found under the transform.
    /// </summary>
    IEnumerator PlayOperationAnimation(Transform pTransform, TallenorRoleIdleAnimData pRoleIdleAnimData)
    {
        TallenorRoleIdleAnimationPlayer tCharacterAnimationPlayer = pTransform.GetComponentInChildren<TallenorRoleIdleAnimationPlayer>();
        yield return new WaitForEndOfFrame();
        tCharacterAnimationPlayer.SwitchAnimation(true);
    }
    #endregion
}
