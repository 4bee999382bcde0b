/*
 * Defines validators that decide whether a stage may be entered and what to do when it may not,
 * with the base class storing the label for that action. The package validator checks whether an
 * app is installed and, if it is not, opens a store link chosen by platform.
 */
using UnityEngine;

public abstract class BaseStageValidator : IStageValidator {
    private readonly string m_actionLabel;

    public BaseStageValidator(string actionLabel) {
        m_actionLabel = actionLabel;
    }

    public abstract bool CheckValidity();

    public abstract void PerformRequiredAction();

    public string ActionLabel {
        get { return m_actionLabel; }
    }
}

public class PackageStageValidator : BaseStageValidator {
    private readonly string m_bundleID;
    private readonly string m_fbAppID;
    private readonly string m_androidUrl;
    private readonly string m_iosUrl;

    public PackageStageValidator(string actionLabel, string bundleID, string fbAppID, string androidUrl, string iosUrl)
        : base(actionLabel) {
        m_bundleID = bundleID;
        m_fbAppID = fbAppID;
        m_androidUrl = androidUrl;
        m_iosUrl = iosUrl;
    }

    public override bool CheckValidity() {
        return PackageChecker.isPackageInstalled(m_bundleID, m_fbAppID);
    }

    public override void PerformRequiredAction() {
        if (!CheckValidity()) {
            // iOS builds open the iOS link; every other platform opens the Android one.
            Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? m_iosUrl : m_androidUrl);
        }
    }
}
