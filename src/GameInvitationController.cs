using System;
using TallenorCommon.GlobalCommon;
using UnityEngine;

/// <summary>
/// The map's invitations, on the map scene manager's object. On the day-dance building: the invitation
/// card while the day dance is open without a purchase, or the time left until it opens again. The phone's
/// message popup shows the next message (which is then read: GameData.ResetInvitationData) with the button
/// that accepts its invitation; closing it or accepting tells onInvitationFinished the button's id. The
/// daily present: the first visit of a new day gives one more invitation, in a popup.
/// </summary>
public class GameInvitationController : MonoBehaviour
{
    public GameObject messagePopupPrefab;
    public GameObject dailyPresentPopupPrefab;
    public event Action<GameButtonId> onInvitationFinished;
    public event Action onRemainingLabelFinished;
    private GameData mData;
    private GameObject mInvitationCard;
    private UILabel mRemainingTimeLabel;
    private bool mCardOrTimeIsShown;
    private GameObject mPopup;
    private bool mDailyPresentIsProcessing;

    public void Init()
    {
        mData = GameData.SharedData;
        if (mData.DailyPresentIntervalDays > 0)
        {
            mData.InvitationAddRemainingTimes(1);
            mDailyPresentIsProcessing = true;
            ShowPopup(dailyPresentPopupPrefab);
        }
        mData.DailyPresentSaveDate();
    }

    public bool DailyPresentIsProcessing
    {
        get { return mDailyPresentIsProcessing; }
    }

    public bool ProcessBackEvent()
    {
        if (mPopup == null)
        {
            return false;
        }
        ClosePopup(GameButtonId.Common_Back);
        return true;
    }

    #region Invitation Card
    public GameObject InvitationParentObject
    {
        set
        {
            mInvitationCard = value.transform.Find("Invitation Card").gameObject;
            mRemainingTimeLabel = value.transform.Find("Label - Remaining Time").GetComponent<UILabel>();
            mInvitationCard.SetActive(false);
            mRemainingTimeLabel.gameObject.SetActive(false);
        }
    }

    public void ShowInvitationCardOrRemainTime()
    {
        mCardOrTimeIsShown = true;
        UpdateRemainingTimeLabelStatus();
    }

    public void UpdateRemainingTimeLabelStatus()
    {
        if (!mCardOrTimeIsShown)
        {
            return;
        }
        bool tIsOpen = mData.IsSceneAllowEnter(GameSceneId.DanceDay);
        mInvitationCard.SetActive(tIsOpen && !mData.IsSceneReleasedAllowEnter(GameSceneId.DanceDay));
        mRemainingTimeLabel.gameObject.SetActive(!tIsOpen);
    }

    private void Update()
    {
        if (mRemainingTimeLabel == null || !mRemainingTimeLabel.gameObject.activeSelf)
        {
            return;
        }
        TimeSpan tRemaining = mData.UnlockRemainingTimespan;
        if (tRemaining.TotalSeconds > 0)
        {
            mRemainingTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", (int)tRemaining.TotalHours, tRemaining.Minutes, tRemaining.Seconds);
            return;
        }
        UpdateRemainingTimeLabelStatus();
        if (onRemainingLabelFinished != null)
        {
            onRemainingLabelFinished();
        }
    }
    #endregion

    #region Popups
    public void ShowMessage()
    {
        PopupMessageTypes tMessage = mData.GetNextMessageType();
        mData.ResetInvitationData();
        ShowPopup(messagePopupPrefab);
        mPopup.transform.Find("Label - Message").GetComponent<UILabel>().text = Localization.Get(tMessage.ToString());
        GameUISpriteIDButton tAcceptButton = mPopup.transform.Find("Button - Accept").GetComponent<GameUISpriteIDButton>();
        tAcceptButton.buttonId = InvitationOf(tMessage);
        tAcceptButton.gameObject.SetActive(tMessage != PopupMessageTypes.msg_Empty);
    }

    // The scene a message invites to: the dance, and after it the spa; after the spa the dress-up, after
    // the dress-up the makeup, after the makeup the photo.
    private static GameButtonId InvitationOf(PopupMessageTypes pMessage)
    {
        switch (pMessage)
        {
            case PopupMessageTypes.msg_FirstFromDance:
            case PopupMessageTypes.msg_WinFromDance:
            case PopupMessageTypes.msg_LoseFromDance:
                return GameButtonId.Invitation_SPA;
            case PopupMessageTypes.msg_FromSpa:
            case PopupMessageTypes.msg_IdleTimeout:
                return GameButtonId.Invitation_Dressup;
            case PopupMessageTypes.msg_FromDressup:
                return GameButtonId.Invitation_Makeup;
            case PopupMessageTypes.msg_FromMakeup:
                return GameButtonId.Invitation_Photo;
            default:
                return GameButtonId.Invitation_Stage;
        }
    }

    private void ShowPopup(GameObject pPrefab)
    {
        GameMainController tMainController = GameMainController.SharedController;
        mPopup = TallenorGlobalDefs.AddChild(tMainController.ScreenRootTrans.gameObject, pPrefab);
        foreach (GameUISpriteIDButton tButton in mPopup.GetComponentsInChildren<GameUISpriteIDButton>())
        {
            tButton.onWidgetClicked += OnPopupButtonClicked;
        }
        tMainController.MainScreenMask.ColliderEnabled = true;
        tMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0.5f), 0.3f);
    }

    private void OnPopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        ClosePopup(((IGameUIButtonIdentifier)pButton).ButtonId);
    }

    private void ClosePopup(GameButtonId pButtonId)
    {
        Destroy(mPopup);
        mPopup = null;
        GameMainController.SharedController.MainScreenMask.ColliderEnabled = false;
        GameMainController.SharedController.ScreenFadeMask(Color.clear, 0.3f);
        if (mDailyPresentIsProcessing)
        {
            mDailyPresentIsProcessing = false;
        }
        else if (onInvitationFinished != null)
        {
            onInvitationFinished(pButtonId);
        }
    }
    #endregion
}
