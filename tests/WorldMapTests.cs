using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class WorldMapTests
{
    static StageSelectItem Item(string stageId) { return GameObject.Find(stageId).GetComponent<StageSelectItem>(); }

    static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

    static string Look(string stageId) { return Item(stageId).image.sprite.name + " " + Item(stageId).text.text; }

    static string Dialog() { return Harness.Run().Split("StageDialog/StageDialogPanel/")[1].Split('/')[0]; }

    [Fact]
    public void TheMapIsBuiltFromTheDataAndThePlayerMovesOnAfterAFirstClear()
    {
        Harness.Boot();
        Assert.Equal(0, GameObject.Find("StageTexts").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0, Item("stage_0").transform.parent.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0, GameObject.Find("PlayerTraveler").GetComponent<CanvasGroup>().alpha);

        string map = Harness.Run("call MainMenu EnterGame");
        Assert.Contains("Map/StageTexts/StageText(Clone): 2", map);
        Assert.DoesNotContain("StageText(Clone): 3", map);
        Assert.Equal(1, Item("stage_3").transform.parent.GetComponent<CanvasGroup>().alpha);
        MapBuilder builder = Object.FindObjectOfType<MapBuilder>();
        Assert.Equal(new[] { "world_1(Clone)", "world_0(Clone)" }, builder.MapItems.ConvertAll(m => m.name));
        Assert.Equal("map/star_0 1", Look("stage_0"));
        Assert.Equal("map/star_0 2", Look("stage_1"));
        Assert.Equal("map/locked ", Look("stage_2"));
        Assert.Equal("map/locked ", Look("stage_3"));
        Assert.False(Item("stage_2").GetComponent<Button>().interactable);
        Assert.Equal(At("stage_2"), Item("stage_2").text.transform.position);

        Vector2[] line = builder.MapItems[1].GetComponent<UILineRenderer>().Points;
        Assert.Equal(new Vector2[] { At("stage_0"), At("stage_1"), At("stage_2") }, line);
        Assert.Equal(new Vector2[] { At("stage_3"), At("stage_4"), At("stage_5"), At("stage_6") }, builder.MapItems[0].GetComponent<UILineRenderer>().Points);

        Assert.Equal(At("stage_0"), At("Marker"));
        Assert.Equal(At("stage_0"), At("PlayerTraveler"));

        Harness.Run("call stage_1 OnPressed", "call PlayButton Send", "frames 90");
        Cheat.InstantWin();
        Program.Frames(5);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(At("stage_1"), At("PlayerTraveler"));
        Program.Frames(60);
        Assert.Equal(At("stage_2"), At("PlayerTraveler"));
        Assert.Equal(At("stage_2"), At("Marker"));
        Assert.Equal("map/star_3 2", Look("stage_1"));
        Assert.Equal("map/star_0 3", Look("stage_2"));

        // A map that stands elsewhere: the line still joins its stages where they stand.
        MapItem first = Object.FindObjectOfType<MapBuilder>().MapItems[1];
        first.transform.position = new Vector3(0, 1280, 0);
        first.gameObject.SendMessage("Start");
        Assert.Equal(new Vector2[] { At("stage_0"), At("stage_1"), At("stage_2") }, first.GetComponent<UILineRenderer>().Points);
    }

    [Fact]
    public void TappingAStageOpensItsDialogAndScoreboard()
    {
        Harness.Boot(beforeStart: () => SaveGame.SetStageScore("stage_1", 45));
        string buy = Harness.Run("call MainMenu EnterGame", "call stage_2 OnPressed");
        Assert.Equal("BuyGroup", Dialog());
        Assert.Contains("BuyGroup/Name: Stage 3", buy);
        Assert.Contains("BuyGroup/Price: 500", buy);
        Assert.Contains("FirstPlace/ScoreRow(Clone)/Name: Joko", buy);
        Assert.Contains("FirstPlace/ScoreRow(Clone)/Score: 60", buy);
        Assert.Equal(9, GameObject.Find("Others").transform.childCount);
        Assert.DoesNotContain("Sisca", buy);

        string play = Harness.Run("call stage_1 OnPressed");
        Assert.Equal("PlayGroup", Dialog());
        Assert.Contains("PlayGroup/Name: Stage 2", play);
        Assert.Contains("PlayGroup/Goal: 3", play);
        Assert.Contains("PlayGroup/Star2: *", play);
        Assert.DoesNotContain("Star3", play);
        Assert.Contains("FirstPlace/ScoreRow(Clone)/Score: 60", play);

        Assert.Contains("stage Stage 2", Harness.Run("call PlayButton Send", "frames 60"));
    }

    [Fact]
    public void BuyingAStageSpendsTheMoneyAndUnlocksIt()
    {
        List<string> bought = new List<string>();
        System.Action<string> record = bought.Add;
        Harness.Boot(beforeStart: () => SaveGame.SetStageScore("stage_1", 30));
        Cheat.AddMoney(600);
        UIEvent.OnStagePurchasedE += record;
        try
        {
            Harness.Run("call MainMenu EnterGame", "call stage_2 OnPressed");
            string after = Harness.Run("call StageDialog BuyStage");
            Assert.StartsWith("money 100 ", after);
            Assert.Equal("PlayGroup", Dialog());
            Assert.Equal(new[] { "stage_2" }, bought);
            Assert.True(Stage.Get("stage_2").Status);
            Assert.Equal("map/star_0 3", Look("stage_2"));
            Harness.Run("call stage_1 OnPressed", "call stage_2 OnPressed");
            Assert.Equal("PlayGroup", Dialog());
        }
        finally
        {
            UIEvent.OnStagePurchasedE -= record;
        }
    }

    [Fact]
    public void ALockedStageAndAPurchaseWithoutMoneyAreRefused()
    {
        Harness.Boot();
        Assert.DoesNotContain("Stage 3", Harness.Run("call MainMenu EnterGame", "call stage_2 OnPressed"));
        Assert.False(GameObject.Find("StageDialog").GetComponent<ConfirmationDialogUIGroup>().Dialog.activeSelf);

        Harness.Boot(beforeStart: () => SaveGame.SetStageScore("stage_1", 30));
        Cheat.AddMoney(499);
        Harness.Run("call MainMenu EnterGame", "call stage_2 OnPressed");
        string refused = Harness.Run("call StageDialog BuyStage");
        Assert.StartsWith("money 499 ", refused);
        Assert.Equal("BuyGroup", Dialog());
        Assert.False(Stage.Get("stage_2").Status);
    }

    [Fact]
    public void TheLocksFollowTheWorldsStateTheStarsAndCanBuy()
    {
        // stage_2 bought and cleared: world_1 can unlock, so its free stage_3 opens; the marker is on the latest stage.
        Harness.Boot(beforeStart: () =>
        {
            SaveGame.SetStageScore("stage_1", 60);
            SaveGame.SetStageStatus("stage_2", true);
            SaveGame.SetStageScore("stage_2", 35);
            SaveGame.latestStage = 3;
        });
        Harness.Run("call MainMenu EnterGame");
        Assert.Equal("map/star_3 2", Look("stage_1"));
        Assert.Equal("map/star_1 3", Look("stage_2"));
        Assert.Equal("map/star_0 4", Look("stage_3"));
        Assert.Equal(At("stage_3"), At("Marker"));
        Assert.Equal(At("stage_3"), At("PlayerTraveler"));

        // Its unlock not yet started, world_1's stage opens no dialog; once started, it does.
        Harness.Run("call stage_3 OnPressed");
        Assert.False(GameObject.Find("StageDialog").GetComponent<ConfirmationDialogUIGroup>().Dialog.activeSelf);
        World.Get("world_1").StartUnlock();
        Harness.Run("call stage_3 OnPressed");
        Assert.Equal("PlayGroup", Dialog());
    }

    [Fact]
    public void TravelersStandOnlyOnTheStagesTheirScoresName()
    {
        Harness.Boot();
        Harness.Run("call MainMenu EnterGame");
        StageTravelerManager manager = Object.FindObjectOfType<StageTravelerManager>();
        List<StageTravelerItem> placed = Object.FindObjectOfType<StageTravelerView>().travelers;
        Assert.Equal(new[] { "Dayat", "Ira", "Shafiq" }, placed.ConvertAll(t => t.PlayerModel.PlayerName));
        foreach (StageTravelerItem traveler in placed)
        {
            Assert.Equal(manager.transform, traveler.transform.parent);
            Assert.Equal(At("stage_" + traveler.PlayerModel.Score), traveler.transform.position);
        }
    }
}
