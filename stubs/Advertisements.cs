// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). An ad service is not rebuilt: ads are
// ready once initialized, showing one logs it, and a shown video reports Finished to its callback.
// Only a test sets noFill, so that no ad is available.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool initialized, noFill;

        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady() => initialized && !noFill;
        public static bool IsReady(string placementId) => IsReady();
        public static void Show() => Show("video", null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad shown: Unity " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
