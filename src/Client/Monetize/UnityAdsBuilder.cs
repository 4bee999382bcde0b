/*
 * Wraps the Unity Ads API for three placement ids. The readiness properties ask
 * Advertisement.IsReady for each placement. ShowVideoAds maps the show result onto completed,
 * closed and clear callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsBuilder : MonoBehaviour
{
	public const string REWARDED_VIDEO_ZONE_ID = "rewardedVideo";
	public const string INTERSTITIAL_ZONE_ID = "interstitial";
	public const string VIDEO_ZONE_ID = "video";

	bool m_IsVideoCompleted;

	public bool IsRewardedVideoReady {
		get { return Advertisement.IsReady (REWARDED_VIDEO_ZONE_ID); }
	}

	public bool IsVideoReady {
		get { return Advertisement.IsReady (VIDEO_ZONE_ID); }
	}

	public bool IsInterstitialReady {
		get { return Advertisement.IsReady (INTERSTITIAL_ZONE_ID); }
	}

	public void ShowInterstitial (Action OnInteract, Action OnClosed)
	{
		Advertisement.Show (INTERSTITIAL_ZONE_ID);
	}

	public void ShowVideoAds (Action OnVideoComplete, Action OnVideoClosed, Action ClearVideoEvents, bool rewardedVideo = false)
	{
		var options = new ShowOptions ();
		options.resultCallback = result => {
		    // Only ShowResult.Finished counts as completed; skipped and failed results both go to
		    // the closed callback.
		    if(result == ShowResult.Finished)
		        OnVideoComplete();
		    else
		        OnVideoClosed();
		    
		    // The clear callback runs after either outcome.
		    ClearVideoEvents();
		};
		// The flag picks the rewarded placement over the plain video placement.
		if (rewardedVideo) {
		    Advertisement.Show (REWARDED_VIDEO_ZONE_ID, options);
		} else {
		    Advertisement.Show (VIDEO_ZONE_ID, options);
		}
	}
}
