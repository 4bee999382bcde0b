using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootOpensTheMainMenuAndEnterGameOpensTheWorldMap()
    {
        Harness.Boot();
        string menu = Program.Show();
        Assert.Contains("MainMenu/MainMenuPanel/EnterButton/Text: Play", menu);
        Assert.DoesNotContain("BottomBar", menu);
        Assert.DoesNotContain("StageText", menu);
        Assert.Contains("sfx_intro", AudioController.played);

        string map = Harness.Run("call MainMenu EnterGame");
        Assert.DoesNotContain("MainMenuPanel", map);
        Assert.Contains("BottomBar/BottomBarPanel/Text: Bottom bar", map);
        Assert.Contains("Map/StageTexts/StageText(Clone): 1", map);
        Assert.Equal(Color.white, GameObject.Find("Marker").GetComponent<Image>().color);
    }

    [Fact]
    public void TheBackKeyOnTheMenuAsksBeforeQuitting()
    {
        Harness.Boot();
        Assert.Contains("Message: Quit Cooking Blitz?", Harness.Run("back"));
        Assert.DoesNotContain("Quit Cooking Blitz?", Harness.Run("back"));
        Assert.DoesNotContain("Quit Cooking Blitz?", Harness.Run("back", "call ConfirmationDialog NoPressed"));
        Assert.False(EngineLoop.QuitRequested);

        Harness.Run("back", "call ConfirmationDialog YesPressed");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void TheLanguageComesFromThePrefsElseFromTheSystem()
    {
        Harness.Boot(beforeStart: () => PlayerPrefs.SetString(LocalizationController.LOCALIZATION_SAVE_NAME, "ja"));
        Assert.Equal("終了", Localization.Get("ui.confirm_quit_game_title"));
        Assert.True(GameObject.Find("lang_ja").GetComponent<Toggle>().isOn);

        Harness.Boot(beforeStart: () => Application.systemLanguage = SystemLanguage.Indonesian);
        Assert.Equal("Keluar", Localization.Get("ui.confirm_quit_game_title"));
        Assert.Equal("id", PlayerPrefs.GetString(LocalizationController.LOCALIZATION_SAVE_NAME));
    }
}
