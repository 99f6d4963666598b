using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TallenorCommon.DressOrganization
{
    // Dresses one character at a time (SetDressCharacter). The Prepare* calls load the items' models,
    // which takes a frame or more; UpdateStyleItems then puts the loaded ones on the character, one item
    // a category: a new item takes the place of the one of its category.
    public class TallenorDressController : MonoBehaviour
    {
        #region Shared Controller
        private static TallenorDressController mSharedController;

        public static TallenorDressController SharedController
        {
            get
            {
                if (mSharedController == null)
                {
                    GameObject tObject = new GameObject("TallenorDressController");
                    DontDestroyOnLoad(tObject);
                    mSharedController = tObject.AddComponent<TallenorDressController>();
                }
                return mSharedController;
            }
        }
        #endregion

        #region Dress Character
        private TallenorDressAssetManager mAssetManager = TallenorDressAssetManager.SharedManager;
        private Transform mCharacterTrans;
        private Transform mRootBone;
        private Dictionary<Transform, Dictionary<string, SkinnedMeshRenderer>> mCharacterRenderers = new Dictionary<Transform, Dictionary<string, SkinnedMeshRenderer>>();
        private Dictionary<GameObject, TallenorDressStyleCategoryItemData> mDressedItemDatas = new Dictionary<GameObject, TallenorDressStyleCategoryItemData>();

        // The renderers of the items the current character wears, by item name.
        public Dictionary<string, SkinnedMeshRenderer> mDressedSytleItemLinkedRenderers = new Dictionary<string, SkinnedMeshRenderer>();

        public void SetDressCharacter(Transform pCharacterTrans, string pRootBoneName)
        {
            ForgetDestroyed();
            mCharacterTrans = pCharacterTrans;
            mRootBone = null;
            foreach (Transform tBone in pCharacterTrans.GetComponentsInChildren<Transform>(true))
            {
                if (tBone.name == pRootBoneName)
                {
                    mRootBone = tBone;
                    break;
                }
            }
            if (!mCharacterRenderers.TryGetValue(pCharacterTrans, out mDressedSytleItemLinkedRenderers))
            {
                mDressedSytleItemLinkedRenderers = new Dictionary<string, SkinnedMeshRenderer>();
                mCharacterRenderers[pCharacterTrans] = mDressedSytleItemLinkedRenderers;
            }
        }

        // Takes everything off the character and forgets it.
        public void CleanDressCharacter(Transform pCharacterTrans)
        {
            Dictionary<string, SkinnedMeshRenderer> tRenderers;
            if (!mCharacterRenderers.TryGetValue(pCharacterTrans, out tRenderers))
            {
                return;
            }
            foreach (string tItemName in new List<string>(tRenderers.Keys))
            {
                TakeOff(tRenderers, tItemName);
            }
            mCharacterRenderers.Remove(pCharacterTrans);
            if (mCharacterTrans == pCharacterTrans)
            {
                mCharacterTrans = null;
                mDressedSytleItemLinkedRenderers = new Dictionary<string, SkinnedMeshRenderer>();
            }
        }

        // Forgets the characters and items destroyed without CleanDressCharacter.
        private void ForgetDestroyed()
        {
            foreach (Transform tCharacter in new List<Transform>(mCharacterRenderers.Keys))
            {
                if (tCharacter == null)
                {
                    mCharacterRenderers.Remove(tCharacter);
                }
            }
            foreach (GameObject tItem in new List<GameObject>(mDressedItemDatas.Keys))
            {
                if (tItem == null)
                {
                    mDressedItemDatas.Remove(tItem);
                }
            }
        }

        public bool StyleItemIsDressed(string pItemName)
        {
            return mDressedSytleItemLinkedRenderers.ContainsKey(pItemName);
        }

        public TallenorDressStyleCategoryItemData GetDressStyleCategoryItemData(GameObject pRendererObject)
        {
            TallenorDressStyleCategoryItemData tItemData;
            return pRendererObject != null && mDressedItemDatas.TryGetValue(pRendererObject, out tItemData) ? tItemData : null;
        }

        private string DressedItemOfCategory(string pCategory)
        {
            foreach (SkinnedMeshRenderer tRenderer in mDressedSytleItemLinkedRenderers.Values)
            {
                TallenorDressStyleCategoryItemData tItemData = GetDressStyleCategoryItemData(tRenderer.gameObject);
                if (tItemData != null && tItemData.StyleItemInfo.category == pCategory)
                {
                    return tItemData.StyleItemInfo.name;
                }
            }
            return null;
        }

        private void TakeOff(Dictionary<string, SkinnedMeshRenderer> pRenderers, string pItemName)
        {
            SkinnedMeshRenderer tRenderer = pRenderers[pItemName];
            pRenderers.Remove(pItemName);
            if (tRenderer != null)
            {
                mDressedItemDatas.Remove(tRenderer.gameObject);
                // Out of the character at once, so a search of its children no longer finds it.
                tRenderer.transform.parent = null;
                Destroy(tRenderer.gameObject);
            }
        }

        private void PutOn(TallenorDressStyleCategoryItemData pItemData, GameObject pModel)
        {
            string tOldItem = DressedItemOfCategory(pItemData.StyleItemInfo.category);
            if (tOldItem != null)
            {
                TakeOff(mDressedSytleItemLinkedRenderers, tOldItem);
            }
            GameObject tItem = (GameObject)Instantiate(pModel);
            tItem.name = pModel.name;
            tItem.transform.parent = mCharacterTrans;
            tItem.transform.localPosition = Vector3.zero;
            tItem.transform.localRotation = Quaternion.identity;
            tItem.transform.localScale = Vector3.one;
            SkinnedMeshRenderer tRenderer = tItem.GetComponentInChildren<SkinnedMeshRenderer>();
            tRenderer.rootBone = mRootBone;
            tRenderer.bones = new Transform[] { mRootBone };
            mDressedSytleItemLinkedRenderers[pItemData.StyleItemInfo.name] = tRenderer;
            mDressedItemDatas[tRenderer.gameObject] = pItemData;
        }
        #endregion

        #region Prepare
        // Items to put on at the next UpdateStyleItems (by category) and to take off (by name).
        private Dictionary<string, TallenorDressStyleCategoryItemData> mWillAddedStyleItems = new Dictionary<string, TallenorDressStyleCategoryItemData>();
        private HashSet<string> mWillRemovedStyleItems = new HashSet<string>();
        // Loaded models by Resources path (null: not found); a path in neither is not loaded.
        private Dictionary<string, GameObject> mLoadedModels = new Dictionary<string, GameObject>();
        private HashSet<string> mLoadingModels = new HashSet<string>();

        public void PrepareAddStyleItem(string pItemName, TallenorDressStyleCategoryItemData pItemData)
        {
            mPreparedItemNames[pItemName] = pItemData;
            mWillRemovedStyleItems.Remove(pItemData.StyleItemInfo.name);
            mWillAddedStyleItems[pItemData.StyleItemInfo.category] = pItemData;
            string tModel = pItemData.StyleItemInfo.modelItem;
            if (!mLoadedModels.ContainsKey(tModel) && mLoadingModels.Add(tModel))
            {
                StartCoroutine(LoadModel(tModel));
            }
        }

        public void PrepareRemoveStyleItem(string pItemName, TallenorDressStyleCategoryItemData pItemData)
        {
            TallenorDressStyleCategoryItemData tWillAdded;
            if (mWillAddedStyleItems.TryGetValue(pItemData.StyleItemInfo.category, out tWillAdded) && tWillAdded == pItemData)
            {
                mWillAddedStyleItems.Remove(pItemData.StyleItemInfo.category);
            }
            mWillRemovedStyleItems.Add(pItemData.StyleItemInfo.name);
            // A basic-dress category keeps an item: its basic item goes back on.
            TallenorDressStyleCategoryItemData tBasicItemData = mAssetManager.BasicDressItemDatas.Find(d => d.StyleItemInfo.category == pItemData.StyleItemInfo.category);
            if (tBasicItemData != null)
            {
                PrepareAddStyleItem(tBasicItemData.StyleItemInfo.name, tBasicItemData);
            }
        }

        // The whole basic dress (body, face, eyelash, eyecolor, eyebrow).
        public void PrepareBasicDress()
        {
            foreach (TallenorDressStyleCategoryItemData tItemData in mAssetManager.BasicDressItemDatas)
            {
                PrepareAddStyleItem(tItemData.StyleItemInfo.name, tItemData);
            }
        }

        // A design (UI category -> item name) over the basic dress: a basic category the character
        // neither wears nor gets takes its basic item.
        public void PrepareDesignStyleItems(Dictionary<string, string> pDesignStyleItems)
        {
            foreach (string tItemName in pDesignStyleItems.Values)
            {
                TallenorDressStyleCategoryItemData tItemData = mAssetManager.GetStyleCategoryItemData(tItemName);
                if (tItemData == null)
                {
                    Debug.LogWarning("Dress item " + tItemName + " is not in the catalogue");
                    continue;
                }
                PrepareAddStyleItem(tItemName, tItemData);
            }
            PrepareMissingBasicDress();
        }

        // A random item for each of the catalogue's random-outfit categories, over the basic dress.
        // pIncludeLockedPacks: false takes only items of packs that are not locked.
        public void PrepareRandomStyleItems(bool pIncludeLockedPacks)
        {
            foreach (string tCategory in mAssetManager.RandomCategories)
            {
                List<TallenorDressStyleCategoryItemData> tItemDatas = mAssetManager.GetStyleCategoryItemDatas(tCategory)
                    .FindAll(d => pIncludeLockedPacks || !mAssetManager.DressModelPackIsLocked(d.StyleItemInfo.modelPack));
                if (tItemDatas.Count > 0)
                {
                    TallenorDressStyleCategoryItemData tItemData = tItemDatas[Random.Range(0, tItemDatas.Count)];
                    PrepareAddStyleItem(tItemData.StyleItemInfo.name, tItemData);
                }
            }
            PrepareMissingBasicDress();
        }

        private void PrepareMissingBasicDress()
        {
            foreach (TallenorDressStyleCategoryItemData tItemData in mAssetManager.BasicDressItemDatas)
            {
                string tCategory = tItemData.StyleItemInfo.category;
                if (!mWillAddedStyleItems.ContainsKey(tCategory) && DressedItemOfCategory(tCategory) == null)
                {
                    PrepareAddStyleItem(tItemData.StyleItemInfo.name, tItemData);
                }
            }
        }

        private IEnumerator LoadModel(string pModel)
        {
            yield return null;
            GameObject tModel = Resources.Load(pModel, typeof(GameObject)) as GameObject;
            if (tModel == null)
            {
                Debug.LogError("Dress model " + pModel + " could not be loaded");
            }
            mLoadedModels[pModel] = tModel;
            mLoadingModels.Remove(pModel);
        }

        public bool AllBasicDressPrepareIsReady
        {
            get { return mAssetManager.BasicDressItemDatas.TrueForAll(d => mLoadedModels.ContainsKey(d.StyleItemInfo.modelItem)); }
        }

        public bool AllWillAddedStyleItemsIsReady
        {
            get
            {
                foreach (TallenorDressStyleCategoryItemData tItemData in mWillAddedStyleItems.Values)
                {
                    if (!mLoadedModels.ContainsKey(tItemData.StyleItemInfo.modelItem))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        #endregion

        #region Update
        // Takes off the prepared removals and puts on the prepared items that are loaded (the others
        // stay prepared), on the current character.
        // pPlayDressPose: the character's idle animation player then plays one of its pose clips.
        // pUnloadUnusedAssets: the models no character wears and nothing prepares are let go (the basic
        // dress stays loaded).
        // pPlayIdle: the character's idle animation player is enabled and, when nothing plays, starts its
        // idle clip; one without animations takes the dressed role's (TallenorDressAssetManager.RoleAnimPlayerData).
        public void UpdateStyleItems(bool pPlayDressPose, bool pUnloadUnusedAssets, bool pPlayIdle)
        {
            if (mCharacterTrans == null)
            {
                return;
            }
            foreach (string tItemName in mWillRemovedStyleItems)
            {
                if (mDressedSytleItemLinkedRenderers.ContainsKey(tItemName))
                {
                    TakeOff(mDressedSytleItemLinkedRenderers, tItemName);
                }
            }
            mWillRemovedStyleItems.Clear();
            foreach (TallenorDressStyleCategoryItemData tItemData in new List<TallenorDressStyleCategoryItemData>(mWillAddedStyleItems.Values))
            {
                GameObject tModel;
                if (mLoadedModels.TryGetValue(tItemData.StyleItemInfo.modelItem, out tModel))
                {
                    mWillAddedStyleItems.Remove(tItemData.StyleItemInfo.category);
                    if (tModel != null)
                    {
                        PutOn(tItemData, tModel);
                    }
                }
            }
            if (pUnloadUnusedAssets)
            {
                UnloadUnusedModels();
            }
            TallenorRoleIdleAnimationPlayer tPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
            if (tPlayer == null)
            {
                return;
            }
            if (pPlayIdle)
            {
                tPlayer.enabled = true;
                if (tPlayer.AnimationDatas == null && mAssetManager.RoleAnimPlayerData != null)
                {
                    tPlayer.UpdateAnimationDatas(mAssetManager.RoleAnimPlayerData);
                }
                else if (tPlayer.animation != null && !tPlayer.animation.isPlaying)
                {
                    tPlayer.SwitchAnimation(false);
                }
            }
            if (pPlayDressPose)
            {
                tPlayer.SwitchAnimation(true);
            }
        }

        private void UnloadUnusedModels()
        {
            ForgetDestroyed();
            HashSet<string> tUsedModels = new HashSet<string>();
            foreach (TallenorDressStyleCategoryItemData tItemData in mDressedItemDatas.Values)
            {
                tUsedModels.Add(tItemData.StyleItemInfo.modelItem);
            }
            foreach (TallenorDressStyleCategoryItemData tItemData in mWillAddedStyleItems.Values)
            {
                tUsedModels.Add(tItemData.StyleItemInfo.modelItem);
            }
            foreach (TallenorDressStyleCategoryItemData tItemData in mAssetManager.BasicDressItemDatas)
            {
                tUsedModels.Add(tItemData.StyleItemInfo.modelItem);
            }
            foreach (string tModel in new List<string>(mLoadedModels.Keys))
            {
                if (!tUsedModels.Contains(tModel))
                {
                    mLoadedModels.Remove(tModel);
                }
            }
            Resources.UnloadUnusedAssets();
        }

        // Stops the current character's idle animation player; pDisablePlayer: it is also disabled
        // (until UpdateStyleItems with pPlayIdle, or a scene, enables it again).
        public void StopCharacterIdleAnimation(bool pDisablePlayer)
        {
            TallenorRoleIdleAnimationPlayer tPlayer = mCharacterTrans == null ? null : mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
            if (tPlayer != null)
            {
                tPlayer.StopAnimation();
                tPlayer.enabled = tPlayer.enabled && !pDisablePlayer;
            }
        }
        #endregion

        #region UI Categories, Skins And Reward Unlocks
        // The prepared items by the names their callers prepared them under (an icon's name may differ
        // from its item's).
        private Dictionary<string, TallenorDressStyleCategoryItemData> mPreparedItemNames = new Dictionary<string, TallenorDressStyleCategoryItemData>();
        private TallenorDressSkinCategoryItemData mWillSwitchSkin;
        private Texture mWillSwitchSkinTexture;
        private bool mWillSwitchSkinLoaded = true;
        private string mSkinnedItemName;
        private HashSet<string> mRewardUnlockedItems = new HashSet<string>();

        // Takes back a prepared item, by the name it was prepared under, before it is put on.
        public void removePrepareAddStyleItem(string pItemName)
        {
            TallenorDressStyleCategoryItemData tItemData;
            TallenorDressStyleCategoryItemData tWillAdded;
            if (mPreparedItemNames.TryGetValue(pItemName, out tItemData)
                && mWillAddedStyleItems.TryGetValue(tItemData.StyleItemInfo.category, out tWillAdded) && tWillAdded == tItemData)
            {
                mWillAddedStyleItems.Remove(tItemData.StyleItemInfo.category);
            }
            mPreparedItemNames.Remove(pItemName);
        }

        // Everything the character wears or is to get of the UI category's catalogue categories comes off
        // at the next UpdateStyleItems.
        public void PrepareRemoveStyleItemsByUICategory(TallenorUIDressCategoryData pUICategoryData)
        {
            foreach (string tCategory in pUICategoryData.Categories)
            {
                mWillAddedStyleItems.Remove(tCategory);
                string tItemName = DressedItemOfCategory(tCategory);
                if (tItemName != null)
                {
                    mWillRemovedStyleItems.Add(tItemName);
                }
            }
        }

        // Loads the icon atlases of the UI category's item packs; true once all are there.
        public bool UiCategoryIconUiAtlasesIsReady(TallenorUIDressCategoryData pUICategoryData)
        {
            return pUICategoryData == null || pUICategoryData.CategoryItemPackDatas.TrueForAll(d => d.IconPack.PrepareUiAtlas());
        }

        public void PrepareSwitchSkin(TallenorDressSkinCategoryItemData pItemData)
        {
            mWillSwitchSkin = pItemData;
            mWillSwitchSkinLoaded = false;
            StartCoroutine(LoadSkin(pItemData));
        }

        private IEnumerator LoadSkin(TallenorDressSkinCategoryItemData pItemData)
        {
            yield return null;
            if (mWillSwitchSkin == pItemData)
            {
                mWillSwitchSkinTexture = Resources.Load<Texture>(pItemData.skinTexture);
                mWillSwitchSkinLoaded = true;
            }
        }

        public bool AllWillSwitchSkinItemsIsReady
        {
            get { return mWillSwitchSkinLoaded; }
        }

        // Puts the prepared skin's texture on the body (the first item of the basic dress).
        public void UpdateDressSkin()
        {
            if (mWillSwitchSkin == null || !mWillSwitchSkinLoaded)
            {
                return;
            }
            string tBody = DressedItemOfCategory(mAssetManager.BasicDressItemDatas[0].StyleItemInfo.category);
            if (tBody != null && mWillSwitchSkinTexture != null)
            {
                mDressedSytleItemLinkedRenderers[tBody].material.mainTexture = mWillSwitchSkinTexture;
                mSkinnedItemName = mWillSwitchSkin.SkinItemInfo.name;
            }
            mWillSwitchSkin = null;
        }

        public bool StyleItemIsSkinned(string pSkinName)
        {
            return mSkinnedItemName == pSkinName;
        }

        // Items a watched reward video unlocked, by model, for this run.
        public void AddRewardUnlockDressItem(string pModelItem)
        {
            mRewardUnlockedItems.Add(pModelItem);
        }

        public bool DressItemIsRewardUnlocked(string pModelItem)
        {
            return mRewardUnlockedItems.Contains(pModelItem);
        }
        #endregion
    }
}
