/*
 * Shows a timed achievement toast. The static ShowToast raises an event that each enabled instance
 * subscribes to in OnEnable, so with none enabled the call does nothing. Each instance fills its
 * texts, remembers the duration and activates, and AppearAnimation starts a timer that hides the
 * dialog after that many seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AchievementToast : UIDialogWindow {
	private delegate void ShowToastHandler(string title, int kadoPoint, float showDuration);

	#region Public Variables

	public Text Title;
	public Text KadoPoint;
	public GameObject PointHolder;

	#endregion

	#region Private Variables

	private float ShowDuration;
	#endregion

	#region Static Methods / Variables

	private static event ShowToastHandler ShowToastE;
	public static void ShowToast(string title, int kadoPoint, float showDuration){
		if (ShowToastE != null){
			ShowToastE (title, kadoPoint, showDuration);
		}
	}
	
	#endregion
	
	#region Monobehaviour Methods

	void OnEnable(){
		ShowToastE += ShowToastView;
	}

	void OnDisable(){
		ShowToastE -= ShowToastView;
	}

	#endregion

	#region Private Methods

	private void ShowToastView(string title, int kadoPoint, float showDuration){
		Title.text = title;
		// A point value of 0 hides the point holder altogether.
		if (kadoPoint == 0){
			PointHolder.SetActive (false);		
		}
		else {
			PointHolder.SetActive(true);
			KadoPoint.text = kadoPoint.ToString ();
		}
		ShowDuration = showDuration;
		base.Activate ();
	}

	#endregion

	#region Override Methods

	protected override void AppearAnimation(){
		if (this.windowAnimation != null){
			this.windowAnimation.DoAppearAnimation(this.Dialog, delegate{
				// Stopping coroutines first cancels an earlier hide timer, so a toast shown again
				// gets its full duration, e.g. 3 seconds counted from the latest appearance.
				this.StopAllCoroutines();
				this.StartCoroutine(DelayAndDisappear(ShowDuration));
			});
		} else {
			this.Dialog.SetActive(true);
			this.StopAllCoroutines();
			this.StartCoroutine(DelayAndDisappear(ShowDuration));
		}
	}

	IEnumerator DelayAndDisappear(float duration){
		yield return new WaitForSeconds (duration);
		base.DisappearAnimation ();
	}
	#endregion
}
