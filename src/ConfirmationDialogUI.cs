/*
 * A yes/no dialog driven by ShowConfirmationMessage. HandleMessage opens the window, fills both
 * title labels and the message text, and stores the two callbacks. Each button runs its callback
 * if one is set and then closes the dialog; the back button counts as No.
 */
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationDialogUI : UIDialogWindow
{
	public Text Title1;
	public Text Title2;
	public Text Message;
	
	Action YesCallback;
	Action NoCallback;

	private void OnEnable()
	{
		Messenger.Instance.Subscribe<ShowConfirmationMessage>(HandleMessage);
	}

	private void OnDisable()
	{
		if (Messenger.Instance != null)
		{
			Messenger.Instance.Unsubscribe<ShowConfirmationMessage>(HandleMessage);
		}
	}

	private bool HandleMessage(BaseMessage message)
	{
		OnMessageReceived();
		
		ShowConfirmationMessage msg = (ShowConfirmationMessage) message;
		
		Title1.text = msg.title;
		Title2.text = msg.title;
		Message.text = msg.message;

		// The callbacks stay stored after closing until the next message replaces them.
		YesCallback = msg.yesCallback;
		NoCallback = msg.noCallback;

		return false;
	}

	protected override void HandleBackButton()
	{
		base.HandleBackButton();

		NoPressed();
	}

	public void NoPressed()
	{
		if (NoCallback != null)
		{
			NoCallback();
		}

		Deactivate();
	}

	public void YesPressed()
	{
		if (YesCallback != null)
		{
			YesCallback();
		}

		Deactivate();
	}
}
