/*
 * Main menu window that fades in when activated, replays its logo animation and intro sound
 * whenever the open-main-menu event fires, and deactivates when the world-map event fires. Event
 * handlers are attached in OnEnable and removed in OnDisable, so a disabled menu ignores both
 * events. EnterGame raises the world-map event, which in turn deactivates this window through its
 * own subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using DaikonForge.Tween;
using Mercury.Event;

public class MainMenuUI : UIDialogWindow
{
    private static bool isShown = false;

    public Animator logo;
    public Button EnterButton;

    public string introSFX;

    private bool isLoggingIn = false;
    
    void OnEnable()
    {
        UIEvent.OpenMainMenuE += OnMessageReceived;
        UIEvent.OpenMainMenuE += ResetOnOpen;
        
        UIEvent.OpenWorldMapE += Deactivate;
    }
    
    void OnDisable()
    {
        UIEvent.OpenMainMenuE -= OnMessageReceived;
        UIEvent.OpenMainMenuE -= ResetOnOpen;
        
        UIEvent.OpenWorldMapE -= Deactivate;
    }

    public void EnterGame()
    {
        UIEvent.OpenWorldMap();
    }

    public override void Activate()
    {
        base.Activate();

        var holder = GetComponent<CanvasGroup>();
        holder.gameObject.SetActive(true);
        holder.blocksRaycasts = true;
        UIRoot.RequestBackButtonInputFocus(this);

        Debug.Log("Loading set enter");

        // Fades alpha from 0 to 1 over 0.3 seconds, independent of time scale so the fade still
        // runs when the game is paused.
        Tween<float>.Obtain()
        .SetStartValue(0)
        .SetEndValue(1)
        .SetDuration(0.3f)
        .SetAutoCleanup(true)
        .SetUpdateType(TweenUpdateType.TimeScaleIndependent)
        .OnExecute((float currentValue) => {holder.alpha = currentValue;})
        .OnCompleted((TweenBase a) =>{})
        .Play();

    }

    public override void OnStart()
    {
        base.OnStart();

        // The logo stays disabled until ResetOnOpen turns it back on.
        logo.enabled = false;
    }

    void ResetOnOpen()
    {
        // Turning the Animator off and on again restarts it before the reset trigger is set.
        logo.enabled = false;
        logo.enabled = true;
        logo.SetTrigger("reset");
        AudioController.Play(introSFX);
    }

    protected override void HandleBackButton()
    {
        base.HandleBackButton();

        ShowConfirmationMessage m = new ShowConfirmationMessage();
            
            m.title = Localization.Get("ui.confirm_quit_game_title");
            m.message = Localization.Get("ui.confirm_quit_game_message");
            // Quitting happens only if the player confirms the dialog.
            m.yesCallback = () => { Application.Quit(); };
            
            Messenger.Instance.TriggerMessage(m);
        
    }

}
