/*
 * Checks on iOS whether an app is installed by passing appID plus "://" to the native
 * isAppInstalled; packageName is ignored, and off-device the result is false.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class iOSPackageChecker :IPackageChecker
{
	[DllImport("__Internal",EntryPoint="isAppInstalled")]
	private static extern bool isAppInstalled(string appID);

	public bool isPackageInstalled(string packageName, string appID){
		bool result = false;
		string packageURL = appID + "://";
		Debug.Log ("URL Scheme = " + packageURL);
		if (Application.platform == RuntimePlatform.IPhonePlayer){
			result = isAppInstalled(packageURL);
		}
		return result; 
	}
}
