using Mercury;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static string WaitFor(string text)
    {
        for (int i = 0; i < 600 && !Program.Show().Contains(text); i++) Program.Frames(1);
        return Program.Show();
    }

    [Fact]
    public void TheTutorialStagePromptsPuttingServingAndClearingInTurnHoldingTimeMeanwhile()
    {
        Harness.Boot();
        Harness.Run("call MainMenu EnterGame", "call stage_0 OnPressed", "call PlayButton Send");
        Assert.IsType<TutorialGameMode>(MercuryGame.Instance.ActiveGameMode);

        string shown = WaitFor("TapPrompt(Clone)/Text");
        Assert.Contains("Tap the ingredients of the order.", shown);
        Assert.Equal(0f, Time.timeScale);
        CustomerBehavior customer = CustomerBehavior.customerList[0];
        for (int i = 0; i < 600 && !shown.Contains("Drag the plate to the customer."); i++)
        {
            if (shown.Contains("TapPrompt(Clone)/Text") && Time.timeScale == 0) Program.Call("TapPrompt(Clone)", "OnPointerClick", null);
            Program.Frames(1);
            shown = Program.Show();
        }
        Assert.Equal(0f, Time.timeScale);
        Assert.True(customer.Order.Compare((IOrder)Mercury.UI.UIContext.Get("displayed_receipt")));

        Program.Drop("DragSurrogate", "DropSurrogate");
        Assert.True((int)Mercury.UI.UIContext.Get("money") > 0);
        Assert.Equal(1f, Time.timeScale);

        shown = WaitFor("Wrong order! Drag the plate to the bin.");
        Assert.DoesNotContain("plate []", shown);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("plate []", Harness.Run("drop DragSurrogate DropSurrogate"));
        Assert.DoesNotContain("TutorialLabel", Harness.Run("frames 40"));
        Assert.Equal(1f, Time.timeScale);
    }
}
