/*
 * Bridges the messenger and IAPManager. A TriggerIAPPurchaseMessage starts a purchase by item key,
 * and a successful purchase is sent back out as an IAPPurchasedMessage.
 */
using UnityEngine;
using Mercury.Event;
using Fentaza.IAP;

public class IAPToMercuryAdapter : MonoBehaviour {

	void OnEnable()
	{
		Messenger.Instance.Subscribe<TriggerIAPPurchaseMessage> (TriggerIAPPurchase);

		IAPManager.OnPurchaseSuccess += HandleOnPurchaseSuccess;
	}

	void OnDisable()
	{
		// The messenger unsubscribe is skipped when no Messenger instance exists.
		if(Messenger.Instance != null)
			Messenger.Instance.Unsubscribe<TriggerIAPPurchaseMessage> (TriggerIAPPurchase);

		IAPManager.OnPurchaseSuccess -= HandleOnPurchaseSuccess;
	}

	void HandleOnPurchaseSuccess (IAPItemResult result)
	{
		var message = new IAPPurchasedMessage ();
		message.ItemKey = result.ItemId;
		Messenger.Instance.TriggerMessage (message);
	}

	bool TriggerIAPPurchase(BaseMessage message)
	{
		// The cast throws InvalidCastException if the message is some other type.
		var msg = (TriggerIAPPurchaseMessage)message;
		var key = msg.item.ItemKey;
			IAPManager.Purchase (key);

		return false;
	}
}
