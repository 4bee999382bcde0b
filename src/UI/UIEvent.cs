using System;

// The UI's events, and the calls that raise them.
public static class UIEvent
{
    public static event Action OpenMainMenuE;
    public static event Action EnterMainMenuE;
    public static event Action OpenWorldMapE;
    public static event Action EnterWorldMapE;
    public static event Action FinishLoadingE;
    public static event Action<string> OnStagePurchasedE;
    public static event Action<bool, IStage> ChangeTravelerPositionE;
    public static event Action OpenAnnouncementE;
    public static event Action OpenClaimLivesE;
    public static event Action OpenClaimHelpRequestE;
    public static event Action OpenCreditE;
    public static event Action OpenVaultDialogE;
    public static event Action OpenInviteWindowE;

    private static void Raise(Action e)
    {
        if (e != null) e();
    }

    public static void OpenMainMenu()
    {
        Raise(OpenMainMenuE);
        Raise(EnterMainMenuE);
    }

    public static void OpenWorldMap()
    {
        Raise(OpenWorldMapE);
        Raise(EnterWorldMapE);
    }

    public static void FinishLoading() { Raise(FinishLoadingE); }

    public static void StagePurchased(string stageId)
    {
        if (OnStagePurchasedE != null) OnStagePurchasedE(stageId);
    }

    public static void ChangeTravelerPosition(bool isChanged, IStage stage)
    {
        if (ChangeTravelerPositionE != null) ChangeTravelerPositionE(isChanged, stage);
    }

    public static void OpenAnnouncementWindow() { Raise(OpenAnnouncementE); }

    public static void OpenClaimLives() { Raise(OpenClaimLivesE); }

    public static void OpenClaimHelpRequest() { Raise(OpenClaimHelpRequestE); }

    public static void OpenCredit() { Raise(OpenCreditE); }

    public static void OpenMessageWindow() { OpenClaimHelpRequest(); }

    public static void OpenVaultDialog() { Raise(OpenVaultDialogE); }

    public static void OpenInviteWindow() { Raise(OpenInviteWindowE); }

    public static void OpenSendLiveWindow() { OpenClaimLives(); }
}
