using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace TallenorCommon.DressOrganization
{
    /// <summary>
    /// Holds the dress catalogue's configuration: the UI categories, which model packs are locked
    /// and which of those a purchase has unlocked, the light-effect categories and the role's
    /// dress pose animations; and the catalogue (StreamingAssets/dress_catalogue.json): the items
    /// with their category, pack and model (its texture in textureFolder, its icon in the category's
    /// atlas iconAtlasPrefix + category), the basic dress, the categories of a random outfit and
    /// each category's focus framing.
    /// </summary>
    public class TallenorDressAssetManager
    {
        #region Shared Manager
        private static TallenorDressAssetManager mSharedManager;

        public static TallenorDressAssetManager SharedManager
        {
            get
            {
                if (mSharedManager == null)
                {
                    mSharedManager = new TallenorDressAssetManager();
                }
                return mSharedManager;
            }
        }
        #endregion

        #region Catalogue
        private Dictionary<string, TallenorDressStyleCategoryItemData> mStyleItemDatas = new Dictionary<string, TallenorDressStyleCategoryItemData>();
        private Dictionary<string, TallenorDressGlobalCatetoryInfo> mCategoryInfos = new Dictionary<string, TallenorDressGlobalCatetoryInfo>();
        private List<TallenorDressStyleCategoryItemData> mBasicDressItemDatas;
        private string[] mRandomCategories;
        private Dictionary<string, List<TallenorDressCategoryItemPackData>> mCategoryItemPackDatas = new Dictionary<string, List<TallenorDressCategoryItemPackData>>();
        private Dictionary<string, TallenorDressModelPackBundleRefData> mModelPacks = new Dictionary<string, TallenorDressModelPackBundleRefData>();
        private List<TallenorDressIconPackBundleRefData> mIconPacks = new List<TallenorDressIconPackBundleRefData>();

        private TallenorDressAssetManager()
        {
            JObject tCatalogue = JObject.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "dress_catalogue.json")));
            string tModelFolder = (string)tCatalogue["modelFolder"];
            string tTextureFolder = (string)tCatalogue["textureFolder"];
            string tIconAtlasPrefix = (string)tCatalogue["iconAtlasPrefix"];
            foreach (JProperty tCategory in tCatalogue["items"])
            {
                List<TallenorDressCategoryItemPackData> tPackDatas = new List<TallenorDressCategoryItemPackData>();
                foreach (JProperty tPack in tCategory.Value)
                {
                    TallenorDressModelPackBundleRefData tModelPack;
                    if (!mModelPacks.TryGetValue(tPack.Name, out tModelPack))
                    {
                        tModelPack = new TallenorDressModelPackBundleRefData();
                        mModelPacks.Add(tPack.Name, tModelPack);
                    }
                    TallenorDressIconPackBundleRefData tIconPack = new TallenorDressIconPackBundleRefData(new TallenorDressStylePackInfo(tPack.Name), tIconAtlasPrefix + tCategory.Name);
                    mIconPacks.Add(tIconPack);
                    TallenorDressCategoryItemPackData tPackData = new TallenorDressCategoryItemPackData(tCategory.Name, tIconPack);
                    int tId = 0;
                    foreach (string tName in tPack.Value.Values<string>())
                    {
                        TallenorDressStyleItemInfo tInfo = new TallenorDressStyleItemInfo(tName, tCategory.Name, tPack.Name, tModelFolder + "/" + tName, tId++, tIconAtlasPrefix + tCategory.Name);
                        TallenorDressModelItemInfo tModelInfo = new TallenorDressModelItemInfo(new TallenorDressMaterialInfo(new TallenorDressMaterialPropertyInfo(tTextureFolder + "/" + tName)));
                        mStyleItemDatas[tName] = new TallenorDressStyleCategoryItemData(tInfo, tIconPack, tModelPack, tModelInfo);
                        tPackData.ItemDatas[tName] = mStyleItemDatas[tName];
                    }
                    tPackDatas.Add(tPackData);
                }
                mCategoryItemPackDatas[tCategory.Name] = tPackDatas;
            }
            foreach (JProperty tCategory in tCatalogue["framing"])
            {
                float[] tFraming = tCategory.Value.ToObject<float[]>();
                mCategoryInfos[tCategory.Name] = new TallenorDressGlobalCatetoryInfo(new Vector3(tFraming[0], tFraming[1], tFraming[2]), tFraming[3], tFraming[4]);
            }
            mBasicDressItemDatas = tCatalogue["basicDress"].Values<string>().Select(n => mStyleItemDatas[n]).ToList();
            mRandomCategories = tCatalogue["randomCategories"].ToObject<string[]>();
        }

        // Null for a name the catalogue does not hold.
        public TallenorDressStyleCategoryItemData GetStyleCategoryItemData(string pItemName)
        {
            TallenorDressStyleCategoryItemData tItemData;
            return mStyleItemDatas.TryGetValue(pItemName, out tItemData) ? tItemData : null;
        }

        public List<TallenorDressStyleCategoryItemData> GetStyleCategoryItemDatas(string pCategory)
        {
            return mStyleItemDatas.Values.Where(d => d.StyleItemInfo.category == pCategory).ToList();
        }

        // One item of each basic category (body, face, eyelash, eyecolor, eyebrow), face before the eye parts.
        public List<TallenorDressStyleCategoryItemData> BasicDressItemDatas
        {
            get { return mBasicDressItemDatas; }
        }

        public string[] RandomCategories
        {
            get { return mRandomCategories; }
        }

        public TallenorDressGlobalCatetoryInfo GetDressCategoryInfo(string pCategory)
        {
            TallenorDressGlobalCatetoryInfo tInfo;
            return mCategoryInfos.TryGetValue(pCategory, out tInfo) ? tInfo : null;
        }
        #endregion

        #region UI Categories
        private Dictionary<string, TallenorUIDressCategoryData> mUICategoryDatas = new Dictionary<string, TallenorUIDressCategoryData>();

        /// <summary>
        /// Adds a UI category, with the item packs of its catalogue categories; one of the same name is replaced.
        /// </summary>
        public void AddUICategoryData(TallenorUIDressCategoryData pCategoryData)
        {
            pCategoryData.CategoryItemPackDatas = pCategoryData.Categories.Where(c => mCategoryItemPackDatas.ContainsKey(c))
                .SelectMany(c => mCategoryItemPackDatas[c]).ToList();
            mUICategoryDatas[pCategoryData.Name] = pCategoryData;
        }

        // Null for a name never added.
        public TallenorUIDressCategoryData DressUICategoryData(string pName)
        {
            TallenorUIDressCategoryData tCategoryData;
            return mUICategoryDatas.TryGetValue(pName, out tCategoryData) ? tCategoryData : null;
        }

        // The icon atlases and model textures no icon button or painting uses any more are let go.
        public void CleanAllUnusedUiAtlasDatas()
        {
            mIconPacks.ForEach(p => p.CleanAllUnusedDatas());
        }

        public void CleanAllUnusedModelDatas()
        {
            foreach (TallenorDressModelPackBundleRefData tModelPack in mModelPacks.Values)
            {
                tModelPack.CleanAllUnusedDatas();
            }
        }
        #endregion

        #region Model Pack Configuration
        private Dictionary<string, TallenorDressModelPackConfigurationData> mModelPackConfigurationDatas = new Dictionary<string, TallenorDressModelPackConfigurationData>();
        private HashSet<string> mUnlockedModelPacks = new HashSet<string>();

        /// <summary>
        /// Replaces the model pack configuration; every earlier unlock is dropped, so the
        /// purchases that unlock packs are applied again after this.
        /// </summary>
        public void InitConfigurationDatas(Dictionary<string, TallenorDressModelPackConfigurationData> pConfigurationDatas)
        {
            mModelPackConfigurationDatas = new Dictionary<string, TallenorDressModelPackConfigurationData>(pConfigurationDatas);
            mUnlockedModelPacks.Clear();
        }

        /// <summary>
        /// A pack is locked when its configuration says so and no purchase has unlocked it; a
        /// pack without configuration is free.
        /// </summary>
        public bool DressModelPackIsLocked(string pModelPackName)
        {
            TallenorDressModelPackConfigurationData tConfigurationData;
            if (string.IsNullOrEmpty(pModelPackName) || !mModelPackConfigurationDatas.TryGetValue(pModelPackName, out tConfigurationData))
            {
                return false;
            }

            return tConfigurationData.IsLocked && !mUnlockedModelPacks.Contains(pModelPackName);
        }

        public void UnlockDressModelPack(string pModelPackName)
        {
            mUnlockedModelPacks.Add(pModelPackName);
        }

        public bool DressModelPackIsHidden(string pModelPackName)
        {
            TallenorDressModelPackConfigurationData tConfigurationData;
            return !string.IsNullOrEmpty(pModelPackName) && mModelPackConfigurationDatas.TryGetValue(pModelPackName, out tConfigurationData) && tConfigurationData.IsHidden;
        }

        // An item of a locked pack that a purchase has unlocked is new until the player first takes it
        // (kept in the preferences).
        public bool DressStylePackIsItemNewUnlocked(TallenorDressStylePackInfo pPackInfo, int pItemId)
        {
            TallenorDressModelPackConfigurationData tConfigurationData;
            return mModelPackConfigurationDatas.TryGetValue(pPackInfo.name, out tConfigurationData) && tConfigurationData.IsLocked
                && !DressModelPackIsLocked(pPackInfo.name) && PlayerPrefs.GetInt(NewUnlockKey(pPackInfo, pItemId)) == 0;
        }

        public void DressStylePackCancelNewUnlockFlag(TallenorDressStylePackInfo pPackInfo, int pItemId)
        {
            PlayerPrefs.SetInt(NewUnlockKey(pPackInfo, pItemId), 1);
        }

        private static string NewUnlockKey(TallenorDressStylePackInfo pPackInfo, int pItemId)
        {
            return "dress_new_seen_" + pPackInfo.name + "_" + pItemId;
        }
        #endregion

        #region Light Effect And Role Animation
        private Dictionary<string, bool> mLightEffectCategories;
        private HashSet<string> mLightEffectUICategories;
        private TallenorRoleIdleAnimPlayerData mRoleAnimPlayerData;

        /// <summary>
        /// Sets whether each catalogue category takes the light effect, and the UI categories the
        /// light effect applies to.
        /// </summary>
        public void InitLightEffectCategoryConfigurationDatas(Dictionary<string, bool> pCategories, HashSet<string> pUICategories)
        {
            mLightEffectCategories = new Dictionary<string, bool>(pCategories);
            mLightEffectUICategories = new HashSet<string>(pUICategories);
        }

        /// <summary>
        /// Sets the animations the dressed role plays.
        /// </summary>
        public void InitRoleAnimationConfigurationDatas(TallenorRoleIdleAnimPlayerData pAnimPlayerData)
        {
            mRoleAnimPlayerData = pAnimPlayerData;
        }

        public TallenorRoleIdleAnimPlayerData RoleAnimPlayerData
        {
            get { return mRoleAnimPlayerData; }
        }
        #endregion
    }
}
