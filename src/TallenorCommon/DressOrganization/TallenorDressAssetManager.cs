using System.Collections.Generic;

namespace TallenorCommon.DressOrganization
{
    /// <summary>
    /// Holds the dress catalogue's configuration: the UI categories, which model packs are locked
    /// and which of those a purchase has unlocked, the light-effect categories and the role's
    /// dress pose animations.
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
        #endregion
    }
}
