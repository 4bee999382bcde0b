/*
 * On start, asks PackageChecker whether a fixed bundle ID is installed, stores the answer in Val
 * and writes a matching message into DisplayText.
 */
using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour {

	#region Public Variables
	public bool Val;
	public Text DisplayText;

    #endregion


	#region Monobehaviour Methods

	// Use this for initialization
	void Start () 
	{
		string bundleID = "com.example.dagelancermat";
		string facebookAppID = "YOUR_FACEBOOK_APP_ID";

		Val = PackageChecker.isPackageInstalled(bundleID,facebookAppID);
		DisplayText.text = Val == false ? "Dagelan Cermat in not installed" : "Dagelan Cermat is installed";
	}

    #endregion
}
