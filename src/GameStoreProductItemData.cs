using TallenorCommon.GlobalCommon;

/// <summary>
/// A store product built with one more text key, which nothing shows.
/// </summary>
public class GameStoreProductItemData : TallenorStoreProductItemData
{
    public GameStoreProductItemData(string pEncryptionPrefix,
                                    string pBundleId,
                                    string pTitle,
                                    TallenorUISpriteButtonData pIconData,
                                    string pDescription,
                                    TallenorStoreProductItemContentBaseData[] pContents,
                                    string pSubTitle)
        : base(pEncryptionPrefix, pBundleId, pTitle, pIconData, pDescription, pContents)
    {
    }
}
