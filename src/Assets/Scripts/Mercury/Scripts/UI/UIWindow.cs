using System;
using System.Collections.Generic;
using DaikonForge.Tween;
using Mercury.Event;
using UnityEngine;

public interface IBackButtonResponder
{
    void OnBackButtonPressed();
}

// The back key (Escape) goes to the responder that asked for it last.
public class UIRoot : MonoBehaviour
{
    private static readonly List<IBackButtonResponder> s_responders = new List<IBackButtonResponder>();

    public static void RequestBackButtonInputFocus(IBackButtonResponder responder)
    {
        s_responders.Remove(responder);
        s_responders.Add(responder);
    }

    public static void ReleaseBackButtonInputFocus(IBackButtonResponder responder)
    {
        s_responders.Remove(responder);
    }

    private void Update()
    {
        s_responders.RemoveAll(r => (r as UnityEngine.Object) == null);
        if (Input.GetKeyDown(KeyCode.Escape) && s_responders.Count > 0)
        {
            s_responders[s_responders.Count - 1].OnBackButtonPressed();
        }
    }
}

// A window shows or hides its Dialog; the window's own object stays active and keeps listening.
public class UIWindow : MonoBehaviour
{
    public GameObject Dialog;

    public virtual void Activate()
    {
        Dialog.SetActive(true);
    }

    public virtual void Deactivate()
    {
        Dialog.SetActive(false);
    }
}

// Scales a dialog in and out.
public class UIWindowAnimation : MonoBehaviour
{
    public float duration = 0.3f;

    public void DoAppearAnimation(GameObject dialog, Action onCompleted)
    {
        dialog.SetActive(true);
        Play(dialog, 0, 1, onCompleted);
    }

    public void DoDisappearAnimation(GameObject dialog, Action onCompleted)
    {
        Play(dialog, 1, 0, delegate
        {
            dialog.SetActive(false);
            if (onCompleted != null) onCompleted();
        });
    }

    private void Play(GameObject dialog, float from, float to, Action onCompleted)
    {
        Tween<float>.Obtain().SetStartValue(from).SetEndValue(to).SetDuration(duration).SetAutoCleanup(true)
            .SetUpdateType(TweenUpdateType.TimeScaleIndependent)
            .OnExecute(value => { dialog.transform.localScale = new Vector3(value, value, 1); })
            .OnCompleted(tween => { if (onCompleted != null) onCompleted(); })
            .Play();
    }
}

// A dialog opened by a message or an event; while open it answers the back key.
public class UIDialogWindow : UIWindow, IBackButtonResponder
{
    public UIWindowAnimation windowAnimation;

    private void Awake()
    {
        OnAwake();
    }

    private void Start()
    {
        OnStart();
    }

    public virtual void OnAwake()
    {
    }

    public virtual void OnStart()
    {
    }

    protected virtual void OnMessageReceived()
    {
        Activate();
        UIRoot.RequestBackButtonInputFocus(this);
    }

    protected virtual bool OnMessageReceived(BaseMessage message)
    {
        OnMessageReceived();
        return false;
    }

    public override void Activate()
    {
        AppearAnimation();
    }

    public override void Deactivate()
    {
        UIRoot.ReleaseBackButtonInputFocus(this);
        DisappearAnimation();
    }

    protected virtual void AppearAnimation()
    {
        if (windowAnimation != null)
        {
            windowAnimation.DoAppearAnimation(Dialog, null);
        }
        else
        {
            Dialog.SetActive(true);
        }
    }

    protected virtual void DisappearAnimation()
    {
        if (windowAnimation != null)
        {
            windowAnimation.DoDisappearAnimation(Dialog, null);
        }
        else
        {
            Dialog.SetActive(false);
        }
    }

    protected virtual void HandleBackButton()
    {
    }

    public void OnBackButtonPressed()
    {
        HandleBackButton();
    }
}
