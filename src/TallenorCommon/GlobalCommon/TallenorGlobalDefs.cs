using UnityEngine;

namespace TallenorCommon.GlobalCommon
{
    /// <summary>
    /// The framework's shared settings and helpers; a game's own defs (GameGlobalDefs) derive from it.
    /// </summary>
    public class TallenorGlobalDefs
    {
        protected TallenorGlobalDefs()
        {
        }

        #region Settings
        // The player's music setting, kept in the preferences: on until switched off.
        public static bool Settings_MusicIsOn
        {
            get { return PlayerPrefs.GetInt("settings_music_is_on", 1) == 1; }
        }
        #endregion

        #region Objects
        public static GameObject AddChild(GameObject pParent, GameObject pPrefab)
        {
            return AddChild(pParent, null, pPrefab);
        }

        // A clone of the prefab (an empty object for none) under the parent, as NGUI adds one: at the parent's
        // origin, unturned, unscaled, on the parent's layer; renamed when a name is given.
        public static GameObject AddChild(GameObject pParent, string pName, GameObject pPrefab)
        {
            GameObject tChild = pPrefab != null ? (GameObject)Object.Instantiate(pPrefab) : new GameObject();
            if (pName != null)
            {
                tChild.name = pName;
            }
            Transform tTrans = tChild.transform;
            tTrans.parent = pParent.transform;
            tTrans.localPosition = Vector3.zero;
            tTrans.localRotation = Quaternion.identity;
            tTrans.localScale = Vector3.one;
            tChild.layer = pParent.layer;
            return tChild;
        }

        // The object whose collider is first under the screen point, seen through the camera.
        public static GameObject PickObject(Camera pCamera, Vector2 pScreenPosition, int pLayerMask)
        {
            RaycastHit tHit;
            return Physics.Raycast(pCamera.ScreenPointToRay(pScreenPosition), out tHit, Mathf.Infinity, pLayerMask) ? tHit.collider.gameObject : null;
        }

        // The world point under the screen point where the world's z is pWorldZ.
        public static Vector3 GetWorldPos(Camera pCamera, Vector2 pScreenPosition, float pWorldZ)
        {
            Ray tRay = pCamera.ScreenPointToRay(pScreenPosition);
            return tRay.GetPoint((pWorldZ - tRay.origin.z) / tRay.direction.z);
        }

        public static void CleanUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        #endregion

        #region Math
        // The angle in degrees brought into -180..180.
        public static float WrapAngle(float pAngle)
        {
            pAngle %= 360f;
            if (pAngle > 180f)
            {
                pAngle -= 360f;
            }
            else if (pAngle < -180f)
            {
                pAngle += 360f;
            }
            return pAngle;
        }

        // Crops the texture's UV rect (the whole texture, or the part of an atlas it shows now) to the widget's
        // aspect, centred, so that the texture fills the widget unstretched.
        public static void NormalizeUITextureUVRect(UITexture pTexture, bool pIsAtlasTexture)
        {
            Texture tTexture = pTexture.mainTexture;
            if (tTexture == null)
            {
                return;
            }
            Rect tRect = pIsAtlasTexture ? pTexture.uvRect : new Rect(0f, 0f, 1f, 1f);
            float tTextureAspect = tTexture.width * tRect.width / (tTexture.height * tRect.height);
            float tWidgetAspect = (float)pTexture.width / pTexture.height;
            if (tTextureAspect > tWidgetAspect)
            {
                float tWidth = tRect.width * tWidgetAspect / tTextureAspect;
                tRect.x += (tRect.width - tWidth) * 0.5f;
                tRect.width = tWidth;
            }
            else
            {
                float tHeight = tRect.height * tTextureAspect / tWidgetAspect;
                tRect.y += (tRect.height - tHeight) * 0.5f;
                tRect.height = tHeight;
            }
            pTexture.uvRect = tRect;
        }
        #endregion
    }
}
