/*
 * Forwards game events to Unity Analytics as custom events, each with a small parameter
 * dictionary, from one instance that survives scene loads; Chartboost_MobileAds reports
 * rewarded-video completions here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends one analytics event per call; persists across scenes as a single instance.
/// </summary>
public class UltimateAnalytics : MonoBehaviour
{
	public static UltimateAnalytics _Instance = null;
	private static bool isCreated;
	public static UltimateAnalytics Instance
	{
		get
		{
			if(_Instance == null)
			{
				// Falls back to searching the scene, so this returns null until an instance
				// exists.
				_Instance = FindObjectOfType(typeof(UltimateAnalytics)) as UltimateAnalytics;
			}
			return _Instance;
		}
	}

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

	public void LogEvent(string eventName)
	{
		// The empty dictionary sends the event with no parameters.
		Analytics.CustomEvent(eventName, new Dictionary<string, object>());
	}

	public void LogEventMissionComplete(int level)
	{
		// The mission value is read from MissionManager when the call is made, so
		// MissionManager.Instance must be available when a mission ends.
		Analytics.CustomEvent("MissionComplete", new Dictionary<string, object> { { "Mission", MissionManager.Instance.GetSelectedMission() }, { "Level", level } });
	}

	public void LogEventMissionFailed(int level)
	{
		Analytics.CustomEvent("MissionFailed", new Dictionary<string, object> { { "Mission", MissionManager.Instance.GetSelectedMission() }, { "Level", level } });
	}

	public void LogRewardedVideoFailedEvent(string reward)
	{
		Analytics.CustomEvent("RewardedVideoFailed", new Dictionary<string, object> { { "Reward", reward } });
	}

	public void LogRewardedVideoCompleteEvent(string network)
	{
		Analytics.CustomEvent("RewardedVideoComplete", new Dictionary<string, object> { { "Network", network } });
	}
}
