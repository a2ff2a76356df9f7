// Stand-in for the analytics service under UltimateAnalytics: a custom event is logged with its name
// and values instead of being sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics: " + customEventName + string.Concat(eventData.Select(p => " " + p.Key + "=" + p.Value)));
    }
}
