using System;
using System.Collections.Generic;
using Mercury.Event;
using Message;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Back on the map, the dialogs, the language and the announcements.
public class DialogTests
{
    // Plays stage_1 from the map and ends it at once, won or lost (the revive skipped); answers the map's screen.
    static string PlayStage1(bool win)
    {
        Harness.Run("call stage_1 OnPressed", "call PlayButton Send", "frames 90");
        if (win) Cheat.InstantWin();
        else { Cheat.InstantLose(); Harness.Run("frames 2", "call RevivePrompt Skip"); }
        return Harness.Run("frames 30");
    }

    static void BootPastStage0(Action more = null)
    {
        Harness.Boot(beforeStart: () => { SaveGame.SetStageScore("stage_0", 20); if (more != null) more(); });
        AnalyticsManager.sent.Clear();
        Harness.Run("call MainMenu EnterGame");
    }

    [Fact]
    public void BackFromStagesTheOfferThenTheReviewShowOnceAndEveryThirdPlayAVideoShows()
    {
        BootPastStage0();
        string lost = PlayStage1(false);
        Assert.DoesNotContain("Special offer", lost);
        Assert.DoesNotContain("Rate us", lost);

        string won = PlayStage1(true);
        Assert.Contains("Game/IapOffer/IapOfferPanel/Text: Special offer: 3000 money", won);
        int money = SaveGame.money;
        string unpaid = Harness.Run("call IapOffer AcceptPressed");
        Assert.Contains("Special offer", unpaid);
        Assert.Equal(money, SaveGame.money);
        Assert.Equal(0, PlayerPrefs.GetInt("has_offered"));
        Assert.DoesNotContain("Special offer", Harness.Run("back"));
        Assert.Equal(1, PlayerPrefs.GetInt("has_offered"));

        string third = PlayStage1(true);
        Assert.DoesNotContain("Special offer", third);
        Assert.Contains("Game/ReviewUs/ReviewUsPanel/Text: Enjoying Cooking Blitz? Rate us!", third);
        Assert.Contains("video_ads forcedVideo 1 adsComplete unincentiveAds", AnalyticsManager.sent);
        Assert.Equal(0, PlayerPrefs.GetInt("gameplay_ads_count"));
        Assert.DoesNotContain("Rate us", Harness.Run("call ReviewUs YesPressed"));
        Assert.Equal(new[] { "market://details?id=" + Application.bundleIdentifier }, EngineLoop.OpenedUrls);

        string fourth = PlayStage1(true);
        Assert.DoesNotContain("Special offer", fourth);
        Assert.DoesNotContain("Rate us", fourth);
        Assert.Equal(1, PlayerPrefs.GetInt("gameplay_ads_count"));
    }

    [Fact]
    public void APaidOfferClosesAndEveryPurchaseBecomesAPurchasedMessage()
    {
        BootPastStage0();
        List<string> bought = new List<string>();
        Messenger.Instance.Subscribe<IAPPurchasedMessage>(m => { bought.Add(((IAPPurchasedMessage)m).ItemKey); return false; });
        Messenger.Instance.TriggerMessage(new TriggerIAPPurchaseMessage { item = new TriggerIAPPurchaseMessage.Item { ItemKey = "com.cookingblitz.55gold" } });
        Assert.Empty(bought);

        IAPManager.outcome = IAPManager.Outcome.Success;
        Assert.Contains("Special offer", PlayStage1(true));
        Assert.DoesNotContain("Special offer", Harness.Run("call IapOffer AcceptPressed", "frames 1"));
        Assert.Equal(1, PlayerPrefs.GetInt("has_offered"));
        Messenger.Instance.TriggerMessage(new TriggerIAPPurchaseMessage { item = new TriggerIAPPurchaseMessage.Item { ItemKey = "com.cookingblitz.55gold" } });
        Assert.Equal(new[] { "com.cookingblitz.3000money", "com.cookingblitz.55gold" }, bought);

        // A forced offer keeps its own key.
        Messenger.Instance.TriggerMessage(new ForceShowIapOfferMessage { offerKey = "chapter_offer" });
        Assert.Contains("Special offer", Harness.Run("frames 1"));
        Harness.Run("call IapOffer DeclinePressed");
        Assert.Equal(1, PlayerPrefs.GetInt("chapter_offer"));
    }

    [Fact]
    public void WithoutStaminaTheDialogResumesAndReplaysOnlyOnceStaminaIsBack()
    {
        BootPastStage0(() => SaveGame.AddStamina(-5));
        int resumed = 0;
        Messenger.Instance.Subscribe<ResumeGameMessage>(m => { resumed++; return false; });
        Assert.Contains("Game/AddStamina/AddStaminaPanel/Text: Not enough stamina", Harness.Run("call stage_1 OnPressed", "call PlayButton Send"));
        Assert.DoesNotContain("Not enough stamina", Harness.Run("back", "frames 1"));
        Assert.Equal(1, resumed);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        Harness.Run("call PlayButton Send");
        Cheat.FullStamina();
        Harness.Run("back", "frames 5");
        Assert.Equal("Gameplay", Application.loadedLevelName);
        Assert.Equal(4, SaveGame.stamina);

        // Back to the menu from the pause window: the bottom bar goes with the map.
        string menu = Harness.Run("frames 90", "call PauseButton OnButtonPauseClick", "call Settings BackToMenu", "frames 30");
        Assert.Contains("MainMenu/MainMenuPanel/EnterButton/Text: Play", menu);
        Assert.DoesNotContain("BottomBar", menu);
    }

