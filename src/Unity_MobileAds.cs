/*
 * Wraps Unity Ads for the manager, using the same persistent-instance pattern. It initializes the
 * SDK once with the serialized game ID in non-test mode. It shows ads from the default placement
 * and rewarded videos from the "rewardedVideo" placement. When a rewarded video finishes, it
 * reports the stored reward string back to UltimatePluginManager.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Unity_MobileAds : MonoBehaviour
{
    public static Unity_MobileAds _Instance = null;
    private static bool isCreated;
    // Find or Create Instance
    public static Unity_MobileAds Instance
	{
		get
		{
			if(_Instance == null)
			{
                _Instance = FindObjectOfType(typeof(Unity_MobileAds)) as Unity_MobileAds;
			}
			return _Instance;
		}
	}

	[SerializeField]
	private string UnityAdsID ;

	// Initialize
	void Awake()
	{
		if (!isCreated) {
			if (_Instance == null) {
				_Instance = this;
			}
			DontDestroyOnLoad (gameObject);
			isCreated = true;
			// Runs only in the surviving copy, so the SDK is initialized once while the static
			// flag stays set.
			Advertisement.Initialize (UnityAdsID, false);
		} else {
			Destroy (gameObject);
		}
	}
		

	//----------------------------------

	public void ShowUnityAd()
	{
		if (PlayerPrefs.GetString ("remove_ads").Equals ("true"))
			return ;

		if(  Advertisement.IsReady ()  )
		{
			Advertisement.Show ();
		}
	}

	public bool isUnityAdLoaded()
	{
		return Advertisement.IsReady ();
	}
		

	//----------------------------------showing UnityRewardedVideo

	public bool isUnityRewardedVideoLoaded()
	{
		return Advertisement.IsReady ("rewardedVideo");
	}

	/// <summary>
	/// Holds the reward of the latest request until the result callback fires. A second request
	/// before then replaces it.
	/// </summary>
	private string rewardType= string.Empty;
	public void ShowUnityRewardedVideo(string reward )
	{
		rewardType = reward; 
		// Check if UnityAds ready before calling Show method:
		if(  Advertisement.IsReady ("rewardedVideo")  )
		{
			var options = new ShowOptions { resultCallback = HandleShowResult  };
			Advertisement.Show("rewardedVideo",options);
		}
	}
		
	// Implement a function for acting on the value returned from the callback
	private void HandleShowResult(ShowResult result)
	{
		// Only Finished grants the reward and logs the analytics event; skipped and failed videos
		// are only logged.
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			//call reward complete method below
			UltimatePluginManager.Instance.OnVideoComplete(rewardType);
			UltimateAnalytics.Instance.LogRewardedVideoCompleteEvent("Unity");
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
}
