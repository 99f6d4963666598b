/*
 * Holds the game's shared configuration tables and saved player state behind one lazily created
 * instance reached through SharedData. Init must run once before use. It builds the music,
 * animation, dress-category, store and face-preset tables in an order where later builders index
 * tables made by earlier ones. LoadRecord then reads PlayerPrefs into the scene, invitation, ads
 * and product state that the store step created. Saved values are written under keys made from
 * string hash codes, each paired with a verification entry hashed from EncryptionPrefix plus the
 * value; a failed match leaves the in-memory value unchanged. Scene-return flags feed a popup
 * queue that GetNextMessageType rebuilds and sorts on every call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using TallenorCommon.GlobalCommon;
using TallenorCommon.DressOrganization;
using TallenorCommon.SceneManagement;

// 游戏公共参数管理类
public class GameData
{
    // ***** 游戏公共数据管理 *****

    public static int mDanceShowTime = 1770;
    public static int mDanceShowTimeEnd = 2220;

    // 角色资源相关信息 - 共通 - start -
    public bool isFristOpenGame = true;
    /// <summary>
    /// Fixed bone name handed to character code; it is a constant string, not a configured value.
    /// </summary>
    public string CharacterRootBoneName
    {
        get { return "doll"; }
    }
    /// <summary>
    /// Full-body idle clip used as the resting animation for most of the player-data objects built
    /// in InitMainCharacerInfos.
    /// </summary>
    private TallenorRoleIdleAnimData mCharacterBasicIdleAnimData;
    /// <summary>
    /// Face-only idle clip; the makeup, spa and spa-eye players fall back to this one instead of
    /// the full-body idle.
    /// </summary>
    public TallenorRoleIdleAnimData mCharacterFaceIdleAnimData;
    private TallenorRoleIdleAnimData mCharacterDanceMusicAnimData;
    /// <summary>
    /// Each array has three slots filled by index in InitMainCharacerInfos; slot i of the cycle
    /// array pairs with slot i of the entrance array.
    /// </summary>
    public TallenorRoleIdleAnimData[] mCharacterDanceEntanceAnimDatas;
    public TallenorRoleIdleAnimData[] mCharacterDanceEntanceCycleAnimDatas;

    /// <summary>
    /// Single face clips exposed as public fields so scene code can play them directly without
    /// going through a player-data object.
    /// </summary>
    public TallenorRoleIdleAnimData mCharacterBow;
    public TallenorRoleIdleAnimData mCharacterReBow;
    public TallenorRoleIdleAnimData mCharacterLookUp;
    public TallenorRoleIdleAnimData mCharacterReLookUp;

    public TallenorRoleIdleAnimData mCharacterClosedEyes;
    public TallenorRoleIdleAnimData mCharacterOpenEyes;
    public TallenorRoleIdleAnimData mCharacterFaceSee;
    public TallenorRoleIdleAnimData mCharacterPain;
    public TallenorRoleIdleAnimData mCharacterSmell;
    public TallenorRoleIdleAnimData mCharacterLeftORRight;
    public TallenorRoleIdleAnimData mCharacterOpenEyeAfterSteam;
    public TallenorRoleIdleAnimData mCharacterCloseEyeAfterSteam;
    public TallenorRoleIdleAnimData mCharacterRolePress;

    /// <summary>
    /// Pose pools fed into the player-data objects below; each list is built once in
    /// InitMainCharacerInfos and shared by reference with every player that receives it.
    /// </summary>
    private List<TallenorRoleIdleAnimData> mCharacterDressPoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterMakeupPoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterSpaEyePoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterSpaPoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterCarpetPoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterGetOffAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterCarpetWaveAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterPhotoPoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterDancePoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterWalkStopAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterCupRandomAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterLoseAnimDatas;

    /// <summary>
    /// Bundles of idle clip, switch mode, a float setting and pose pool; each is built once and
    /// handed out through a read-only property.
    /// </summary>
    private TallenorRoleIdleAnimPlayerData mCharacterDressPoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterMakeupPoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterSpaEyeAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterRoleAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterSpaAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterPhotoPoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterDancePoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterDanceMusicAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterRedCarpetAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterRedCarpetPoseOneByOneData;
    private TallenorRoleIdleAnimPlayerData mCharacterRedCarpetGetOffData;
    private TallenorRoleIdleAnimPlayerData mCharacterCupIdelAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterCupPoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterCupLoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mFansSignInAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mFansSigningAnimPlayerData;
    // 角色资源相关信息 - 共通 - end -

    #region ///<< 角色资源私有信息管理函数
    private void InitMainCharacerInfos()
    {
        // Each clip is described by a clip name, optional audio data (null here means silent) and
        // a third argument left null throughout this method.
        mCharacterBasicIdleAnimData = new TallenorRoleIdleAnimData("breathe", null, null);

        mCharacterFaceIdleAnimData = new TallenorRoleIdleAnimData("face_breathe", null, null);

        mCharacterDanceMusicAnimData = new TallenorRoleIdleAnimData("dance", null, null);

        // The arrays are sized to exactly three, so adding a fourth entrance clip needs a larger
        // array here as well as a new index line.
        mCharacterDanceEntanceAnimDatas = new TallenorRoleIdleAnimData[3];

        mCharacterDanceEntanceAnimDatas[0] = new TallenorRoleIdleAnimData("entrance1", null, null);
        mCharacterDanceEntanceAnimDatas[1] = new TallenorRoleIdleAnimData("entrance2", null, null);
        mCharacterDanceEntanceAnimDatas[2] = new TallenorRoleIdleAnimData("entrance3", null, null);

        mCharacterDanceEntanceCycleAnimDatas = new TallenorRoleIdleAnimData[3];

        mCharacterDanceEntanceCycleAnimDatas[0] = new TallenorRoleIdleAnimData("entrance1_c", null, null);
        mCharacterDanceEntanceCycleAnimDatas[1] = new TallenorRoleIdleAnimData("entrance2_c", null, null);
        mCharacterDanceEntanceCycleAnimDatas[2] = new TallenorRoleIdleAnimData("entrance3_c", null, null);

        mCharacterBow = new TallenorRoleIdleAnimData("face_headdown", null, null);

        mCharacterReBow = new TallenorRoleIdleAnimData("face_headdown0", null, null);

        mCharacterLookUp = new TallenorRoleIdleAnimData("face_headup", null, null);

        mCharacterReLookUp = new TallenorRoleIdleAnimData("face_headup0", null, null);

        mCharacterClosedEyes = new TallenorRoleIdleAnimData("face_closeeyes", null, null);

        mCharacterOpenEyes = new TallenorRoleIdleAnimData("face_openeyes", null, null);

        mCharacterFaceSee = new TallenorRoleIdleAnimData("face_see", null, null);

        // From here on, the second argument attaches audio data with a string id and false; the id
        // strings are passed through unchanged to the audio data type.
        mCharacterPain = new TallenorRoleIdleAnimData("face_pain", new TallenorRoleIdleAnimAudioData("3.19", false), null);

        mCharacterSmell = new TallenorRoleIdleAnimData("face_perfume", new TallenorRoleIdleAnimAudioData("3.17", false), null);
        // Uses the same clip name as mCharacterFaceSee but a separate object with audio attached,
        // so the two can be played with different sound.
        mCharacterLeftORRight = new TallenorRoleIdleAnimData("face_see", new TallenorRoleIdleAnimAudioData("3.15", false), null);
        mCharacterOpenEyeAfterSteam = new TallenorRoleIdleAnimData("face_zhengmian0", new TallenorRoleIdleAnimAudioData("3.18", false), null);
        mCharacterCloseEyeAfterSteam = new TallenorRoleIdleAnimData("face_zhengmian", new TallenorRoleIdleAnimAudioData("3.18", false), null);

        mCharacterRolePress = new TallenorRoleIdleAnimData("dazhaohu", new TallenorRoleIdleAnimAudioData("3.1", false), null);

        // Six full-body poses fed to the dress-scene player, which also registers with the dress
        // asset manager in InitDressConfigurationInfos.
        mCharacterDressPoseAnimDatas = new List<TallenorRoleIdleAnimData>();

        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("shang", new TallenorRoleIdleAnimAudioData("3.4", false), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("xia", new TallenorRoleIdleAnimAudioData("3.5", false), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("feiwen", new TallenorRoleIdleAnimAudioData("3.3", false), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("dazhaohu2", new TallenorRoleIdleAnimAudioData("3.2", false), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("dazhaohu", new TallenorRoleIdleAnimAudioData("3.1", false), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("bumanyi", new TallenorRoleIdleAnimAudioData("3.6", false), null));

        mCharacterMakeupPoseAnimDatas = new List<TallenorRoleIdleAnimData>();

        // Three face-only poses for the makeup player, paired with the face idle rather than the
        // body idle.
        mCharacterMakeupPoseAnimDatas.Add(new TallenorRoleIdleAnimData("face_look", new TallenorRoleIdleAnimAudioData("3.10", false), null));
        mCharacterMakeupPoseAnimDatas.Add(new TallenorRoleIdleAnimData("face_no", new TallenorRoleIdleAnimAudioData("3.13", false), null));
        mCharacterMakeupPoseAnimDatas.Add(new TallenorRoleIdleAnimData("face_sing", new TallenorRoleIdleAnimAudioData("3.12", false), null));

        mCharacterSpaPoseAnimDatas = new List<TallenorRoleIdleAnimData>();

        mCharacterSpaPoseAnimDatas.Add(new TallenorRoleIdleAnimData("face_nod", new TallenorRoleIdleAnimAudioData("3.14", false), null));
        mCharacterSpaPoseAnimDatas.Add(new TallenorRoleIdleAnimData("face_happylook", new TallenorRoleIdleAnimAudioData("3.15", false), null));
        mCharacterSpaPoseAnimDatas.Add(new TallenorRoleIdleAnimData("face_hi", new TallenorRoleIdleAnimAudioData("3.16", false), null));

        mCharacterSpaEyePoseAnimDatas = new List<TallenorRoleIdleAnimData>();

        // Builds a separate object with the same clip name as the face idle, so the spa-eye
        // player's pool holds one entry that plays the same clip as its idle.
        mCharacterSpaEyePoseAnimDatas.Add(new TallenorRoleIdleAnimData("face_breathe", null, null));

        mCharacterPhotoPoseAnimDatas = new List<TallenorRoleIdleAnimData>();

        mCharacterPhotoPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose1", new TallenorRoleIdleAnimAudioData("3.7", false), null));
        mCharacterPhotoPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose2", new TallenorRoleIdleAnimAudioData("3.8", false), null));
        mCharacterPhotoPoseAnimDatas.Add(new TallenorRoleIdleAnimData("pose3", new TallenorRoleIdleAnimAudioData("3.9", false), null));

        mCharacterDancePoseAnimDatas = new List<TallenorRoleIdleAnimData>();

        // The dance pose pool reuses the three cycle objects from the array above by reference
        // rather than creating new ones, so any change to one object shows up in both places.
        mCharacterDancePoseAnimDatas.Add(mCharacterDanceEntanceCycleAnimDatas[0]);
        mCharacterDancePoseAnimDatas.Add(mCharacterDanceEntanceCycleAnimDatas[1]);
        mCharacterDancePoseAnimDatas.Add(mCharacterDanceEntanceCycleAnimDatas[2]);

        // Every random-mode player below takes the mode, a float setting, the idle data and a pose
        // list in that order; only the float and the lists differ between them.
        mCharacterDressPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            0.4f,
            mCharacterBasicIdleAnimData,
            mCharacterDressPoseAnimDatas);

        mCharacterMakeupPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            0.5f,
            mCharacterFaceIdleAnimData,
            mCharacterMakeupPoseAnimDatas);

        mCharacterSpaEyeAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            0.8f,
            mCharacterFaceIdleAnimData,
            mCharacterSpaEyePoseAnimDatas);

        // Shares both the body idle and the photo pose list with
        // mCharacterPhotoPoseAnimPlayerData, but passes -1 where the photo player passes 0.6.
        mCharacterRoleAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            -1f,
            mCharacterBasicIdleAnimData,
            mCharacterPhotoPoseAnimDatas);

        mCharacterSpaAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            0.1f,
            mCharacterFaceIdleAnimData,
            mCharacterSpaPoseAnimDatas);

        mCharacterPhotoPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            0.6f,
            mCharacterBasicIdleAnimData,
            mCharacterPhotoPoseAnimDatas);

        mCharacterDancePoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            0.6f,
            mCharacterBasicIdleAnimData,
            mCharacterDancePoseAnimDatas);

        // Uses the three-argument constructor with only an idle clip and no pose list, in
        // one-by-one-once mode.
        mCharacterDanceMusicAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
          TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,
          -1, mCharacterDanceMusicAnimData);

        // The red carpet, one-by-one and cup pose players all receive the same carpet pose list
        // reference.
        mCharacterRedCarpetAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            0.1f,
            mCharacterBasicIdleAnimData,
            mCharacterCarpetPoseAnimDatas);

        // One-by-one mode with 1 as the float setting; the get-off and cup-lose players below use
        // the same mode and value with their own lists.
        mCharacterRedCarpetPoseOneByOneData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOne,
            1f,
            mCharacterBasicIdleAnimData,
            mCharacterCarpetPoseAnimDatas);

        mCharacterRedCarpetGetOffData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOne,
            1,
            mCharacterBasicIdleAnimData,
            mCharacterGetOffAnimDatas);

        // Same three-argument form as the dance music player, here wrapping the body idle.
        mCharacterCupIdelAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
           TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,
           -1, mCharacterBasicIdleAnimData);

        mCharacterCupPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
            1,
             mCharacterBasicIdleAnimData,
             mCharacterCarpetPoseAnimDatas);

        mCharacterCupLoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
            TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOne,
           1,
            mCharacterBasicIdleAnimData,
            mCharacterLoseAnimDatas);
    }
    #endregion

    // 游戏背景音乐资源管理相关API - start -
    public TallenorRoleIdleAnimPlayerData CharacterDressPoseAnimPlayerData
    {
        // Each property returns the stored object itself, so callers share one instance and any
        // change they make to it affects every other caller.
        get { return mCharacterDressPoseAnimPlayerData; }
    }

    public TallenorRoleIdleAnimPlayerData CharacterMakeupPoseAnimPlayerData
    {
        get { return mCharacterMakeupPoseAnimPlayerData; }
    }

    public TallenorRoleIdleAnimPlayerData CharacterRoleAnimPlayerData
    {
        get { return mCharacterRoleAnimPlayerData; }
    }

    public TallenorRoleIdleAnimPlayerData CharacterSpaAnimPlayerData
    {
        get { return mCharacterSpaAnimPlayerData; }
    }

    public TallenorRoleIdleAnimPlayerData CharacterSpaEyeAnimPlayerData
    {
        get { return mCharacterSpaEyeAnimPlayerData; }
    }

    public TallenorRoleIdleAnimPlayerData CharacterPhotoPoseAnimPlayerData
    {
        get { return mCharacterPhotoPoseAnimPlayerData; }
    }

    public TallenorRoleIdleAnimPlayerData CharacterDancePoseAnimPlayerData
    {
        get { return mCharacterDancePoseAnimPlayerData; }
    }

    public TallenorRoleIdleAnimPlayerData CharacterDanceMusicAnimPlayerData
    {
        get { return mCharacterDanceMusicAnimPlayerData; }
    }

    public TallenorRoleIdleAnimPlayerData CharacterRedCarpetAnimPlayerData
    {
        get { return mCharacterRedCarpetAnimPlayerData; }
    }
    public TallenorRoleIdleAnimPlayerData CharacterRedCarpetOneByOnePlayerData
    {
        get { return mCharacterRedCarpetPoseOneByOneData; }
    }
    public TallenorRoleIdleAnimPlayerData CharacterRedCarpetGetOffData
    {
        get { return mCharacterRedCarpetGetOffData; }
    }

    public TallenorRoleIdleAnimPlayerData CharacterCupIdelAnimPlayerData
    {
        get { return mCharacterCupIdelAnimPlayerData; }
    }
    public TallenorRoleIdleAnimPlayerData CharacterCupPoseAnimPlayerData
    {
        get { return mCharacterCupPoseAnimPlayerData; }
    }
    public TallenorRoleIdleAnimPlayerData CharacterCupLosePlayerData
    {
        get { return mCharacterCupLoseAnimPlayerData; }
    }

    #region ///<< 背景音乐管理函数
    /// <summary>
    /// Maps each music type to an array of candidates; filled only by InitBgMusicInfos, so it is
    /// null until Init has run.
    /// </summary>
    private Dictionary<GameBgMusicType, GameBgMusicContentInfo[]> mBgMusicInfos;

    /// <summary>
    /// Returns one candidate for the type, or null when the type is unregistered or its array is
    /// null or empty; calling before Init throws because the dictionary is still null.
    /// </summary>
    public GameBgMusicContentInfo BgMusicResourceName(GameBgMusicType pMusicType)
    {
        if (!mBgMusicInfos.ContainsKey(pMusicType))
        {
            return null;
        }

        GameBgMusicContentInfo[] musicInfos = mBgMusicInfos[pMusicType];
        if (musicInfos == null || musicInfos.Length <= 0)
        {
            return null;
        }

        // A single candidate is returned directly; otherwise Random.Range with an exclusive upper
        // bound picks an index, e.g. length 3 gives 0, 1 or 2 with equal chance. Every type
        // registered below has exactly one entry, so this shortcut is always taken for them.
        if (musicInfos.Length == 1)
        {
            return musicInfos[0];
        }

        // 随机出一个音乐
        return musicInfos[UnityEngine.Random.Range(0, musicInfos.Length)];
    }

    private void InitBgMusicInfos()
    {
        // A new dictionary is created on each call, so repeating Init does not hit duplicate-key
        // errors here; within one call each type may be added only once because Add throws on
        // duplicates.
        mBgMusicInfos = new Dictionary<GameBgMusicType, GameBgMusicContentInfo[]>();
        mBgMusicInfos.Add(GameBgMusicType.CoverAndMap, new GameBgMusicContentInfo[]
            {
                new GameBgMusicContentInfo("music01", 1.0f)
            });

        mBgMusicInfos.Add(GameBgMusicType.PhotoAndRole, new GameBgMusicContentInfo[]
            {
                new GameBgMusicContentInfo("music02", 1.0f)
            });

        mBgMusicInfos.Add(GameBgMusicType.DressupAndMakeup, new GameBgMusicContentInfo[]
            {
                new GameBgMusicContentInfo("music03", 1.0f)
            });

        mBgMusicInfos.Add(GameBgMusicType.Spa, new GameBgMusicContentInfo[]
            {
                new GameBgMusicContentInfo("music04", 1.0f)
            });

        mBgMusicInfos.Add(GameBgMusicType.Dance_Music, new GameBgMusicContentInfo[]
            {
                new GameBgMusicContentInfo("dance_music", 1.0f)
            });

        mBgMusicInfos.Add(GameBgMusicType.Dance_Entrance, new GameBgMusicContentInfo[]
            {
                new GameBgMusicContentInfo("music05", 1.0f)
            });

        mBgMusicInfos.Add(GameBgMusicType.Dance_Select, new GameBgMusicContentInfo[]
            {
                new GameBgMusicContentInfo("music06", 1.0f)
            });

        mBgMusicInfos.Add(GameBgMusicType.Dance_Finished, new GameBgMusicContentInfo[]
            {
                new GameBgMusicContentInfo("music07", 1.0f)
            });
    }
    #endregion

    // 游戏背景音乐资源管理相关API - end -

    // 游戏全局公共数据相关API - start -
    #region ///<< 游戏管理类单体实现部分，以及初始化
    private static GameData mSharedInstance;

    /// <summary>
    /// Creates the instance on first read without calling Init, so code that reads tables through
    /// it must run after some caller has invoked Init.
    /// </summary>
    public static GameData SharedData
    {
        get
        {
            if (mSharedInstance == null)
            {
                mSharedInstance = new GameData();
                // Leaves the prefix empty so the EncryptionPrefix getter fetches and caches the
                // platform UUID on its first read.
                mSharedInstance.mEncryptionPrefix = string.Empty;
            }

            return mSharedInstance;
        }
    }

    /// <summary>
    /// The order here matters: each step after the first reads data made by an earlier one, and
    /// LoadRecord needs the scene map and product lists that InitStoreProductInfos creates.
    /// </summary>
    public void Init()
    {
        // Music tables have no dependencies, so they are built first.
        InitBgMusicInfos();

        // Must run before InitDressConfigurationInfos, which registers
        // mCharacterDressPoseAnimPlayerData with the dress asset manager.
        InitMainCharacerInfos();

        // Builds mDressCategoryStepInfos, which the dress configuration and face preset steps
        // index by main and sub category and would throw without.
        InitDressUICategoryInfos();

        InitDressConfigurationInfos();

        // Creates the scene-limitation map and product lists; the EncryptionPrefix read inside it
        // is the first one in Init, so the UUID is cached here.
        InitStoreProductInfos();

        InitSpaInfos();

        // ***** 角色相关信息 *****
        InitSelectFaceMode();

        // ***** 场景相关信息 *****
        InitSceneNameInfos();

        // ***** 相关存档信息 *****
        LoadRecord();

        // Runs last because it reads isFristOpenGame, which LoadRecord may have just set to false.
        InitInvitationData();
    }
    #endregion

    #region ///<< 场景快捷图标的私有管理
    public void GestureIconUsed(GameSceneId pSceneId, TallenorGestureType pGestureType)
    {
        // The key joins the enum names, e.g. scene Dress and gesture Tap give "Dress_Tap"; the
        // value is always 1, and nothing here clears it.
        PlayerPrefs.SetInt(pSceneId + "_" + pGestureType, 1);
    }

    public bool GestureIconIsUsed(GameSceneId pSceneId, TallenorGestureType pGestureType)
    {
        // GetInt returns 0 for a missing key, so a gesture never marked reads as unused.
        return PlayerPrefs.GetInt(pSceneId + "_" + pGestureType) != 0;
    }
    #endregion

    // ***** 换装和化妆相关 *****
    #region ///<< 换装和化妆UI显示类型
    private Dictionary<GameDressMainCategory, Dictionary<GameDressSubCategory, string>> mDressCategoryStepInfos;
    /// <summary>
    /// Holds only Dressup, so any step-by-step flow over this array visits a single main category.
    /// </summary>
    private GameDressMainCategory[] mDressCategoryStepOrders;

    /// <summary>
    /// Builds the category name tables first, then derives every other set in this method by
    /// looking names up in them, so a renamed sub-category string changes all the derived sets at
    /// once.
    /// </summary>
    private void InitDressUICategoryInfos()
    {
        // ***** 换装UI控件信息 *****
        mDressCategoryStepInfos = new Dictionary<GameDressMainCategory, Dictionary<GameDressSubCategory, string>>();

        // 换装UI控件信息 - start -
        Dictionary<GameDressSubCategory, string> subCategoryNames = new Dictionary<GameDressSubCategory, string>();
        // Each entry maps a sub-category to the string used as its UI category name everywhere
        // else in this class.
        subCategoryNames.Add(GameDressSubCategory.Hair, "hair");
        subCategoryNames.Add(GameDressSubCategory.Swimwear, "swimwear");
        subCategoryNames.Add(GameDressSubCategory.Dress, "dress");
        subCategoryNames.Add(GameDressSubCategory.Tops, "tops");
        subCategoryNames.Add(GameDressSubCategory.Bottom, "bottom");
        subCategoryNames.Add(GameDressSubCategory.Shoes, "shoes");
        subCategoryNames.Add(GameDressSubCategory.Necklace, "necklace");
        subCategoryNames.Add(GameDressSubCategory.Earrings, "earrings");
        subCategoryNames.Add(GameDressSubCategory.Bracelet, "bracelet");
        subCategoryNames.Add(GameDressSubCategory.Wings, "wings");
        subCategoryNames.Add(GameDressSubCategory.Coverups, "coverups");
        subCategoryNames.Add(GameDressSubCategory.Glasses, "glasses");
        subCategoryNames.Add(GameDressSubCategory.Towel, "towel");
        // The same local variable is reassigned to a new dictionary for each main category, so the
        // four stored tables are independent objects.
        mDressCategoryStepInfos.Add(GameDressMainCategory.Dressup, subCategoryNames);

        // ***** 化妆UI控件信息 *****
        subCategoryNames = new Dictionary<GameDressSubCategory, string>();
        // Makeup sub-categories keep the lower-case enum member names, and their strings match
        // those names exactly.
        subCategoryNames.Add(GameDressSubCategory.eyebrow, "eyebrow");
        subCategoryNames.Add(GameDressSubCategory.lipstick, "lipstick");
        subCategoryNames.Add(GameDressSubCategory.lip_gloss, "lip_gloss");
        subCategoryNames.Add(GameDressSubCategory.cheek, "cheek");
        subCategoryNames.Add(GameDressSubCategory.eyeshadow, "eyeshadow");
        subCategoryNames.Add(GameDressSubCategory.eyeliner, "eyeliner");
        subCategoryNames.Add(GameDressSubCategory.eyelash, "eyelash");
        subCategoryNames.Add(GameDressSubCategory.eyecolor, "eyecolor");
        subCategoryNames.Add(GameDressSubCategory.painting, "painting");
        mDressCategoryStepInfos.Add(GameDressMainCategory.Makeup, subCategoryNames);

        // ***** Spa UI控件信息 *****
        subCategoryNames = new Dictionary<GameDressSubCategory, string>();
        // Spa entries go in their own table, although several derived sets below mix spa names
        // with makeup names.
        subCategoryNames.Add(GameDressSubCategory.cleanser, "cleanser");
        subCategoryNames.Add(GameDressSubCategory.mask, "mask");
        subCategoryNames.Add(GameDressSubCategory.pimple, "pimple");
        subCategoryNames.Add(GameDressSubCategory.nosestrip, "nosestrip");
        subCategoryNames.Add(GameDressSubCategory.steam, "steam");
        subCategoryNames.Add(GameDressSubCategory.pouch, "pouch");
        subCategoryNames.Add(GameDressSubCategory.concealer, "concealer");
        subCategoryNames.Add(GameDressSubCategory.perfume, "perfume");
        mDressCategoryStepInfos.Add(GameDressMainCategory.Spa, subCategoryNames);

        // ***** 换肤UI控件信息 *****
        subCategoryNames = new Dictionary<GameDressSubCategory, string>();
        // A single-entry table for the skin category.
        subCategoryNames.Add(GameDressSubCategory.Skin, "skin");
        mDressCategoryStepInfos.Add(GameDressMainCategory.Skins, subCategoryNames);
        // 换装UI控件信息 - end -

        // ***** 换装资源信息 *****
        mDressCategoryStepOrders = new GameDressMainCategory[]
            {
                GameDressMainCategory.Dressup
            };

        // ***** 允许清除和显示套装的UI分类 *****
        mDressAllowCleanUICategories = new HashSet<string>();
        // Both sets are created empty and nothing in this class adds to them, so the two matching
        // query methods return false for every name.
        mDressAllowShowSuitUICategories = new HashSet<string>();

        // ***** 允许化妆的UI分类 *****
        mDressAllowMakuupCategories = new HashSet<string>();
        // Five makeup names plus the spa cleanser name are allowed for makeup; the cleanser
        // appears here but has no entry in mDressMakeupTypes.
        mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lip_gloss]);
        mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.cheek]);
        mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeshadow]);
        mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lipstick]);
        mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeliner]);
        mDressAllowMakuupCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.cleanser]);

        // ***** 化妆UI分类对应的化妆类型 *****
        mDressMakeupTypes = new Dictionary<string, MakeupStepType>();
        // Only these five names resolve in GetMakeupType; any other non-empty name makes that
        // method throw.
        mDressMakeupTypes.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lip_gloss], MakeupStepType.LipGloss);
        mDressMakeupTypes.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.cheek], MakeupStepType.Rouge);
        mDressMakeupTypes.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeshadow], MakeupStepType.EyeShadow);
        mDressMakeupTypes.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lipstick], MakeupStepType.LipStick);
        mDressMakeupTypes.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeliner], MakeupStepType.EyeLine);

        // ***** 只能化一次的化妆，以及缓和模式 *****
        mDressOnceMakeUpCategories = new HashSet<string>();
        // The once-only set is created empty, while the ease-mode set receives only the spa
        // concealer name.
        mDressMakeUpEaseMode = new HashSet<string>();
        mDressMakeUpEaseMode.Add(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.concealer]);

        // ***** 化妆道具名 *****
        mDressMakeUpPropName = new Dictionary<string, string>();

        // ***** 支持颜色修改的UI分类 *****
        mDressSupportChangeColorCategories = new List<string>();
        // Seven dressup names support recoloring; necklace, earrings, bracelet, wings, glasses and
        // towel are not in the list.
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Bottom]);
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Coverups]);
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress]);
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Swimwear]);
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Tops]);
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Shoes]);
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair]);

        // ***** 颜色滚动条背景信息 *****
        mDressColorSliderDefaultPalette = "party_dressup_ui_biansetiao1";
        // The palette map starts empty, so GetDressColorSliderPalette falls back to the default
        // palette name for every category.
        mDressColorSliderPalettes = new Dictionary<string, string>();

        // ***** 化妆时隐藏的分类 *****
        makeupHideCategorys = new List<string>();
        // Wings and glasses are the two categories listed as hidden while making up.
        makeupHideCategorys.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Wings]);
        makeupHideCategorys.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Glasses]);
    }
    #endregion

    #region ///<< 属性：所有的可显示的换装分类
    /// <summary>
    /// Returns the stored inner dictionary itself, not a copy, so a caller that edits it changes
    /// the shared table; unknown main categories give null.
    /// </summary>
    public Dictionary<GameDressSubCategory, string> DressUISubCategoryInfos(GameDressMainCategory pMainCategory)
    {
        if (!mDressCategoryStepInfos.ContainsKey(pMainCategory))
        {
            return null;
        }

        return mDressCategoryStepInfos[pMainCategory];
    }

    /// <summary>
    /// Returns the stored array, so callers can overwrite its entries in place.
    /// </summary>
    public GameDressMainCategory[] DressCategoryStepOrders
    {
        get { return mDressCategoryStepOrders; }
    }
    #endregion

    #region ///<< 属性：允许清除的化妆
    private HashSet<string> mDressAllowCleanUICategories;
    private HashSet<string> mDressAllowShowSuitUICategories;
    private HashSet<string> mDressAllowMakuupCategories;

    /// <summary>
    /// Null or empty names give false before the set is queried, so these checks never throw on
    /// such input once Init has created the sets.
    /// </summary>
    public bool DressUICategoryAllowCleaned(string pUICategoryName)
    {
        if (string.IsNullOrEmpty(pUICategoryName))
        {
            return false;
        }

        return mDressAllowCleanUICategories.Contains(pUICategoryName);
    }

    /// <summary>
    /// Same pattern as the method above, against the show-suit set.
    /// </summary>
    public bool DressAllowShowSuitUICategories(string pUICategoryName)
    {
        if (string.IsNullOrEmpty(pUICategoryName))
        {
            return false;
        }

        return mDressAllowShowSuitUICategories.Contains(pUICategoryName);
    }

    /// <summary>
    /// True for the five makeup names and the spa cleanser name built in InitDressUICategoryInfos.
    /// </summary>
    public bool DressUICategoryAllowMakeup(string pUICategoryName)
    {
        if (string.IsNullOrEmpty(pUICategoryName))
        {
            return false;
        }

        return mDressAllowMakuupCategories.Contains(pUICategoryName);
    }
    #endregion

    #region ///<< 属性：只能化一次的化妆
    private HashSet<string> mDressOnceMakeUpCategories;
    /// <summary>
    /// Guards empty input, then checks membership in the once-only set.
    /// </summary>
    public bool DressUICategoryAllowOnceMakeup(string pUICategoryName)
    {
        if (string.IsNullOrEmpty(pUICategoryName))
        {
            return false;
        }

        return mDressOnceMakeUpCategories.Contains(pUICategoryName);
    }
    #endregion

    #region ///<< 属性：缓和
    private HashSet<string> mDressMakeUpEaseMode;
    /// <summary>
    /// True only for the spa concealer name; empty input gives false.
    /// </summary>
    public bool DressUICategoryMakeupEaseMode(string pUICategoryName)
    {
        if (string.IsNullOrEmpty(pUICategoryName))
        {
            return false;
        }

        return mDressMakeUpEaseMode.Contains(pUICategoryName);
    }
    #endregion

    #region ///<< 属性：化妆UI分类对应的化妆类型
    private Dictionary<string, MakeupStepType> mDressMakeupTypes;

    /// <summary>
    /// Empty input returns None, but any other name goes through the indexer, so a name outside the
    /// five mapped makeup names throws KeyNotFoundException.
    /// </summary>
    public MakeupStepType GetMakeupType(string pCategory)
    {
        if (string.IsNullOrEmpty(pCategory))
        {
            return MakeupStepType.None;
        }

        return mDressMakeupTypes[pCategory];
    }
    #endregion

    #region ///<< 属性：化妆UI控件对应的化妆道具名
    private Dictionary<string, string> mDressMakeUpPropName;
    /// <summary>
    /// Empty input gives an empty string; any other name is looked up through the indexer, which
    /// throws KeyNotFoundException when the name has no entry.
    /// </summary>
    public string GetDressMakeUpPropName(string pUICategoryName)
    {
        if (string.IsNullOrEmpty(pUICategoryName))
        {
            return string.Empty;
        }

        return mDressMakeUpPropName[pUICategoryName];
    }
    #endregion

    #region ///<< 属性：支持颜色修改的UI分类
    private List<string> mDressSupportChangeColorCategories;
    /// <summary>
    /// Linear search of a seven-item list; empty input gives false.
    /// </summary>
    public bool GetDressSupportChangeColor(string pUICategoryName)
    {
        if (string.IsNullOrEmpty(pUICategoryName))
        {
            return false;
        }

        return mDressSupportChangeColorCategories.Contains(pUICategoryName);
    }
    #endregion

    #region ///<< 属性：颜色滚动条背景信息
    private string mDressColorSliderDefaultPalette;
    private Dictionary<string, string> mDressColorSliderPalettes;
    /// <summary>
    /// Both empty input and unmapped names resolve to the default palette, so this method never
    /// returns null once Init has run.
    /// </summary>
    public string GetDressColorSliderPalette(string pUICategoryName)
    {
        if (string.IsNullOrEmpty(pUICategoryName))
        {
            return mDressColorSliderDefaultPalette;
        }

        if (!mDressColorSliderPalettes.ContainsKey(pUICategoryName))
        {
            return mDressColorSliderDefaultPalette;
        }

        return mDressColorSliderPalettes[pUICategoryName];
    }

    /// <summary>
    /// Scans every main-category table and returns the first hit, e.g. GameDressSubCategory.mask
    /// finds "mask" in the Spa table; a sub-category in no table gives an empty string.
    /// </summary>
    public string GetCategoryName(GameDressSubCategory pSubCategory)
    {
        foreach (KeyValuePair<GameDressMainCategory, Dictionary<GameDressSubCategory, string>> subDic in mDressCategoryStepInfos)
        {
            if (subDic.Value.ContainsKey(pSubCategory))
            {
                return subDic.Value[pSubCategory];
            }
        }

        return string.Empty;
    }
    #endregion

    #region ///<< 换装和化妆配置文件相关
    /// <summary>
    /// Registers the UI categories, pack settings, light settings and dress pose animation with the
    /// shared dress asset manager; it indexes tables from earlier Init steps and throws if those
    /// are missing.
    /// </summary>
    private void InitDressConfigurationInfos()
    {
        // Each entry pairs a UI category name with button sprite data (icon, normal and selected
        // background) and the list of item categories that button shows.
        TallenorDressAssetManager manager = TallenorDressAssetManager.SharedManager;

        // 初始化的UI图片信息
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair], new TallenorUIFrameSpriteButtonData("summer_dressup_hair", "category_bg", "category_bg_selected"), new string[] { "hair" }));
        // The swimwear button lists both swimwear and coverups items, so cover-ups have no button
        // of their own.
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Swimwear], new TallenorUIFrameSpriteButtonData("summer_dressup_swimwear", "category_bg", "category_bg_selected"), new string[] { "swimwear", "coverups" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress], new TallenorUIFrameSpriteButtonData("summer_dressup_dress", "category_bg", "category_bg_selected"), new string[] { "dress" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Tops], new TallenorUIFrameSpriteButtonData("summer_dressup_tops", "category_bg", "category_bg_selected"), new string[] { "tops" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Bottom], new TallenorUIFrameSpriteButtonData("summer_dressup_bottom", "category_bg", "category_bg_selected"), new string[] { "bottom" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Shoes], new TallenorUIFrameSpriteButtonData("summer_dressup_shoes", "category_bg", "category_bg_selected"), new string[] { "shoes" }));
        // The necklace button uses a "jewelry" item category rather than the necklace name;
        // earrings and bracelet get no separate buttons here.
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Necklace], new TallenorUIFrameSpriteButtonData("summer_dressup_jewelry", "category_bg", "category_bg_selected"), new string[] { "jewelry" }));
        // The wings button also lists glasses, grouping both accessory kinds under one button.
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Wings], new TallenorUIFrameSpriteButtonData("summer_dressup_accessories", "category_bg", "category_bg_selected"), new string[] { "wings", "glasses" }));
        // The towel is registered under a literal name, equal to the table's towel string, with
        // empty sprite names, so it has category data but no button images.
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData("towel", new TallenorUIFrameSpriteButtonData(string.Empty, string.Empty, string.Empty), new string[] { "towel" }));


        // Makeup buttons use their own names as icon sprites and share the dress background
        // sprites.
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyelash], new TallenorUIFrameSpriteButtonData("eyelash", "category_bg", "category_bg_selected"), new string[] { "eyelash" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyebrow], new TallenorUIFrameSpriteButtonData("eyebrow", "category_bg", "category_bg_selected"), new string[] { "eyebrow" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lipstick], new TallenorUIFrameSpriteButtonData("lipstick", "category_bg", "category_bg_selected"), new string[] { "lipstick" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.lip_gloss], new TallenorUIFrameSpriteButtonData("lipgloss", "category_bg", "category_bg_selected"), new string[] { "lip_gloss" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.cheek], new TallenorUIFrameSpriteButtonData("cheek", "category_bg", "category_bg_selected"), new string[] { "cheek" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeshadow], new TallenorUIFrameSpriteButtonData("eyeshadow", "category_bg", "category_bg_selected"), new string[] { "eyeshadow" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyeliner], new TallenorUIFrameSpriteButtonData("eyeliner", "category_bg", "category_bg_selected"), new string[] { "eyeliner" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyecolor], new TallenorUIFrameSpriteButtonData("eyecolor", "category_bg", "category_bg_selected"), new string[] { "eyecolor" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.painting], new TallenorUIFrameSpriteButtonData("painting", "category_bg", "category_bg_selected"), new string[] { "painting" }));


        // Spa buttons use different background sprite names from the dressup and makeup buttons.
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.cleanser], new TallenorUIFrameSpriteButtonData("cleanser", "unselected", "selected"), new string[] { "cleanser" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.mask], new TallenorUIFrameSpriteButtonData("mask", "unselected", "selected"), new string[] { "mask" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.pimple], new TallenorUIFrameSpriteButtonData("pimple", "unselected", "selected"), new string[] { "pimple" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.nosestrip], new TallenorUIFrameSpriteButtonData("nosestrip", "unselected", "selected"), new string[] { "nosestrip" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.steam], new TallenorUIFrameSpriteButtonData("steam", "unselected", "selected"), new string[] { "steam" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.pouch], new TallenorUIFrameSpriteButtonData("pouch", "unselected", "selected"), new string[] { "pouch" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.concealer], new TallenorUIFrameSpriteButtonData("concealer", "unselected", "selected"), new string[] { "concealer" }));
        manager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Spa][GameDressSubCategory.perfume], new TallenorUIFrameSpriteButtonData("perfume", "unselected", "selected"), new string[] { "perfume" }));



        // 初始化每个资源的配置信息
        Dictionary<string, TallenorDressModelPackConfigurationData> preDressConfigurateDatas = new Dictionary<string, TallenorDressModelPackConfigurationData>();
        //----------------------------------------------------
        preDressConfigurateDatas.Add("model_bottom_002", new TallenorDressModelPackConfigurationData(true));
        // The fourteen pack names here match preAllUnLockModelPacks in InitStoreProductInfos, and
        // each gets the same true flag.
        preDressConfigurateDatas.Add("model_coverups_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_dress_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_swimwear_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_wings_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_tops_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_bracelet_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_earrings_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_necklace_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_shoes_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_hair_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_glasses_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_basic_002", new TallenorDressModelPackConfigurationData(true));
        preDressConfigurateDatas.Add("model_makeup_002", new TallenorDressModelPackConfigurationData(true));
        //----------------------------------------------------
        manager.InitConfigurationDatas(preDressConfigurateDatas);

        // 初始化灯光控制
        Dictionary<string, bool> preDressLightDatas = new Dictionary<string, bool>();
        //----------------------------------------------------
        preDressLightDatas.Add("bottom", false);
        // Twelve item categories get a false light flag; the UI set below lists eight of them, and
        // both go to the manager in a single call.
        preDressLightDatas.Add("coverups", false);
        preDressLightDatas.Add("dress", false);
        preDressLightDatas.Add("swimwear", false);
        preDressLightDatas.Add("tops", false);
        preDressLightDatas.Add("wings", false);
        preDressLightDatas.Add("necklace", false);
        preDressLightDatas.Add("earrings", false);
        preDressLightDatas.Add("shoes", false);
        preDressLightDatas.Add("bracelet", false);
        preDressLightDatas.Add("hair", false);
        preDressLightDatas.Add("glasses", false);
        //----------------------------------------------------
        HashSet<string> preDressUICategories = new HashSet<string>();
        // Shares the category strings used by the light map above.
        preDressUICategories.Add("bottom");
        preDressUICategories.Add("coverups");
        preDressUICategories.Add("dress");
        preDressUICategories.Add("swimwear");
        preDressUICategories.Add("tops");
        preDressUICategories.Add("wings");
        preDressUICategories.Add("hair");
        preDressUICategories.Add("glasses");
        // The manager also receives the dress pose player built in InitMainCharacerInfos, so that
        // method must already have run.
        manager.InitLightEffectCategoryConfigurationDatas(preDressLightDatas, preDressUICategories);

        // 初始化角色换装动作信息
        manager.InitRoleAnimationConfigurationDatas(mCharacterDressPoseAnimPlayerData);
    }

    private void InitSpaInfos()
    {
        // Six rows of two floats each; the row count matches the six-slot mIsOverPimple array.
        mRandPimplePos = new float[,]
                                 {
                                     {0.420898438f, 0.36816406f},
                                     {0.36523438f, 0.4404297f},
                                     {0.498046875f, 0.6425781f},
                                     {0.57421875f, 0.63671875f},
                                     {0.6484375f, 0.42578125f},
                                     {0.56835937f, 0.5585938f}
                                 };
        // Ten flags, a different length from the six position rows above.
        mIsCanEaserPimple = new bool[10];

        mIsOverPimple = new bool[6];
        //----------------------------------------------
        mRandMaskMarkPos = new float[,]
                                 {
                                     {0.46386718f, 0.64746094f},
                                     {0.64160156f, 0.6435547f},
                                     {0.44433593f, 0.42871094f},
                                     {0.5527344f, 0.47851562f},
                                     {0.66113281f, 0.42871094f},
                                     {0.5517578f, 0.47851562f}
                                 };
        // Cleanser, corneum and mask flags each have six slots, one per row of the mask mark table
        // above.
        mIsOverCleanser = new bool[6];
        mIsOverCorneum = new bool[6];
        mIsOverMask = new bool[6];
        //-----------------------------------------------
        mRandPouchMarkPos = new float[,]
                                {
                                    {0.3466797f, 0.47753906f},
                                    {0.75878906f, 0.47558594f}
                                };
        // Two pouch flags match the two pouch position rows.
        mIsOverPouch = new bool[2];

        // Two concealer positions, while mIsOverConcealer below gets six slots.
        mRandconcealerMarkPos = new float[,]
                                {
                                    {0.44433593f, 0.42871094f},
                                    {0.66113281f, 0.42871094f}
                                };
        mIsOverConcealer = new bool[6];
    }

    // ***** 保存木偶身上的皮肤颜色 *****
    private Color mCurrentPlayerSkinColor = Color.clear;
    /// <summary>
    /// Stored raw and normalized on every read through ChangeColorToColor; the default Color.clear
    /// reads back as zero in every channel.
    /// </summary>
    public Color CurrentPlayerSkinColor
    {
        get
        {
            return ChangeColorToColor(mCurrentPlayerSkinColor);
        }
        set
        {
            mCurrentPlayerSkinColor = value;
        }
    }

    /// <summary>
    /// Divides each of r, g and b by 255 only when it exceeds 1, so 0..1 colors pass through and
    /// 0..255 colors are scaled; e.g. (255, 221, 207) becomes about (1, 0.867, 0.812). Alpha is not
    /// copied, so the result's alpha is the struct default of 0.
    /// </summary>
    public Color ChangeColorToColor(Color pColor)
    {
        return new Color()
        {
            r = (pColor.r <= 1) ? pColor.r : pColor.r / 255,
            g = (pColor.g <= 1) ? pColor.g : pColor.g / 255,
            b = (pColor.b <= 1) ? pColor.b : pColor.b / 255
        };
    }

    // ***** 当前选定的人物类型 *****
    private GameSelectFaceType mFaceType;

    /// <summary>
    /// Filled by InitSelectFaceMode with exactly one preset per face type, Face1 to Face4.
    /// </summary>
    private Dictionary<GameSelectFaceType, SelectFaceModes> mSelectFaceModes;

    /// <summary>
    /// Searches linearly for the matching key and falls back to the Face1 preset for any other
    /// value; before Init the dictionary is null, so this throws.
    /// </summary>
    public SelectFaceModes SelectFaceModes(GameSelectFaceType pGameSelectFaceType)
    {
        foreach (KeyValuePair<GameSelectFaceType, SelectFaceModes> faceModeEntry in mSelectFaceModes)
        {
            if (faceModeEntry.Key == pGameSelectFaceType)
            {
                return faceModeEntry.Value;
            }
        }
        return mSelectFaceModes[GameSelectFaceType.Face1];
    }

    /// <summary>
    /// Plain stored value with no validation; FaceTypeCharacterName reads it.
    /// </summary>
    public GameSelectFaceType SelectedFaceType
    {
        get { return mFaceType; }
        set { mFaceType = value; }
    }

    /// <summary>
    /// Maps each of the four face types to its display name; any other value keeps the Face1 name
    /// set as the initial result.
    /// </summary>
    public string FaceTypeCharacterName
    {
        get
        {
            string result = "Tallenor";

            switch (mFaceType)
            {
                case GameSelectFaceType.Face1:
                    result = "Tallenor";
                    break;
                case GameSelectFaceType.Face2:
                    result = "Julia";
                    break;
                case GameSelectFaceType.Face3:
                    result = "Grace";
                    break;
                case GameSelectFaceType.Face4:
                    result = "Cora";
                    break;
            }

            return result;

        }
    }

    private void InitSelectFaceMode()
    {
        // Reuses an existing dictionary, which is why a second call can reach an Add for a key
        // that is already present.
        if (mSelectFaceModes == null)
        {
            mSelectFaceModes = new Dictionary<GameSelectFaceType, SelectFaceModes>();
        }

        SelectFaceModes fmode = new SelectFaceModes();
        // The Color constructor gets 0..255 values here, so consumers read them through
        // ChangeColorToColor to bring them back into 0..1.
        fmode.skinColor = new Color(255, 221, 207);
        // Face1 leaves every face, eye, eyelash and brow weight at 0; each later preset sets
        // exactly one numbered slot in each group to 100.
        fmode.face1 = 0;
        fmode.face2 = 0;
        fmode.face3 = 0;
        fmode.eye1 = 0;
        fmode.eye2 = 0;
        fmode.eye3 = 0;
        //-----------------------------------------------------
        fmode.eyelash1 = 0;
        fmode.eyelash2 = 0;
        fmode.eyelash3 = 0;
        fmode.brow1 = 0;
        fmode.brow2 = 0;
        fmode.brow3 = 0;

        //根据SelectFaceType选择调出对应的default设计
        fmode.designDresses = new Dictionary<string, string>();
        // Default outfit keyed by UI category name: hair and swimwear from the dressup table,
        // eyebrow and eye color from the makeup table.
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair], "hair_001");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Swimwear], "swimwear_011");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyebrow], "eyebrow_010");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyecolor], "eyecolor_004");

        // Add throws if Face1 is already present, so calling InitSelectFaceMode twice on the same
        // instance fails here.
        mSelectFaceModes.Add(GameSelectFaceType.Face1, fmode);

        // A new object per preset is needed because each one is stored by reference in the
        // dictionary.
        fmode = new SelectFaceModes();
        fmode.skinColor = new Color(162, 108, 66);
        fmode.face1 = 100;
        fmode.face2 = 0;
        fmode.face3 = 0;
        fmode.eye1 = 100;
        fmode.eye2 = 0;
        fmode.eye3 = 0;
        //-----------------------------------------------------
        fmode.eyelash1 = 100;
        fmode.eyelash2 = 0;
        fmode.eyelash3 = 0;
        fmode.brow1 = 100;
        fmode.brow2 = 0;
        fmode.brow3 = 0;
        fmode.designDresses = new Dictionary<string, string>();
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair], "hair_002");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Swimwear], "swimwear_013");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyebrow], "eyebrow_002");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyecolor], "eyecolor_007");
        mSelectFaceModes.Add(GameSelectFaceType.Face2, fmode);

        // Face3 puts 100 in every second slot.
        fmode = new SelectFaceModes();

        fmode.skinColor = new Color(245, 199, 205);
        fmode.face1 = 0;
        fmode.face2 = 100;
        fmode.face3 = 0;
        fmode.eye1 = 0;
        fmode.eye2 = 100;
        fmode.eye3 = 0;

        //-----------------------------------------------------
        fmode.eyelash1 = 0;
        fmode.eyelash2 = 100;
        fmode.eyelash3 = 0;
        fmode.brow1 = 0;
        fmode.brow2 = 100;
        fmode.brow3 = 0;
        fmode.designDresses = new Dictionary<string, string>();
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair], "hair_015");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Swimwear], "swimwear_024");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyebrow], "eyebrow_004");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyecolor], "eyecolor_013");
        mSelectFaceModes.Add(GameSelectFaceType.Face3, fmode);

        // Face4 puts 100 in every third slot.
        fmode = new SelectFaceModes();
        fmode.skinColor = new Color(251, 213, 207);
        fmode.face1 = 0;
        fmode.face2 = 0;
        fmode.face3 = 100;
        fmode.eye1 = 0;
        fmode.eye2 = 0;
        fmode.eye3 = 100;
        //-----------------------------------------------------
        fmode.eyelash1 = 0;
        fmode.eyelash2 = 0;
        fmode.eyelash3 = 100;
        fmode.brow1 = 0;
        fmode.brow2 = 0;
        fmode.brow3 = 100;
        fmode.designDresses = new Dictionary<string, string>();
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair], "hair_004");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Swimwear], "swimwear_008");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyebrow], "eyebrow_003");
        fmode.designDresses.Add(mDressCategoryStepInfos[GameDressMainCategory.Makeup][GameDressSubCategory.eyecolor], "eyecolor_011");
        mSelectFaceModes.Add(GameSelectFaceType.Face4, fmode);
    }

    // 换装和化妆配置信息 - end -

    public List<string> DressStepCategoryNames(GameDressMainCategory pGameDressMainCategory)
    {
        // A fresh list each call, so callers may change it freely without affecting the stored
        // tables.
        List<string> names = new List<string>();

        // The indexer runs before the null test, so an unregistered main category throws
        // KeyNotFoundException instead of returning an empty list; values are added in the
        // dictionary's enumeration order.
        if (mDressCategoryStepInfos[pGameDressMainCategory] != null)
        {
            names.AddRange(mDressCategoryStepInfos[pGameDressMainCategory].Values);
        }

        return names;
    }
    #endregion

    // ***** 化妆道具资源相关信息 *****
    public Texture mMakeupTexture;

    //化妆后纹理库
    public Dictionary<string, string> lastMakeupPainting;
    /// <summary>
    /// Public fields shared with other scenes through the singleton; nothing in this class reads or
    /// writes them.
    /// </summary>
    public float mInterstitialsFinishedTime;
    public bool mFristTutorialShowed;

    //化妆操作记录
    public Dictionary<string, bool> makeupMakeOptionResult;
    public Dictionary<string, bool> makeupDressOptionResult;
    public List<string> makeupHideCategorys;

    //保存滑动条初始值
    public float[] mUisliderValue = new float[]{0.5f, 0.5f, 0.5f, 0.5f,0.5f,0.5f,
                                                   0.5f, 0.5f, 0.5f, 0.5f,0.5f,0.5f};

    //见场景、广告、消息或者其他全局相关数据 - start -
    public bool FirstFromCover { private get; set; }
    /// <summary>
    /// The getters are private, so scenes can raise these flags but only this class reads them,
    /// through HasNewMessage and CheckMessages.
    /// </summary>
    public bool FirstFromDance { private get; set; }
    public bool WinFromDance { private get; set; }
    public bool LoseFromDance { private get; set; }
    public bool DanceDayInvitation { private get; set; }
    public bool FromDressup { private get; set; }
    public bool FromMakeup { private get; set; }
    public bool FromSpa { private get; set; }
    public bool IdleTimeout { private get; set; }

    /// <summary>
    /// Public tuning fields with defaults; nothing in this class reads them.
    /// </summary>
    public float IdleTimeoutTime = 10;
    public bool canShowRateUsPopup = false;

    /// <summary>
    /// Raises only the cover flag and clears the first-dance flag, and does so only while the game
    /// still counts as first opened.
    /// </summary>
    public void InitInvitationData()
    {
        if (isFristOpenGame)
        {
            FirstFromCover = true;
            FirstFromDance = false;
        }

    }
    /// <summary>
    /// Clears the per-visit flags after a popup has been handled; FirstFromCover is not cleared
    /// here, so once raised it stays set in memory.
    /// </summary>
    public void ResetInvitationData()
    {
        // Marks the daily present message as shown in PlayerPrefs, which stops GetNextMessageType
        // raising the invitation again until SetNextDailyPresentStartTime resets that flag.
        if (DanceDayInvitation)
        {
            SharedData.nextDailyPresentMessageIsShowed = true;
        }

        // The first-dance flag ends first-open mode both in memory and in PlayerPrefs, where
        // LoadRecrodVersion reads it on the next launch.
        if (FirstFromDance)
        {
            isFristOpenGame = false;
            PlayerPrefs.SetInt("isFristOpenGame", 0);
        }

        // These resets must run after the two checks above, which read DanceDayInvitation and
        // FirstFromDance before they are cleared.
        FirstFromDance = false;
        WinFromDance = false;
        LoseFromDance = false;
        FromDressup = false;
        FromMakeup = false;
        FromSpa = false;
        IdleTimeout = false;
        DanceDayInvitation = false;
    }

    /// <summary>
    /// Rebuilt from scratch on each CheckMessages call, so it always mirrors the current flags.
    /// </summary>
    private List<GameNewsMessage> mNewsMessages;

    /// <summary>
    /// Adds one message per raised flag, in a fixed order that also breaks ties in
    /// GetNextMessageType's sort.
    /// </summary>
    private void CheckMessages()
    {
        mNewsMessages = new List<GameNewsMessage>();
        if (FirstFromCover)
        {
            var firstFromCover = new GameNewsMessage();
            firstFromCover.msgType = PopupMessageTypes.msg_FirstFromCover;
            firstFromCover.msgPriority = PopupMessagePriority.Priority_4;
            mNewsMessages.Add(firstFromCover);
        }

        if (FirstFromDance)
        {
            var firstFromDance = new GameNewsMessage();
            firstFromDance.msgType = PopupMessageTypes.msg_FirstFromDance;
            firstFromDance.msgPriority = PopupMessagePriority.Priority_3;
            mNewsMessages.Add(firstFromDance);
        }

        if (WinFromDance)
        {
            var winFromDance = new GameNewsMessage();
            winFromDance.msgType = PopupMessageTypes.msg_WinFromDance;
            winFromDance.msgPriority = PopupMessagePriority.Priority_3;
            mNewsMessages.Add(winFromDance);
        }

        if (LoseFromDance)
        {
            var loseFromDance = new GameNewsMessage();
            loseFromDance.msgType = PopupMessageTypes.msg_LoseFromDance;
            loseFromDance.msgPriority = PopupMessagePriority.Priority_3;
            mNewsMessages.Add(loseFromDance);
        }

        if (DanceDayInvitation)
        {
            var danceDayInvitation = new GameNewsMessage();
            danceDayInvitation.msgType = PopupMessageTypes.msg_DanceDayInvitation;
            danceDayInvitation.msgPriority = PopupMessagePriority.Priority_2;
            mNewsMessages.Add(danceDayInvitation);
        }

        if (FromDressup)
        {
            var fromDressup = new GameNewsMessage();
            fromDressup.msgType = PopupMessageTypes.msg_FromDressup;
            fromDressup.msgPriority = PopupMessagePriority.Priority_1;
            mNewsMessages.Add(fromDressup);
        }

        if (FromMakeup)
        {
            var fromMakeup = new GameNewsMessage();
            fromMakeup.msgType = PopupMessageTypes.msg_FromMakeup;
            fromMakeup.msgPriority = PopupMessagePriority.Priority_1;
            mNewsMessages.Add(fromMakeup);
        }

        if (FromSpa)
        {
            var fromSpa = new GameNewsMessage();
            fromSpa.msgType = PopupMessageTypes.msg_FromSpa;
            fromSpa.msgPriority = PopupMessagePriority.Priority_1;
            mNewsMessages.Add(fromSpa);
        }

        if (IdleTimeout)
        {
            var idleTimeout = new GameNewsMessage();
            idleTimeout.msgType = PopupMessageTypes.msg_IdleTimeout;
            idleTimeout.msgPriority = PopupMessagePriority.Priority_1;
            mNewsMessages.Add(idleTimeout);
        }
    }

    /// <summary>
    /// Returns msg_Empty when no flag is set; otherwise it may raise the dance invitation, rebuilds
    /// the queue, and returns the highest-priority type without clearing any flag.
    /// </summary>
    public PopupMessageTypes GetNextMessageType()
    {
        if (HasNewMessage())
        {

            // The invitation is raised only while the daily present message is not yet shown, this
            // is not the first dance return, and the day dance scene is still locked.
            if (!SharedData.nextDailyPresentMessageIsShowed && !FirstFromDance && !IsSceneReleasedAllowEnter(GameSceneId.DanceDay))
            {
                DanceDayInvitation = true;
            }
            // Rebuilding here means the queue holds one message for each raised flag;
            // HasNewMessage tests the same nine flags, so the list cannot be empty on this path.
            CheckMessages();
        }
        else
        {
            return PopupMessageTypes.msg_Empty;
        }
        // Sorted on the enum value of msgPriority, highest first; LINQ ordering is stable, so with
        // FirstFromDance and WinFromDance both at Priority_3, FirstFromDance comes first because
        // CheckMessages adds it first.
        var sortedNewsMessage = (from s in mNewsMessages
                                 orderby s.msgPriority descending
                                 select s).ToList();

        // Logs on every call that reaches this point.
        Debug.LogWarning("sortedNewsMessage [0].msgType : " + sortedNewsMessage[0].msgType);

        return sortedNewsMessage[0].msgType;
    }

    /// <summary>
    /// Covers the same nine flags that CheckMessages turns into messages.
    /// </summary>
    public bool HasNewMessage()
    {
        if (FirstFromCover || WinFromDance || LoseFromDance || FromDressup || FromMakeup || FromSpa || IdleTimeout || DanceDayInvitation || FirstFromDance)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Ignored while the game still counts as first opened; afterwards it raises the win or the
    /// lose flag, and the default argument counts as a loss.
    /// </summary>
    public void DanceSceneResult(bool pResult = false)
    {
        if (!isFristOpenGame)
        {
            if (pResult)
            {
                WinFromDance = true;
            }
            else
            {
                LoseFromDance = true;
            }
        }


    }

    // ***** 资源保存数字签名处理 *****
    private string mEncryptionPrefix;
    /// <summary>
    /// Reads the platform UUID once and caches it, so every hash in this class uses the same prefix
    /// for the rest of the session.
    /// </summary>
    public string EncryptionPrefix
    {
        get
        {
            if (string.IsNullOrEmpty(mEncryptionPrefix))
            {
                mEncryptionPrefix = TallenorPlatformSpecialSettings.UUID;
            }
            return mEncryptionPrefix;
        }
    }

    // ***** 资源保存管理 *****
    private int mLoadedRecordVersion;
    /// <summary>
    /// PlayerPrefs key holding the stored record version; this is the only saved key written under
    /// its plain name instead of a hash.
    /// </summary>
    private string mRecordVersionKey = "record_version";
    private bool mIsFirstCheckNewVersion = true;
    /// <summary>
    /// Compared against the loaded version: a missing key loads as -1 and any stored value other
    /// than 1 counts as changed.
    /// </summary>
    private const int RECORD_VERSION = 1;    // ***** 当前清单文件的版本号 *****
    #region ///<< 游戏存档处理方法
    /// <summary>
    /// Loads the version first, then reads the saved state, and finally sets the first-check flag
    /// from the version loaded before the update.
    /// </summary>
    public void LoadRecord()
    {
        // ***** 加载存档版本，并处理版本更新信息 *****
        LoadRecrodVersion();
        // Writes the new version number but leaves mLoadedRecordVersion as it was, so
        // RecordVersionIsChanged stays true for the rest of a session that started on an old or
        // missing record.
        UpdateRecordVersion();

        // ***** 加载邀请资源引导次数 *****
        InvitationLoadRemainingTimes();

        // ***** 加载场景限制 *****
        LoadSceneLimitation();

        // ***** 加载是否去除广告 *****
        LoadRemoveAdsState();

        // Each product restores its own purchase state from storage; the lists must already exist,
        // which InitStoreProductInfos ensures.
        foreach (TallenorStoreProductItemData productData in mStoreProductDatas)
        {
            productData.LoadPurchaseStatus();
        }

        foreach (TallenorStoreProductItemData productData in mHiddenProductDatas.Values)
        {
            productData.LoadPurchaseStatus();
        }

        // E.g. a fresh install loads -1, so the flag becomes true; the next launch loads 1 and it
        // becomes false.
        mIsFirstCheckNewVersion = mLoadedRecordVersion != RECORD_VERSION;
    }

    /// <summary>
    /// Flushes every pending PlayerPrefs write to disk.
    /// </summary>
    public void SaveRecord()
    {
        PlayerPrefs.Save();
    }

    public bool RecordVersionIsChanged
    {
        get { return mLoadedRecordVersion != RECORD_VERSION; }
    }

    public bool IsFristCheckNewVersion
    {
        get { return mIsFirstCheckNewVersion; }
        set { mIsFirstCheckNewVersion = value; }
    }

    /// <summary>
    /// True only when no version key was found at load time, since a stored key holds a
    /// non-negative version.
    /// </summary>
    public bool RecordIsNewInstalled
    {
        get { return mLoadedRecordVersion < 0; }
    }

    /// <summary>
    /// Sets the version to -1 when the key is absent, which RecordIsNewInstalled relies on.
    /// </summary>
    private void LoadRecrodVersion()
    {
        if (PlayerPrefs.HasKey(mRecordVersionKey))
        {
            mLoadedRecordVersion = PlayerPrefs.GetInt(mRecordVersionKey);
        }
        else
        {
            mLoadedRecordVersion = -1;
        }

        // Defaults to 1 when the key is missing, so only an explicit 0 written by
        // ResetInvitationData ends first-open mode.
        if (PlayerPrefs.GetInt("isFristOpenGame", 1) == 0)
        {
            isFristOpenGame = false;
        }
    }

    /// <summary>
    /// Writes and saves only when the loaded version differs, so a current record is not rewritten
    /// on each launch.
    /// </summary>
    private void UpdateRecordVersion()
    {
        if (!RecordVersionIsChanged)
        {
            return;
        }

        PlayerPrefs.SetInt(mRecordVersionKey, RECORD_VERSION);
        SaveRecord();
    }
    #endregion

    // ***** 邀请引导次数相关处理 *****
    #region ///<< 邀请引导次数相关处理
    private string mInvitationRemainngTimesKey = "invitation_remaining_times";
    /// <summary>
    /// Remaining invitation count; int.MaxValue is the marker for unlimited.
    /// </summary>
    private int mInvitationRemainingTimes;

    /// <summary>
    /// Saves the count under the hash of the key name and a check value hashed from the prefix plus
    /// the count; nothing is flushed here until SaveRecord or Unity's own save.
    /// </summary>
    private void InvitationSaveRemainingTimes()
    {
        // The stored key is the decimal text of the string's hash code, not the plain key name.
        string keyNum = mInvitationRemainngTimesKey.GetHashCode().ToString();
        PlayerPrefs.SetInt(keyNum, mInvitationRemainingTimes);

        string verificationKey = (mInvitationRemainngTimesKey + "_verification").GetHashCode().ToString();
        int verificationValue = (EncryptionPrefix + mInvitationRemainingTimes.ToString()).GetHashCode();
        PlayerPrefs.SetInt(verificationKey, verificationValue);
    }

    /// <summary>
    /// A missing entry starts the count at 1 and saves it at once; on a check mismatch the field
    /// keeps its current value, which is 0 on a new instance.
    /// </summary>
    private void InvitationLoadRemainingTimes()
    {
        string keyNum = mInvitationRemainngTimesKey.GetHashCode().ToString();
        if (!PlayerPrefs.HasKey(keyNum))
        {
            mInvitationRemainingTimes = 1;
            InvitationSaveRemainingTimes();
            return;
        }

        int loadInvitationTime = PlayerPrefs.GetInt(keyNum);
        string verificationKey = (mInvitationRemainngTimesKey + "_verification").GetHashCode().ToString();
        int verificationValue = (EncryptionPrefix + loadInvitationTime.ToString()).GetHashCode();
        // Recomputes the check value from the loaded number and accepts it only when it equals the
        // stored check entry.
        if (verificationValue == PlayerPrefs.GetInt(verificationKey))
        {
            mInvitationRemainingTimes = loadInvitationTime;
        }
    }

    /// <summary>
    /// Unlimited mode is marked by int.MaxValue rather than by a separate flag.
    /// </summary>
    public bool InvitationTimesLimitationIsReleased
    {
        get { return mInvitationRemainingTimes == int.MaxValue; }
    }

    /// <summary>
    /// Returns early once unlimited, so repeated purchases do not rewrite the stored value.
    /// </summary>
    public void InvitationReleaseRemainingTimesLimitation()
    {
        if (InvitationTimesLimitationIsReleased)
        {
            return;
        }

        mInvitationRemainingTimes = int.MaxValue;
        InvitationSaveRemainingTimes();
    }

    /// <summary>
    /// Unlimited mode already implies a positive count; the explicit check keeps the meaning clear.
    /// </summary>
    public bool InvitationHasRemainingTimes
    {
        get
        {
            return InvitationTimesLimitationIsReleased || mInvitationRemainingTimes > 0;
        }
    }

    public int InvitationRemainingTimes
    {
        get { return mInvitationRemainingTimes; }
    }

    /// <summary>
    /// Ignored in unlimited mode; otherwise the addition is not clamped, so a negative argument
    /// lowers the count and can take it below zero.
    /// </summary>
    public void InvitationAddRemainingTimes(int pTimes)
    {
        if (InvitationTimesLimitationIsReleased)
        {
            return;
        }

        mInvitationRemainingTimes += pTimes;
        InvitationSaveRemainingTimes();
    }
    #endregion

    // ***** 每日礼物相关保存的信息 *****
    #region ///<< 每日礼物记录和保存管理
    private string mDailyPresentLastDayKey = "daily_present_last_date";
    /// <summary>
    /// Key for the time at which the next daily present unlocks; unlike the last-date key it has no
    /// verification entry.
    /// </summary>
    private string mDailyPresentNextDayKey = "daily_present_next_date";

    /// <summary>
    /// Stores today's date once per day together with a check string; the early-out compares raw
    /// text, so a changed date format rewrites the entry.
    /// </summary>
    public void DailyPresentSaveDate()
    {
        string keyDate = mDailyPresentLastDayKey.GetHashCode().ToString();
        string loadStr = PlayerPrefs.GetString(keyDate);

        // ToShortDateString uses the current culture, and DailyPresentIntervalDays parses with
        // TryParse under the same culture.
        string currentDateStr = DateTime.Today.ToShortDateString();
        if (loadStr == currentDateStr)
        {
            // ***** 日期相同就不需要重复保存 *****
            return;
        }

        PlayerPrefs.SetString(keyDate, currentDateStr);

        // ***** 保存验证码 *****
        string verificationKey = (mDailyPresentLastDayKey + "_verification").GetHashCode().ToString();
        // Here the check value is stored as a string through SetString, unlike the integer checks
        // used by the other saved values.
        string verificationValue = (EncryptionPrefix + currentDateStr).GetHashCode().ToString();
        PlayerPrefs.SetString(verificationKey, verificationValue);
    }

    /// <summary>
    /// Days since the stored date, e.g. stored yesterday gives 1 and stored today gives 0; a
    /// missing, unparsable or mismatched entry also gives 0.
    /// </summary>
    public int DailyPresentIntervalDays
    {
        get
        {
            string keyDate = mDailyPresentLastDayKey.GetHashCode().ToString();
            string loadStr = PlayerPrefs.GetString(keyDate);

            if (string.IsNullOrEmpty(loadStr))
            {
                return 0;
            }

            DateTime lastDateTime;
            if (!DateTime.TryParse(loadStr, out lastDateTime))
            {
                return 0;
            }

            // The hash is taken over the loaded text as stored, so it must match what
            // DailyPresentSaveDate hashed.
            string verificationKey = (mDailyPresentLastDayKey + "_verification").GetHashCode().ToString();
            string verificationValue = (EncryptionPrefix + loadStr).GetHashCode().ToString();
            if (verificationValue != PlayerPrefs.GetString(verificationKey))
            {
                return 0;
            }

            // Both values are midnight dates, so Days counts whole calendar days; a stored date
            // later than today gives a negative number.
            int intervalDays = (DateTime.Today - lastDateTime).Days;
            return intervalDays;
        }
    }

    /// <summary>
    /// A missing or unparsable entry returns the current time, which NextDailyPresentCanUnlocked
    /// treats as already unlocked.
    /// </summary>
    private DateTime GetNextDailyPresentStartTime()
    {
        string keyDate = mDailyPresentNextDayKey.GetHashCode().ToString();
        string loadStr = PlayerPrefs.GetString(keyDate);

        if (string.IsNullOrEmpty(loadStr))
        {
            return DateTime.Now;
        }

        DateTime lastDateTime;
        if (!DateTime.TryParse(loadStr, out lastDateTime))
        {
            return DateTime.Now;
        }

        return lastDateTime;
    }

    /// <summary>
    /// Starts a new eight-hour wait and marks the present message as not yet shown, so
    /// GetNextMessageType may raise the invitation again.
    /// </summary>
    public void SetNextDailyPresentStartTime()
    {

        nextDailyPresentMessageIsShowed = false;
        string keyDate = mDailyPresentNextDayKey.GetHashCode().ToString();
        // "G" writes the general date and time in the current culture, which DateTime.TryParse
        // reads back under the same culture; e.g. a call at 10:00 stores 18:00.
        string nextDate = DateTime.Now.AddHours(8.0).ToString("G");
        PlayerPrefs.SetString(
                        keyDate,
                        nextDate);
        SaveRecord();
    }

    /// <summary>
    /// Each access goes straight to PlayerPrefs, and the setter saves immediately.
    /// </summary>
    public bool nextDailyPresentMessageIsShowed
    {
        get
        {
            string keyDate = (mDailyPresentNextDayKey + "_IsShowed").GetHashCode().ToString();
            // Defaults to 1 when the key is missing, so a fresh install counts the message as
            // already shown until SetNextDailyPresentStartTime runs.
            return PlayerPrefs.GetInt(keyDate, 1) != 0;
        }

        set
        {
            string keyDate = (mDailyPresentNextDayKey + "_IsShowed").GetHashCode().ToString();
            PlayerPrefs.SetInt(
                            keyDate, value ? 1 : 0);
            SaveRecord();
        }
    }

    /// <summary>
    /// Unlocked once the remaining span is zero or negative; e.g. next start 18:00 and now 15:00
    /// leaves three hours, giving false.
    /// </summary>
    public bool NextDailyPresentCanUnlocked
    {
        get
        {
            if (UnlockRemainingTimespan.TotalSeconds > 0)
            {
                return false;
            }

            return true;
        }
    }

    public TimeSpan UnlockRemainingTimespan
    {
        get
        {

            DateTime nextStartTime = GetNextDailyPresentStartTime();

            // Computed as next start minus now, so it turns negative once the unlock time has
            // passed.
            TimeSpan timeElapsed = nextStartTime - DateTime.Now;

            return timeElapsed;
        }
    }
    #endregion

    // ***** 场景限制相关保存管理 *****
    #region ///<< 场景是否允许进入限制的相关管理
    private string mSceneAllowEnterKey = "scene_allow_enter_id";
    /// <summary>
    /// Holds only the scenes that can be locked; InitStoreProductInfos adds four at false, and a
    /// scene missing from the map counts as open.
    /// </summary>
    private Dictionary<GameSceneId, bool> mSceneAllowEnterLimitation;

    /// <summary>
    /// The day dance scene opens without purchase in first-open mode or when the daily present
    /// timer has expired; all other scenes use only the stored state.
    /// </summary>
    public bool IsSceneAllowEnter(GameSceneId pSceneId)
    {
        if (pSceneId == GameSceneId.DanceDay)
        {
            if (isFristOpenGame || NextDailyPresentCanUnlocked)
            {
                return true;
            }
        }
        return IsSceneReleasedAllowEnter(pSceneId);
    }

    /// <summary>
    /// A scene not in the map returns true, so only the four scenes registered as limited can be
    /// locked.
    /// </summary>
    public bool IsSceneReleasedAllowEnter(GameSceneId pSceneId)
    {
        if (mSceneAllowEnterLimitation.ContainsKey(pSceneId))
        {
            return mSceneAllowEnterLimitation[pSceneId];
        }

        return true;
    }

    /// <summary>
    /// Sets and saves each scene in turn; a scene missing from the map is added by the indexer
    /// rather than rejected.
    /// </summary>
    public void ReleaseSceneAllowEnter(GameSceneId[] pSceneIds, bool pAllowEnter)
    {
        foreach (var sceneId in pSceneIds)
        {
            mSceneAllowEnterLimitation[sceneId] = pAllowEnter;

            // Unlocking either dance scene also makes invitations unlimited, even when pAllowEnter
            // is false.
            if (sceneId == GameSceneId.DanceDay || sceneId == GameSceneId.DanceNight)
            {
                InvitationReleaseRemainingTimesLimitation();
            }

            // Writes the value and its check entry without calling SaveRecord.
            SaveSceneLimitation(sceneId, pAllowEnter);
        }
    }

    /// <summary>
    /// Only a stored, verified non-zero value changes state, and only to true, so loading can open
    /// a scene but never close one.
    /// </summary>
    private void LoadSceneLimitation()
    {
        // Copies the keys first because assigning through the indexer while enumerating the
        // dictionary's own Keys can invalidate the enumerator.
        List<GameSceneId> tmpKeys = new List<GameSceneId>();
        tmpKeys.AddRange(mSceneAllowEnterLimitation.Keys);

        foreach (var sceneId in tmpKeys)
        {
            string keyNum = MakeSceneAllowEnterKey(sceneId);
            if (!PlayerPrefs.HasKey(keyNum))
            {
                continue;
            }

            int loadValue = PlayerPrefs.GetInt(keyNum);
            // A stored 0 is skipped before verification, leaving the scene at its initial false.
            if (loadValue == 0)
            {
                continue;
            }

            string verificationKey = (keyNum + "_verification").GetHashCode().ToString();
            int verificationValue = (EncryptionPrefix + loadValue.ToString()).GetHashCode();
            // The check value is the hash of the prefix plus the loaded number; on a mismatch the
            // scene stays locked.
            if (verificationValue == PlayerPrefs.GetInt(verificationKey))
            {
                mSceneAllowEnterLimitation[sceneId] = true;
            }
        }
    }

    /// <summary>
    /// Stores 1 or 0 under the hashed scene key, plus a check value taken over the same text the
    /// loader recomputes.
    /// </summary>
    private void SaveSceneLimitation(GameSceneId pSceneId, bool pAllowEnter)
    {
        string keyNum = MakeSceneAllowEnterKey(pSceneId);
        int saveValue = pAllowEnter ? 1 : 0;
        PlayerPrefs.SetInt(keyNum, saveValue);

        string verificationKey = (keyNum + "_verification").GetHashCode().ToString();
        int verificationValue = (EncryptionPrefix + saveValue.ToString()).GetHashCode();
        PlayerPrefs.SetInt(verificationKey, verificationValue);
    }

    /// <summary>
    /// Builds "scene_allow_enter_id_" plus the scene's enum name, then hashes it, e.g. Spa gives
    /// the hash of "scene_allow_enter_id_Spa".
    /// </summary>
    private string MakeSceneAllowEnterKey(GameSceneId pSceneId)
    {
        string sceneStr = string.Format("{0}_{1}", mSceneAllowEnterKey, pSceneId);
        return sceneStr.GetHashCode().ToString();
    }
    #endregion

    // ***** 是否已经去除了广告 *****
    #region ///<< 是否已经去除了广告的保存管理
    private string mRemoveAdsStateKey = "remove_ads";
    /// <summary>
    /// Filled only by LoadRemoveAdsState and RemoveAds.
    /// </summary>
    private bool mAdsIsRemoved;

    public bool AdsIsRemoved
    {
        get { return mAdsIsRemoved; }
    }

    /// <summary>
    /// Turning ads off is one-way here: there is no call that turns them back on, and the early
    /// return avoids rewriting the stored value.
    /// </summary>
    public void RemoveAds()
    {
        if (mAdsIsRemoved)
        {
            return;
        }

        mAdsIsRemoved = true;
        SaveRemoveAdsState(true);
    }

    /// <summary>
    /// Same value-plus-check layout as the scene and invitation records.
    /// </summary>
    private void SaveRemoveAdsState(bool pRemoveAds)
    {
        string keyNum = mRemoveAdsStateKey.GetHashCode().ToString();
        int saveValue = pRemoveAds ? 1 : 0;
        PlayerPrefs.SetInt(keyNum, saveValue);

        // 写入验证码
        string verificationKey = (mRemoveAdsStateKey + "_verification").GetHashCode().ToString();
        int verificationValue = (EncryptionPrefix + saveValue.ToString()).GetHashCode();
        PlayerPrefs.SetInt(verificationKey, verificationValue);
    }

    /// <summary>
    /// Resets to false first, so a missing key or a failed check both leave ads enabled.
    /// </summary>
    private void LoadRemoveAdsState()
    {
        mAdsIsRemoved = false;
        string keyNum = mRemoveAdsStateKey.GetHashCode().ToString();
        if (!PlayerPrefs.HasKey(keyNum))
        {
            return;
        }

        int loadValue = PlayerPrefs.GetInt(keyNum);
        string verificationKey = (mRemoveAdsStateKey + "_verification").GetHashCode().ToString();
        int verificationValue = (EncryptionPrefix + loadValue.ToString()).GetHashCode();
        // Even a verified value counts only when it equals 1.
        if (verificationValue == PlayerPrefs.GetInt(verificationKey))
        {
            mAdsIsRemoved = (loadValue == 1);
        }
        else
        {
            // ***** 此处如果检测到broken验证，则会认为还没有去除广告 *****
        }
    }
    #endregion

    // ***** 所有场景的名称 *****
    public Dictionary<GameSceneId, string> mSceneName;
    /// <summary>
    /// Builds a new map on each call with one entry per listed scene; Main and Map get empty
    /// descriptions.
    /// </summary>
    public void InitSceneNameInfos()
    {
        // ***** 场景的说明信息 *****
        mSceneName = new Dictionary<GameSceneId, string>();
        mSceneName.Add(GameSceneId.Main, string.Empty);
        mSceneName.Add(GameSceneId.Role, "Tallenor's Home Scene");
        mSceneName.Add(GameSceneId.Spa, "Spa Scene");
        mSceneName.Add(GameSceneId.Makeup, "MakeUp Scene");
        mSceneName.Add(GameSceneId.Dress, "DressUp Scene");
        mSceneName.Add(GameSceneId.Store, "Store Scene");
        mSceneName.Add(GameSceneId.Photo, "Photo Scene");
        mSceneName.Add(GameSceneId.DanceDay, "Dance Scene");
        mSceneName.Add(GameSceneId.DanceNight, "Dance Scene 02");
        mSceneName.Add(GameSceneId.Map, string.Empty);
    }

    /// <summary>
    /// Treats the text as whole seconds since the Unix epoch shifted to the local time zone.
    /// </summary>
    public static DateTime GetTime(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies by 10,000,000, turning seconds into 100-nanosecond
        // ticks, e.g. "60" becomes 600,000,000 ticks, one minute; non-numeric text throws
        // FormatException and values near twelve digits overflow long.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan sinceEpoch = new TimeSpan(lTime);
        return dtStart.Add(sinceEpoch);
    }

    /// <summary>
    /// Inverse of GetTime: seconds from the same local epoch to the given time, with the fraction
    /// dropped, e.g. 90.7 seconds gives 90.
    /// </summary>
    public static int ConvertDateTimeInt(DateTime time)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0));
        // The cast to int is unchecked by default, so spans beyond int's range wrap instead of
        // throwing.
        return (int)(time - startTime).TotalSeconds;
    }

    //存储P2化妆参数
    public float[,] mRandPimplePos;
    /// <summary>
    /// Public arrays shared through the singleton; InitSpaInfos creates them, so they are null
    /// before Init.
    /// </summary>
    public bool[] mIsCanEaserPimple;
    public bool[] mIsOverPimple;
    public float[,] mRandMaskMarkPos;
    public bool[] mIsOverCleanser;
    public bool[] mIsOverMask;
    public bool[] mIsOverCorneum;
    public bool[] mIsOverConcealer;
    public float[,] mRandPouchMarkPos;
    public bool[] mIsOverPouch;
    public float[,] mRandconcealerMarkPos;

    // ***** 商店商品概述 *****
    private List<TallenorStoreProductItemData> mStoreProductDatas;
    /// <summary>
    /// Returns the live list, so callers share the same product objects that PurchaseStoreProduct
    /// and LoadRecord update.
    /// </summary>
    public List<TallenorStoreProductItemData> StoreProductDatas
    {
        get { return mStoreProductDatas; }
    }

    private Dictionary<GameStoreProductId, TallenorStoreProductItemData> mHiddenProductDatas;
    /// <summary>
    /// Returns null for an unknown id; InitStoreProductInfos leaves this dictionary empty.
    /// </summary>
    public TallenorStoreProductItemData HiddenStoreData(GameStoreProductId pProductId)
    {
        if (!mHiddenProductDatas.ContainsKey(pProductId))
        {
            return null;
        }
        return mHiddenProductDatas[pProductId];
    }

    /// <summary>
    /// Matches by bundle id, purchases the first match only, then flushes PlayerPrefs; hidden
    /// products are not searched and no match does nothing.
    /// </summary>
    public void PurchaseStoreProduct(string pProductBundleId)
    {
        foreach (TallenorStoreProductItemData productData in mStoreProductDatas)
        {
            if (productData.BundleId == pProductBundleId)
            {
                productData.Purchase();
                SaveRecord();
                break;
            }
        }
    }

    #region ///<< 商店商品管理
    /// <summary>
    /// Resets the scene limits and product lists in place when they already exist, so a repeated
    /// Init rebuilds them without duplicate-key errors.
    /// </summary>
    private void InitStoreProductInfos()
    {
        // ***** 初始化场景限制 *****
        if (mSceneAllowEnterLimitation == null)
        {
            mSceneAllowEnterLimitation = new Dictionary<GameSceneId, bool>();
        }
        else
        {
            mSceneAllowEnterLimitation.Clear();
        }
        // These four scenes start locked; LoadRecord may later open them from verified saved
        // values.
        mSceneAllowEnterLimitation.Add(GameSceneId.Spa, false);
        mSceneAllowEnterLimitation.Add(GameSceneId.Photo, false);
        mSceneAllowEnterLimitation.Add(GameSceneId.DanceDay, false);
        mSceneAllowEnterLimitation.Add(GameSceneId.DanceNight, false);

        // ***** 初始化商品 *****
        // 初始化实际的商店商品对应的Bundle Name
        // 初始化实际的商店商品对应进行的功能信息
        GamePluginManager pluginManager = GamePluginManager.ShareManager;

        // Each product gets the encryption prefix, a bundle id from the plugin manager, a title
        // text key, empty button sprites, an empty string and a list of content items.
        TallenorStoreProductItemData productData;
        if (mStoreProductDatas == null)
        {
            mStoreProductDatas = new List<TallenorStoreProductItemData>();
        }
        else
        {
            mStoreProductDatas.Clear();
        }

        // Same fourteen pack names as the configuration map in InitDressConfigurationInfos, shared
        // by the unlock-all and dresses products.
        string[] preAllUnLockModelPacks = new string[]
                                              {
                                                  "model_bottom_002",
                                                  "model_coverups_002",
                                                  "model_dress_002",
                                                  "model_swimwear_002",
                                                  "model_wings_002",
                                                  "model_tops_002",
                                                  "model_bracelet_002",
                                                  "model_earrings_002",
                                                  "model_necklace_002",
                                                  "model_shoes_002",
                                                  "model_hair_002",
                                                  "model_glasses_002",
                                                  "model_basic_002",
                                                  "model_makeup_002"
                                              };

        // The unlock-all product bundles the dress packs, unlimited invitations, all four locked
        // scenes and ad removal.
        productData = new TallenorStoreProductItemData(
                                           EncryptionPrefix,
                                           pluginManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All),
                                           "txt_store_product_title_01",
                                           new TallenorUISpriteButtonData(string.Empty, string.Empty),
                                           string.Empty,
                                           new TallenorStoreProductItemContentBaseData[]
                                           {new GameStoreProductItemContentDressModelPackData(preAllUnLockModelPacks),
                                            new GameStoreProductItemContentInvitationLimitationData(),
                                            new GameStoreProductItemContentSceneLimitationData(new GameSceneId[]{GameSceneId.DanceDay,
                                                                                                                 GameSceneId.DanceNight,
                                                                                                                 GameSceneId.Spa,
                                                                                                                 GameSceneId.Photo}),
                                            new GameStoreProductItemContentRemoveAdsData()}

                );
        mStoreProductDatas.Add(productData);

        // 跳舞相关权限
        productData = new TallenorStoreProductItemData(
                                           EncryptionPrefix,
                                           pluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Dance),
                                           "txt_store_product_title_02",
                                           new TallenorUISpriteButtonData(string.Empty, string.Empty),
                                           string.Empty,
                                           new TallenorStoreProductItemContentBaseData[]
                                           {new GameStoreProductItemContentSceneLimitationData(
                                                                            new GameSceneId[]{
                                                                                                    GameSceneId.DanceDay,
                                                                                                    GameSceneId.DanceNight})}
                );
        // Dance scenes only; buying either dance scene also lifts the invitation limit in
        // ReleaseSceneAllowEnter.
        mStoreProductDatas.Add(productData);

        // 服装
        productData = new TallenorStoreProductItemData(
                                           EncryptionPrefix,
                                           pluginManager.StoreProductBundleIdentifier(GameStoreProductId.Dresses),
                                           "txt_store_product_title_05",
                                           new TallenorUISpriteButtonData(string.Empty, string.Empty),
                                           string.Empty,
                                           new TallenorStoreProductItemContentBaseData[]
                                           { new GameStoreProductItemContentDressModelPackData(preAllUnLockModelPacks)}
                );
        // Dress packs only, with the same pack list as the unlock-all product.
        mStoreProductDatas.Add(productData);

        // 按摩相关权限
        productData = new TallenorStoreProductItemData(
                                           EncryptionPrefix,
                                           pluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Spa),
                                           "txt_store_product_title_03",
                                           new TallenorUISpriteButtonData(string.Empty, string.Empty),
                                           string.Empty,
                                           new TallenorStoreProductItemContentBaseData[]
                                           {new GameStoreProductItemContentSceneLimitationData(
                                                                            new GameSceneId[]{
                                                                                                    GameSceneId.Spa})}
                );
        // Opens only the spa scene.
        mStoreProductDatas.Add(productData);

        // 照相相关权限
        productData = new TallenorStoreProductItemData(
                                           EncryptionPrefix,
                                           pluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Photo),
                                           "txt_store_product_title_04",
                                           new TallenorUISpriteButtonData(string.Empty, string.Empty),
                                           string.Empty,
                                           new TallenorStoreProductItemContentBaseData[]
                                           {new GameStoreProductItemContentSceneLimitationData(
                                                                            new GameSceneId[]{
                                                                                                    GameSceneId.Photo})}
                );
        // Opens only the photo scene.
        mStoreProductDatas.Add(productData);


        // 初始化商品 - 去除广告
        productData = new GameStoreProductItemData(
                                           EncryptionPrefix,
                                           pluginManager.StoreProductBundleIdentifier(GameStoreProductId.RemoveAds),
                                           "txt_store_remove_ads",
                                           new TallenorUISpriteButtonData(string.Empty, string.Empty),
                                           string.Empty,
                                           new TallenorStoreProductItemContentBaseData[]
                                           {new GameStoreProductItemContentRemoveAdsData()},
                                            "txt_store_no_ads");
        // The ad removal product uses the derived product type with one extra text key argument.
        mStoreProductDatas.Add(productData);

        // ***** 被购买的隐藏商品信息 *****
        if (mHiddenProductDatas == null)
        {
            // Cleared or created empty, so HiddenStoreData returns null for every id until entries
            // are added.
            mHiddenProductDatas = new Dictionary<GameStoreProductId, TallenorStoreProductItemData>();
        }
        else
        {
            mHiddenProductDatas.Clear();
        }
    }
    #endregion
}
