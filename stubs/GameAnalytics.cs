// Stand-in for the GameAnalytics SDK: every call is logged, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity { Info, Warning, Error, Critical }
    public enum GAResourceFlowType { Source, Sink }

    public static class GameAnalytics
    {
        public static void Initialize() { Debug.Log("GameAnalytics: initialized"); }

        public static void NewErrorEvent(GAErrorSeverity severity, string message) { Debug.Log("GameAnalytics error event (" + severity + "): " + message); }
    }
}

namespace GameAnalyticsSDK.Events
{
    public static class GA_Resource
    {
        public static void NewEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId, IDictionary<string, object> fields)
        {
            Debug.Log("GameAnalytics resource event: " + flowType + " " + amount + " " + currency + " (" + itemType + ", " + itemId + ")");
        }
    }
}
