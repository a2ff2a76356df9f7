/*
 * Routes ad requests to the Unity Ads and Chartboost wrappers and keeps one instance alive across
 * scenes. Each show method first reads the "remove_ads" PlayerPrefs string and returns when it
 * equals "true". Otherwise it shows the first ready network in that method's own order. A rewarded
 * video carries a reward string, and the wrapper hands it back to OnVideoComplete when playback
 * finishes, which grants the matching reward. A shared flag with a timed re-enable keeps pause and
 * settings menu ads from showing back to back.
 */
using UnityEngine;





public class UltimatePluginManager : MonoBehaviour {



	public static UltimatePluginManager _Instance = null;
	/// <summary>
	/// Set by the first Awake and never cleared, so every later copy, such as one in a reloaded
	/// scene, destroys itself in Awake.
	/// </summary>
	private static bool isCreated;
	 
	// Find or Create Instance
	public static UltimatePluginManager Instance
	{
		get
		{
			// Falls back to a scene search when Awake has not run yet or the instance was
			// destroyed, and returns null if none exists.
			if(_Instance == null)
			{
				_Instance = FindObjectOfType (typeof(UltimatePluginManager)) as UltimatePluginManager;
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
		} else {
			Destroy (gameObject);
		}
	}
		

	/// <summary>
	/// Shows a rewarded video at once if either network has one ready, and returns whether one was
	/// started. False means nothing played, so no reward callback will follow.
	/// </summary>
	public bool isAnyRewardedVideoAvailable(string reward)
	{
		bool isanyRewardAvailable= false;

		// The int overload of Range excludes the upper bound, so this yields 0, 1 or 2. Chartboost
		// gets first try one time in three and Unity Ads the other two.
		int pickRandom= UnityEngine.Random.Range (0, 3);
		if (pickRandom == 1) 
		{
			if (Chartboost_MobileAds.Instance.HasChartboostRewarded()) { 
				isanyRewardAvailable= true; 
				Chartboost_MobileAds.Instance.ShowChartboostRewarded (reward); 
			} 
			else if (Unity_MobileAds.Instance.isUnityRewardedVideoLoaded()) { 
				isanyRewardAvailable= true; 
				Unity_MobileAds.Instance.ShowUnityRewardedVideo (reward); 
			}
		} 
		else 
		{
			if (Unity_MobileAds.Instance.isUnityRewardedVideoLoaded()) { 
				isanyRewardAvailable= true; 
				Unity_MobileAds.Instance.ShowUnityRewardedVideo (reward); 
			} 
			else if (Chartboost_MobileAds.Instance.HasChartboostRewarded()) { 
				isanyRewardAvailable= true; 
				Chartboost_MobileAds.Instance.ShowChartboostRewarded (reward); 
			}
		}



		return isanyRewardAvailable;

	}

	public void ShowUnityAd()
	{
		// GetString returns an empty string for a missing key, so ads show until the key is set to
		// exactly "true".
		if (PlayerPrefs.GetString ("remove_ads").Equals ("true"))
			return;
		Unity_MobileAds.Instance.ShowUnityAd ();
	}

	public void ShowChartboostAds()
	{
		if (PlayerPrefs.GetString ("remove_ads").Equals ("true"))
			return;

		Chartboost_MobileAds.Instance.ShowChartboostInterstitial ();
	}

	public void ShowAds_Unity_Admob_Chartboost()
	{
		if (PlayerPrefs.GetString ("remove_ads").Equals ("true"))
		    return ;

		if(Unity_MobileAds.Instance.isUnityAdLoaded())
		{
			ShowUnityAd();
		}
		else if(Chartboost_MobileAds.Instance.HasChartboostInterstitial())
		{
			ShowChartboostAds ();
		}
	}

	public void ShowAds_Unity_Chartboost_Admob()
	{
		if (PlayerPrefs.GetString ("remove_ads").Equals ("true"))
		    return ;
		
		if (Unity_MobileAds.Instance.isUnityAdLoaded ()) {
			ShowUnityAd ();
		} else if (Chartboost_MobileAds.Instance.HasChartboostInterstitial ()) {
			ShowChartboostAds ();
		} 
	}

	public void ShowAds_Chartboost_Unity_Admob()
	{
		if (PlayerPrefs.GetString ("remove_ads").Equals ("true"))
			return ;

		if (Chartboost_MobileAds.Instance.HasChartboostInterstitial()) {
			ShowChartboostAds ();
		} else if (Unity_MobileAds.Instance.isUnityAdLoaded ()) {
			ShowUnityAd ();
		} 
	}

	[HideInInspector]
	public  int levelFailedAdAfter2= 0;

	bool disableSomeAds=false;
	void EnableSomeAds()
	{
		disableSomeAds= false;
	}
	/// <summary>
	/// Cancelling first makes a new call restart the timer instead of adding a second one. Calls at
	/// 0 s and 5 s with 15 s re-enable ads at 20 s.
	/// </summary>
	void DisableSomeAdsFor(float delay = 10)
	{
		disableSomeAds = true;
		CancelInvoke ("EnableSomeAds");
		Invoke ("EnableSomeAds", delay);
	}

	public void ShowPauseMenuAd()
	{
		if (PlayerPrefs.GetString ("remove_ads").Equals ("true"))
			return ;
		// Starts the 15 second block before showing, so a second pause within that window shows
		// nothing.
		if(disableSomeAds== false)
			if (Unity_MobileAds.Instance.isUnityAdLoaded ()) 
		{
			DisableSomeAdsFor (15f);
			ShowUnityAd ();
		}
	}

	public void ShowSettingMenuAd()
	{
		if (PlayerPrefs.GetString ("remove_ads").Equals ("true"))
			return ;

		int unlockedLevel = MissionManager.Instance.GetunLockedLevels (MissionManager.Instance.GetSelectedMission ()); 
		if (unlockedLevel < 1) 		//dont show ad if no level played, [Level 1 bypass]
			return ;

		if(disableSomeAds== false)
			if (Chartboost_MobileAds.Instance.HasChartboostInterstitial ()) 
		{
			DisableSomeAdsFor (15f);
			ShowChartboostAds ();
		}
	}


	//Ad event listeners






	MainUIController ref_MainUIController;
	/// <summary>
	/// Called from the Unity Ads result handler with the string given to ShowUnityRewardedVideo. A
	/// string matching no branch grants nothing.
	/// </summary>
	public void OnVideoComplete(string reward)
	{
		if (ref_MainUIController == null) {
			ref_MainUIController = FindObjectOfType<MainUIController> ();
		}



		if (reward.Equals ("WatchVideoForDoubleReward")) {
			if (FindObjectOfType<BaseUI>())
				FindObjectOfType<BaseUI> ().OnRewardVideoSuccess ();
		} else if (reward.Equals ("UnlockLevelWithVideo")) {
			MissionManager.Instance.SetNextLevel ();
			if (FindObjectOfType<BaseUI> ())
				FindObjectOfType<BaseUI> ().OnRewardVideoSuccess ();
		}		
		else if (reward.Equals ("FreeCash200")) {
			StoreManager.Instance.addCoins (200);
			ref_MainUIController.updateTotalCoinsText();
			if (FindObjectOfType<StoreController> ())
				FindObjectOfType<StoreController> ().UpdateUI ();

			// Parenting with worldPositionStays false makes the popup take the main UI's layout
			// instead of keeping its prefab world position.
			GameObject popup = Instantiate (ref_MainUIController.PopUp2);
			popup.transform.SetParent (ref_MainUIController.transform, false);
			popup.GetComponent<GenericPopUp> ().SetPopUp ("REWARDED VIDEO COMPLETE", "CONGRATULATIONS YOU HAVE BEEN REWARDED WITH 200 CASH", "OK", "OK", false);
		}

		else if (reward.Equals ("Grenade")) {
			WeaponsStoreController.Instance.GiveGrenade(3);
			FindObjectOfType<InGameUIController>().OpenVideoSuccessful();
		}

	}
}
