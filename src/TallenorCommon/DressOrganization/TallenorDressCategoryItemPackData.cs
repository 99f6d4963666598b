/*
 * Holds one category name, the icon pack bundle it belongs to, and a dictionary of that category's
 * icon items keyed by name; the constructor fixes the first two.
 */
using System.Collections.Generic;

namespace TallenorCommon.DressOrganization
{
    // The items of one catalogue category in one pack, by name, in catalogue order.
    public class TallenorDressCategoryItemPackData
    {
        private readonly Dictionary<string, TallenorDressIconCategoryItemData> mItemDatas = new Dictionary<string, TallenorDressIconCategoryItemData>();

        public TallenorDressCategoryItemPackData(string pCategory, TallenorDressIconPackBundleRefData pIconPack)
        {
            Category = pCategory;
            IconPack = pIconPack;
        }

        public string Category { get; private set; }

        public TallenorDressIconPackBundleRefData IconPack { get; private set; }

        /// <summary>
        /// Returns the same dictionary instance every time, so callers fill and read this pack's
        /// items in place.
        /// </summary>
        public Dictionary<string, TallenorDressIconCategoryItemData> ItemDatas
        {
            get { return mItemDatas; }
        }
    }
}
