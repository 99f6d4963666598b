using System.Collections;
using TallenorCommon.DressOrganization;
using TallenorCommon.GlobalCommon;
using TallenorCommon.SceneManagement;
using UnityEngine;

/// <summary>
/// The game's main controller, on the start level: it boots the game's records and stays across level
/// loads with its screen UI root (UI camera, screen mask, app shelf) and music source. It enters the first
/// scene, the map; a scene leaves by WillSwitchNextScene + its PlayEnd, and once it has cleaned up, the next
/// scene's level (named in GameData.mSceneName, or after the scene) is loaded and its scene manager is
/// handed the scene id and this controller. The back key (Escape) goes to the scene's ProcessBackEvent.
/// </summary>
public class GameMainController : MonoBehaviour, ITallenorSceneManagerController
{
    private static GameMainController mSharedController;
    private GameSceneId mSceneId;
    private GameSceneId mNextSceneId;
    private GameSceneManagerBase mSceneManager;
    private Transform mCharacterTrans;
    private bool mCopyDressStartPrepared = true;
    private bool mScreenPopupIsShowing;

    public static GameMainController SharedController
    {
        get { return mSharedController; }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        mSharedController = this;
        GameData.SharedData.Init();
    }

    private void Start()
    {
        StartCoroutine(DressMainCharacter());
        EnterGameScene(GameSceneId.Map);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && mSceneManager != null)
        {
            mSceneManager.ProcessBackEvent();
        }
    }

    #region Main Character Dress
    // The start level's main character is dressed at start: the basic dress once it is loaded, and the
    // face controller's cycle puts on the selected face preset (none until a role is confirmed).
    private IEnumerator DressMainCharacter()
    {
        GameObject tCharacter = GameObject.Find("CharacterRoot/Character");
        if (tCharacter == null || GameFaceController.SharedController == null)
        {
            yield break;
        }
        mCharacterTrans = tCharacter.transform;
        TallenorDressController.SharedController.SetDressCharacter(tCharacter.transform, GameData.SharedData.CharacterRootBoneName);
        TallenorDressController.SharedController.PrepareBasicDress();
        GameFaceController.SharedController.ChangeFaceStatus = GameFaceController.PlayStatus.UpDate;
        while (!TallenorDressController.SharedController.AllBasicDressPrepareIsReady)
        {
            yield return null;
        }
        TallenorDressController.SharedController.UpdateStyleItems(false, false, true);
    }

    public Transform CharacterTrans
    {
        get { return mCharacterTrans; }
    }

    // False while a scene dresses other characters with the shared dress controller; a scene does not
    // leave until it is true again.
    public bool CopyDressStartPrepared
    {
        get { return mCopyDressStartPrepared; }
        set { mCopyDressStartPrepared = value; }
    }
    #endregion

    #region Scene Switching
    public void WillSwitchNextScene(GameSceneId pSceneId)
    {
        mNextSceneId = pSceneId;
    }

    public void SceneExited()
    {
        EnterGameScene(mNextSceneId);
    }

    private void EnterGameScene(GameSceneId pSceneId)
    {
        mSceneId = pSceneId;
        string tLevelName = GameData.SharedData.mSceneName[pSceneId];
        Application.LoadLevel(string.IsNullOrEmpty(tLevelName) ? pSceneId.ToString() : tLevelName);
    }

    private void OnLevelWasLoaded(int pLevel)
    {
        GameSceneManagerBase tSceneManager = FindObjectOfType<GameSceneManagerBase>();
        if (tSceneManager == null || tSceneManager == mSceneManager)
        {
            return;
        }
        mSceneManager = tSceneManager;
        mSceneManager.SceneId = mSceneId;
        mSceneManager.MainController = this;
        ShowOrHideAppShelf(mSceneId == GameSceneId.Map);
    }

    public void GesturePromptGestureUsed(GameSceneId pSceneId, TallenorGestureType pGestureType)
    {
        GameData.SharedData.GestureIconUsed(pSceneId, pGestureType);
    }

    public void RequestCleanAssets()
    {
        TallenorGlobalDefs.CleanUnusedAssets();
    }
    #endregion

    #region Screen
    public Transform ScreenRootTrans
    {
        get { return GetComponentInChildren<UICamera>().transform; }
    }

    public Transform SceneUIRootTrans
    {
        get { return ScreenRootTrans; }
    }

    public GameScreenMask MainScreenMask
    {
        get { return GetComponentInChildren<GameScreenMask>(); }
    }

    // A popup is showing while the screen mask is faded in over the screen.
    public bool ScreenPopupIsShowing
    {
        get { return mScreenPopupIsShowing; }
        set { mScreenPopupIsShowing = value; }
    }

    public void ScreenFadeMask(Color pColor, float pDuration)
    {
        mScreenPopupIsShowing = pColor.a > 0f;
        StartCoroutine(MainScreenMask.FadeMask(pColor, pDuration));
    }

    // The shelf of the maker's other apps, shown on the map.
    public void ShowOrHideAppShelf(bool pShow)
    {
        ScreenRootTrans.Find("App Shelf").gameObject.SetActive(pShow);
    }
    #endregion

    #region Music
    public bool MusicIsOn
    {
        get { return TallenorGlobalDefs.Settings_MusicIsOn; }
    }

    public void PlayBgMusic(GameBgMusicContentInfo pMusicInfo, bool pLoop)
    {
        AudioClip tClip = Resources.Load<AudioClip>(pMusicInfo.ResourceName);
        if (audio.clip == tClip && audio.isPlaying)
        {
            return;
        }
        audio.clip = tClip;
        audio.loop = pLoop;
        audio.volume = pMusicInfo.Volume;
        if (MusicIsOn)
        {
            audio.Play();
        }
    }

    public void PauseBgMusic()
    {
        audio.Pause();
    }

    public void ResumeBgMusic()
    {
        if (MusicIsOn)
        {
            audio.Play();
        }
    }
    #endregion
}
