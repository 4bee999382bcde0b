using System;
using Mercury.Event;
using UnityEngine;

// Asks the player to review the game.
public class ReviewUsUI : UIDialogWindow
{
	private Action m_yes;
	private Action m_no;

	private void OnEnable()
	{
		Messenger.Instance.Subscribe<ShowReviewUsMessage>(OnMessageReceived);
	}

	private void OnDisable()
	{
		if (Messenger.Instance != null)
		{
			Messenger.Instance.Unsubscribe<ShowReviewUsMessage>(OnMessageReceived);
		}
	}

	protected override bool OnMessageReceived(BaseMessage message)
	{
		ShowReviewUsMessage msg = (ShowReviewUsMessage)message;
		m_yes = msg.yesCB;
		m_no = msg.noCB;
		return base.OnMessageReceived(message);
	}

	public void YesPressed()
	{
		m_yes();
		Deactivate();
	}

	public void NoPressed()
	{
		m_no();
		Deactivate();
	}

	protected override void HandleBackButton()
	{
		NoPressed();
	}
}