    [Fact]
    public void TheWindowsOpenTheWayTheGameOpensThemAndClose()
    {
        Harness.Boot();
        Harness.Run("call MainMenu EnterGame");
        Assert.Contains("ClaimLives/ClaimLivesPanel/Text: Claim lives from friends", Harness.Run("call SideBar OnSendLivesButtonPressed"));
        Assert.DoesNotContain("ClaimLivesPanel", Harness.Run("back"));
        Assert.Contains("ClaimRequest/ClaimRequestPanel/Text: Help requests from friends", Harness.Run("call SideBar OnMessageButtonPressed"));
        Assert.DoesNotContain("ClaimRequestPanel", Harness.Run("back"));
        int raised = 0;
        Action count = () => raised++;
        UIEvent.OpenVaultDialogE += count;
        UIEvent.OpenInviteWindowE += count;
        Harness.Run("call SideBar OnRewardButtonPressed", "call SideBar OnInviteFriendButtonPressed");
        UIEvent.OpenVaultDialogE -= count;
        UIEvent.OpenInviteWindowE -= count;
        Assert.Equal(2, raised);

        // The credits scroll down by themselves in 10 s, a drag moves them, then they go on from there.
        ScrollRect scroll = GameObject.Find("Credit").GetComponent<CreditUI>().scrollRect;
        Harness.Run("call Credit OnMessageReceived", "frames 29");
        Assert.InRange(scroll.verticalNormalizedPosition, 0.89f, 0.91f);
        Assert.Contains("Credit/CreditPanel/Scroll: scrolled to 60%", Harness.Run("drag Credit/CreditPanel/Scroll/Viewport 0 450"));
        Harness.Run("frames 60");
        Assert.InRange(scroll.verticalNormalizedPosition, 0.18f, 0.2f);
        Assert.DoesNotContain("CreditPanel", Harness.Run("back"));

        Achievement.Get("ach_stage_0").Unlock();
        string toast = Harness.Run("frames 10");
        Assert.Contains("AchievementToastPanel/Title: Stage 1 cleared", toast);
        Assert.DoesNotContain("PointHolder", toast);
    }

    [Fact]
    public void TheLanguageToggleCyclesAndTheTextsFollow()
    {
        Harness.Boot();
        Assert.Contains("Message: Quit Cooking Blitz?", Harness.Run("back"));
        Harness.Run("back", "call Localization ToggleLanguage");
        Assert.True(GameObject.Find("lang_ja").GetComponent<Toggle>().isOn);
        Assert.False(GameObject.Find("lang_en").GetComponent<Toggle>().isOn);
        Assert.Contains("Message: Cooking Blitzを終了しますか？", Harness.Run("back"));
        Harness.Run("back", "call Localization ToggleLanguage");
        Assert.Equal("id", PlayerPrefs.GetString(LocalizationController.LOCALIZATION_SAVE_NAME));
        Assert.Contains("Message: Keluar dari Cooking Blitz?", Harness.Run("back"));
        Harness.Run("back", "call Localization ToggleLanguage");
        Assert.Equal("Quit", Localization.Get("ui.confirm_quit_game_title"));
    }

    [Fact]
    public void AnnouncementsShowOneItemPerMessageOrTheNoAnnouncementText()
    {
        Harness.Boot();
        Harness.Run("call MainMenu EnterGame");
        AnnouncementController news = GameObject.Find("Announcement").GetComponent<AnnouncementController>();
        UIEvent.OpenAnnouncementWindow();
        Assert.Contains("Announcement/AnnouncementPanel/Loading: Loading...", Harness.Run("frames 1"));
        news.HandleAnnouncementData(new MessageResult(new List<IMessageModel>()));
        Assert.Contains("Loading: No announcement", Harness.Run("frames 1"));
        Harness.Run("call Localization ToggleLanguage");
        Assert.Contains("Loading: お知らせはありません", Harness.Run("frames 1"));

        news.HandleAnnouncementData(new MessageResult(new List<IMessageModel> {
            new MessageModel("1", "Sale", "", "", "Half price noodles", DateTime.Now, DateTime.Now, "global"),
            new MessageModel("2", "Event", "", "{}", "Custom", DateTime.Now, DateTime.Now, "global") }));
        string shown = Harness.Run("frames 1");
        Assert.DoesNotContain("Loading:", shown);
        Assert.Contains("Content/AnnouncementItem(Clone)/Title: Sale", shown);
        Assert.Contains("Content/AnnouncementItem(Clone)/Description: Half price noodles", shown);
        Assert.Equal(2, GameObject.Find("Announcement/AnnouncementPanel/Content").transform.childCount);
        Assert.DoesNotContain("AnnouncementPanel", Harness.Run("call Announcement CloseButton"));
    }
}

namespace Message
{
    public class MessageResult : IMessageResult
    {
        public MessageResult(IList<IMessageModel> messages)
        {
            this.messages = messages;
        }

        public IList<IMessageModel> messages { get; private set; }
    }
}
