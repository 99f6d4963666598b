using TallenorCommon.GlobalCommon;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// The map level and what the map's code loads or is handed: its background, music, the first-game
    /// tutorial, the rating prompt (common_retaus) and the invitation popups.
    /// </summary>
    public static partial class Levels
    {
        private static void RegisterMap()
        {
            Application.RegisterLevel(GameSceneId.Map.ToString(), BuildMap);
            Resources.Register("princess_map_bg", () => Placeholders.Texture("princess_map_bg"));
            Resources.Register("music01", () => new AudioClip("music01", 60f));
            Resources.Register("common_retaus", BuildRateUs);
        }

        /// <summary>
        /// The UI root holds the map's scene manager and invitation controller. The map panel (moved by drag
        /// and pinch, zoomed into a building) holds the background and the buildings, each with its label
        /// (UILocalize key map_...); Store, Phone and For Parents stay put. The screen centre is left free.
        /// </summary>
        private static void BuildMap()
        {
            GameObject tRoot = UiRoot("UI Root (2D)");
            GameMapSceneManager tMap = tRoot.AddComponent<GameMapSceneManager>();
            tMap.firstGameTutorialPrefab = BuildTutorial();
            GameInvitationController tInvitation = tRoot.AddComponent<GameInvitationController>();
            tInvitation.messagePopupPrefab = BuildPopup("Popup - Message", true);
            tInvitation.dailyPresentPopupPrefab = BuildPopup("Popup - Daily Present", false);

            Transform tPanel = UiObject(tRoot.transform, "Map Panel", 0f, 0f).transform;
            tPanel.gameObject.AddComponent<UIPanel>();
            tPanel.gameObject.AddComponent<TallenorUITransitionPlayer>();
            Widget<UITexture>(tPanel, "BackGround", 0f, 0f, 1366, 768, 0);
            Building(tPanel, "Role", GameButtonId.Map_Role, -420f, 220f);
            Building(tPanel, "Makeup", GameButtonId.Map_Makeup, -140f, 240f);
            Building(tPanel, "Dressup", GameButtonId.Map_Dressup, 140f, 240f);
            Building(tPanel, "Spa", GameButtonId.Map_SPA, 420f, 220f);
            Transform tDanceDay = Building(tPanel, "DanceDay", GameButtonId.Map_DanceDay, -420f, -200f);
            Sprite(tDanceDay, "Invitation Card", "invitation_card", 0f, 70f, 80, 60, 12);
            Label(tDanceDay, "Label - Remaining Time", string.Empty, 0f, -100f, 12);
            Building(tPanel, "DanceNight", GameButtonId.Map_DanceNight, 420f, -200f);
            Building(tPanel, "Photo", GameButtonId.Map_Photo, 0f, -260f);

            Button(tRoot.transform, "Button - Store", GameButtonId.Map_Store, -440f, 330f, 100, 80, 20);
            Button(tRoot.transform, "Button - For Parents", GameButtonId.Main_ForParents, -440f, -330f, 100, 80, 20);
            Transform tPhone = Button(tRoot.transform, "Button - Phone", GameButtonId.Map_PhoneNews, 440f, 330f, 100, 80, 20).transform;
            UISprite tHasNews = Sprite(tPhone, "Phone - Has News", "phone_news", 0f, 0f, 100, 80, 21);
            tHasNews.gameObject.tag = "Map_Phone_HasNews";
            AudioSource tRing = tHasNews.gameObject.AddComponent<AudioSource>();
            tRing.playOnAwake = false;
            tRing.clip = new AudioClip("phone_news", 1f);
            TweenRotation tWobble = tHasNews.gameObject.AddComponent<TweenRotation>();
            tWobble.from = new Vector3(0f, 0f, -10f);
            tWobble.to = new Vector3(0f, 0f, 10f);
            tWobble.style = UITweener.Style.PingPong;
            Sprite(tPhone, "Phone - No News", "phone", 0f, 0f, 100, 80, 21).gameObject.tag = "Map_Phone_NoNews";
        }

        /// <summary>A building's button with its name label (locked labels add "_locked" to the key).</summary>
        private static Transform Building(Transform pPanel, string pName, GameButtonId pButtonId, float pX, float pY)
        {
            Transform tBuilding = Button(pPanel, "Button - " + pName, pButtonId, pX, pY, 160, 120, 10).transform;
            Label(tBuilding, "Label", string.Empty, 0f, -80f, 11).gameObject.AddComponent<UILocalize>().key = "map_" + pName.ToLowerInvariant();
            return tBuilding;
        }

        /// <summary>The first-game tutorial: its select-role and phone steps, above the screen mask.</summary>
        private static GameObject BuildTutorial()
        {
            return Prefab(() =>
            {
                GameObject tTutorial = new GameObject("First Game Tutorial");
                tTutorial.layer = UiLayer;
                Button(tTutorial.transform, "Button - Tutorial Select Role", GameButtonId.Map_Tutorial_SelectRole, -250f, 0f, 300, 200, 70)
                    .gameObject.AddComponent<UIPlaySound>();
                Button(tTutorial.transform, "Button - Tutorial Phone News", GameButtonId.Map_Tutorial_PhoneNews, 250f, 0f, 300, 200, 70)
                    .gameObject.AddComponent<UIPlaySound>();
                return tTutorial;
            });
        }

        /// <summary>An invitation popup: its text, the close button and (for messages) the accept button.</summary>
        private static GameObject BuildPopup(string pName, bool pWithAccept)
        {
            return Prefab(() =>
            {
                GameObject tPopup = new GameObject(pName);
                tPopup.layer = UiLayer;
                Label(tPopup.transform, "Label - Message", pWithAccept ? string.Empty : "txt_daily_present", 0f, 80f, 61);
                Button(tPopup.transform, "Button - Close", GameButtonId.Common_Back, 250f, 150f, 80, 80, 61);
                if (pWithAccept)
                {
                    GameUISpriteIDButton tAccept = Button(tPopup.transform, "Button - Accept", GameButtonId.Invitation_Stage, 0f, -100f, 200, 80, 61);
                    tAccept.GetComponent<UISprite>().spriteName = "popup_accept";
                }
                return tPopup;
            });
        }

        /// <summary>The rating prompt, a UI root of its own.</summary>
        private static GameObject BuildRateUs()
        {
            GameObject tRateUs = UiRoot("common_retaus");
            tRateUs.AddComponent<GameRateUs>();
            TouchSprite(tRateUs.transform, "Button - Rate", "retaus_rate", -120f, -100f, 200, 80, 61);
            TouchSprite(tRateUs.transform, "Button - Later", "retaus_later", 120f, -100f, 200, 80, 61);
            return tRateUs;
        }
    }
}
