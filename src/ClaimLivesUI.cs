/*
 * A dialog that opens on UIEvent.OpenClaimLivesE while enabled and deactivates after the base
 * back-button handling runs.
 */
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using Mercury.StatSystem;
using UnityEngine;
using UnityEngine.UI;

public class ClaimLivesUI : UIDialogWindow
{
	private void OnEnable()
	{
		UIEvent.OpenClaimLivesE += OnMessageReceived;
	}

	private void OnDisable()
	{
		UIEvent.OpenClaimLivesE -= OnMessageReceived;
	}
	
	protected override void HandleBackButton()
	{
		base.HandleBackButton();

		Deactivate();
	}
}
