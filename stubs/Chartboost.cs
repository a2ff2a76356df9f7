// Stand-in for the Chartboost ad SDK under Chartboost_MobileAds. An ad service is not rebuilt: an
// interstitial and a rewarded video are always ready, showing one logs it, and a rewarded video
// completes at once. Only a test sets noFill, so that no ad is available.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public static class Chartboost
    {
        internal static bool noFill;
        public static Action didCompleteRewardedVideo;

        public static bool hasInterstitial() => !noFill;
        public static bool hasRewardedVideo() => !noFill;
        public static void showInterstitial() => Debug.Log("Ad shown: Chartboost interstitial");

        public static void showRewardedVideo()
        {
            Debug.Log("Ad shown: Chartboost rewarded video");
            didCompleteRewardedVideo?.Invoke();
        }
    }
}
