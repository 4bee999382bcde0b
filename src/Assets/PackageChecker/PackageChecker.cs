using UnityEngine;

public class PackageChecker {
	#region Private Variables

	private static IPackageChecker checker;

	#endregion

	#region Public Methods

	public static bool isPackageInstalled(string bundleID, string facebookAppID){
		getChecker ();
		return checker.isPackageInstalled (bundleID, facebookAppID); 
	}

	#endregion

	#region Private Methods

	private static void getChecker(){
		if (checker == null){
			#if UNITY_EDITOR
			checker = new EditorPackageChecker();
			#elif UNITY_IOS
			checker = new iOSPackageChecker();
			#else 
			checker = new AndroidPackageChecker();
			#endif
		}
	}
	#endregion
}
