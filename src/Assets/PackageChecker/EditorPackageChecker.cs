/*
 * Reports every package as not installed when running in the editor.
 */
using UnityEngine;

public class EditorPackageChecker : IPackageChecker
{
	#region Public Methods

	public bool isPackageInstalled(string packageName, string appID){
		return false;
	}

	#endregion
}
