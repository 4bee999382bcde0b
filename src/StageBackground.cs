using Mercury.Event;
using UnityEngine;
using UnityEngine.UI;

// The stall's background: the stage's day picture, and its night picture once night comes.
public class StageBackground : MonoBehaviour
{
	public Image background;

	private IStage m_stage;

	private void OnEnable()
	{
		Messenger.Instance.Subscribe<SetBackgroundMessage>(HandleSetBackground);
		Messenger.Instance.Subscribe<ChangeToNightMessage>(HandleChangeToNight);
	}

	private void OnDisable()
	{
		if (Messenger.Instance != null)
		{
			Messenger.Instance.Unsubscribe<SetBackgroundMessage>(HandleSetBackground);
			Messenger.Instance.Unsubscribe<ChangeToNightMessage>(HandleChangeToNight);
		}
	}

	private bool HandleSetBackground(BaseMessage message)
	{
		m_stage = ((SetBackgroundMessage)message).stage;
		background.sprite = m_stage.BackgroundDay;
		return false;
	}

	private bool HandleChangeToNight(BaseMessage message)
	{
		background.sprite = m_stage.BackgroundNight;
		return false;
	}
}
