using TallenorCommon.DressOrganization;
using TallenorCommon.GlobalCommon;

/// <summary>
/// A category button of the dress panels: its frame (this object's sprite) and its icon sprite show the
/// UI category's button sprites, the frame's selected sprite while Selected; it is named after its category.
/// </summary>
public class GameUIDressCategoryFrameSpriteButton : TallenorUIWidget<TallenorUIFrameSpriteButtonData>
{
    public UISprite iconSprite;
    private TallenorUIDressCategoryData mItemData;
    private bool mSelected;

    public UIAtlas ItemUiAtlas
    {
        get { return iconSprite.atlas; }
        set
        {
            iconSprite.atlas = value;
            GetComponent<UISprite>().atlas = value;
        }
    }

    public TallenorUIDressCategoryData ItemData
    {
        get { return mItemData; }
        set
        {
            mItemData = value;
            gameObject.name = "Category - " + value.Name;
            UpdateSprites();
        }
    }

    public bool Selected
    {
        get { return mSelected; }
        set
        {
            mSelected = value;
            UpdateSprites();
        }
    }

    private void UpdateSprites()
    {
        if (mItemData == null)
        {
            return;
        }
        TallenorUIFrameSpriteButtonData tData = mItemData.ButtonData;
        iconSprite.spriteName = tData.SpriteName;
        GetComponent<UISprite>().spriteName = mSelected ? tData.FrameSelectedSpriteName : tData.FrameSpriteName;
    }
}
