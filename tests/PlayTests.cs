using System.Collections.Generic;
using Mercury;
using Mercury.Event;
using UnityEngine;
using Xunit;

public class PlayTests
{
    readonly List<StageFinishedMessage> finished = new List<StageFinishedMessage>();

    // From the world map through the stage dialog's play button, past the loading screen.
    void Play(string stageId)
    {
        Harness.Boot();
        Messenger.Instance.Subscribe<StageFinishedMessage>(m => { finished.Add((StageFinishedMessage)m); return false; });
        Harness.Run("call MainMenu EnterGame", "call " + stageId + " OnPressed", "call PlayButton Send", "frames 20");
    }

    static PatternTypingGameMode Mode { get { return (PatternTypingGameMode)MercuryGame.Instance.ActiveGameMode; } }

    static string Plate { get { return ServingTable.Instance.ServingPlate.name; } }

    // What a player does: empty the plate, tap the customer's ingredients, drop the plate on the customer.
    static bool ServeOne(bool right = true)
    {
        foreach (CustomerBehavior customer in CustomerBehavior.customerList.ToArray())
        {
            if (customer.Order == null) continue;
            Program.Drop(Plate, "ClearButton");
            foreach (IIngredientSlot slot in customer.Order.IngredientSlots)
                foreach (IIngredient ingredient in slot.Content)
                    if (right) Program.Call("slot_" + ingredient.Id, "Send", null);
            if (!right) Program.Call("slot_rice", "Send", null);
            Program.Drop(Plate, customer.name);
            return true;
        }
        return false;
    }

    static void Until(System.Func<bool> done, int frames = 3000)
    {
        for (int i = 0; i < frames && !done(); i++) Program.Frames(1);
    }

    [Fact]
    public void ServingEnoughCustomersWinsAndSavesTheStage()
    {
        Play("stage_1");
        Assert.Equal("Gameplay", Application.loadedLevelName);
        Assert.Equal(4, SaveGame.stamina);
        Assert.Contains("bgm_day", AudioController.currentMusic);
        for (int i = 0; i < 3000 && Application.loadedLevelName == "Gameplay"; i += 10)
        {
            ServeOne();
            Program.Frames(10);
        }

        StageFinishedMessage result = Assert.Single(finished);
        Assert.Equal(FinishedState.CLEAR, result.state);
        Assert.True(result.score > 0);
        Assert.Equal(result.score, SaveGame.money);
        Assert.Equal(result.score, SaveGame.GetStageScore("stage_1"));
        Assert.Equal(1, Stage.Get("stage_1").PlayCount);
        Assert.Equal(2, SaveGame.latestStage);
        Assert.Equal(Achievement.ClaimStatus.Valid, Achievement.Get("ach_stage_1").Status);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Contains("BottomBar", Program.Show());
    }

    [Fact]
    public void RightOrdersPayWithComboWrongOrdersClearItAndImpatientCustomersFail()
    {
        Play("stage_1");
        List<BaseMessage> seen = new List<BaseMessage>();
        Messenger.Instance.Subscribe<WrongOrderMessage>(m => { seen.Add(m); return false; });
        Messenger.Instance.Subscribe<CustomerLeaveMessage>(m => { seen.Add(m); return false; });
        Until(() => CustomerBehavior.customerList.Exists(c => c.Order != null));

        Assert.True(ServeOne());
        int first = (int)Mercury.UI.UIContext.Get("money");
        Assert.True(first > 0);
        Assert.Equal(1.1f, ComboManager.Instance.CurrentMultiplier, 3);

        Until(() => CustomerBehavior.customerList.Exists(c => c.Order != null));
        Assert.True(ServeOne(false));
        Assert.Equal(1f, ComboManager.Instance.CurrentMultiplier);
        Assert.Equal(first, (int)Mercury.UI.UIContext.Get("money"));
        Assert.IsType<WrongOrderMessage>(Assert.Single(seen));

        Program.Drop(Plate, "ClearButton");
        Assert.Contains("plate []", Program.Show());

        Until(() => seen.Count > 1);
        Assert.IsType<CustomerLeaveMessage>(seen[1]);
    }

    [Fact]
    public void TwoFailsAskToReviveConfirmGoesOnSkipLoses()
    {
        Play("stage_1");
        Until(() => Program.Show().Contains("Revive?"));
        Assert.Equal(0f, Time.timeScale);
        Program.Call("RevivePrompt", "Confirm", null);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameState.Run, Mode.GameState);

        Until(() => Application.loadedLevelName != "Gameplay" || Program.Show().Contains("Revive?"), 4000);
        Assert.Equal(FinishedState.FAIL, Assert.Single(finished).state);
        Assert.Equal(0, SaveGame.money);
        Assert.Equal(0, SaveGame.GetStageScore("stage_1"));

