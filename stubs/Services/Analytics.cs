// Stand-in for the analytics services (UnityEngine.Analytics and GameAnalyticsSDK): each event is printed with its values.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Returns nothing here, while Unity's CustomEvent returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName) { Engine.Log("analytics", customEventName); }
    }

    public static class AnalyticsEvent
    {
        public static void Custom(string customEventName, IDictionary<string, object> eventData)
        {
            Engine.Log("analytics", customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType { Source, Sink }
    public enum GAProgressionStatus { Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) { Engine.Log("gameanalytics", "design " + eventName); }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Engine.Log("gameanalytics", "resource " + flowType + " " + amount + " " + currency + " " + itemType + "/" + itemId);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression, int score)
        {
            Engine.Log("gameanalytics", "progression " + status + " " + progression + " " + score);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression, string progression2 = null)
        {
            Engine.Log("gameanalytics", "progression " + status + " " + progression + (progression2 == null ? string.Empty : " " + progression2));
        }
    }
}
