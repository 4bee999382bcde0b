/*
 * A bar that hides when the main menu is entered and shows when the world map is entered,
 * listening only while enabled.
 */
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using Mercury.StatSystem;
using UnityEngine;
using UnityEngine.UI;

public class BottomBarUI : UIWindow
{
	private void OnEnable()
	{
		UIEvent.EnterMainMenuE += Deactivate;
		UIEvent.EnterWorldMapE += Activate;
	}

	private void OnDisable()
	{
		UIEvent.EnterMainMenuE -= Deactivate;
		UIEvent.EnterWorldMapE -= Activate;
	}
}
