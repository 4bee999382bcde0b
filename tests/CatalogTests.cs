using System.Linq;
using CustomScoreBoard;
using Mercury.Event;
using Mercury.Helper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CatalogTests
{
    [Fact]
    public void ASpecialStageShowsItsScoreboardPlaysThroughItsGameModeAndThenCoolsDown()
    {
        Harness.Boot();
        Harness.Run("call MainMenu EnterGame");
        SpecialStage weekend = SpecialStage.Get("special_0");
        GameObject board = GameObject.Find("Scoreboard");
        PlayerModelDirectorSpecial special = board.AddComponent<PlayerModelDirectorSpecial>();
        special.prefab = board.GetComponent<PlayerModelDirector>().prefab;
        special.SetStage(weekend);
        string scores = Harness.Run("frames 2");
        Assert.Contains("FirstPlace/ScoreRow(Clone)/Score: 60", scores);
        Assert.Contains("Others/ScoreRow(Clone)/Score: 35", scores);
        Assert.DoesNotContain("Sisca", scores);

        AnalyticsManager.sent.Clear();
        Messenger.Instance.TriggerMessage(new PlayStageMessage { stageId = "special_0" });
        Assert.Contains("stage Weekend Rush", Harness.Run("frames 20"));
        Assert.Contains("Paused", Harness.Run("call PauseButton OnButtonPauseClick"));
        Assert.Null(GameObject.Find("RestartButton"));
        Harness.Run("back");
        for (int i = 0; i < 300 && Application.loadedLevelName == "Gameplay"; i++)
        {
            CustomerBehavior customer = CustomerBehavior.customerList.Find(c => c.Order != null);
            if (customer != null)
            {
                foreach (IIngredientSlot slot in customer.Order.IngredientSlots)
                    foreach (IIngredient ingredient in slot.Content) Harness.Run("call slot_" + ingredient.Id + " Send");
                Harness.Run("drop plate_0(Clone) " + customer.name);
            }
            Harness.Run("frames 10");
        }

        Assert.Contains("BottomBar", Program.Show());
        Assert.Contains("start_play specialStage special_0 True", AnalyticsManager.sent);
        Assert.Contains(AnalyticsManager.sent, s => s.StartsWith("end_play") && s.EndsWith("specialStage special_0 True win"));
        Assert.True(weekend.Score > 0);
        Assert.Equal(weekend.Score, SaveGame.money);
        Assert.Equal(1, weekend.PlayCount);
        Assert.False(weekend.Status);
    }

    [Fact]
    public void SpecialStagesKeepTheirValidityCooldownValidatorAndRewards()
    {
        Harness.Boot();
        SpecialStage weekend = SpecialStage.Get("special_0"), newYear = SpecialStage.Get("special_1");
        Assert.Equal(2, SpecialStage.GetAll().Length);
        Assert.True(weekend.IsValid);
        Assert.False(newYear.IsValid);
        Assert.True(newYear.RemainingTime < 0);
        Assert.Null(newYear.AdditionalValidator);

        IStageValidator validator = Assert.IsType<PackageStageValidator>(weekend.AdditionalValidator);
        Assert.Equal("Install", validator.ActionLabel);
        Assert.False(validator.CheckValidity());
        validator.PerformRequiredAction();
        Assert.Equal(new[] { "market://details?id=com.example.dagelancermat" }, EngineLoop.OpenedUrls);

        Assert.True(weekend.Status);
        weekend.AddPlayCount();
        Assert.False(weekend.Status);
        Assert.InRange(weekend.RemainingCooldown, 3590, 3600);
        weekend.FastForwardCD(1800);
        Assert.False(weekend.Status);
        Assert.InRange(weekend.RemainingCooldown, 1790, 1800);
        weekend.FastForwardCD();
        Assert.True(weekend.Status);
        Assert.True(newYear.Status);
        Assert.Equal(1, weekend.PlayCount);

        SpecialStageResult result = weekend.Result;
        Assert.Same(result, newYear.Result);
        Assert.True(result.IsAvailable);
        GoldReward gold = Assert.IsType<GoldReward>(Assert.Single(result.Rewards).GetRewardObject());
        Assert.Equal("reward_gold", gold.id);
        Assert.Equal(20, gold.amount);
        Assert.Equal("Reward/gold", gold.icon.name);
        Assert.IsType<PackageStageValidator>(gold.validator);
    }

    [Fact]
    public void AnAchievementToastsOnceWhenUnlockedAndIsClaimedOnce()
    {
        Harness.Boot();
        Achievement stage = Achievement.Get("ach_stage_1"), world = Achievement.Get("ach_world_0");
        Assert.Equal(9, Achievement.GetAll().Count);
        stage.Unlock();
        string toast = Harness.Run("frames 1");
        Assert.Contains("AchievementToastPanel/Title: Stage 2 cleared", toast);
        Assert.Contains("PointHolder/Point: 10", toast);
        Assert.DoesNotContain("Stage 2 cleared", Harness.Run("frames 90"));
        Assert.Equal(Achievement.ClaimStatus.Valid, stage.Status);

        stage.Unlock();
        Assert.DoesNotContain("Stage 2 cleared", Harness.Run("frames 1"));
        stage.Claim();
        stage.Claim();
        stage.Unlock();
        Assert.Equal(Achievement.ClaimStatus.Claimed, stage.Status);
        Assert.DoesNotContain("Stage 2 cleared", Harness.Run("frames 1"));

        world.Claim();
        Assert.Equal(Achievement.ClaimStatus.Invalid, world.Status);
        world.Unlock();
        Assert.Contains("Title: Street food master", Harness.Run("frames 1"));
    }

    [Fact]
    public void CelebritiesPromotionsIapItemsAndIngredientsLoadFromTheirData()
    {
        Harness.Boot();
        Celebrity juna = Celebrity.Get("customer_celeb");
        Assert.Equal("Chef Juna", juna.Name);
        Assert.Null(Celebrity.Get("customer_0"));
        Assert.False(juna.Status);
        SaveGame.SetCelebStatus(juna.Id, true);
        Assert.True(juna.Status);

        Assert.Equal(new[] { "promo_dagelan", "promo_tebak" }, CrossPromotion.GetAll().Keys);
        Assert.Equal("com.example.tebak", CrossPromotion.Get("promo_tebak").AndroidBundle);
        Assert.Equal(new[] { 55, 3000 }, IapItem.GetAll().Select(item => item.Amount));
        Assert.Equal(0.99f, IapItem.Get("com.cookingblitz.3000money").UsdPrice);
        Assert.Null(IapItem.Get("com.cookingblitz.free"));
        Assert.Equal("slot_egg", Ingredient.Get("egg").SlotName);
        Assert.Equal("sfx_chili", Ingredient.Get("chili").Audio);
        Assert.Null(Ingredient.Get("cheese"));
    }

    [Fact]
    public void TheCustomerPoolObtainsReleasesAndReusesCustomers()
    {
        Harness.Boot();
        Customer.ClearPool();
        Assert.Null(Customer.Get("customer_0").Obtain());
        Customer.Get("customer_0").CreatePool(2);
        Customer.Get("customer_1").CreatePool(2);
        CustomerBehavior hurried = Customer.Get("customer_1").Obtain(), calm = Customer.Get("customer_0").Obtain();
        Assert.NotSame(hurried, calm);
        Assert.Equal(new[] { 15f, 20f }, new[] { hurried.duration, calm.duration });
        Assert.Equal(new[] { 2, 1 }, new[] { hurried.orderCount, calm.orderCount });
        Assert.Equal(0.1f, hurried.bonus);

        Customer.Release(hurried);
        Assert.False(hurried.gameObject.activeSelf);
        Assert.Equal(new[] { calm }, CustomerBehavior.customerList);
        CustomerBehavior celeb = Customer.Get("customer_celeb").Obtain();
        Assert.Same(hurried, celeb);
        Assert.Equal(0.5f, celeb.bonus);

        Customer.ClearPool();
        Harness.Run("frames 1");
        Assert.Empty(CustomerBehavior.customerList);
        Assert.Null(Customer.Get("customer_0").Obtain());
    }

    [Fact]
    public void RandomOrdersKeepTheMinFillAndOrdersAddClearAndCompare()
    {
        OrderTemplate noodle = OrderTemplate.Get("food_0");
        int[] empty = new int[3];
        for (int i = 0; i < 300; i++)
        {
            IIngredientSlot[] slots = noodle.GetRandom().IngredientSlots;
            Assert.Single(slots[0].Content);
            Assert.True(slots.Sum(slot => slot.Content.Count) >= 2);
            for (int s = 0; s < 3; s++) if (slots[s].Content.Count == 0) empty[s]++;
        }
        Assert.Equal(0, empty[0]);
        Assert.InRange(empty[1], 1, 299);
        Assert.InRange(empty[2], 1, 299);

        Order order = new Order(noodle), same = new Order(noodle), other = new Order(noodle);
        Assert.True(order.AddIngredient(Ingredient.Get("rice")));
        Assert.False(order.AddIngredient(Ingredient.Get("noodle")));
        Assert.True(order.AddIngredient(Ingredient.Get("chili")));
        Assert.Equal(13, order.TotalPrice);
        same.AddIngredient(Ingredient.Get("chili"));
        same.AddIngredient(Ingredient.Get("rice"));
        other.AddIngredient(Ingredient.Get("noodle"));
        other.AddIngredient(Ingredient.Get("chili"));
        Assert.True(order.Compare(same));
        Assert.False(order.Compare(other));
        Assert.False(order.Compare(null));

        order.Clear();
        Assert.Equal(0, order.TotalPrice);
        Assert.True(order.Compare(new Order(noodle)));
    }

    [Fact]
    public void TheMenuCameraAndCanvasFitWidthOnWideScreensElseHeight()
    {
        try
        {
            foreach (int[] screen in new[] { new[] { 720, 1280, 0 }, new[] { 600, 1000, 1 }, new[] { 1080, 1440, 1 } })
            {
                Harness.Boot(beforeStart: () => { Screen.width = screen[0]; Screen.height = screen[1]; });
                GameObject cam = GameObject.Find("Camera");
                bool fitWidth = screen[2] == 1;
                Assert.Equal(fitWidth ? CameraFitter2D.StretchMode.FitWidth : CameraFitter2D.StretchMode.FitHeight, cam.GetComponent<CameraFitter2D>().stretchMode);
                Assert.Equal(fitWidth ? 0f : 1f, GameObject.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
            }
        }
        finally
        {
            Screen.width = 720;
            Screen.height = 1280;
        }
    }

    [Fact]
    public void ThePackageCheckerSceneSaysDagelanCermatIsNotInstalled()
    {
        Harness.Boot("PackageCheckerTest");
        Assert.Contains("test/Text: Dagelan Cermat in not installed", Program.Show());
    }

    [Fact]
    public void AJsonArrayPrintsItsJsonOrNothingWhenItCannot()
    {
        Assert.Equal("[1,\"two\",true,null,[]]", new GameUp.JsonArray { 1, "two", true, null, new GameUp.JsonArray() }.ToString());
        Assert.Equal("", new GameUp.JsonArray { typeof(int) }.ToString());
    }
}
