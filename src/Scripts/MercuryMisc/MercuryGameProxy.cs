/*
 * Static facade over MercuryGame for changing scenes and reading the current stage. ChangeScene
 * stores a caller callback and passes SceneChangedCallback to MercuryGame. When the scene change
 * finishes, that coroutine queues the optional pending message and starts the caller's coroutine.
 * Both are cleared after use, so each applies to one scene change only.
 */
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MercuryGameProxy : SingletonComponent<MercuryGameProxy>
{
    /// <summary>
    /// At most one message can be pending; a second SetChangeSceneMessage call replaces the first.
    /// </summary>
    private BaseMessage OnSceneChangedMessage;

    /// <summary>
    /// A second ChangeScene call before the first finishes replaces this callback.
    /// </summary>
    private Func<object[], IEnumerator> ChangeSceneCallback;

    public static MercuryGameProxy Instance
    {
        get
        {
            return SingletonComponent<MercuryGameProxy>._Instance;
        }
    }

    public static void SetChangeSceneMessage(Mercury.Event.BaseMessage message)
    {
        MercuryGameProxy.Instance.OnSceneChangedMessage = message;
    }

    public static void ChangeScene(string sceneName,System.Func<object[], IEnumerator> callback, params object[] parameter)
    {
        Instance.ChangeSceneCallback = callback;
        Instance.GetProxy().ChangeScene(sceneName, Instance.SceneChangedCallback, parameter);
    }

    public static string GetActiveStageId()
    {
        return Instance._GetCurrentStageID();
    }
    public static IStage GetCurrentStage()
    {
        return Instance._GetCurrentStage();
    }

    IEnumerator SceneChangedCallback(object[] param)
    {
        if (OnSceneChangedMessage != null)
        {
            Messenger.Instance.QueueMessage(OnSceneChangedMessage);
            // Clearing the message keeps it from being queued again on a later scene change.
            OnSceneChangedMessage = null;
        }

        if (ChangeSceneCallback != null)
        {
            Debug.LogWarning(string.Format("<color=orange>Scene Change callback proxy : {0}</color>", ChangeSceneCallback.ToString()));
            // The caller's coroutine runs on this component and receives the same parameters given
            // to ChangeScene.
            StartCoroutine(ChangeSceneCallback.Invoke(param));
            ChangeSceneCallback = null;
        }
        yield return null;
    }

    MercuryGame GetProxy()
    {
        return MercuryGame.Instance;
    }

    public string _GetCurrentStageID()
    {
        return _GetCurrentStage().Id;
    }

    public IStage _GetCurrentStage()
    {
        // The cast requires the active mode to be PatternTypingGameMode. Any other type throws
        // InvalidCastException, and a null mode throws when CurrentStage is read.
        PatternTypingGameMode gameMode = (PatternTypingGameMode)MercuryGame.Instance.ActiveGameMode;
        return gameMode.CurrentStage;
    }
}
