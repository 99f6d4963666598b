using System;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// NGUI's UI as the editor lays it out: a UI root at the origin whose unit is a pixel of the 768-pixel-high
    /// screen, widgets on the UI layer drawn (and touched) through the screen UI root's camera, buttons with box
    /// colliders the UI camera hits; the topmost widget is the one of highest depth.
    /// </summary>
    public static partial class Levels
    {
        public const int UiLayer = 5;
        private const float UiScale = 2f / 768f;

        public static GameObject UiRoot(string pName)
        {
            GameObject tRoot = new GameObject(pName);
            tRoot.layer = UiLayer;
            tRoot.transform.localScale = Vector3.one * UiScale;
            return tRoot;
        }

        public static GameObject UiObject(Transform pParent, string pName, float pX, float pY)
        {
            GameObject tObject = new GameObject(pName);
            tObject.layer = UiLayer;
            tObject.transform.SetParent(pParent, false);
            tObject.transform.localPosition = new Vector3(pX, pY, 0f);
            return tObject;
        }

        public static T Widget<T>(Transform pParent, string pName, float pX, float pY, int pWidth, int pHeight, int pDepth) where T : UIWidget
        {
            T tWidget = UiObject(pParent, pName, pX, pY).AddComponent<T>();
            tWidget.SetDimensions(pWidth, pHeight);
            tWidget.depth = pDepth;
            return tWidget;
        }

        public static UISprite Sprite(Transform pParent, string pName, string pSpriteName, float pX, float pY, int pWidth, int pHeight, int pDepth)
        {
            UISprite tSprite = Widget<UISprite>(pParent, pName, pX, pY, pWidth, pHeight, pDepth);
            tSprite.spriteName = pSpriteName;
            return tSprite;
        }

        public static UILabel Label(Transform pParent, string pName, string pText, float pX, float pY, int pDepth)
        {
            UILabel tLabel = Widget<UILabel>(pParent, pName, pX, pY, 200, 40, pDepth);
            tLabel.text = pText;
            return tLabel;
        }

        /// <summary>A sprite the UI camera can hit (its collider covers the widget).</summary>
        public static GameObject TouchSprite(Transform pParent, string pName, string pSpriteName, float pX, float pY, int pWidth, int pHeight, int pDepth)
        {
            UISprite tSprite = Sprite(pParent, pName, pSpriteName, pX, pY, pWidth, pHeight, pDepth);
            tSprite.gameObject.AddComponent<BoxCollider>().size = new Vector3(pWidth, pHeight, 1f);
            return tSprite.gameObject;
        }

        public static GameUISpriteIDButton Button(Transform pParent, string pName, GameButtonId pButtonId, float pX, float pY, int pWidth, int pHeight, int pDepth)
        {
            GameUISpriteIDButton tButton = TouchSprite(pParent, pName, pButtonId.ToString().ToLowerInvariant(), pX, pY, pWidth, pHeight, pDepth)
                .AddComponent<GameUISpriteIDButton>();
            tButton.buttonId = pButtonId;
            return tButton;
        }

        /// <summary>A prefab: built as an asset, out of the scene, for the code to clone.</summary>
        public static GameObject Prefab(Func<GameObject> pBuilder)
        {
            return PlayerLoop.Build(pBuilder, true);
        }

        /// <summary>An NGUI camera: orthographic over the UI layer, clipping planes around the widgets.</summary>
        public static Camera UiCamera(GameObject pObject)
        {
            Camera tCamera = pObject.AddComponent<Camera>();
            tCamera.orthographic = true;
            tCamera.orthographicSize = 1f;
            tCamera.nearClipPlane = -10f;
            tCamera.farClipPlane = 10f;
            tCamera.cullingMask = 1 << UiLayer;
            return tCamera;
        }

        /// <summary>The main controller's screen UI root: the UI camera, the screen mask and the app shelf.</summary>
        private static void BuildScreenRoot(Transform pParent)
        {
            GameObject tRoot = UiObject(pParent, "Screen UI Root", 0f, 0f);
            tRoot.transform.localScale = Vector3.one * UiScale;
            Camera tCamera = UiCamera(tRoot);
            tCamera.depth = 1f;
            tCamera.clearFlags = CameraClearFlags.Depth;
            tRoot.AddComponent<UICamera>().eventReceiverMask = 1 << UiLayer;
            GameObject tMask = TouchSprite(tRoot.transform, "Main Screen Mask", "screen_mask", 0f, 0f, 1366, 768, 50);
            tMask.GetComponent<UISprite>().color = Color.clear;
            tMask.collider.enabled = false;
            tMask.AddComponent<GameScreenMask>();
            Sprite(tRoot.transform, "App Shelf", "app_shelf", 0f, -340f, 400, 80, 40);
        }
    }
}