        Play("stage_1");
        Until(() => Program.Show().Contains("Revive?"));
        Program.Call("RevivePrompt", "Skip", null);
        Program.Frames(2);
        Assert.Equal(FinishedState.FAIL, finished[1].state);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void NormalModeWinsOrLosesByItsGoalWhenTimeIsUp()
    {
        Harness.Boot(beforeStart: () =>
        {
            Cheat.AddMoney(500);
            SaveGame.SetStageScore("stage_1", 1);
            Stage.Get("stage_2").Buy();
        });
        Messenger.Instance.Subscribe<StageFinishedMessage>(m => { finished.Add((StageFinishedMessage)m); return false; });
        Harness.Run("call MainMenu EnterGame", "call stage_2 OnPressed", "call PlayButton Send", "frames 20");
        Assert.IsType<NormalGameMode>(Mode);
        Until(() => Application.loadedLevelName != "Gameplay", 2000);
        Assert.Equal(FinishedState.FAIL, Assert.Single(finished).state);

        Harness.Run("frames 5", "call stage_2 OnPressed", "call PlayButton Send", "frames 20");
        for (int i = 0; i < 2000 && Application.loadedLevelName == "Gameplay"; i += 10)
        {
            ServeOne();
            Program.Frames(10);
        }
        Assert.Equal(FinishedState.CLEAR, finished[1].state);
        Assert.True(finished[1].score >= Stage.Get("stage_2").Goal);
    }

    [Fact]
    public void PauseHoldsTimeAndTheSettingsWindowRestartsOrLeaves()
    {
        Harness.Boot(beforeStart: () => PlayerPrefs.SetInt("bgm", 0));
        Harness.Run("call MainMenu EnterGame", "call stage_1 OnPressed", "call PlayButton Send", "frames 20");
        Assert.Contains("MusicToggleOff", Harness.Run("call PauseButton OnButtonPauseClick"));
        Assert.Contains("Settings/PauseWindow/WindowHolder/Title: Paused", Program.Show());
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameObject.Find("RestartButton") != null);

        Harness.Run("call Settings ToggleSFX false");
        Assert.Equal(0f, AudioController.GetCategory("sfx").Volume);
        Assert.Equal(0, PlayerPrefs.GetInt("sfx"));
        Assert.Contains("SoundToggleOff", Program.Show());

        Assert.DoesNotContain("Paused", Harness.Run("back", "frames 1"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Paused", Harness.Run("back", "frames 1"));
        Harness.Run("call PauseButton OnButtonPauseClick");
        Assert.Equal(1f, Time.timeScale);

        EngineLoop.SetPaused(true);
        Assert.Equal(GameState.Pause, Mode.GameState);
        Harness.Run("call Settings ReloadStageScene", "frames 20");
        Assert.Equal(GameState.Run, Mode.GameState);
        Assert.Equal("stage_1", Mode.CurrentStage.Id);
        Assert.Equal(SaveGame.maxStamina - 2, SaveGame.stamina);
        Assert.Contains("Paused", Harness.Run("frames 20", "back", "frames 1"));
        Assert.Equal(0f, Time.timeScale);
        Harness.Run("back", "frames 1");

        Assert.Contains("MainMenuPanel", Harness.Run("call PauseButton OnButtonPauseClick", "call Settings BackToMenu", "frames 3"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheStallShowsTheStageNightComesAndCelebritiesAreKept()
    {
        Harness.Boot(beforeStart: () =>
        {
            SaveGame.SetStageScore("stage_2", 1);
            World.Get("world_1").StartUnlock();
        });
        Messenger.Instance.Subscribe<StageFinishedMessage>(m => { finished.Add((StageFinishedMessage)m); return false; });
        Harness.Run("call MainMenu EnterGame", "call stage_3 OnPressed", "call PlayButton Send", "frames 20");
        UnityEngine.UI.Image background = GameObject.Find("BackgroundImage").GetComponent<UnityEngine.UI.Image>();
        Assert.Same(Stage.Get("stage_3").BackgroundDay, background.sprite);
        Mode.timeToChange = 0.05f;
        Until(() => Mode.CompletionRatio > 0.06f && CustomerBehavior.customerList.Count > 0);
        Assert.Same(Stage.Get("stage_3").BackgroundNight, background.sprite);
        Assert.Equal("bgm_night", AudioController.currentMusic);

        Cheat.InstantWin();
        Program.Frames(3);
        Assert.True(Celebrity.Get("customer_celeb").Status);
        Assert.Contains("Celebrity/CelebrityPanel/Name: Chef Juna", Program.Show());
    }

    [Fact]
    public void CheatsDoWhatTheirNamesSay()
    {
        Harness.Boot();
        Cheat.AddMoney(); Cheat.AddGold(); Cheat.SubMoney(200); Cheat.SubGold(20);
        Assert.Equal(800, SaveGame.money);
        Assert.Equal(30, SaveGame.gold);
        SaveGame.AddStamina(-3);
        Cheat.FullStamina();
        Assert.Equal(SaveGame.maxStamina, SaveGame.stamina);
        Cheat.UnlockAllStage();
        Assert.Equal(1, SaveGame.GetStageScore("stage_2"));
        Assert.True(World.Get("world_1").Status);

        Play("stage_1");
        Until(() => CustomerBehavior.customerList.Exists(c => c.Order != null));
        Cheat.AutoServe();
        Program.Frames(2);
        Assert.True((int)Mercury.UI.UIContext.Get("money") > 0);
        Until(() => CustomerBehavior.customerList.Count > 0);
        CustomerBehavior skipped = CustomerBehavior.customerList[0];
        Cheat.InstantSkip();
        Assert.DoesNotContain(skipped, CustomerBehavior.customerList);

        Cheat.InstantLose();
        Program.Frames(2);
        Assert.Contains("Revive?", Program.Show());
        Program.Call("RevivePrompt", "Confirm", null);
        Cheat.InstantWin();
        Program.Frames(2);
        Assert.Equal(FinishedState.CLEAR, Assert.Single(finished).state);
        Assert.Equal(60, SaveGame.GetStageScore("stage_1"));
    }
}
