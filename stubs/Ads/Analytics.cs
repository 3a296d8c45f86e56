// Plain stand-ins of the analytics and attribution SDKs (GameAnalytics: GameAnalyticsSDK; Tenjin): each event is written to the log.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity { Undefined, Debug, Info, Warning, Error, Critical }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) { Debug.Log("GameAnalytics design event: " + eventName); }
        public static void NewErrorEvent(GAErrorSeverity severity, string message) { Debug.Log("GameAnalytics error event (" + severity + "): " + message); }
    }
}

public class BaseTenjin
{
    public void Connect() { Debug.Log("Tenjin: connect"); }
    public void SendEvent(string eventName) { Debug.Log("Tenjin event: " + eventName); }
}

public static class Tenjin
{
    public static BaseTenjin getInstance(string apiKey) { return new BaseTenjin(); }
}
