using System;
using System.Collections;
using UnityEngine;

// The loading screen of a stage: it leaves once loading is finished, and then says so.
public class LoadingUI : MonoBehaviour
{
    public static event Action ExitLoadingAnimationFinished;

    public GameObject panel;
    public float duration = 0.5f;

    private void OnEnable()
    {
        UIEvent.FinishLoadingE += OnFinishLoading;
    }

    private void OnDisable()
    {
        UIEvent.FinishLoadingE -= OnFinishLoading;
    }

    private void OnFinishLoading()
    {
        StartCoroutine(ExitCo());
    }

    private IEnumerator ExitCo()
    {
        yield return new WaitForSeconds(duration);
        panel.SetActive(false);
        if (ExitLoadingAnimationFinished != null)
        {
            ExitLoadingAnimationFinished();
        }
    }
}
