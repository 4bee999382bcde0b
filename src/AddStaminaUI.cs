/*
 * A dialog that opens on a NotEnoughStaminaMessage and keeps that message's callback. When the
 * dialog closes, it queues a resume-game message. It runs the callback only if stamina is now
 * above zero.
 */
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using Mercury.StatSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AddStaminaUI : UIDialogWindow
{
	private Action m_callback;

	private void OnEnable()
	{
		Messenger.Instance.Subscribe<NotEnoughStaminaMessage>(OnMessageReceived);
	}

	private void OnDisable()
	{
		if (Messenger.Instance != null)
		{
			Messenger.Instance.Unsubscribe<NotEnoughStaminaMessage>(OnMessageReceived);
		}
	}

	protected override bool OnMessageReceived(BaseMessage message)
	{
		NotEnoughStaminaMessage msg = (NotEnoughStaminaMessage) message;
		m_callback = msg.callback;

		return base.OnMessageReceived(message);
	}

	public override void Deactivate()
	{
		base.Deactivate();

		Messenger.Instance.QueueMessage(ResumeGameMessage.Instance, 0);

		// The callback runs at most once. If stamina is still zero, the callback stays stored
		// until the next message replaces it.
		if (SaveGame.stamina > 0 && m_callback != null)
		{
			m_callback();
			m_callback = null;
		}
	}

	protected override void HandleBackButton()
	{
		base.HandleBackButton();

		Deactivate();
	}
}
