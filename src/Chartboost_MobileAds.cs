/*
 * Wraps the Chartboost SDK's interstitial and rewarded-video calls in one instance that survives
 * scene loads. Showing a rewarded video records the caller's reward name, and when the SDK reports
 * a completed video, that name goes to UltimatePluginManager and the completion is logged through
 * UltimateAnalytics.
 */
using UnityEngine;
using ChartboostSDK;

public class Chartboost_MobileAds : MonoBehaviour
{
	public static Chartboost_MobileAds _Instance = null;
	/// <summary>
	/// Set by the first Awake to run, so every later copy destroys itself and the SDK completion
	/// event is subscribed only once.
	/// </summary>
	private static bool isCreated;
	// Find or Create Instance
	public static Chartboost_MobileAds Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(Chartboost_MobileAds)) as Chartboost_MobileAds;
			}
			return _Instance;
		}
	}

	// Initialize
	void Awake()
	{
		if (!isCreated) {
			if (_Instance == null) {
				_Instance = this;
			}
			DontDestroyOnLoad (gameObject);
			isCreated = true;
			Chartboost.didCompleteRewardedVideo += HandleRewardedVideoComplete;
		} else {
			Destroy (gameObject);
		}
	}

	public bool HasChartboostInterstitial()
	{
		return Chartboost.hasInterstitial ();
	}

	public void ShowChartboostInterstitial()
	{
		// Interstitials are skipped when the stored remove_ads string is "true"; rewarded videos
		// are not gated by this check.
		if (PlayerPrefs.GetString ("remove_ads").Equals ("true"))
			return ;

		if (Chartboost.hasInterstitial ())
		{
			Chartboost.showInterstitial ();
		}
	}

	public bool HasChartboostRewarded()
	{
		return Chartboost.hasRewardedVideo ();
	}

	private string rewardType= string.Empty;
	public void ShowChartboostRewarded(string reward)
	{
		rewardType = reward;
		if (Chartboost.hasRewardedVideo ())
		{
			Chartboost.showRewardedVideo ();
		}
	}

	// Only a completed video grants the reward.
	private void HandleRewardedVideoComplete()
	{
		UltimatePluginManager.Instance.OnVideoComplete(rewardType);
		UltimateAnalytics.Instance.LogRewardedVideoCompleteEvent("Chartboost");
	}
}
