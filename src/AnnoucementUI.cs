/*
 * An announcement dialog that opens when UIEvent.OpenAnnouncementE fires while it is enabled. It
 * closes through either the back button or CloseButton, and both run the base back-button handling
 * and then deactivate.
 */
using DaikonForge.Tween;
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using Mercury.StatSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AnnoucementUI : UIDialogWindow
{
	private void OnEnable()
	{
		UIEvent.OpenAnnouncementE += OnMessageReceived;
	}

	private void OnDisable()
	{
		UIEvent.OpenAnnouncementE -= OnMessageReceived;
	}
	
	protected override void HandleBackButton()
	{
		base.HandleBackButton();

		Deactivate();
	}

	public void CloseButton()
	{
		base.HandleBackButton();
		Deactivate();
	}
}
