using System;
using Mercury.Event;

public enum FinishedState
{
    NONE,
    QUIT,
    CLEAR,
    FAIL
}

namespace Mercury.Event
{
    public class StageSelectedMessage : BaseMessage
    {
        public string stageId;
    }

    public class PlayStageMessage : BaseMessage
    {
        public string stageId;
    }

    public class LoadStageMessage : BaseMessage
    {
        public string stageId;
    }

    public class NotEnoughStaminaMessage : BaseMessage
    {
        public Action callback;
    }

    public class PauseGameMessage : BaseMessage
    {
        public static readonly PauseGameMessage Instance = new PauseGameMessage();
    }

    public class ResumeGameMessage : BaseMessage
    {
        public static readonly ResumeGameMessage Instance = new ResumeGameMessage();
    }

    public class StageFinishedMessage : BaseMessage
    {
        public string stageId;
        public int score;
        public FinishedState state;
    }

    public class PrepareQuitStageMessage : BaseMessage
    {
    }

    public class QuitStageMessage : BaseMessage
    {
    }

    public class ChangeToNightMessage : BaseMessage
    {
        public float duration;

        public static ChangeToNightMessage Obtain() { return new ChangeToNightMessage(); }
    }

    public class PutIngredientMessage : BaseMessage
    {
        public string ingredientId;

        public static PutIngredientMessage Obtain() { return new PutIngredientMessage(); }
    }

    public class ClearIngredientMessage : BaseMessage
    {
        public static readonly ClearIngredientMessage Instance = new ClearIngredientMessage();
    }

    public class SubmitOrderMessage : BaseMessage
    {
        public CustomerBehavior targetToServe;

        public static SubmitOrderMessage Obtain() { return new SubmitOrderMessage(); }
    }

    public class WrongOrderMessage : BaseMessage
    {
        public CustomerBehavior target;

        public static WrongOrderMessage Obtain() { return new WrongOrderMessage(); }
    }

    public class CustomerPayMessage : BaseMessage
    {
        public int amount;

        public static CustomerPayMessage Obtain() { return new CustomerPayMessage(); }
    }

    public class CustomerLeaveMessage : BaseMessage
    {
        public static CustomerLeaveMessage Obtain() { return new CustomerLeaveMessage(); }
    }

    public class CelebrityDetectedMessage : BaseMessage
    {
        public Celebrity detectedCeleb;

        public static CelebrityDetectedMessage Obtain() { return new CelebrityDetectedMessage(); }
    }

    public class ShowCelebrityMessage : BaseMessage
    {
        public Celebrity shownCeleb;

        public static ShowCelebrityMessage Obtain() { return new ShowCelebrityMessage(); }
    }

    public class ShowRevivePromptMessage : BaseMessage
    {
        public static readonly ShowRevivePromptMessage Instance = new ShowRevivePromptMessage();
    }

    public class ConfirmReviveMessage : BaseMessage
    {
        public static readonly ConfirmReviveMessage Instance = new ConfirmReviveMessage();
    }

    public class SkipReviveMessage : BaseMessage
    {
        public static readonly SkipReviveMessage Instance = new SkipReviveMessage();
    }

    public class SetBackgroundMessage : BaseMessage
    {
        public IStage stage;

        public static SetBackgroundMessage Obtain() { return new SetBackgroundMessage(); }
    }

    public class SetServingTableMessage : BaseMessage
    {
        public OrderTemplate orderTemplate;

        public static SetServingTableMessage Obtain() { return new SetServingTableMessage(); }
    }

    public class ShowConfirmationMessage : BaseMessage
    {
        public string title;
        public string message;
        public Action yesCallback;
        public Action noCallback;
    }

    public class TriggerIAPPurchaseMessage : BaseMessage
    {
        public class Item
        {
            public string ItemKey;
        }

        public Item item;
    }

    public class IAPPurchasedMessage : BaseMessage
    {
        public string ItemKey;
    }
}

// Sent by the announcement broker, which imports no Mercury namespace.
public class ShowReviewUsMessage : BaseMessage
{
    public Action yesCB;
    public Action noCB;
}

public class ShowIapOfferMessage : BaseMessage
{
    public string declineTitle;
    public string declineMessage;
    public string imgUrl;
    public string pidOri;
    public string pidDsc;
    public Action<UIDialogWindow> acceptCallback;
    public Action declineCallback;
}

public class ForceShowIapOfferMessage : BaseMessage
{
    public string offerKey;
}
