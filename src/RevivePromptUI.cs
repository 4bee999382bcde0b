using Mercury.Event;
using UnityEngine;

// Asks whether to revive a lost stage.
public class RevivePromptUI : UIDialogWindow
{
	private void OnEnable()
	{
		Messenger.Instance.Subscribe<ShowRevivePromptMessage>(OnMessageReceived);
	}

	private void OnDisable()
	{
		if (Messenger.Instance != null)
		{
			Messenger.Instance.Unsubscribe<ShowRevivePromptMessage>(OnMessageReceived);
		}
	}

	public void Confirm()
	{
		Messenger.Instance.TriggerMessage(ConfirmReviveMessage.Instance);
		Deactivate();
	}

	public void Skip()
	{
		Messenger.Instance.TriggerMessage(SkipReviveMessage.Instance);
		Deactivate();
	}

	protected override void HandleBackButton()
	{
		Skip();
	}
}
