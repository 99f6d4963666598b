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
    /// with their category, pack and model, the basic dress, the categories of a random outfit and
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

        private TallenorDressAssetManager()
        {
            JObject tCatalogue = JObject.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "dress_catalogue.json")));
            string tModelFolder = (string)tCatalogue["modelFolder"];
            foreach (JProperty tCategory in tCatalogue["items"])
            {
                foreach (JProperty tPack in tCategory.Value)
                {
                    foreach (string tName in tPack.Value.Values<string>())
                    {
                        mStyleItemDatas[tName] = new TallenorDressStyleCategoryItemData(new TallenorDressStyleItemInfo(tName, tCategory.Name, tPack.Name, tModelFolder + "/" + tName));
                    }
                }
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
        private Dictionary<string, TallenorUIDressStyleCategoryData> mUICategoryDatas = new Dictionary<string, TallenorUIDressStyleCategoryData>();

        /// <summary>
        /// Adds a UI category; one of the same name is replaced.
        /// </summary>
        public void AddUICategoryData(TallenorUIDressStyleCategoryData pCategoryData)
        {
            mUICategoryDatas[pCategoryData.Name] = pCategoryData;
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
