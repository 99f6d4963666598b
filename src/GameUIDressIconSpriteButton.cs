using TallenorCommon.DressOrganization;
using TallenorCommon.GlobalCommon;
using UnityEngine;

/// <summary>
/// An item's icon button in the dress panels: this object's sprite shows the item's icon from its icon
/// pack's atlas (used while the button shows the item); selectTarget shows while Selected; a locked item
/// shows getFreeFlag when a reward video can unlock it, else lockFlag; newFlag marks a newly unlocked item.
/// </summary>
public class GameUIDressIconSpriteButton : TallenorUIWidget<TallenorUISpriteButtonData>
{
    public UIWidget selectTarget;
    public GameObject lockFlag;
    public GameObject getFreeFlag;
    public GameObject newFlag;
    private TallenorDressIconCategoryItemData mItemData;
    private bool mSelected;
    private bool mLocked;
    private bool mIsNew;
    private bool mIsGetFreeShowed;

    private void Awake()
    {
        Selected = false;
        IsNew = false;
        UpdateLockFlag();
    }

    public TallenorDressIconCategoryItemData ItemData
    {
        get { return mItemData; }
        set
        {
            if (mItemData != null)
            {
                mItemData.linkedIconPackBundleData.UnuseUiAtlas();
                if (mItemData.linkedUiIconItem == this)
                {
                    mItemData.linkedUiIconItem = null;
                }
            }
            mItemData = value;
            if (value != null)
            {
                value.linkedUiIconItem = this;
                UISprite tIcon = GetComponent<UISprite>();
                tIcon.atlas = value.linkedIconPackBundleData.UseUiAtlas();
                tIcon.spriteName = value.itemInfo.icon;
            }
        }
    }

    public bool Selected
    {
        get { return mSelected; }
        set
        {
            mSelected = value;
            if (selectTarget != null)
            {
                selectTarget.gameObject.SetActive(value);
            }
        }
    }

    public bool Locked
    {
        get { return mLocked; }
        set
        {
            mLocked = value;
            UpdateLockFlag();
        }
    }

    public bool IsNew
    {
        get { return mIsNew; }
        set
        {
            mIsNew = value;
            Show(newFlag, value);
        }
    }

    public bool IsGetFreeShowed
    {
        get { return mIsGetFreeShowed; }
    }

    // Shows the lock as it stands now: whether the ad network has a reward video ready.
    public void UpdateLockFlag()
    {
        mIsGetFreeShowed = mLocked && TallenorAdRewardController.SharedController.IsAdReady();
        Show(getFreeFlag, mIsGetFreeShowed);
        Show(lockFlag, mLocked && !mIsGetFreeShowed);
    }

    private static void Show(GameObject pFlag, bool pShow)
    {
        if (pFlag != null)
        {
            pFlag.SetActive(pShow);
        }
    }
}
