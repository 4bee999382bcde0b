/*
 * Shows a forced video ad after a number of played stages. The count is kept in PlayerPrefs under
 * "gameplay_ads_count". Each LoadStageMessage raises the count by one and saves it. On a
 * QuitStageMessage at or above the threshold, a one-shot scene-change handler is attached, which
 * shows the ad on the next scene change. Finishing the ad sends analytics and resets the count.
 * For example, with a threshold of 3, three stage loads make the count 3, and the next quit then
 * the next scene change show the ad.
 */
using Mercury.Event;
using Mercury.Helper;
using Analytics;
using UnityEngine;

public class CookingBlitzAds : HiddenSingleton<CookingBlitzAds>
{
	private int currentGameplayCount;

	public int numberOfGameplayToShowAds = 3;

	void Start()
	{
        Mercury.Event.Messenger.Instance.Subscribe<LoadStageMessage>(OnLoadStage);
        Mercury.Event.Messenger.Instance.Subscribe<QuitStageMessage>(TryShowVideoAds);
        // Reading the saved value lets the count carry over between sessions.
        currentGameplayCount = PlayerPrefs.GetInt("gameplay_ads_count", 0);
    }

    void OnDestroy()
    {
        if (Mercury.Event.Messenger.Instance != null)
        {
            Mercury.Event.Messenger.Instance.Unsubscribe<LoadStageMessage>(OnLoadStage);
            Mercury.Event.Messenger.Instance.Unsubscribe<QuitStageMessage>(TryShowVideoAds);
        }
    }

    void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void ShowVideoAds()
	{
		// If no video is ready, nothing happens and the count is kept, so a later quit tries
		// again.
		if(AdsManager.IsVideoReady())
		{
			AdsManager.ShowVideoAds();
            SendVideoAnalytics(VideoState.adsView);
            // Only completion is handled. On a skipped or failed video the closed event fires
            // instead, the builder then clears the events, and the count is not reset.
            AdsManager.OnVideoCompleteE += OnVideoEnd;
        }
	}

    void SendVideoAnalytics(VideoState state)
    {
        AnalyticsManager.SendVideoAds(VideoSource.forcedVideo, AdsManager.GetVideoShownCount(), state, VideoType.unincentiveAds);
    }

    void OnForcedVideoClosed()
    {
        SendVideoAnalytics(VideoState.adsComplete);
        AdsManager.OnVideoClosedE -= OnForcedVideoClosed;
    }

    void OnVideoEnd()
    {
        SendVideoAnalytics(VideoState.adsComplete);
        Reset();
        AdsManager.OnVideoCompleteE -= OnVideoEnd;
    }
    bool OnLoadStage(Mercury.Event.BaseMessage msg)
	{
        // The count is increased and saved in one step.
        PlayerPrefs.SetInt("gameplay_ads_count", currentGameplayCount += 1);
        return false;    
	}

	void OnSceneChanged(int sceneIdx)
	{
		// The handler removes itself, so one quit shows at most one ad.
		Mercury.MercuryGame.Instance.onSceneChanged -= OnSceneChanged;
		ShowVideoAds();
 	}

	bool TryShowVideoAds(Mercury.Event.BaseMessage message)
	{
        // The count is compared here but not changed.
        if(currentGameplayCount >= numberOfGameplayToShowAds)
        {
            Mercury.MercuryGame.Instance.onSceneChanged += OnSceneChanged;
        }
        return false;
	}

	public void Reset()
	{
		currentGameplayCount = 0;
		PlayerPrefs.SetInt("gameplay_ads_count", currentGameplayCount);
	}

	public static void ResetCounter()
	{
		// Does nothing if no instance exists.
		if(HiddenSingleton<CookingBlitzAds>.Instance != null)
		{
			HiddenSingleton<CookingBlitzAds>.Instance.Reset();
		}
	}
}
