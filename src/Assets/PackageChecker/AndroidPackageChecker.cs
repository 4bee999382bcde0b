/*
 * Checks on Android whether a package is installed by asking the current activity's PackageManager
 * for its launch intent through JNI; appID is ignored.
 */
using UnityEngine;

public class AndroidPackageChecker : IPackageChecker
{
	#region Public Methods

	public bool isPackageInstalled(string packageName, string appID){
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject launchIntent = null;
		try {
			launchIntent = packageManager.Call<AndroidJavaObject> ("getLaunchIntentForPackage", packageName);
		}
		catch (System.Exception e){
			Debug.Log ("exception" + e.Message);
		}
		packageManager.Dispose();
		currentActivity.Dispose();
		unityPlayer.Dispose();
		// A package without a launchable activity also yields null and reads as not installed; an
		// exception is logged and treated the same.
		if (launchIntent == null){
			return false;
		}
		launchIntent.Dispose();
		return true;
	}
	
	#endregion
}
