// Stands in for the billing plugin (IAPManager, Fentaza.IAP): no store here, so a purchase ends unpaid unless a test sets another outcome.
using System;

namespace Fentaza.IAP
{
    public class IAPItemResult
    {
        public string ItemId;
    }
}

public static class IAPManager
{
    public enum Outcome { Failed, Success }

    // Only a test sets this; the game always meets the default.
    public static Outcome outcome = Outcome.Failed;

    public static event Action<Fentaza.IAP.IAPItemResult> OnPurchaseSuccess, OnPurchaseFailed;

    // No store to cancel in: the game subscribes, nothing raises it.
    public static event Action<Fentaza.IAP.IAPItemResult> OnPurchaseCancelled { add { } remove { } }

    public static void Purchase(string itemId)
    {
        var result = new Fentaza.IAP.IAPItemResult { ItemId = itemId };
        Action<Fentaza.IAP.IAPItemResult> handler = outcome == Outcome.Success ? OnPurchaseSuccess : OnPurchaseFailed;
        if (handler != null) handler(result);
    }
}
