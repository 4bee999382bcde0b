/*
 * Wraps a UnityAdsBuilder so that static calls can check ad readiness and show videos. Results are
 * reported through static events. Awake reuses the builder component on the same GameObject or
 * adds one. Every show passes three callbacks to the builder. After any result, ClearVideoEvents
 * empties both video events, so listeners must subscribe again for each show.
 */
using CustomEventQueue;
using Mercury;
using Mercury.Helper;
using UnityEngine;

public class AdsManager : HiddenSingleton<AdsManager>
{
    private UnityAdsBuilder adsBuilder;

    /// <summary>
    /// Counts show requests, not finished views. It goes up before any result is known.
    /// </summary>
    private int videoCountShown = 0;

    public static event OnVideoEndHandler OnVideoCompleteE;
    public static event OnVideoEndHandler OnVideoClosedE;
    public static event OnInterstitialClosedHandler OnInterstitialClosedE;

    void Awake()
    {
        // The object survives scene loads, so the counter and the builder persist.
        DontDestroyOnLoad(gameObject);
        adsBuilder = gameObject.GetComponent<UnityAdsBuilder>();
        if (adsBuilder == null)
        {
            Debug.LogFormat("Creating UnityAds Component in {0} gameObject", gameObject.name);
            adsBuilder = gameObject.AddComponent<UnityAdsBuilder>();
        }
    }

    public static bool IsVideoReady()
    {
        return Instance.adsBuilder.IsVideoReady;
    }

    public static bool IsRewardedVideoReady()
    {
        return Instance.adsBuilder.IsRewardedVideoReady;
    }

    public static bool IsInterstitialReady()
    {
        return Instance.adsBuilder.IsInterstitialReady;
    }

    public static int GetVideoShownCount()
    {
        return Instance.videoCountShown;
    }

    public static void ShowVideoAds(bool rewardedVideo = false)
    {
        Instance._ShowVideoAds(rewardedVideo);
    }

    public void _ShowVideoAds(bool rewardedVideo)
    {
      // The builder calls either VideoCompleted or VideoClosed, then always calls
      // ClearVideoEvents.
      adsBuilder.ShowVideoAds (VideoCompleted, VideoClosed, ClearVideoEvents, rewardedVideo);
      ++videoCountShown;
    }

    void VideoCompleted()
    {
        Debug.Log("Video Completed");
        if (OnVideoCompleteE != null)
            OnVideoCompleteE();
    }

    void ClearVideoEvents()
    {
        // Removing all handlers here stops a listener from a previous ad from firing on the next
        // one.
        OnVideoCompleteE = null;
        OnVideoClosedE = null;
    }

    void VideoClosed()
    {
        // Orientation is forced back to portrait whenever a video ends without finishing.
        Screen.orientation = ScreenOrientation.Portrait;
        Debug.Log("Video Closed");
        if (OnVideoClosedE != null)
            OnVideoClosedE();
    }

    public delegate void OnInterstitialClosedHandler();
    public delegate void OnVideoEndHandler();
}
