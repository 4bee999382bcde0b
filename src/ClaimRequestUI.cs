/*
 * A dialog opened by UIEvent.OpenClaimHelpRequestE while enabled; the back button runs the base
 * handling and then deactivates it.
 */
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using Mercury.StatSystem;
using UnityEngine;
using UnityEngine.UI;

public class ClaimRequestUI : UIDialogWindow
{
	private void OnEnable()
	{
		UIEvent.OpenClaimHelpRequestE += OnMessageReceived;
	}

	private void OnDisable()
	{
		UIEvent.OpenClaimHelpRequestE -= OnMessageReceived;
	}
	
	protected override void HandleBackButton()
	{
		base.HandleBackButton();

		Deactivate();
	}
}
