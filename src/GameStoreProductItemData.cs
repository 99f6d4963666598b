using TallenorCommon.GlobalCommon;

/// <summary>
/// A store product with one more text key shown with its title.
/// </summary>
public class GameStoreProductItemData : TallenorStoreProductItemData
{
    private string mSubTitle;

    public GameStoreProductItemData(string pEncryptionPrefix,
                                    string pBundleId,
                                    string pTitle,
                                    TallenorUISpriteButtonData pIconData,
                                    string pDescription,
                                    TallenorStoreProductItemContentBaseData[] pContents,
                                    string pSubTitle)
        : base(pEncryptionPrefix, pBundleId, pTitle, pIconData, pDescription, pContents)
    {
        mSubTitle = pSubTitle;
    }

    public string SubTitle
    {
        get { return mSubTitle; }
    }
}
