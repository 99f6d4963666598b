using UnityEngine;

namespace TallenorCommon.GlobalCommon
{
    /// <summary>
    /// A store product: bundle id, title and contents (its icon and description are not kept),
    /// and whether it has been bought. The purchase status is saved with a check value built from the encryption
    /// prefix, and a status whose check value does not match reads as not bought.
    /// </summary>
    public class TallenorStoreProductItemData
    {
        private string mEncryptionPrefix;
        private string mBundleId;
        private string mTitle;
        private TallenorStoreProductItemContentBaseData[] mContents;
        private bool mIsPurchased;

        public TallenorStoreProductItemData(string pEncryptionPrefix,
                                            string pBundleId,
                                            string pTitle,
                                            TallenorUISpriteButtonData pIconData,
                                            string pDescription,
                                            TallenorStoreProductItemContentBaseData[] pContents)
        {
            mEncryptionPrefix = pEncryptionPrefix;
            mBundleId = pBundleId;
            mTitle = pTitle;
            mContents = pContents;
        }

        #region Properties
        public string BundleId
        {
            get { return mBundleId; }
        }

        public string Title
        {
            get { return mTitle; }
        }

        public bool IsPurchased
        {
            get { return mIsPurchased; }
        }
        #endregion

        #region Purchase
        /// <summary>
        /// Marks the product bought, saves that, and applies its contents.
        /// </summary>
        public void Purchase()
        {
            mIsPurchased = true;
            SavePurchaseStatus();
            ApplyContents();
        }

        /// <summary>
        /// Reads the purchase status back; a bought product applies its contents again.
        /// </summary>
        public void LoadPurchaseStatus()
        {
            mIsPurchased = false;
            string keyNum = PurchaseStatusKey.GetHashCode().ToString();
            if (!PlayerPrefs.HasKey(keyNum))
            {
                return;
            }

            int loadValue = PlayerPrefs.GetInt(keyNum);
            string verificationKey = (PurchaseStatusKey + "_verification").GetHashCode().ToString();
            int verificationValue = (mEncryptionPrefix + loadValue.ToString()).GetHashCode();
            if (verificationValue != PlayerPrefs.GetInt(verificationKey) || loadValue != 1)
            {
                return;
            }

            mIsPurchased = true;
            ApplyContents();
        }

        private string PurchaseStatusKey
        {
            get { return "store_product_purchased_" + mBundleId; }
        }

        private void SavePurchaseStatus()
        {
            string keyNum = PurchaseStatusKey.GetHashCode().ToString();
            int saveValue = mIsPurchased ? 1 : 0;
            PlayerPrefs.SetInt(keyNum, saveValue);

            string verificationKey = (PurchaseStatusKey + "_verification").GetHashCode().ToString();
            int verificationValue = (mEncryptionPrefix + saveValue.ToString()).GetHashCode();
            PlayerPrefs.SetInt(verificationKey, verificationValue);
        }

        private void ApplyContents()
        {
            if (mContents == null)
            {
                return;
            }

            foreach (TallenorStoreProductItemContentBaseData tContent in mContents)
            {
                tContent.Apply();
            }
        }
        #endregion
    }
}
