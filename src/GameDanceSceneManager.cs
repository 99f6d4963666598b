/*
 * Runs a three-dancer contest scene. The scene dresses the player and two rivals, plays an
 * entrance, lets the player pick a difficulty, runs a timed rhythm-button dance, then shows ranked
 * score panels and an award. Progress is a PlayStatus state machine: ChangePlayStatus stores the
 * new stage and starts the matching coroutine, and several of those coroutines finish by calling
 * ChangePlayStatus for the next stage. During the dance, DanceSceneButton.sendScore feeds
 * AddScore, which grows mDancerScores and reorders the live ranking panels; ShowDressScore later
 * adds spa, makeup and dress-up scores to those dance scores to pick the winner. The base-class
 * hooks Init, InitUI and InitContent build objects and subscribe handlers, and their Clean
 * counterparts undo that work and reset the reused player character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TallenorCommon.EmbeddedAdvertising;
using TallenorCommon.GlobalCommon;
using TallenorCommon.SceneManagement;
using TallenorCommon.DressOrganization;
using UnityEngine;

/// <summary>
/// Scene manager for the dance level. Init keeps this object alive while the 3D level loads, and
/// Clean loads "Empty" and destroys it, so the manager's lifetime spans exactly one visit to the
/// dance.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Main")]
public class GameDanceSceneManager : GameSceneManagerBase
{
	/// <summary>
	/// Stages of the scene flow. Only ShowStart, ShowScore, SelectDanceHard, Dance and GetAwards
	/// start work in ChangePlayStatus. The other values only mark a stage: ShowScoreFinished gates
	/// the tap shortcut and the delayed award switch, and Dance gates the pause popup.
	/// </summary>
	private enum PlayStatus
	{
		None,
		Init,
		ShowStart,
		ShowScore,
		ShowScoreFinished,
		SelectDanceHard,
		Dance,
		ShowFinishedScore,
		GetAwards,
		DanceFinished
	}

    /// <summary>
    /// Level loaded by Init through Application.LoadLevel; InitContent then finds tagged objects
    /// such as "DanceScene" in it.
    /// </summary>
    public String DanceLevelName = "Dance";
    
	GameObject m3DSceneRoot;

	bool mIsShowTimed = false;

	public GameObject dancerPrefab;
	
	/// <summary>
	/// Player at index 0 plus two rivals. The ranking code compares index i with i+1 and i+2 modulo
	/// the length, which covers every pair only when there are exactly three entries, and
	/// mDancerScores is fixed at three.
	/// </summary>
	int mDancerNumber = 3;
	
	/// <summary>
	/// Exclusive upper bounds for the rivals' random spa, makeup and dress-up scores, since int
	/// Random.Range never returns its max. They are also summed with mDanceHighScore as the maximum
	/// for the star ratios, for example 50+50+50+240 = 390.
	/// </summary>
	int mSpaHighScore = 50;
	int mMakeupHighScore = 50;
	int mDressupHighScore = 50;
	/// <summary>
	/// Overwritten in DanceDataDownloadFinished with the number of button entries times
	/// DanceSceneButton.ScorePerfect, so the star ratio follows the chosen chart.
	/// </summary>
	public int mDanceHighScore = 240;
	/// <summary>
	/// File name under Application.streamingAssetsPath; the Beginner button and Back select
	/// "dance_normal.json", and the Master button selects "dance_hard.json".
	/// </summary>
	string mDanceDataFile = "dance_normal.json";
	
	/// <summary>
	/// Dance score per dancer, index 0 for the player. AddScore adds to it, and CleanUI and
	/// Dance_TryAgain zero it.
	/// </summary>
	int[] mDancerScores = new int[3]{0, 0, 0};
	
	public GameObject mPopupDanceTutorial = null;
	
	public GameObject mPopupDancePause = null;
	GameObject mDanceTutorialObj = null;
	
	GameObject mDancePauseObj = null;
	
	bool mPaused = false;
	
	Transform mCameraDanceTrans;
	Transform mCameraDancePosTrans;
	Transform mCameraDanceFocusTrans;
	
	public String screenshotCaptureObjectPrefabName = "common_screenshot_capture";
	
	/// <summary>
	/// Pool for the rivals' names; InitCharacters draws two different entries.
	/// </summary>
	String[] mDanceName = new String[] { "Anna", "Betty", "Cindy", "Diana", "Emily", "Jenny", "Kate", "Lisa", "Susan", "Tracy", "Wendy"};

    /// <summary>
    /// After the base setter stores the controller, this builds the animation-player array with one
    /// slot per dancer. It fills slot 0 from the player's character, reusing an existing component
    /// or adding one; InitCharacters fills the rival slots. It relies on mCharacterTrans being set
    /// once mGameMainController is non-null.
    /// </summary>
    public override ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;

            //adding player animation control component
            if (mGameMainController != null)
            {
                mCharacterAnimPlayers = new TallenorRoleIdleAnimationPlayer[mDancerNumber];
                mCharacterAnimPlayers[0] = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
                if (mCharacterAnimPlayers[0] == null) mCharacterAnimPlayers[0] = mCharacterTrans.gameObject.AddComponent<TallenorRoleIdleAnimationPlayer>();
            }
        }
    }

	/// <summary>
	/// Timed button chart parsed from the JSON file; it stays null until DanceDataDownloadFinished
	/// accepts a result, and StartDance reads it every pass.
	/// </summary>
	TallenorDanceButtonIndexData mDanceIndexData = null;
	
	bool mIsDancing = false;
	
	/// <summary>
	/// Next AppDatas entry to spawn; StartDance advances it and may catch up several entries in one
	/// pass.
	/// </summary>
	int mCurDanceBtnIndex = 0;
	
	/// <summary>
	/// Time.time when the dance starts; every dance timing (button spawns, countdowns, show time)
	/// is measured from it.
	/// </summary>
	float mStartDanceTime = 0;

	GameObject mDancePositionObj;
	GameObject mShowTime;
	ParticleSystem[] mShowTimeParticles;
	
	GameObject mScorePositionObj;
	GameObject mFirstPlaceDancer;
	GameObject mSecondPlaceDancer;
	GameObject mThirdPlaceDancer;
	
	UILabel mTallenorScoreLabel;
	UILabel mDancer1ScoreLabel;
	UILabel mDancer2ScoreLabel;

	UILabel mTallenorName;
	UILabel mDance1Name;
	UILabel mDance2Name;

	/// <summary>
	/// Which dancer's score panel currently sits at first, second and third place. AddScore keeps
	/// these between calls so it only tweens panels whose rank changed.
	/// </summary>
	int mFirstPlaceIndex = 0;
	int mSecondPlaceIndex = 1;
	int mThirdPlaceIndex = 2;
	
	/// <summary>
	/// Live score panels per dancer, found by name in InitDanceData and moved by AddScore.
	/// </summary>
	GameObject[] mDanceScoreObj;
	
	PlayStatus mPlayStatus = PlayStatus.None;

	#region Scene initialization

	GameData mData;
	
	/// <summary>
	/// Idle and pose animation players, one per dancer. They are disabled whenever a clip is played
	/// directly on a dancer's Animation component, so they do not override it.
	/// </summary>
	TallenorRoleIdleAnimationPlayer[] mCharacterAnimPlayers;

	GameObject mRoleRingObj;

	TallenorSceneRoleAnimationFlowController mAnimFlowController;
	
	List<TallenorSceneRoleAnimFlowClipInfo[]> mCurrAnimFlowInfos;
	/// <summary>
	/// Index 0 wraps the player character and indices 1 and 2 wrap the rivals; RoleObject is used
	/// both to play clips and to tell which dancer won by reference.
	/// </summary>
	TallenorAnimationFlowRole[] mAnimFlowRoles;

	TallenorSceneObjectFollow mCameraFollow;

	NavMeshAgent mCharacterRootAgent;

	bool mCharacterIsWalking = false;
	bool mCharacterIsStoping = false;
	
	UIAtlas mNeedMatchedUIAtlas;
	
	TallenorUILockSwitchSpriteButtonWithStringID[] mRingButtons;
	
	GameUISpriteIDButton mRingNextButton;

	GameScreenshotCapture mGameScreenshotCapture = null;
	
	/// <summary>
	/// True while the winner screenshot flow is running; it blocks scene touch and takes over Back
	/// until OnScreenshotProcessFinished clears it.
	/// </summary>
	bool mIsScreenshotCapturing = false;

	GameObject mEnvironmentRootObj;

	bool mHasWaitingContent = false;
	Vector3 mExpectedMovePoint;
	
	TallenorDressController mDressController;

	Transform 	mDanceStarTrans		= null;
	GameObject mBackground = null;
	GameObject mBackground2 = null;
	GameObject mHall = null;

	GameObject 	mDanceDragEffect 	= null;

	Mesh		mCurLongDressMesh	= null;
	public GameObject mShadowObjectPrefab;
	SkinnedMeshRenderer mCurSkinMeshRender = null;

	ParticleSystem[] mParticles = null;
	
	GameObject mExplosionParticlesParentObj = null;
	ParticleSystem[] mExplosionParticles = null;
	GameObject mHeartsPartticleParentObj = null;
	ParticleSystem[] mHeartParticles = null;

	/// <summary>
	/// One-shot flags for the timed events in StartDance; they are reset when each dance starts so
	/// every event fires once per run.
	/// </summary>
	bool mFristShowTime = false;
	bool mFristShowTimeEnd = false;
	bool mSecondShowTime = false;
	bool mSecondShowTimeEnd = false;
	bool mReadGo = false;
	bool mFristRead321 = false;
	bool mSecondShowRead321 = false;
    /// <summary>
    /// Records whether the combo effect was visible when show time began, so it can be shown again
    /// when show time ends.
    /// </summary>
    bool mComboShowingBeforeShowtime = false;

	public GameObject danceNamePrefab;
	public GameObject mDancePartyQueenPrefab;
	String[] mPlayerName;
	GameObject[] mDanceNameObjects;
	GameObject mCharacterShadowObject;
	GameObject mDanceRanking;
	GameObject mFinalScoreMenuObj;
	GameObject mFinalScoreMenuObj_01;
	GameObject mSelectHardPopupObj;
	GameObject mSelectHardPopupObj_Tutorial;
	GameObject mShowTimeEffects;
	GameObject mAwardEffects;
	GameObject mReadGoObj;
	GameObject mRead321Obj;
	public String[] mDanceOrder1;
	public String[] mCurDanceOrder;
	/// <summary>
	/// True while the player character plays the "daduan" clip after three clickable misses; new
	/// buttons are created with this negated as their clickable flag.
	/// </summary>
	bool isAngery = false;
	/// <summary>
	/// Counts consecutive misses on clickable buttons only; any hit in AddScore resets it to 0.
	/// </summary>
	int mMissCount = 0;
	int mPerfectCount = 0;
	int mCoolCount = 0;
	int mGoodCount = 0;
	int mCombo = 0;
	GameObject mLHand;
	GameObject mRHand;
	GameObject mLHandTrail;
	GameObject mRHandTrail;
	GameObject mDanceScene;
	GameObject mDanceSceneEffect;
	GameUISwitchSpriteIDButton mPauseDance;
	GameObject mHomeBtn;
	GameUIScoreEffects mComboObj;
	GameObject mAllComboObj;
	UILabel mComboUILabel;
	/// <summary>
	/// Cleared by any miss. Show time shows the all-combo effect only while it is still true, and
	/// the end of show time sets it back to true.
	/// </summary>
	bool mAllCombo = true;
	/// <summary>
	/// Reported to GameData in CleanContent; it becomes true only when the player wins in
	/// ShowAward.
	/// </summary>
	bool mDanceResult = false;
	/// <summary>
	/// Stops StartEntrance from running twice when ShowStart is entered again, for example after a
	/// store unlock.
	/// </summary>
	bool mIsEntranceAnimating = false;
	
	/// <summary>
	/// The status is stored before any coroutine starts, so code that checks mPlayStatus sees the
	/// new stage. Dance does not start a coroutine here: InitDanceData begins an asynchronous load,
	/// and the dance starts when the data arrives.
	/// </summary>
	void ChangePlayStatus(PlayStatus pPlayStatus)
	{
		mPlayStatus = pPlayStatus;
		switch (mPlayStatus)
		{
			case PlayStatus.ShowStart:
				StartCoroutine(StartEntrance());
				break;
			case PlayStatus.ShowScore:
				StartCoroutine(ShowDressScore());
				break;
	            case PlayStatus.SelectDanceHard:
			StartCoroutine(SelectDanceHard());
			break;
		case PlayStatus.Dance:
			InitDanceData();
			break;
		case PlayStatus.ShowFinishedScore:
			break;
		case PlayStatus.GetAwards:
			StartCoroutine(ShowAward());
			break;
		}
	}
	
	protected override void Init()
	{
		base.Init();
		
		mData = GameData.SharedData;
		
		mDressController = TallenorDressController.SharedController;
		
		// Stays false until CreateDancers has dressed the rivals and switched the dress controller
		// back to the player character.
		mGameMainController.CopyDressStartPrepared = false;
		// The UI level's root (this manager) stays while the 3D dance level replaces the level.
		DontDestroyOnLoad(gameObject);
		Application.LoadLevel(DanceLevelName);
	}
	
	/// <summary>
	/// This object survives level loads, so it must destroy itself after loading "Empty", before
	/// the base cleanup runs.
	/// </summary>
	protected override void Clean()
	{
		Application.LoadLevel("Empty");
		Destroy(gameObject);
		base.Clean();
	}
	
	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		
		// ORs UI and Content into the element types the base already set.
		mOwnedSceneElementTypes |= SceneElementType.UI |
									SceneElementType.Content;
	}
	
	protected override bool IsSceneReadyForExit
	{
		get
		{
            return base.IsSceneReadyForExit;
		}
	}
	/// <summary>
	/// Searches only the direct children of pCharacterTrans for one named pRootBoneName, skipping
	/// children that have a Renderer. It then adds a TallenorSceneObjectShadow to pObj, or reuses
	/// one, and points it at that bone. If the name is empty or no child matches, the component is
	/// still added but followingRootTrans is left unset. Name tags, the party queen marker and the
	/// shadow all use this to track a dancer.
	/// </summary>
	private void SetObjectFollowDancer(Transform pCharacterTrans, String pRootBoneName, GameObject pObj)
	{
		Transform tRootBoneTrans = null;
		
		if (!String.IsNullOrEmpty(pRootBoneName))
		{
			foreach (Transform child in pCharacterTrans)
			{
				Renderer tRender = child.renderer;
				if (tRender != null)
				{
					continue;
				}
				if (child.name == pRootBoneName)
				{
					tRootBoneTrans = child;
					break;
				}
			}
		}
		
		if (pObj != null)
		{
			TallenorSceneObjectShadow tShadow = pObj.GetComponent<TallenorSceneObjectShadow>();
			if (tShadow == null)
			{
				tShadow = pObj.AddComponent<TallenorSceneObjectShadow>();
			}

			if (tRootBoneTrans != null)
			{
				tShadow.followingRootTrans = tRootBoneTrans;
			}
		}
	}

	/// <summary>
	/// The three Clean helpers below null their fields after destroying, so they are harmless when
	/// called again. CleanDanceName needs mDanceNameObjects, which InitCharacters creates.
	/// </summary>
	private void CleanDanceShadow()
	{
		if (mCharacterShadowObject != null)
		{
			Destroy(mCharacterShadowObject);
			mCharacterShadowObject = null;
		}
	}

	private void CleanDanceName()
	{
		for (int i = 0;i < mDanceNameObjects.Length;i++)
		{
			if (mDanceNameObjects[i] != null)
			{
				Destroy(mDanceNameObjects[i]);
				mDanceNameObjects[i] = null;
			}
		}
	}

	private void CleanPartyQueen()
	{
		if (mPartyQueen != null)
		{
			Destroy(mPartyQueen);
			mPartyQueen = null;
		}
	}
	
	/// <summary>
	/// Resets the result and stage, finds the tagged effect and scene objects, and hides the
	/// effects until show time and the award. It then subscribes AddScore to button scores and
	/// builds the characters; CleanContent must unsubscribe AddScore, or a later visit would count
	/// every score twice.
	/// </summary>
	protected override void InitContent()
	{
		base.InitContent();
		mDanceResult = false;
		ChangePlayStatus(PlayStatus.Init);
		
		m3DSceneRoot = GameObject.Find("3D_Scene_Root");
		
		mShowTimeEffects = GameObject.FindWithTag("ShowTimeEffect");
		mAwardEffects = GameObject.FindWithTag("BanJiangEffect");

		mDanceScene = GameObject.FindWithTag("DanceScene");
		mDanceSceneEffect = GameObject.FindWithTag("DanceSceneEffect");
		if (mShowTimeEffects != null)
		{
			mShowTimeEffects.SetActive(false);
		}
		if (mAwardEffects != null)
		{
			mAwardEffects.SetActive(false);

		}



		// Hands the main controller's AudioSource to the spectrum meter, if that object exists in
		// the loaded level.
		if(GameObject.Find("spectrumMeterPrefab")!=null){
		  spectrumMeter tSpectrumMeter=GameObject.Find("spectrumMeterPrefab").GetComponent<spectrumMeter>();
			tSpectrumMeter.audioSource = mGameMainController.audio;
		  }

		

		DanceSceneButton.sendScore += AddScore;
		
		InitCharacters();
	}
	
	/// <summary>
	/// Sets the stage to None first, so any running coroutine that checks it stops advancing. It
	/// uses up one invitation and reports the result, then restores map music. It destroys only the
	/// rivals and resets the player character, which outlives the scene, back to its idle setup.
	/// Last it unsubscribes AddScore and frees unused assets.
	/// </summary>
	protected override void CleanContent()
	{
		ChangePlayStatus(PlayStatus.None);
		mData.InvitationAddRemainingTimes(-1);
		mData.DanceSceneResult(mDanceResult);
		
		StopAnimFlowAudio();
		mGameMainController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.CoverAndMap), true);
		if (mAnimFlowRoles != null)
		{
			// Starts at 1 because index 0 is the shared player character; it is deactivated and
			// reset below, not destroyed.
			for (int i = 1;i < mDancerNumber;i++)
			{
				if (TallenorDressController.SharedController != null)
				{
					TallenorDressController.SharedController.CleanDressCharacter(mAnimFlowRoles[i].RoleObject.transform);
				}
		        Destroy(mAnimFlowRoles[i].RoleObject);
			}
			mAnimFlowRoles = null;
		}

		CleanDanceShadow();
		CleanDanceName();
		CleanPartyQueen();

		if (mLHandTrail != null)
    	{
      		Destroy(mLHandTrail);
      		mLHandTrail = null;
		}

		if (mRHandTrail != null)
    	{
      		Destroy(mRHandTrail);
      		mRHandTrail = null;
		}
		
		// Re-enables what InitCharacters turned off: the player's idle animation player and the
		// root's WindowAutoYaw.
		if (mCharacterAnimPlayers[0] != null)
		{
			mCharacterAnimPlayers[0].enabled = true;
		}
		
		if (mCharacterRootTrans != null)
		{
			mCharacterRootTrans.GetComponent<WindowAutoYaw>().enabled = true;
		}
		
		if (mCharacterRootTrans != null)
		{
			mCharacterRootTrans.gameObject.SetActive(false);
		}
		
		if (mCharacterTrans != null)
		{
			mCharacterTrans.gameObject.SetActive(false);
			mCharacterTrans.localPosition = Vector3.zero;
			mCharacterTrans.localRotation = Quaternion.identity;
			mCharacterTrans.localScale = Vector3.one;
		}

		DanceSceneButton.sendScore -= AddScore;
		GameGlobalDefs.CleanUnusedAssets();
		Resources.UnloadUnusedAssets();
		GC.Collect();

		base.CleanContent();
	}
	
	/// <summary>
	/// Places the player at z 0.25 with auto-yaw off. It spawns two rivals at x = 1.35 - idx*0.9,
	/// which gives 0.45 for idx 1 and -0.45 for idx 2. It gives every dancer a name tag that
	/// follows its root bone and attaches hand trails. Dressing the rivals finishes in the
	/// CreateDancers coroutine.
	/// </summary>
	private void InitCharacters()
	{
		mCharacterRootTrans.gameObject.SetActive(true);
		
		mCharacterTrans.localPosition = new Vector3(0.0f, 0, 0.25f);
		
		mCharacterTrans.localRotation = Quaternion.identity;
		
		mCharacterTrans.localScale = Vector3.one;
		
		mCharacterRootTrans.GetComponent<WindowAutoYaw>().enabled = false;
		
		mCharacterTrans.gameObject.SetActive(true);
		
		mDressController.UpdateStyleItems(false, true, true);

		mPlayerName = new String[mDancerNumber];
		mPlayerName[0] = mData.FaceTypeCharacterName;
		// int Random.Range excludes its max, so indices 0 to 10 cover all eleven names; the loop
		// redraws the second rival's name until it differs from the first.
		mPlayerName[1] = mDanceName[UnityEngine.Random.Range(0, mDanceName.Length)];
		mPlayerName[2] = mDanceName[UnityEngine.Random.Range(0, mDanceName.Length)];
		while (mPlayerName[1] == mPlayerName[2])
		{
			mPlayerName[2] = mDanceName[UnityEngine.Random.Range(0, mDanceName.Length)];
		}
		
		mDanceScoreObj = new GameObject[mDancerNumber];
		mAnimFlowRoles = new TallenorAnimationFlowRole[mDancerNumber];
		mDanceNameObjects = new GameObject[mDancerNumber];
		
		mAnimFlowRoles[0] = new TallenorAnimationFlowRole(mCharacterTrans.gameObject, mData.CharacterRootBoneName);

		mDanceNameObjects[0] = GameGlobalDefs.AddChild(m3DSceneRoot, null, danceNamePrefab);
		mDanceNameObjects[0].GetComponentInChildren<UILabel>().text = mData.FaceTypeCharacterName;
		// Matches the name tag's z to the player's 0.25 offset, the way rival tags take their x
		// from tRivalPosition.
		mDanceNameObjects[0].transform.localPosition = new Vector3(mDanceNameObjects[0].transform.localPosition.x, mDanceNameObjects[0].transform.localPosition.y, 0.25f);
		SetObjectFollowDancer(mCharacterTrans, mData.CharacterRootBoneName, mDanceNameObjects[0]);

		for (int idx = 1; idx < mDancerNumber;idx ++)
		{
			Vector3 tRivalPosition = new Vector3(1.35f - idx * 0.9f, 0, 0);
			
			GameObject tRivalObj = GameGlobalDefs.AddChild(m3DSceneRoot, null, dancerPrefab);
			tRivalObj.transform.localPosition = tRivalPosition;
			tRivalObj.name = "stooge " + idx;
			
			mAnimFlowRoles[idx] = new TallenorAnimationFlowRole(tRivalObj, "stooge");
			
			mCharacterAnimPlayers[idx] = tRivalObj.AddComponent<TallenorRoleIdleAnimationPlayer>();

			mDanceNameObjects[idx] = GameGlobalDefs.AddChild(m3DSceneRoot, null, danceNamePrefab);
			mDanceNameObjects[idx].GetComponentInChildren<UILabel>().text = mPlayerName[idx];
			mDanceNameObjects[idx].transform.localPosition = new Vector3(tRivalPosition.x, mDanceNameObjects[idx].transform.localPosition.y, mDanceNameObjects[idx].transform.localPosition.z);
			SetObjectFollowDancer(tRivalObj.transform, mData.CharacterRootBoneName, mDanceNameObjects[idx]);

		}

		// The finger bones are found by name across the whole scene; the trails made from
		// "TrailBox" stay hidden until the dance starts.
		mLHand = GameObject.Find("doll L Finger4");
    	mRHand = GameObject.Find("doll R Finger4");

    	mLHandTrail = GameGlobalDefs.AddChild(mLHand, Resources.Load("TrailBox", typeof(GameObject)) as GameObject);
    	mRHandTrail = GameGlobalDefs.AddChild(mRHand, Resources.Load("TrailBox", typeof(GameObject)) as GameObject);

    	mLHandTrail.SetActive(false);
    	mRHandTrail.SetActive(false);
		
		StartCoroutine(CreateDancers());
	}

	/// <summary>
	/// The dress controller works on one current character at a time. Each rival is selected, given
	/// random style items, waited on frame by frame until every item is ready, then updated,
	/// strictly one after another. Finally the controller is pointed back at the player,
	/// CopyDressStartPrepared is set, and the entrance begins.
	/// </summary>
	IEnumerator CreateDancers()
	{
		for (int i = 1;i < mDancerNumber;i ++)
		{
			mDressController.SetDressCharacter(mAnimFlowRoles[i].RoleObject.transform, mData.CharacterRootBoneName);
			
			mDressController.PrepareRandomStyleItems(false);
			
			while (!mDressController.AllWillAddedStyleItemsIsReady)
			{
                yield return new WaitForEndOfFrame();
			}
			
			mDressController.UpdateStyleItems(false, true, true);
		}

		
		
		mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
		
		mGameMainController.CopyDressStartPrepared = true;
		
		ChangePlayStatus(PlayStatus.ShowStart);
	}

	#endregion
	
	#region Scene play logic

	/// <summary>
	/// Stops and disables the idle player so it cannot override the clip. It plays the dancer's
	/// entrance clip from GameData, waits that clip's length, then switches to the matching looping
	/// cycle clip.
	/// </summary>
	IEnumerator PlayCharacterEntanceAnimation(int pIndex)
	{
        mCharacterAnimPlayers[pIndex].StopAnimation();
        mCharacterAnimPlayers[pIndex].enabled = false;
        mAnimFlowRoles[pIndex].RoleObject.animation.Play(mData.mCharacterDanceEntanceAnimDatas[pIndex].AnimName);
		float animDuration = mAnimFlowRoles[pIndex].RoleObject.animation.GetClip(mData.mCharacterDanceEntanceAnimDatas[pIndex].AnimName).length;
		yield return new WaitForSeconds(animDuration);
		mAnimFlowRoles[pIndex].RoleObject.animation.Play(mData.mCharacterDanceEntanceCycleAnimDatas[pIndex].AnimName);
	}

	/// <summary>
	/// Runs the entrance once: all three entrance animations start together, and each frame the
	/// main camera copies the animated position transform and looks at the focus transform until
	/// the camera animation ends. After that it plays the entrance audio if music is on and tweens
	/// the home button to x -67. It moves on to difficulty selection only when the scene is not
	/// locked; OnStoreProcessEvent re-enters ShowStart once a purchase unlocks it.
	/// </summary>
	IEnumerator StartEntrance()
	{
		if (mIsEntranceAnimating)
		{
			yield break;
		}
		
		mIsEntranceAnimating = true;
		
		Transform tCameraEntranceTrans = GameObject.FindWithTag("CameraEntrance").transform;
		Transform tCameraEntrancePosTrans = GameObject.FindWithTag("CameraEntrance_Pos").transform;
		Transform tCameraEntranceFocusTrans = GameObject.FindWithTag("CameraEntrance_Focus").transform;
		
		GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.Dance_Entrance), false);

		for (int i = 0;i < mDancerNumber;i ++)
		{
			StartCoroutine(PlayCharacterEntanceAnimation(i));
		}
		
		tCameraEntranceTrans.animation.Play();
		
		while (tCameraEntranceTrans.animation.isPlaying)
		{
			mMainCamera.transform.position = tCameraEntrancePosTrans.position;
			mMainCamera.transform.LookAt(tCameraEntranceFocusTrans);
			yield return new WaitForEndOfFrame();
		}
		
		if (GameGlobalDefs.Settings_MusicIsOn)
		{
			tCameraEntranceTrans.audio.Play();
		}

		mHomeBtn.SetActive(false);
		iTween.MoveTo(mHomeBtn, iTween.Hash(new object[] {"position", new Vector3(-67, mHomeBtn.transform.localPosition.y, mHomeBtn.transform.localPosition.z),"islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutElastic}));

		mIsEntranceAnimating = false;
		
		if (!mSceneIsLocking)
		{
			ChangePlayStatus(PlayStatus.SelectDanceHard);
		}
	}

	/// <summary>
	/// Puts all three dancers back on the pose animation and plays the selection music. It pops the
	/// tutorial variant of the difficulty popup on a first open, or the normal one otherwise,
	/// scaling it up from 0.01 over one second. The next step comes from Dance_Beginner,
	/// Dance_Master or Back, not from this coroutine.
	/// </summary>
	IEnumerator SelectDanceHard()
	{
		for (int i = 0;i < mDancerNumber;i ++)
		{
			mCharacterAnimPlayers [i].enabled = true;
			mCharacterAnimPlayers [i].UpdateAnimationDatas (mData.CharacterDancePoseAnimPlayerData, true, true);
		}

		

		mGameMainController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.Dance_Select), true);
		
		if (mData.isFristOpenGame)
		{
			mSelectHardPopupObj_Tutorial.SetActive (true);
			iTween.ScaleFrom(mSelectHardPopupObj_Tutorial, iTween.Hash(new object[]{"scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce}));
		}
		else
		{
			mSelectHardPopupObj.SetActive (true);
			iTween.ScaleFrom(mSelectHardPopupObj, iTween.Hash(new object[]{"scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce}));
		}

		yield return new WaitForSeconds (1.0f);
	}
	
	/// <summary>
	/// The tutorial popup's buttons are wired to the same handlers as the scene UI, so
	/// Dance_Tutorial_Close reaches ProcessButtonClick. A half-black mask with its collider enabled
	/// blocks touches beneath the popup; HideDanceTutorial clears both.
	/// </summary>
	private void ShowDanceTutorial()
	{
			mDanceTutorialObj = GameGlobalDefs.AddChild(GameMainController.SharedController.ScreenRootTrans.gameObject, mPopupDanceTutorial);
			iTween.ScaleFrom(mDanceTutorialObj, iTween.Hash(new object[]{"scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBack}));
			GameUISpriteIDButton []tButtons = mDanceTutorialObj.GetComponentsInChildren<GameUISpriteIDButton>();
			
			foreach (GameUISpriteIDButton tButton in tButtons)
			{
				tButton.onWidgetClicked += OnSpriteButtonClicked;
				tButton.onWidgetPressed += OnSpriteButtonPressed;
			}
			
			if (mGameMainController != null)
			{
				mGameMainController.ScreenFadeMask(new Color(0, 0, 0, 0.5f), 0.3f);

				mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
	}
	
	private void HideDanceTutorial()
	{
		if (mDanceTutorialObj != null)
		{
			Destroy(mDanceTutorialObj);
			mDanceTutorialObj = null;
		}
		if (mGameMainController != null)
		{
			mGameMainController.ScreenFadeMask(new Color(0, 0, 0, 0), 0);

			mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}
	GameObject mPartyQueen;
	
	/// <summary>
	/// Hides the score panels and name tags and puts the party queen marker over the first-place
	/// dancer. Behind a white fade it stops the idle players, plays "banjiang" on the winner and
	/// "daduan" on the other two, and starts the celebration camera. While that camera animates,
	/// the main camera and the award effect track it. A player win starts the screenshot flow; a
	/// loss recenters the camera and offers the continue popup.
	/// </summary>
	IEnumerator ShowAward()
	{
		StartCoroutine(HideDressScore());
		Transform tCameraCelebrateTrans = GameObject.FindWithTag("CameraCelebrate").transform;
		Transform tCameraCelebratePosTrans = GameObject.FindWithTag("CameraCelebrate_Pos").transform;
		Transform tCameraCelebrateFocusTrans = GameObject.FindWithTag("CameraCelebrate_Focus").transform;
	    Transform tPositionAwardTrans = GameObject.FindWithTag("PositionAward").transform;
	    mGameMainController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.Dance_Finished), false);
			
		for (int i = 0;i < mDanceNameObjects.Length;i ++)
		{
			mDanceNameObjects[i].SetActive(false);
		}

		mPartyQueen = GameGlobalDefs.AddChild(m3DSceneRoot, null, mDancePartyQueenPrefab);
		mPartyQueen.transform.localPosition = new Vector3(mFirstPlaceDancer.transform.localPosition.x, mPartyQueen.transform.localPosition.y, mPartyQueen.transform.localPosition.z);
		SetObjectFollowDancer(mFirstPlaceDancer.transform, mData.CharacterRootBoneName, mPartyQueen);
		
		yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 0.5f));
			
		for (int i = 0;i < mDancerNumber;i ++)
	    {
	      	mCharacterAnimPlayers[i].StopAnimation();
	      	mCharacterAnimPlayers[i].enabled = false;
	    }
		
		tCameraCelebrateTrans.position = mFirstPlaceDancer.transform.position;
		mFirstPlaceDancer.animation.Play("banjiang");

		mSecondPlaceDancer.animation.Play("daduan");
		
		mThirdPlaceDancer.animation.Play("daduan");
		
		tCameraCelebrateTrans.animation.Play();
		
		tPositionAwardTrans.animation.Play();
		
		if (mAwardEffects != null)
		{
			mAwardEffects.SetActive(true);
			mAwardEffects.transform.localPosition = mFirstPlaceDancer.transform.localPosition;
		}
		
		yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.clear, 0.5f));
		
		if (GameGlobalDefs.Settings_MusicIsOn)
		{
			tCameraCelebrateTrans.audio.Play();
		}

		while (tCameraCelebrateTrans.animation.isPlaying)
		{
			// Keeps the award effect on the winner, offset by the animated award position
			// transform.
			mAwardEffects.transform.localPosition = mFirstPlaceDancer.transform.localPosition + tPositionAwardTrans.localPosition;
			mMainCamera.transform.position = tCameraCelebratePosTrans.position;
			mMainCamera.transform.LookAt(tCameraCelebrateFocusTrans);
			yield return new WaitForEndOfFrame();
		}
		
		// The winner is identified by object reference: mFirstPlaceDancer is one of the
		// RoleObjects assigned in ShowDressScore.
		if (mFirstPlaceDancer == mAnimFlowRoles[0].RoleObject)
		{
			if (mGameScreenshotCapture != null)
			{
				Debug.LogWarning("mGameScreenshotCapture is not null !!");
			}
			
			// The capture prefab drives the rest of the win path; OnScreenshotProcessFinished
			// later clears mIsScreenshotCapturing and enters the map.
			GameObject screenshotCaptureObj = Instantiate(Resources.Load(screenshotCaptureObjectPrefabName)) as GameObject;
			
			if (screenshotCaptureObj != null)
			{
				mGameScreenshotCapture = screenshotCaptureObj.GetComponent<GameScreenshotCapture>();
				mGameScreenshotCapture.onScreenshotProcessFinished += OnScreenshotProcessFinished;

				mIsScreenshotCapturing = true;
			}
			mDanceResult = true;
		}
		else //Dance failure
		{
			yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 0.5f));
			
			Vector3 tCameraPosition = new Vector3( 0.0f,
													mMainCamera.transform.localPosition.y,
													mMainCamera.transform.localPosition.z);
			mMainCamera.transform.localPosition = tCameraPosition;
			for (int i = 0;i < mDancerNumber;i ++)
			{
				mCharacterAnimPlayers[i].enabled = true;
				mCharacterAnimPlayers[i].UpdateAnimationDatas(mData.CharacterDancePoseAnimPlayerData, true, true);
			}

			mAwardEffects.SetActive(false);
			yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.clear, 0.5f));
			
			// The _01 popup is shown on a first open or when no reward video is ready; otherwise
			// the other popup is shown. Dance_TryAgain on it either restarts directly or goes
			// through a reward video.
			if (mData.isFristOpenGame || !TallenorAdRewardController.SharedController.IsAdReady())
			{ 
				mFinalScoreMenuObj_01.SetActive (true);
				iTween.ScaleFrom(mFinalScoreMenuObj_01, iTween.Hash(new object[]{"scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce}));
			}
			else
			{
				mFinalScoreMenuObj.SetActive (true);
				iTween.ScaleFrom (mFinalScoreMenuObj, iTween.Hash (new object[]{"scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce}));
			}


			yield return new WaitForSeconds(1.0f);
			mDanceResult = false;
		}
	}

	GameObject mNo2ScoreTotalObj;
	GameObject mNo1ScoreTotalObj;
	GameObject mNo3ScoreTotalObj;
    /// <summary>
    /// A white fade hides the switch of all three dancers back to pose animations. It then builds
    /// the total for each dancer. The player's spa, makeup and dress-up scores come from
    /// GameScoreManager; the rivals draw spa 15 to 49, makeup 10 to 49 and dress-up 25 to 49. Each
    /// total adds that dancer's dance score. It ranks the totals, shows one panel at a time with a
    /// star rating and a possible new-high badge, and then arms the award stage.
    /// </summary>
    IEnumerator ShowDressScore()
    {
        yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 0.5f));
		for (int i = 0;i < mDancerNumber;i ++)
		{
			mCharacterAnimPlayers[i].enabled = true;
			mCharacterAnimPlayers[i].UpdateAnimationDatas(mData.CharacterDancePoseAnimPlayerData, true, true);
		}
        yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.clear, 0.5f));

        int[] tTotalScores = new int[mDancerScores.Length];
        int[] tSpaScores = new int[mDancerScores.Length];
        int[] tMakeUpScores = new int[mDancerScores.Length];
        int[] tDressUpScores = new int[mDancerScores.Length];
        for (int i = 0;i < mDancerScores.Length;i ++)
        {
            if (i == 0)
            {
                tSpaScores[i] = GameScoreManager.SharedScore.SceneScore(GameSceneNames.SPA);
                tMakeUpScores[i] = GameScoreManager.SharedScore.SceneScore(GameSceneNames.MakeUp);
                tDressUpScores[i] = GameScoreManager.SharedScore.SceneScore(GameSceneNames.DressUp);
            }
            else
            {
                tSpaScores[i] = UnityEngine.Random.Range(15, mSpaHighScore);
                tMakeUpScores[i] = UnityEngine.Random.Range(10, mMakeupHighScore);
                tDressUpScores[i] = UnityEngine.Random.Range(25, mDressupHighScore);
            }
            tTotalScores[i] = tSpaScores[i] + tMakeUpScores[i] + tDressUpScores[i] + mDancerScores[i];
        }
        int tFristDanceScore = 0;
        int tScondDanceScore = 0;
        int tThirdDanceScore = 0;
        int tFristSpaScore = 0;
        int tScondSpaScore = 0;
        int tThirdSpaScore = 0;
        int tFristMakeupScore = 0;
        int tScondMakeupScore = 0;
        int tThirdMakeupScore = 0;
        int tFristDressupScore = 0;
        int tScondDressupScore = 0;
        int tThirdDressupScore = 0;
        int tFristTotalScore = 0;
        int tScondTotalScore = 0;
		int tThirdTotalScore = 0;
		
		// Denominator for the star ratios; with the default fields it is 390, unless the chart
		// changed mDanceHighScore.
		int tTotalHighScore = mSpaHighScore + mMakeupHighScore + mDressupHighScore + mDanceHighScore;
		// Read once before any panel appears, so all three checks below compare against the record
		// from before this round; GetInt gives 0 when the key is absent.
		int tStoredHighScore = PlayerPrefs.GetInt("HighScore");

        // Picks as first the index whose total is at least both others, then orders the other two.
        // Ties go to the last qualifying index, because a later i overwrites. For totals {100,
        // 100, 80}: i=0 gives first 0, second 1, third 2; then i=1 also qualifies, and since 80 <
        // 100 it gives first 1, second 0, third 2.
        for (int i = 0;i < tTotalScores.Length;i ++)
        {
            if (tTotalScores[i % tTotalScores.Length] >= tTotalScores[(i + 1) % tTotalScores.Length] && tTotalScores[i % tTotalScores.Length] >= tTotalScores[(i + 2) % tTotalScores.Length])
            {
                mFirstPlaceDancer = mAnimFlowRoles[i % tTotalScores.Length].RoleObject;
                tFristSpaScore = tSpaScores[i % tTotalScores.Length];
                tFristMakeupScore = tMakeUpScores[i % tTotalScores.Length];
                tFristDressupScore = tDressUpScores[i % tTotalScores.Length];
                tFristDanceScore = mDancerScores[i % tTotalScores.Length];
                tFristTotalScore = tTotalScores[i % tTotalScores.Length];
                if (tTotalScores[(i + 1) % tTotalScores.Length] >= tTotalScores[(i + 2) % tTotalScores.Length])
                {
                    mSecondPlaceDancer = mAnimFlowRoles[(i + 1) % tTotalScores.Length].RoleObject;
                    mThirdPlaceDancer = mAnimFlowRoles[(i + 2) % tTotalScores.Length].RoleObject;
                    tScondSpaScore = tSpaScores[(i + 1) % tTotalScores.Length];
                    tScondMakeupScore = tMakeUpScores[(i + 1) % tTotalScores.Length];
                    tScondDressupScore = tDressUpScores[(i + 1) % tTotalScores.Length];
                    tScondDanceScore = mDancerScores[(i + 1) % tTotalScores.Length];
                    tScondTotalScore = tTotalScores[(i + 1) % tTotalScores.Length];
                    tThirdSpaScore = tSpaScores[(i + 2) % tTotalScores.Length];
                    tThirdMakeupScore = tMakeUpScores[(i + 2) % tTotalScores.Length];
                    tThirdDressupScore = tDressUpScores[(i + 2) % tTotalScores.Length];
                    tThirdDanceScore = mDancerScores[(i + 2) % tTotalScores.Length];
                    tThirdTotalScore = tTotalScores[(i + 2) % tTotalScores.Length];
                }
                else
                {
                    mSecondPlaceDancer = mAnimFlowRoles[(i + 2) % tTotalScores.Length].RoleObject;
                    mThirdPlaceDancer = mAnimFlowRoles[(i + 1) % tTotalScores.Length].RoleObject;
                    tScondSpaScore = tSpaScores[(i + 2) % tTotalScores.Length];
                    tScondMakeupScore = tMakeUpScores[(i + 2) % tTotalScores.Length];
                    tScondDressupScore = tDressUpScores[(i + 2) % tTotalScores.Length];
                    tScondDanceScore = mDancerScores[(i + 2) % tTotalScores.Length];
                    tScondTotalScore = tTotalScores[(i + 2) % tTotalScores.Length];
                    tThirdSpaScore = tSpaScores[(i + 1) % tTotalScores.Length];
                    tThirdMakeupScore = tMakeUpScores[(i + 1) % tTotalScores.Length];
                    tThirdDressupScore = tDressUpScores[(i + 1) % tTotalScores.Length];
                    tThirdDanceScore = mDancerScores[(i + 1) % tTotalScores.Length];
                    tThirdTotalScore = tTotalScores[(i + 1) % tTotalScores.Length];
                }
            }
        }
        mScorePositionObj = GameObject.FindWithTag("DanceScorePos");
        mNo1ScoreTotalObj = GameGlobalDefs.AddChild(mScorePositionObj, Resources.Load("UI - GameObject - ScoreTotal - NO1", typeof(GameObject)) as GameObject);
        // The panel takes the dancer's screen x, then shifts down 165 local units; the second and
        // third panels shift by 215.
        mNo1ScoreTotalObj.transform.position = MainCameraWordPosToUiCameraWordPos(mFirstPlaceDancer.transform);
        mNo1ScoreTotalObj.transform.localPosition += new Vector3(0.0f, -165f, 0.0f);
        mNo1ScoreTotalObj.transform.FindChild("UI - Label - ScoreSpa").GetComponent<UILabel>().text = tFristSpaScore.ToString();
        mNo1ScoreTotalObj.transform.FindChild("UI - Label - ScoreMakeUp").GetComponent<UILabel>().text = tFristMakeupScore.ToString();
        mNo1ScoreTotalObj.transform.FindChild("UI - Label - ScoreDressUp").GetComponent<UILabel>().text = tFristDressupScore.ToString();
        mNo1ScoreTotalObj.transform.FindChild("UI - Label - ScoreDance").GetComponent<UILabel>().text = tFristDanceScore.ToString();
        mNo1ScoreTotalObj.transform.FindChild("UI - Label - ScoreTotal").GetComponent<UILabel>().text = tFristTotalScore.ToString();
		GameObject tNewHighObj = mNo1ScoreTotalObj.transform.FindChild("UI - Sprite - NewHigh").gameObject;
		tNewHighObj.SetActive(false);
        // Slides the panel in from local x -200 to where it was just placed.
        iTween.MoveFrom(mNo1ScoreTotalObj, iTween.Hash(new object[] { "position", new Vector3(-200f, mNo1ScoreTotalObj.transform.position.y, mNo1ScoreTotalObj.transform.position.z), "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.easeInOutElastic }));
        yield return new WaitForSeconds(1f);
        // For example, a first-place total of 300 out of 390 is about 0.77, which plays
        // "Dance_UI_Star4_5". The first place never shows fewer than four stars.
        float tFristStarValue = (float)tFristTotalScore / tTotalHighScore;
        Animation tFristStarAni = mNo1ScoreTotalObj.transform.FindChild("UI - Obj - Stars").GetComponent<Animation>();
        if(tFristStarValue >= 0.9f)
            tFristStarAni.Play("Dance_UI_Star5");
        else if(tFristStarValue >= 0.7f)
            tFristStarAni.Play("Dance_UI_Star4_5");
        else
            tFristStarAni.Play("Dance_UI_Star4");
        yield return new WaitForSeconds(1.5f);
        // The badge and save happen only on the panel that belongs to the player, and only when
        // that total is at least the stored record.
        if (mFirstPlaceDancer == mAnimFlowRoles[0].RoleObject && tFristTotalScore >= tStoredHighScore)
        {
			tNewHighObj.SetActive (true);
			iTween.ScaleFrom(tNewHighObj, iTween.Hash(new object[]{"scale", Vector3.one * 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic}));

			yield return new WaitForSeconds (0.3f);
			
			PlayerPrefs.SetInt("HighScore", tFristTotalScore);
			mData.SaveRecord ();
        }
        mNo2ScoreTotalObj = GameGlobalDefs.AddChild(mScorePositionObj, Resources.Load("UI - GameObject - ScoreTotal - NO2", typeof(GameObject)) as GameObject);
        mNo2ScoreTotalObj.transform.position = MainCameraWordPosToUiCameraWordPos(mSecondPlaceDancer.transform);
        mNo2ScoreTotalObj.transform.localPosition += new Vector3(0.0f, -215f, 0.0f); 
        mNo2ScoreTotalObj.transform.FindChild("UI - Label - ScoreSpa").GetComponent<UILabel>().text = tScondSpaScore.ToString();
        mNo2ScoreTotalObj.transform.FindChild("UI - Label - ScoreMakeUp").GetComponent<UILabel>().text = tScondMakeupScore.ToString();
        mNo2ScoreTotalObj.transform.FindChild("UI - Label - ScoreDressUp").GetComponent<UILabel>().text = tScondDressupScore.ToString();
        mNo2ScoreTotalObj.transform.FindChild("UI - Label - ScoreDance").GetComponent<UILabel>().text = tScondDanceScore.ToString();
        mNo2ScoreTotalObj.transform.FindChild("UI - Label - ScoreTotal").GetComponent<UILabel>().text = tScondTotalScore.ToString();
		tNewHighObj = mNo2ScoreTotalObj.transform.FindChild("UI - Sprite - NewHigh").gameObject;
		tNewHighObj.SetActive(false);
        iTween.MoveFrom(mNo2ScoreTotalObj, iTween.Hash(new object[] { "position", new Vector3(-200f, mNo2ScoreTotalObj.transform.position.y, mNo2ScoreTotalObj.transform.position.z), "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.easeInOutElastic }));
        yield return new WaitForSeconds(1f);
        float tScondStarValue = (float)tScondTotalScore / tTotalHighScore;
        Animation tScondStarAni = mNo2ScoreTotalObj.transform.FindChild("UI - Obj - Stars").GetComponent<Animation>();
        // Second place uses a lower star range, from 2.5 to 3.5 stars, with cut-offs at 0.7 and
        // 0.4 of the maximum.
        if (tScondStarValue >= 0.7f)
            tScondStarAni.Play("Dance_UI_Star3_5");
        else if (tScondStarValue >= 0.4f)
            tScondStarAni.Play("Dance_UI_Star3");
        else
            tScondStarAni.Play("Dance_UI_Star2_5");
         yield return new WaitForSeconds(1.2f);
		if (mSecondPlaceDancer == mAnimFlowRoles[0].RoleObject && tScondTotalScore >= tStoredHighScore)
        {
			tNewHighObj.SetActive (true);
			iTween.ScaleFrom(tNewHighObj, iTween.Hash(new object[]{"scale", Vector3.one * 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic}));
			
			yield return new WaitForSeconds (0.3f);
			
			PlayerPrefs.SetInt("HighScore", tScondTotalScore);
			mData.SaveRecord ();
        }
        mNo3ScoreTotalObj = GameGlobalDefs.AddChild(mScorePositionObj, Resources.Load("UI - GameObject - ScoreTotal - NO3", typeof(GameObject)) as GameObject);
        mNo3ScoreTotalObj.transform.position = MainCameraWordPosToUiCameraWordPos(mThirdPlaceDancer.transform);
        mNo3ScoreTotalObj.transform.localPosition += new Vector3(0.0f, -215f, 0.0f);
        mNo3ScoreTotalObj.transform.FindChild("UI - Label - ScoreSpa").GetComponent<UILabel>().text = tThirdSpaScore.ToString();
        mNo3ScoreTotalObj.transform.FindChild("UI - Label - ScoreMakeUp").GetComponent<UILabel>().text = tThirdMakeupScore.ToString();
        mNo3ScoreTotalObj.transform.FindChild("UI - Label - ScoreDressUp").GetComponent<UILabel>().text = tThirdDressupScore.ToString();
        mNo3ScoreTotalObj.transform.FindChild("UI - Label - ScoreDance").GetComponent<UILabel>().text = tThirdDanceScore.ToString();
        mNo3ScoreTotalObj.transform.FindChild("UI - Label - ScoreTotal").GetComponent<UILabel>().text = tThirdTotalScore.ToString();
		tNewHighObj = mNo3ScoreTotalObj.transform.FindChild("UI - Sprite - NewHigh").gameObject;
		tNewHighObj.SetActive(false);
        iTween.MoveFrom(mNo3ScoreTotalObj, iTween.Hash(new object[] { "position", new Vector3(-200f, mNo3ScoreTotalObj.transform.position.y, mNo3ScoreTotalObj.transform.position.z), "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.easeInOutElastic }));
        yield return new WaitForSeconds(1f);
        float tThirdStarValue = (float)tThirdTotalScore / tTotalHighScore;
        Animation tThirdStarAni = mNo3ScoreTotalObj.transform.FindChild("UI - Obj - Stars").GetComponent<Animation>();
        // Third place ranges from 1 to 2 stars, with the same 0.7 and 0.4 cut-offs.
        if (tThirdStarValue >= 0.7f)
            tThirdStarAni.Play("Dance_UI_Star2");
        else if (tThirdStarValue >= 0.4f)
            tThirdStarAni.Play("Dance_UI_Star1_5");
        else
            tThirdStarAni.Play("Dance_UI_Star1");
		yield return new WaitForSeconds(0.6f);
		if (mThirdPlaceDancer == mAnimFlowRoles[0].RoleObject && tThirdTotalScore >= tStoredHighScore)
        {
			tNewHighObj.SetActive (true);
			iTween.ScaleFrom(tNewHighObj, iTween.Hash(new object[]{"scale", Vector3.one * 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic}));
			
			yield return new WaitForSeconds (0.3f);

			PlayerPrefs.SetInt("HighScore", tThirdTotalScore);
			mData.SaveRecord ();
        }
        // A tap during the three-second wait can start GetAwards early through
        // ProcessSceneTapAfterBase. The status check afterwards keeps the award from starting
        // twice, and PlayEnd setting None also stops it.
        ChangePlayStatus(PlayStatus.ShowScoreFinished);
        yield return new WaitForSeconds(3.0f);
        if (mPlayStatus == PlayStatus.ShowScoreFinished)
        {
            ChangePlayStatus(PlayStatus.GetAwards);
        }
    }

    /// <summary>
    /// Waits until the end of the frame before destroying the three panels; each field is nulled so
    /// it can be called when some panels do not exist.
    /// </summary>
    IEnumerator HideDressScore()
    {
        yield return new WaitForEndOfFrame();
		if (mNo2ScoreTotalObj != null)
        {
			Destroy(mNo2ScoreTotalObj);
			mNo2ScoreTotalObj = null;
        }

		if (mNo1ScoreTotalObj != null)
        {
			Destroy(mNo1ScoreTotalObj);
			mNo1ScoreTotalObj = null;
        }

		if (mNo3ScoreTotalObj != null)
        {
			Destroy(mNo3ScoreTotalObj);
			mNo3ScoreTotalObj = null;
        }
    }

    /// <summary>
    /// Projects the dancer to the screen, keeps only the screen x, and unprojects that point
    /// through the UI camera with y forced to 0, so the panels line up horizontally under their
    /// dancers. Rival 1's panel is nudged 0.1 left and rival 2's 0.1 right in world units.
    /// </summary>
    private Vector3 MainCameraWordPosToUiCameraWordPos(Transform pDancerTrans)
    {
        Vector3 tDancerUIPosition = mMainCamera.WorldToScreenPoint(pDancerTrans.position);
		tDancerUIPosition.y = 0.0f;
		tDancerUIPosition.z = 0.0f;
        Camera tUiCamera = mMainController.SceneUIRootTrans.GetComponent<Camera>();
        Vector3 tNewDancerPosition = tUiCamera.ScreenToWorldPoint(tDancerUIPosition);
        tNewDancerPosition.y = 0.0f;
        if (pDancerTrans == mAnimFlowRoles[1].RoleObject.transform)
        {
			tNewDancerPosition.x -= 0.1f;
        }
        else if (pDancerTrans == mAnimFlowRoles[2].RoleObject.transform)
        {
			tNewDancerPosition.x += 0.1f;
        }
        return tNewDancerPosition;
    }

    /// <summary>
    /// Runs each time the Dance stage is entered, including Try Again. It finds the live ranking
    /// labels and panels by name, fills in the names and current scores, and starts loading the
    /// chosen chart from streaming assets. The dance itself starts in DanceDataDownloadFinished.
    /// </summary>
    void InitDanceData()
    {
	mShowTime = GameObject.FindWithTag("DanceShowTime");
	mShowTimeParticles = mShowTime.GetComponentsInChildren<ParticleSystem>();
	mCameraDanceTrans = GameObject.FindWithTag("CameraDance").transform;
	mCameraDancePosTrans = GameObject.FindWithTag("CameraDance_Pos").transform;
	mCameraDanceFocusTrans = GameObject.FindWithTag("CameraDance_Focus").transform;
	mTallenorName = GameObject.Find("Label - Tallenor").GetComponent<UILabel>();
	mDance1Name = GameObject.Find("Label - Dancer1").GetComponent<UILabel>();
	mDance2Name = GameObject.Find("Label - Dancer2").GetComponent<UILabel>();
	mTallenorScoreLabel = GameObject.Find("Label - Tallenor - Score").GetComponent<UILabel>();
	mDancer1ScoreLabel = GameObject.Find("Label - Dancer1 - Score").GetComponent<UILabel>();
	mDancer2ScoreLabel = GameObject.Find("Label - Dancer2 - Score").GetComponent<UILabel>();

	mDanceScoreObj[0] = GameObject.Find("Score - Tallenor");
	mDanceScoreObj[1] = GameObject.Find("Score - Dancer1");
	mDanceScoreObj[2] = GameObject.Find("Score - Dancer2");
	
	mTallenorName.text = mPlayerName[0];
	mDance1Name.text = mPlayerName[1];
	mDance2Name.text = mPlayerName[2];
	
	mTallenorScoreLabel.text = mDancerScores[0].ToString();
	mDancer1ScoreLabel.text = mDancerScores[1].ToString();
	mDancer2ScoreLabel.text = mDancerScores[2].ToString();

	mDancePositionObj = GameObject.FindWithTag("DanceButtonPos");

	TallenorDanceDataManager tLoader = new TallenorDanceDataManager();
	String tDanceDataPath = Path.Combine(Application.streamingAssetsPath, mDanceDataFile);
	StartCoroutine(tLoader.DownloadDanceData(tDanceDataPath, DanceDataDownloadFinished));
    }

	void DanceDataDownloadFinished(TallenorDanceButtonIndexData pIndexData)
	{
		// A failed or empty load only logs; the stage stays Dance with no dance running.
		if (pIndexData == null)
		{
			Debug.LogWarning(GetType() + "->DanceDataDownloadFinished: index data download failed.");
			return;
		}
		if (pIndexData.AppDatas == null || pIndexData.AppDatas.Length <= 0)
		{
			Debug.LogWarning(GetType() + "->DanceDataDownloadFinished: can NOT get app datas.");
			return;
		}
		
		mDanceIndexData = pIndexData;

		// mIsDancing is cleared here, so StartDance's setup block runs on every start, retries
		// included.
		mIsDancing = false;
		mStartDanceTime = 0;
		mCurDanceBtnIndex = 0;
		// For example, a chart of 60 entries sets the dance maximum to 60 times ScorePerfect.
		mDanceHighScore = mDanceIndexData.AppDatas.Length * DanceSceneButton.ScorePerfect;
		
		StartCoroutine(StartDance());
	}

    /// <summary>
    /// The main dance loop. It polls about every 0.01 s and runs until rival 1 has started its last
    /// clip and finished playing it. Each pass advances every dancer through mCurDanceOrder, steers
    /// the camera, spawns due buttons, handles the angry state and fires the timed events.
    /// Afterwards it tears down the dance-only visuals and moves to ShowScore.
    /// </summary>
    IEnumerator StartDance()
    {
	    	mData.SetNextDailyPresentStartTime();

		if (mData.isFristOpenGame)
		{
			mData.FirstFromDance=true;
			mData.FirstFromCover=false;

		}

    	yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 0.5f));
    	
		yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.clear, 0.5f));
		// Slides the pause button in to local x 67; the end of the dance slides it back to -67.
		iTween.MoveTo(mPauseDance.gameObject, iTween.Hash(new object[]{"position", new Vector3(67, mPauseDance.transform.localPosition.y, mPauseDance.transform.localPosition.z),"islocal", true,
													 "time", 0.2f, "easetype", iTween.EaseType.easeInOutElastic}));
    	
    	// Per-dancer index of the next clip in mCurDanceOrder; each dancer advances on its own
    	// whenever its current clip ends.
    	int[] tCurDanceOrderNumber = new int[3]{0, 0, 0};

    	if (!mIsDancing)
    	{
	      mCurDanceOrder = mDanceOrder1;
	      
	      GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.Dance_Music), false);
	      
	      for (int i = 0;i < mDancerNumber;i ++)
	      {
	      	// Idle players are stopped so clips from mCurDanceOrder can play directly on each
	      	// Animation component.
	      	mCharacterAnimPlayers[i].StopAnimation();
	      	mCharacterAnimPlayers[i].enabled = false;
	      }
	      
	      mCameraDanceTrans.animation.Play();

	      mIsDancing = true;
	      mStartDanceTime = Time.time;
	      mCurDanceBtnIndex = 0;
			mFristShowTime = false;
			mFristShowTimeEnd = false;
			mSecondShowTime = false;
			mSecondShowTimeEnd = false;
			mSecondShowRead321 = false;
			mFristRead321 = false;
			mReadGo = false;
			isAngery = false;

			mMissCount = 0;
			mAllCombo = true;
			
	      mCombo = 0;
	      mDanceResult = false;
	      
			mDanceRanking.animation.Play("Dance_UI_Ranking_Appear");
	      
		  // A shadow follows the player's root bone 0.02 below; CleanDanceShadow removes it when
		  // the loop ends.
		  mCharacterShadowObject = GameGlobalDefs.AddChild(m3DSceneRoot, null, mShadowObjectPrefab);
		  SetObjectFollowDancer(mCharacterTrans, mData.CharacterRootBoneName, mCharacterShadowObject);
		  mCharacterShadowObject.GetComponent<TallenorSceneObjectShadow>().ShadowPositionY = -0.02f;

	      mLHandTrail.SetActive(true);
	      mRHandTrail.SetActive(true);
    	}

    	while (tCurDanceOrderNumber[1] < mCurDanceOrder.Length || mAnimFlowRoles[1].RoleObject.animation.isPlaying)
    	{
	      // The countdown and "go" objects hide themselves once their animations stop.
	      if (!mReadGoObj.animation.isPlaying)
	      {
	      	mReadGoObj.SetActive(false);
	      }

	      	if (!mRead321Obj.animation.isPlaying)
	      	{
	      		mRead321Obj.SetActive(false);
	      	}

			if (isAngery)
			{
				string tCurName = null;

				// Recovery waits until the "daduan" clip ends; only then do the trails return and
				// the miss count reset.
				if (!mAnimFlowRoles[0].RoleObject.animation.isPlaying)
	     		{
	     			isAngery = false;
	     			mLHandTrail.SetActive(true);
	      		mRHandTrail.SetActive(true);

	     			mMissCount = 0;

	     			// After the angry animation, the player rejoins at whatever move rival 1 is
	     			// playing, at the same normalized time, so the three stay in step. If rival 1
	     			// is between clips, no name matches and the player starts rival 1's next move
	     			// with it below.
	     			tCurDanceOrderNumber[0] = tCurDanceOrderNumber[1];
	     			for (int i=0;i<mCurDanceOrder.Length;i++)
				    {
				     	if (mAnimFlowRoles[1].RoleObject.animation.IsPlaying(mCurDanceOrder[i]))
				     	{
				     		tCurName = mCurDanceOrder[i];
				     		break;
				     	}
				    }

					if (tCurName != null)
					{
					mAnimFlowRoles[0].RoleObject.animation[tCurName].normalizedTime = mAnimFlowRoles[1].RoleObject.animation[tCurName].normalizedTime;

	     			mAnimFlowRoles[0].RoleObject.animation.Play(tCurName);
					}
     			}

			}

	      // Any dancer whose Animation is idle starts the next clip in the shared order, so
	      // dancers stay roughly in step without a common clock.
	      for (int i = 0;i < mDancerNumber;i ++)
	      {
	      	if (!mAnimFlowRoles[i].RoleObject.animation.isPlaying)
	      	{
	      		mAnimFlowRoles[i].RoleObject.animation.Play(mCurDanceOrder[tCurDanceOrderNumber[i]]);
	      		tCurDanceOrderNumber[i]++;
	      	}
	      }

	      // Eases the main camera toward the animated dance camera transforms over 0.1 s each
	      // pass, instead of snapping to them as the entrance does.
	      iTween.MoveUpdate(mMainCamera.gameObject, mCameraDancePosTrans.position, 0.1f);

	      iTween.LookUpdate(mMainCamera.gameObject, mCameraDanceFocusTrans.position, 0.1f);

	      // Spawns every entry whose ShowTime minus LeadTime has elapsed since the start. For
	      // example, an entry with ShowTime 10 appears once the elapsed time reaches 10 minus
	      // LeadTime. The inner loop catches up on all overdue entries in one pass.
	      while (mCurDanceBtnIndex < mDanceIndexData.AppDatas.Length && mDanceIndexData.AppDatas[mCurDanceBtnIndex].ShowTime - DanceSceneButton.LeadTime <= Time.time - mStartDanceTime)
	      {
		      if (mDanceIndexData.AppDatas[mCurDanceBtnIndex].oneButtonClickDatas != null)
		      {
		      	foreach(TallenorDanceOneButtonClickData oneBtnClickData in mDanceIndexData.AppDatas[mCurDanceBtnIndex].oneButtonClickDatas)
		      	{
		        	GameObject tOneClickObj = GameGlobalDefs.AddChild(mDancePositionObj, Resources.Load("UI - Sprite Button - Dance - Click", typeof(GameObject)) as GameObject);
		        	DanceSceneButtonClick tButton = tOneClickObj.GetComponent<DanceSceneButtonClick>();
		        	tButton.Init();
		        	// Buttons made while the player is angry are created as not clickable;
		        	// AddScore receives that flag and does not count their misses.
		        	tButton.SetButtonPosition(oneBtnClickData, !isAngery);

					// When music is off, each button's click sounds are disabled on the new
					// instance.
					if (!GameGlobalDefs.Settings_MusicIsOn)
					{
						foreach (UIPlaySound tUIPlaySound in tButton.GetComponentsInChildren<UIPlaySound>())
						{
							tUIPlaySound.enabled = false;
						}
					}
		      	}
		      }
		      
		      if (mDanceIndexData.AppDatas[mCurDanceBtnIndex].twoButtonClickDatas != null)
		      {
		      	foreach(TallenorDanceTwoButtonClickData twoBtnClickData in mDanceIndexData.AppDatas[mCurDanceBtnIndex].twoButtonClickDatas)
		      	{
		        	GameObject tTwoClickObj = GameGlobalDefs.AddChild(mDancePositionObj, Resources.Load("UI - Sprite Button - Dance - DoubleClick", typeof(GameObject)) as GameObject);
		        	DanceSceneButtonDoubleClick tButton = tTwoClickObj.GetComponent<DanceSceneButtonDoubleClick>();
		        	tButton.init();
		        	tButton.setButtonPosition(twoBtnClickData, !isAngery);     

					if (!GameGlobalDefs.Settings_MusicIsOn)
					{
						foreach (UIPlaySound tUIPlaySound in tButton.GetComponentsInChildren<UIPlaySound>())
						{
							tUIPlaySound.enabled = false;
						}
					}
		      	}
		      }
		      mCurDanceBtnIndex += 1;
	      }
	      
	     // Three consecutive clickable misses switch the player character to "daduan" and hide the
	     // trails; the isAngery block above restores the dance when that clip ends.
	     if (mMissCount >= 3)
	     {
	     	mAnimFlowRoles[0].RoleObject.animation.Play("daduan");
	     	isAngery = true;
	     	mLHandTrail.SetActive(false);
	      	mRHandTrail.SetActive(false);
	     }
	      
		  // Timeline from the dance start: countdown at 1.2 s, show time from 40 s to 56 s, and a
		  // second countdown at 53 s. Each event is guarded by its own flag.
		  if (Time.time - mStartDanceTime >= 1.2f && !mFristRead321) 
		  {
				mFristRead321 = true;
			  	mRead321Obj.SetActive(true);
			  	mRead321Obj.animation.Play();
		  }

			if (Time.time - mStartDanceTime >= 53 && !mSecondShowRead321)
			{
				mSecondShowRead321 = true;
			  	mRead321Obj.SetActive(true);
			  	mRead321Obj.animation.Play();
			}

	      	if (Time.time - mStartDanceTime >= 40 && !mFristShowTime) 
	      	{
				mIsShowTimed = true;
                // While mIsShowTimed is set, AddScore will not turn the combo object back on, so
                // it stays hidden during show time.
                mComboShowingBeforeShowtime = mComboObj.IsEffectShowing();
                mComboObj.hideEffect();

                if (mAllCombo)
                {
                    mAllComboObj.SetActive(true);
                    mAllComboObj.animation.Play("Dance_UI_ShowAllCombo");
                }
	        	mFristShowTime = true;
				if (mShowTimeEffects != null)
				{
					mShowTimeEffects.SetActive(true);
				}
	        	mShowTime.animation.Play("Dance_UI_ShowTime_Appear");
				if (GameGlobalDefs.Settings_MusicIsOn)
				{
					mShowTime.audio.Play();
				}
	      		foreach (ParticleSystem particle in mShowTimeParticles) 
	      		{
	        		particle.Play();
	      		}
	      		mDanceRanking.animation.Play("Dance_UI_Ranking_DisAppear");
	      	}
	      	if (Time.time - mStartDanceTime >= 56 && !mFristShowTimeEnd) 
	      	{
				mIsShowTimed = false;
                if (mComboShowingBeforeShowtime)
                {
                    mComboObj.showEffect();
                }

                if (mAllCombo)
                {
                    mAllComboObj.SetActive(false);
                }
                // Starts a fresh all-combo run after show time.
                mAllCombo = true;

	        	mFristShowTimeEnd = true;
				if (mShowTimeEffects != null)
				{
					mShowTimeEffects.SetActive(false);
				}
				mDanceRanking.animation.Play("Dance_UI_Ranking_Appear");
	      	  }
		  // Scaled time: while the pause popup sets timeScale to 0, this wait and every
		  // Time.time-based timing above stand still.
		  yield return new WaitForSeconds(0.01f);
  	}

	if (GameGlobalDefs.Settings_MusicIsOn)
	{
		mCameraDanceTrans.audio.Play();
	}
	
	CleanDanceShadow();
	mDanceRanking.animation.Play("Dance_UI_Ranking_DisAppear");
	mLHandTrail.SetActive(false);
	mRHandTrail.SetActive(false);
    	mComboObj.hideEffect();
    	mAllComboObj.SetActive(false);
    	iTween.MoveTo(mPauseDance.gameObject, iTween.Hash(new object[]{"position", new Vector3(-67, mPauseDance.transform.localPosition.y, mPauseDance.transform.localPosition.z),"islocal", true,
													 "time", 0.2f, "easetype", iTween.EaseType.easeInOutElastic}));
    	// ShowDressScore begins the results; canShowRateUsPopup is set on GameData once the dance
    	// is done.
    	ChangePlayStatus(PlayStatus.ShowScore);
    	mData.canShowRateUsPopup = true;
    }

     /// <summary>
     /// Handler for DanceSceneButton.sendScore. A miss breaks the combo, and it counts toward the
     /// angry state only when the button was clickable. A hit tallies its grade, resets the miss
     /// run and grows the combo; combo display starts from the second hit in a row. Both rivals get
     /// the player's score plus a random offset, clamped to the ScoreMiss to ScorePerfect range, so
     /// they follow the player's play.
     /// </summary>
     private void AddScore(int pScore, bool pCanClick)
	{
		if (pScore == DanceSceneButton.ScoreMiss)
		{
			mAllCombo = false;
			if (pCanClick)
			{
				mMissCount++;
			}
			mCombo = 0;
			mComboObj.hideEffect();
		}
		else
		{
			if (pScore == DanceSceneButton.ScoreGood)
			{
				mGoodCount++;
			}
			if (pScore == DanceSceneButton.ScoreCool)
			{
				mCoolCount++;
			}
			if (pScore == DanceSceneButton.ScorePerfect)
			{
				mPerfectCount++;
			}
			mMissCount = 0;

			mCombo++;
			if (mCombo > 1 && !mComboObj.gameObject.activeSelf && !mIsShowTimed)
			{
				mComboObj.gameObject.SetActive(true);
			}
			// Receives the combo minus one, so the third hit in a row passes 2.
			mComboObj.addScoreEffect(mCombo - 1);
		}
		mDancerScores[0] += pScore;

		mTallenorScoreLabel.text = mDancerScores[0].ToString();

		int tRivalScore;
		if (mData.isFristOpenGame)
		{
			// int Random.Range excludes its max. On a first open, rival 1 gets +0 to +2 and rival
			// 2 gets +0 to +1. Otherwise rival 1 gets -2 to +2 and rival 2 gets -2 to +1, so rival
			// 2 trails slightly on average.
			tRivalScore = pScore + UnityEngine.Random.Range(0,3);
		}
		else
		{
			tRivalScore = pScore + UnityEngine.Random.Range(-2,3);
		}
		// The clamp keeps a boosted Perfect at ScorePerfect and a lowered Miss at ScoreMiss.
		mDancerScores[1] += Mathf.Clamp(tRivalScore, DanceSceneButton.ScoreMiss, DanceSceneButton.ScorePerfect);
		mDancer1ScoreLabel.text = mDancerScores[1].ToString();

		if (mData.isFristOpenGame)
		{
			tRivalScore = pScore + UnityEngine.Random.Range(0,2);
		}
		else
		{
			tRivalScore = pScore + UnityEngine.Random.Range(-2,2);
		}

		mDancerScores[2] += Mathf.Clamp(tRivalScore, DanceSceneButton.ScoreMiss, DanceSceneButton.ScorePerfect);
		mDancer2ScoreLabel.text = mDancerScores[2].ToString();
			
		// This uses the same circular ranking as ShowDressScore and moves each score panel to y
		// 50, 0 or -50 for first, second or third, only when a rank changes. The m*PlaceIndex fields
		// hold the current placement between calls.
		for (int i = 0;i < mDancerScores.Length;i ++)
		{
			if (mDancerScores[i % mDancerScores.Length] >= mDancerScores[(i + 1) % mDancerScores.Length] && mDancerScores[i % mDancerScores.Length] >= mDancerScores[(i + 2) % mDancerScores.Length])
			{
					
			    // The swap sound comes from the AudioSource of the panel at mFirstPlaceIndex.
			    if (mFirstPlaceIndex != i % mDancerScores.Length)
			    {

					if (GameGlobalDefs.Settings_MusicIsOn)
					{
						mDanceScoreObj[mFirstPlaceIndex].audio.Play();
					}
			      mFirstPlaceIndex = i % mDancerScores.Length;

			      iTween.MoveTo(mDanceScoreObj[mFirstPlaceIndex], iTween.Hash(new object[]{"position", new Vector3(0, 50, 0),"islocal", true,
			      															   "time", 0.3f, "easetype", iTween.EaseType.easeInOutElastic}));
			    }
				  
				if (mDancerScores[(i + 1) % mDancerScores.Length] >= mDancerScores[(i + 2) % mDancerScores.Length])
				{

			    	if (mSecondPlaceIndex != (i + 1) % mDancerScores.Length)
			    	{


						if (GameGlobalDefs.Settings_MusicIsOn)
						{
							mDanceScoreObj[mFirstPlaceIndex].audio.Play();
						}
						
			      		mSecondPlaceIndex = (i + 1) % mDancerScores.Length;
			      		iTween.MoveTo(mDanceScoreObj[mSecondPlaceIndex], iTween.Hash(new object[]{"position", new Vector3(0, 0, 0),"islocal", true,
			      															   "time", 0.3f, "easetype", iTween.EaseType.easeInOutElastic}));
			    	}

			    	if (mThirdPlaceIndex != (i + 2) % mDancerScores.Length)
			    	{

					if (GameGlobalDefs.Settings_MusicIsOn)
					{
						mDanceScoreObj[mFirstPlaceIndex].audio.Play();
					}
						
			      		mThirdPlaceIndex = (i + 2) % mDancerScores.Length;
			      		iTween.MoveTo(mDanceScoreObj[mThirdPlaceIndex], iTween.Hash(new object[]{"position", new Vector3(0, -50, 0),"islocal", true,
			      															   "time", 0.3f, "easetype", iTween.EaseType.easeInOutElastic}));
					}
				}
				else
				{

			    	if (mSecondPlaceIndex != (i + 2) % mDancerScores.Length)
			    	{

							if (GameGlobalDefs.Settings_MusicIsOn)
							{
								mDanceScoreObj[mFirstPlaceIndex].audio.Play();
							}

			      		mSecondPlaceIndex = (i + 2) % mDancerScores.Length;
			      		iTween.MoveTo(mDanceScoreObj[mSecondPlaceIndex], iTween.Hash(new object[]{"position", new Vector3(0, 0, 0),"islocal", true,
			      															   "time", 0.3f, "easetype", iTween.EaseType.easeInOutElastic}));
			    	}

			    	if (mThirdPlaceIndex != (i + 1) % mDancerScores.Length)
			    	{


					if (GameGlobalDefs.Settings_MusicIsOn)
					{
						mDanceScoreObj[mFirstPlaceIndex].audio.Play();
					}

 			     			mThirdPlaceIndex = (i + 1) % mDancerScores.Length;
			      		iTween.MoveTo(mDanceScoreObj[mThirdPlaceIndex], iTween.Hash(new object[]{"position", new Vector3(0, -50, 0),"islocal", true,
			      															   "time", 0.3f, "easetype", iTween.EaseType.easeInOutElastic}));
			    	}
				}
			}
	      }
    }

    #endregion

	#region Scene UI

	/// <summary>
	/// Finds the popups, countdown images, combo objects and home button by name. It wires the
	/// pause switch and every sprite button under the UI root to the shared handlers and hides each
	/// popup until the flow needs it. The store subscription here is removed in CleanUI.
	/// </summary>
	protected override void InitUI()
	{
		base.InitUI();
		
		mFinalScoreMenuObj = GameObject.Find("UI Panel - Popup DanceContinue");
		mFinalScoreMenuObj_01 = GameObject.Find("UI Panel - Popup DanceContinue_01");
		mSelectHardPopupObj = GameObject.Find("UI Panel - Popup DanceHardSelect");
		mSelectHardPopupObj_Tutorial = GameObject.Find("UI Panel - Popup DanceHardSelect_Tutorial");
		mDanceRanking = GameObject.Find("UI - Texture - Score BG");
		mReadGoObj = GameObject.Find("UI - Texture - Read GO");
		mRead321Obj = GameObject.Find("UI - Texture - 321");
		mHomeBtn = GameObject.Find("UI - Sprite Button (map)");
		
		mComboObj = GameObject.Find("Sprite - Combo").GetComponent<GameUIScoreEffects>();
		
	    	mAllComboObj = GameObject.Find("Sprite - AllCombo");
	    
		mPauseDance = mUiRootTrans.GetComponentInChildren<GameUISwitchSpriteIDButton>();
		mPauseDance.onWidgetClicked += OnSwitchSpriteButtonClicked;
		mPauseDance.onWidgetPressed += OnSwitchSpriteButtonPressed;
		
		GameUISpriteIDButton []tButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		
		foreach (GameUISpriteIDButton tButton in tButtons)
		{
			tButton.onWidgetClicked += OnSpriteButtonClicked;
			tButton.onWidgetPressed += OnSpriteButtonPressed;
		}
		
		mFinalScoreMenuObj.SetActive(false);
		mFinalScoreMenuObj_01.SetActive(false);
		mSelectHardPopupObj.SetActive(false);
		mSelectHardPopupObj_Tutorial.SetActive(false);
		mReadGoObj.SetActive(false);
		mRead321Obj.SetActive(false);
		mComboObj.gameObject.SetActive(false);
		
	    	mAllComboObj.SetActive(false);
	    
	    	mStoreController.onStoreEvent += OnStoreProcessEvent;
	}

	/// <summary>
	/// Drops the name label references and zeroes the dance scores, so the next visit starts from 0
	/// in InitDanceData's labels.
	/// </summary>
	protected override void CleanUI()
	{
		if (mTallenorName != null)
		{
			mTallenorName = null;
		}
		
		if (mDance1Name != null)
		{
			mDance1Name = null;
		}
		
		if (mDance2Name != null)
		{
			mDance2Name = null;
		}
		
		for (int i = 0;i < mDancerScores.Length;i ++)
		{
			mDancerScores[i] = 0;
		}
		
		mStoreController.onStoreEvent -= OnStoreProcessEvent;
	    
		base.CleanUI();
	}

	#endregion
	
	#region Scene sound
	
	/// <summary>
	/// When music is off, stops environment AudioSources that start on awake; if no environment
	/// root is set, only the base switch runs.
	/// </summary>
	public override void SwitchSceneSound(bool pEnabled)
	{
		base.SwitchSceneSound(pEnabled);

		if (mEnvironmentRootObj != null && !GameGlobalDefs.Settings_MusicIsOn)
		{
			AudioSource[] tAudioSources = mEnvironmentRootObj.GetComponentsInChildren<AudioSource>();

			if (tAudioSources != null)
			{
				foreach (AudioSource audioSource in tAudioSources)
				{
					if (audioSource.playOnAwake)
					audioSource.Stop();
				}
			}
		}

	}

	#endregion

	#region Scene update & UI response & start & end

	/// <summary>
	/// The dance is driven by the StartDance coroutine, so the Dance case needs no per-frame work
	/// here.
	/// </summary>
	protected override void PlayUpdate()
	{
		base.PlayUpdate();
		
		switch (mPlayStatus)
		{
		case PlayStatus.Dance:
			break;
		}
	}

	protected override void PlayStart()
	{
		base.PlayStart();
		
	}

	/// <summary>
	/// Setting None first stops ShowDressScore from moving on to the award after the scene starts
	/// ending.
	/// </summary>
	protected override void PlayEnd()
	{
		ChangePlayStatus(PlayStatus.None);
		base.PlayEnd();
	}

	/// <summary>
	/// Back is handled in priority order: base handling, then the screenshot flow, the tutorial
	/// (which starts the dance), the pause popup (which resumes, like Dance_Continue), and the
	/// difficulty popup (which picks the normal chart, like Dance_Beginner). After those, Back
	/// during the dance pauses it, and in any other stage it leaves for the map.
	/// </summary>
	public override bool ProcessBackEvent()
	{
		if (base.ProcessBackEvent())
		{
			return true;
		}
		
		if (mIsScreenshotCapturing)
		{
			if (mGameScreenshotCapture != null)
			{
				mGameScreenshotCapture.ProcessBackEvent();
			}
			
			return true;
		}


		if (mDanceTutorialObj != null)
		{
			HideDanceTutorial();
			ChangePlayStatus(PlayStatus.Dance);
			return true;
		}

		if (mDancePauseObj != null)
		{
			mPaused = false;
			// The switch reads on while the dance is not paused, hence the negation.
			mPauseDance.IsOn = !mPaused;
			mGameMainController.ResumeBgMusic();
			// Undoes the timeScale of 0 set by ShowPausePopup; HidePausePopup does not restore it.
			Time.timeScale = 1;
			HidePausePopup();
			return true;
		}
		
		if(mSelectHardPopupObj.activeSelf || mSelectHardPopupObj_Tutorial.activeSelf)
		{
			mDanceDataFile = "dance_normal.json";
	
			if (mData.isFristOpenGame)
			{
				mSelectHardPopupObj_Tutorial.SetActive(false);
				ShowDanceTutorial();
			}
			else
			{
				mSelectHardPopupObj.SetActive(false);
				ChangePlayStatus(PlayStatus.Dance);
			}

			return true;
		}

		if (mSelectHardPopupObj_Tutorial.activeSelf)
		{
			return true;
		}
		
		switch (mPlayStatus)
		{
			case PlayStatus.Dance:
				ShowPausePopup();
				break;
			
			default:
				mGameMainController.WillSwitchNextScene(GameSceneId.Map);
				PlayEnd();
				break;
		}
		
		return true;
	}

	#region UI response
	
	protected override bool AllowUITouch
	{
		get
		{
			// UI buttons respond only while the scene is in its play status.
			if (mSceneStatus != SceneStatus.ScenePlay)
			{
				return false;
			}
			
			return base.AllowUITouch;
		}
	}
	
	/// <summary>
	/// Handles the dance buttons and passes any other id to the base. Dance_TryAgain resets the
	/// tallies and scores and re-enters Dance, which reloads the chart. It does this directly when
	/// GameData allows the scene, or otherwise after a reward video reports success.
	/// </summary>
	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		Boolean tProcessed = true;
		switch (pButton.ButtonId)
		{
				
		case GameButtonId.Dance_Photo:
			break;
			
		case GameButtonId.Dance_Start:
			break;
			
		case GameButtonId.Dance_TryAgain:
			 
			if (mData.IsSceneReleasedAllowEnter(SceneId))
			{
				mFinalScoreMenuObj.SetActive(false);
				CleanPartyQueen();

				for (int i = 0;i < mDanceNameObjects.Length;i ++)
				{
					mDanceNameObjects[i].SetActive(true);
				}

				{
					mGoodCount = 0;
					mCoolCount = 0;
					mPerfectCount = 0;
					mMissCount = 0;
					mCombo = 0;
					for (int i = 0;i < mDancerScores.Length;i ++)
					{
						mDancerScores[i] = 0;
					}
				}
				ChangePlayStatus(PlayStatus.Dance);
				
			}
			else
			{
				StartCoroutine(TallenorAdRewardController.SharedController.PlayRewardVideo((bool pResult)=>
				{
					if (pResult)
					{
						mFinalScoreMenuObj.SetActive(false);
						CleanPartyQueen();

						for (int i = 0;i < mDanceNameObjects.Length;i ++)
						{
							mDanceNameObjects[i].SetActive(true);
						}

						{
							mGoodCount = 0;
							mCoolCount = 0;
							mPerfectCount = 0;
							mMissCount = 0;
							mCombo = 0;
							for (int i = 0;i < mDancerScores.Length;i ++)
							{
								mDancerScores[i] = 0;
							}
						}
						ChangePlayStatus(PlayStatus.Dance);
					}
				}));
			}
			
			break;
			
		case GameButtonId.Dance_Pause:
			ShowPausePopup();
			break;
			
		case GameButtonId.Dance_Continue:
			mPaused = false;
			mPauseDance.IsOn = !mPaused;
			mGameMainController.ResumeBgMusic();
			Time.timeScale = 1;
			HidePausePopup();
			break;
			
		case GameButtonId.Dance_Map:
			mPaused = false;
			mPauseDance.IsOn = !mPaused;
			mGameMainController.ResumeBgMusic();
			Time.timeScale = 1;
			HidePausePopup();
			mGameMainController.WillSwitchNextScene(GameSceneId.Map);
			PlayEnd();
			break;
			
		// A first open routes through the tutorial, whose close button starts the dance; Master
		// always skips the tutorial.
		case GameButtonId.Dance_Beginner:
			mDanceDataFile = "dance_normal.json";
	
			if (mData.isFristOpenGame)
			{
				mSelectHardPopupObj_Tutorial.SetActive(false);
				ShowDanceTutorial();
			}
			else
			{
				mSelectHardPopupObj.SetActive(false);
				ChangePlayStatus(PlayStatus.Dance);
			}
			break;
			
		case GameButtonId.Dance_Master:	
			if (mData.isFristOpenGame)
			{
				mSelectHardPopupObj_Tutorial.SetActive(false);
			}
			else
			{
				mSelectHardPopupObj.SetActive(false);
			}
			
			mDanceDataFile = "dance_hard.json";
			ChangePlayStatus(PlayStatus.Dance);
			break;

		case GameButtonId.Dance_Tutorial_Close:
			HideDanceTutorial();
			ChangePlayStatus(PlayStatus.Dance);
			break;
	
		default:
			tProcessed = false;
			break;
		}
		
		if (!tProcessed)
		{
			tProcessed = base.ProcessButtonClick(pButton);
		}
		
		return tProcessed;
	}

	#endregion
	
	#region Input gesture response
	
	protected override void InitSceneGestureTypes()
	{
		base.InitSceneGestureTypes();
		
		// Adds tap, drag and pinch to the gestures the base already accepts.
		mValidGestureTypes |= TallenorGestureType.Tap |
							  TallenorGestureType.Drag |
							  TallenorGestureType.Pinch;
	}
	
	protected override bool AllowSceneTouch
	{
		get
		{
			// Scene gestures are ignored while the screenshot flow runs.
			if (mIsScreenshotCapturing)
			{
				return false;
			}
			
			return base.AllowSceneTouch;
		}
	}
	
	protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
	{
		if (base.ProcessSceneTapAfterBase(pTapGesture))
		{
			return true;
		}

		// A tap on the finished score screen starts the award without waiting three seconds, and
		// returns false in that case only.
		if (mPlayStatus == PlayStatus.ShowScoreFinished)
		{
			ChangePlayStatus(PlayStatus.GetAwards);

			return false;
		}
		
		return true;
	}
	
	protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
	{
		if (base.ProcessSceneDragAfterBase(pDragGesture))
		{
			return true;
		}
		
		// Every drag phase is accepted without action; the gesture is reported as consumed.
		switch (pDragGesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			break;
			
		case ContinuousGesturePhase.Updated:
			break;
			
		case ContinuousGesturePhase.Ended:
			break;
		}
		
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
	
	#region Click scene buttons
	
	/// <summary>
	/// Called by the capture object when it is done. It drops the reference, requests asset cleanup
	/// and clears the capturing flag so touch and Back work normally again, then enters the map.
	/// </summary>
	void OnScreenshotProcessFinished()
	{
		mGameScreenshotCapture = null;
		mGameMainController.RequestCleanAssets();
		mIsScreenshotCapturing = false;
		EnterGameScene(GameSceneId.Map);
	}

	/// <summary>
	/// Stops either the explosion particles or the heart particles, chosen by the flag.
	/// </summary>
	void OnParticleFinished(bool pIsExplosion)
	{
		if (pIsExplosion)			
		{ 
			foreach (ParticleSystem explosion in mExplosionParticles)
			{
				explosion.Stop();
			}
		}
		else
		{
			foreach (ParticleSystem heart in mHeartParticles)
			{
				heart.Stop();
			}
		}
	}

	/// <summary>
	/// Stops the chosen particles, fades to white and then ends the scene toward the map.
	/// </summary>
	IEnumerator OnSceneFinish(bool pIsExplosion)
	{
		OnParticleFinished(pIsExplosion);

		yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 0.5f));

		mGameMainController.WillSwitchNextScene(GameSceneId.Map);
		PlayEnd();
	}

	/// <summary>
	/// Loads an AudioClip by resource name onto the player character's AudioSource and plays it. It
	/// returns quietly when music is off, when there is no source, or when the clip cannot be
	/// loaded.
	/// </summary>
	void PlayAnimFlowAudio(String pAudioResName, bool pIsLooped = false)
	{

		if (!GameGlobalDefs.Settings_MusicIsOn)
		{
			return;
		}

		AudioSource tAudioSource = mCharacterTrans.audio;
		
		if (tAudioSource == null)
		{
			return;
		}
		
		AudioClip tAudioClip = Resources.Load(pAudioResName, typeof(AudioClip)) as AudioClip;
		
		if (tAudioClip == null)
		{
			return;
		}
		
		tAudioSource.clip = tAudioClip;
		tAudioSource.loop = pIsLooped;
		tAudioSource.Play();
	}
	
	/// <summary>
	/// Stops the player character's audio, unloads the loaded clip asset and clears it, so the next
	/// PlayAnimFlowAudio starts from a fresh load.
	/// </summary>
	void StopAnimFlowAudio()
	{
		if (mCharacterTrans == null)
		{
			return;
		}
		
		AudioSource tAudioSource = mCharacterTrans.audio;
		
		if (tAudioSource == null)
		{
			return;
		}
		
		if (tAudioSource.clip == null)
		{
			return;
		}
		
		tAudioSource.Stop();
		tAudioSource.loop = false;
		Resources.UnloadAsset(tAudioSource.clip);
		tAudioSource.clip = null;
	}

	private void OnApplicationPause(bool paused)
	{
		// Unity passes false when the application resumes, so returning to the app mid-dance opens
		// the pause popup.
		if (mPlayStatus == PlayStatus.Dance && !paused)
		{
			ShowPausePopup();
		}
	}
	
	/// <summary>
	/// Guarded by mPaused so repeated calls build only one popup. The popup's scale tween ignores
	/// timescale because this method freezes time at the end, which also stops the dance clock and
	/// its WaitForSeconds. The popup's buttons reach ProcessButtonClick, where Continue or Map
	/// restore timeScale.
	/// </summary>
	private void ShowPausePopup()
	{
		if (mPaused)
		{
			return;
		}
		mPaused = true;
		mPauseDance.IsOn = !mPaused;
		mGameMainController.PauseBgMusic();
		mDancePauseObj = GameGlobalDefs.AddChild(GameMainController.SharedController.ScreenRootTrans.gameObject, mPopupDancePause);
		iTween.ScaleFrom(mDancePauseObj, iTween.Hash(new object[]{"scale", Vector3.one * 0.01f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce, "ignoretimescale", true}));
		GameUISpriteIDButton []tButtons = mDancePauseObj.GetComponentsInChildren<GameUISpriteIDButton>();
		
		foreach (GameUISpriteIDButton tButton in tButtons)
		{
			tButton.onWidgetClicked += OnSpriteButtonClicked;
			tButton.onWidgetPressed += OnSpriteButtonPressed;
		}
		
		if (mGameMainController != null)
		{
			mGameMainController.ScreenFadeMask(new Color(0, 0, 0, 0.5f), 0.3f);

			mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		
		Time.timeScale = 0;
	}
	
	private void HidePausePopup()
	{
		// Removes the popup and the dimming mask only; callers restore timeScale and music
		// themselves.
		if (mDancePauseObj != null)
		{
			Destroy(mDancePauseObj);
			mDancePauseObj = null;
		}
		if (mGameMainController != null)
		{
			mGameMainController.ScreenFadeMask(new Color(0, 0, 0, 0), 0);

			mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	void OnStoreProcessEvent(GameStoreController.EventState pState)
	{
		// After a successful purchase or restore, a scene locked at the entrance is unlocked and
		// the entrance runs again, which then continues to difficulty selection.
		switch (pState)
		{
		case GameStoreController.EventState.BuySuccessful:
		case GameStoreController.EventState.Restored:
		
			if (mSceneIsLocking && !ShouldLockScene)
			{
				mSceneIsLocking = false;
				
				ChangePlayStatus(PlayStatus.ShowStart);
			}
		
			break;
		}
	}

	#endregion
    #endregion
}
