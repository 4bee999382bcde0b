using Mercury.Event;
using UnityEngine;
using UnityEngine.UI;

// Shows a celebrity who came to the stall.
public class CelebrityUI : UIDialogWindow
{
	public Text Name;
	public Text Description;

	private void OnEnable()
	{
		Messenger.Instance.Subscribe<ShowCelebrityMessage>(OnMessageReceived);
	}

	private void OnDisable()
	{
		if (Messenger.Instance != null)
		{
			Messenger.Instance.Unsubscribe<ShowCelebrityMessage>(OnMessageReceived);
		}
	}

	protected override bool OnMessageReceived(BaseMessage message)
	{
		Celebrity celeb = ((ShowCelebrityMessage)message).shownCeleb;
		Name.text = celeb.Name;
		Description.text = celeb.Description;
		return base.OnMessageReceived(message);
	}

	protected override void HandleBackButton()
	{
		Deactivate();
	}
}
