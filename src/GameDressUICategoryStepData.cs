using System.Collections.Generic;
using TallenorCommon.DressOrganization;

/// <summary>
/// What one step of the dress panels offers: its UI categories, each with its available items. The slots
/// (catalogue categories) an earlier step offered are taken: a step does not offer them again.
/// </summary>
public class GameDressUICategoryStepData
{
    private readonly HashSet<string> mEarlierSlots = new HashSet<string>();
    private readonly List<TallenorUIDressCategoryData> mUICategoryDatas = new List<TallenorUIDressCategoryData>();
    private readonly Dictionary<TallenorUIDressCategoryData, List<TallenorDressIconCategoryItemData>> mIconItemDatas =
        new Dictionary<TallenorUIDressCategoryData, List<TallenorDressIconCategoryItemData>>();

    // The slots of the earlier steps and this one.
    public HashSet<string> DressedSlotInfo
    {
        get
        {
            HashSet<string> tSlots = new HashSet<string>(mEarlierSlots);
            AvailableUICategoryDatas.ForEach(c => tSlots.UnionWith(c.Categories));
            return tSlots;
        }
    }

    public void AddDressedSlotInfo(HashSet<string> pSlots)
    {
        mEarlierSlots.UnionWith(pSlots);
    }

    public bool IsCompatibleWithCategoryData(TallenorDressCategoryItemPackData pItemPackData)
    {
        return !mEarlierSlots.Contains(pItemPackData.Category);
    }

    public bool IsCompatibleWithIconItemData(TallenorDressIconCategoryItemData pItemData)
    {
        TallenorDressStyleCategoryItemData tStyleData = pItemData as TallenorDressStyleCategoryItemData;
        return tStyleData == null || !mEarlierSlots.Contains(tStyleData.StyleItemInfo.category);
    }

    // The UI category's items are (again) the list given.
    public void AddAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData, List<TallenorDressIconCategoryItemData> pItemDatas)
    {
        if (!mIconItemDatas.ContainsKey(pUICategoryData))
        {
            mUICategoryDatas.Add(pUICategoryData);
        }
        mIconItemDatas[pUICategoryData] = pItemDatas;
    }

    // The UI categories with items, in the order they were added.
    public List<TallenorUIDressCategoryData> AvailableUICategoryDatas
    {
        get { return mUICategoryDatas.FindAll(c => mIconItemDatas[c].Count > 0); }
    }

    public List<TallenorDressIconCategoryItemData> GetAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData)
    {
        List<TallenorDressIconCategoryItemData> tItemDatas;
        return mIconItemDatas.TryGetValue(pUICategoryData, out tItemDatas) ? tItemDatas : new List<TallenorDressIconCategoryItemData>();
    }
}
