/*
 * Boots GameData as the main controller does, over preferences kept in a temporary folder, and
 * checks what it records and derives. That covers first-run flags, invitation counts, scene locks,
 * the daily present, store purchases, popup message order and lookup tables. Start discards the
 * shared GameData instance and reloads the preferences before adding a GameMainController. Restart
 * saves the preferences first, so values written in between carry over. Several tests write
 * preferences directly under hashed keys to show that a value without its matching check value is
 * not accepted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TallenorCommon.DressOrganization;
using TallenorCommon.SceneManagement;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's records, through GameData as the main controller boots it. A start is a
/// new GameMainController over the saved preferences; a restart saves them first, as the player
/// does on quit.
/// </summary>
public class GameDataTests : IDisposable
{
    /// <summary>
    /// One folder name serves the whole test run; Dispose deletes the folder after each test, so
    /// the next test starts without saved preferences.
    /// </summary>
    private static readonly string sPrefsFolder = Path.Combine(Path.GetTempPath(), "GameDataTests_" + Guid.NewGuid().ToString("N"));
    private static readonly GameSceneId[] sLockedScenes = { GameSceneId.Spa, GameSceneId.Photo, GameSceneId.DanceDay, GameSceneId.DanceNight };

    public GameDataTests()
    {
        // Set before any Start, so each boot in this test sees the temporary folder.
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", sPrefsFolder);
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        if (Directory.Exists(sPrefsFolder))
        {
            Directory.Delete(sPrefsFolder, true);
        }
    }

    private static GameData Start()
    {
        PlayerLoop.Reset();
        // Clearing the private static mSharedInstance field by reflection makes
        // GameData.SharedData build a new instance, as in a new process.
        typeof(GameData).GetField("mSharedInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        PlayerPrefs.Reload();
        new GameObject("GameMainController").AddComponent<GameMainController>();
        return GameData.SharedData;
    }

    private static GameData Restart()
    {
        PlayerPrefs.Save();
        return Start();
    }

    private static string Key(string pName)
    {
        // Builds the stored key for a plain name as its string hash written as decimal text.
        // String hash codes can differ between processes, so such keys hold only within one run.
        return pName.GetHashCode().ToString();
    }

    [Fact]
    public void FirstStartWritesRecordsAndLaterStartReadsThem()
    {
        GameData tData = Start();
        Assert.True(tData.RecordIsNewInstalled);
        Assert.True(tData.isFristOpenGame);
        Assert.Equal(1, tData.InvitationRemainingTimes);
        // A fresh record starts with one invitation and record version 1.
        Assert.Equal(1, PlayerPrefs.GetInt("record_version"));

        // The first dance ends the first run.
        tData.InvitationAddRemainingTimes(2);
        tData.FirstFromDance = true;
        tData.ResetInvitationData();

        tData = Restart();
        Assert.False(tData.RecordIsNewInstalled);
        Assert.False(tData.RecordVersionIsChanged);
        Assert.False(tData.isFristOpenGame);
        // The invitations added before the restart persist: 1 + 2 = 3.
        Assert.Equal(3, tData.InvitationRemainingTimes);
    }

    [Fact]
    public void ValueEditedWithoutItsCheckValueIsIgnored()
    {
        GameData tData = Start();
        tData.InvitationAddRemainingTimes(1);
        Restart();

        // Writes values under their keys without their check values; the restart then saves them.
        PlayerPrefs.SetInt(Key("invitation_remaining_times"), 50);
        PlayerPrefs.SetInt(Key("remove_ads"), 1);
        PlayerPrefs.SetInt(Key("scene_allow_enter_id_" + GameSceneId.Spa), 1);
        string tBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
        PlayerPrefs.SetInt(Key("store_product_purchased_" + tBundleId), 1);

        tData = Restart();
        // Each edited value is rejected. The count reads 0, not the count saved before the edit,
        // and the ads, Spa and purchase flags stay false.
        Assert.Equal(0, tData.InvitationRemainingTimes);
        Assert.False(tData.AdsIsRemoved);
        Assert.False(tData.IsSceneAllowEnter(GameSceneId.Spa));
        Assert.False(tData.StoreProductDatas[0].IsPurchased);
    }

    [Fact]
    public void ScenesLockedAndDanceDayOpenOnFirstRunOrDuePresent()
    {
        GameData tData = Start();
        Assert.True(tData.IsSceneAllowEnter(GameSceneId.DanceDay));
        Assert.All(new[] { GameSceneId.Spa, GameSceneId.Photo, GameSceneId.DanceNight }, s => Assert.False(tData.IsSceneAllowEnter(s)));
        Assert.All(new[] { GameSceneId.Map, GameSceneId.Role, GameSceneId.Makeup, GameSceneId.Dress }, s => Assert.True(tData.IsSceneAllowEnter(s)));

        // Leaving the first dance: first run over, next present in 8 hours.
        tData.FirstFromDance = true;
        tData.ResetInvitationData();
        tData.SetNextDailyPresentStartTime();
        TimeSpan tRemaining = tData.UnlockRemainingTimespan;
        // The next present is 8 hours off; the range allows for the moments that passed since it
        // was set.
        Assert.InRange(tRemaining.TotalHours, 7.99, 8.0);
        Assert.False(tData.NextDailyPresentCanUnlocked);

        tData = Restart();
        // After the restart the first run is over and the present isn't due, so the day dance is
        // locked again.
        Assert.False(tData.IsSceneAllowEnter(GameSceneId.DanceDay));

        // A next-present date a minute in the past, read without a restart, makes the present due
        // and opens the day dance, though not as a released scene.
        PlayerPrefs.SetString(Key("daily_present_next_date"), DateTime.Now.AddMinutes(-1).ToString("G"));
        Assert.True(tData.NextDailyPresentCanUnlocked);
        Assert.True(tData.IsSceneAllowEnter(GameSceneId.DanceDay));
        Assert.False(tData.IsSceneReleasedAllowEnter(GameSceneId.DanceDay));
    }

    private static string Effects(GameData pData)
    {
        string[] tPacks = { "model_bottom_002", "model_hair_002", "model_makeup_002", "model_basic_002" };
        // Collects each effect of a purchase as a word. The words are the locked scenes now
        // released, "packs" once all four model packs are unlocked, then the invitation limit and
        // ad removal; the result is empty when nothing applies.
        List<string> tEffects = sLockedScenes.Where(pData.IsSceneReleasedAllowEnter).Select(s => s.ToString()).ToList();
        if (tPacks.All(p => !TallenorDressAssetManager.SharedManager.DressModelPackIsLocked(p)))
        {
            tEffects.Add("packs");
        }
        if (pData.InvitationTimesLimitationIsReleased)
        {
            tEffects.Add("invitations");
        }
        if (pData.AdsIsRemoved)
        {
            tEffects.Add("ads");
        }
        return string.Join(" ", tEffects);
    }

    [Theory]
    [InlineData(GameStoreProductId.Unlock_All, "Spa Photo DanceDay DanceNight packs invitations ads")]
    public void PurchaseAppliesItsContentsAndSurvivesRestart(GameStoreProductId pProductId, string pEffects)
    {
        GameData tData = Start();
        string tBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(pProductId);
        // There are six distinct bundle ids, and exactly one of them belongs to the product.
        Assert.Equal(6, tData.StoreProductDatas.Select(p => p.BundleId).Distinct().Count());
        Assert.Single(tData.StoreProductDatas, p => p.BundleId == tBundleId);
        Assert.Equal(string.Empty, Effects(tData));

        // An unknown bundle id changes nothing.
        tData.PurchaseStoreProduct("game.store.unknown");
        Assert.Equal(string.Empty, Effects(tData));

        tData.PurchaseStoreProduct(tBundleId);
        Assert.Equal(pEffects, Effects(tData));

        tData = Restart();
        Assert.Equal(pEffects, Effects(tData));
        Assert.True(tData.StoreProductDatas.Single(p => p.BundleId == tBundleId).IsPurchased);
        // After the restart only the bought product reads as purchased.
        Assert.Equal(1, tData.StoreProductDatas.Count(p => p.IsPurchased));
    }

    [Fact]
    public void MessagesComeByPriority()
    {
        GameData tData = Start();
        tData.FromSpa = true;
        tData.LoseFromDance = true;
        // FirstFromCover, still set on a new record, outranks both a dance loss and the spa
        // message.
        Assert.Equal(PopupMessageTypes.msg_FirstFromCover, tData.GetNextMessageType());

        tData.FirstFromCover = false;
        Assert.Equal(PopupMessageTypes.msg_LoseFromDance, tData.GetNextMessageType());

        tData.LoseFromDance = false;
        tData.FromMakeup = true;
        // With FromSpa and FromMakeup both set, FromMakeup comes first.
        Assert.Equal(PopupMessageTypes.msg_FromMakeup, tData.GetNextMessageType());

        // A new present period adds the day-dance invitation, above the scene messages.
        tData.SetNextDailyPresentStartTime();
        Assert.Equal(PopupMessageTypes.msg_DanceDayInvitation, tData.GetNextMessageType());

        // ResetInvitationData marks the present message shown. With no messages left the type is
        // msg_Empty until IdleTimeout is set.
        tData.ResetInvitationData();
        Assert.True(tData.nextDailyPresentMessageIsShowed);
        Assert.False(tData.HasNewMessage());
        Assert.Equal(PopupMessageTypes.msg_Empty, tData.GetNextMessageType());
        tData.IdleTimeout = true;
        Assert.Equal(PopupMessageTypes.msg_IdleTimeout, tData.GetNextMessageType());
    }

    [Fact]
    public void DanceResultPresentDatesAndInvitationCount()
    {
        GameData tData = Start();
        tData.FirstFromCover = false;
        // With FirstFromCover cleared, a win during the first run raises no message.
        tData.DanceSceneResult(true);
        Assert.Equal(PopupMessageTypes.msg_Empty, tData.GetNextMessageType());

        // Leaving the first dance ends the first run; later results raise their messages.
        tData.FirstFromDance = true;
        Assert.Equal(PopupMessageTypes.msg_FirstFromDance, tData.GetNextMessageType());
        tData.ResetInvitationData();
        tData.DanceSceneResult(true);
        Assert.Equal(PopupMessageTypes.msg_WinFromDance, tData.GetNextMessageType());

        // Taking one invitation away leaves none remaining.
        tData.InvitationAddRemainingTimes(-1);
        Assert.False(tData.InvitationHasRemainingTimes);

        // Saving today's date gives an interval of 0 days.
        tData.DailyPresentSaveDate();
        Assert.Equal(0, tData.DailyPresentIntervalDays);
        string tTwoDaysAgo = DateTime.Today.AddDays(-2).ToShortDateString();
        PlayerPrefs.SetString(Key("daily_present_last_date"), tTwoDaysAgo);
        // A last date written without its verification hash is ignored, so the interval stays 0.
        Assert.Equal(0, tData.DailyPresentIntervalDays);
        // With the matching hash of EncryptionPrefix plus the date stored under the verification
        // key, the date two days ago is taken, giving an interval of 2.
        PlayerPrefs.SetString(Key("daily_present_last_date_verification"), (tData.EncryptionPrefix + tTwoDaysAgo).GetHashCode().ToString());
        Assert.Equal(2, tData.DailyPresentIntervalDays);
    }

    [Fact]
    public void FacePresetsCategoriesColourMusicAndGestureIcons()
    {
        GameData tData = Start();
        Assert.Equal("hair_002", tData.SelectFaceModes(GameSelectFaceType.Face2).designDresses["hair"]);
        // Default resolves to the very same preset object as Face1.
        Assert.Same(tData.SelectFaceModes(GameSelectFaceType.Face1), tData.SelectFaceModes(GameSelectFaceType.Default));
        Assert.Equal("lip_gloss", tData.GetCategoryName(GameDressSubCategory.lip_gloss));
        Assert.Equal(MakeupStepType.Rouge, tData.GetMakeupType("cheek"));

        // The expectations read 255 and 221 as 0–255 values, giving 1 and 221 / 255 ≈ 0.867, and
        // keep 0.5 as it is.
        Color tColor = tData.ChangeColorToColor(new Color(255, 221, 0.5f));
        Assert.Equal(1f, tColor.r, 4);
        Assert.Equal(221f / 255f, tColor.g, 4);
        Assert.Equal(0.5f, tColor.b, 4);

        Assert.Equal("music04", tData.BgMusicResourceName(GameBgMusicType.Spa).ResourceName);

        Assert.False(tData.GestureIconIsUsed(GameSceneId.Map, TallenorGestureType.Pinch));
        // Marking the pinch icon used on the map persists across a restart and applies to that
        // gesture only.
        tData.GestureIconUsed(GameSceneId.Map, TallenorGestureType.Pinch);
        tData = Restart();
        Assert.True(tData.GestureIconIsUsed(GameSceneId.Map, TallenorGestureType.Pinch));
        Assert.False(tData.GestureIconIsUsed(GameSceneId.Map, TallenorGestureType.Drag));
    }
}
