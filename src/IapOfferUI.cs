using System;
using Mercury.Event;
using UnityEngine;

// Offers an IAP item; accepting hands the dialog to the offer's maker, which closes it once bought.
public class IapOfferUI : UIDialogWindow
{
	private Action<UIDialogWindow> m_accept;
	private Action m_decline;

	private void OnEnable()
	{
		Messenger.Instance.Subscribe<ShowIapOfferMessage>(OnMessageReceived);
	}

	private void OnDisable()
	{
		if (Messenger.Instance != null)
		{
			Messenger.Instance.Unsubscribe<ShowIapOfferMessage>(OnMessageReceived);
		}
	}

	protected override bool OnMessageReceived(BaseMessage message)
	{
		ShowIapOfferMessage msg = (ShowIapOfferMessage)message;
		m_accept = msg.acceptCallback;
		m_decline = msg.declineCallback;
		return base.OnMessageReceived(message);
	}

	public void AcceptPressed()
	{
		m_accept(this);
	}

	public void DeclinePressed()
	{
		m_decline();
		Deactivate();
	}

	protected override void HandleBackButton()
	{
		DeclinePressed();
	}
}
