using UnityEngine;

public class AndroidPackageChecker : IPackageChecker
{
	#region Public Methods

	public bool isPackageInstalled(string packageName, string appID){
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject launchIntent = null;
		try {
			launchIntent = pm.Call<AndroidJavaObject> ("getLaunchIntentForPackage", packageName);
		}
		catch (System.Exception e){
			Debug.Log ("exception" + e.Message);
		}
		pm.Dispose();
		ca.Dispose();
		up.Dispose();
		if (launchIntent == null){
			return false;
		}
		launchIntent.Dispose();
		return true;
	}
	
	#endregion
}
