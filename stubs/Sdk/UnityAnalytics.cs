// Stand-in for Unity Analytics (UnityEngine.Analytics and the standard events of
// UnityEngine.Analytics.Experimental): every event is recorded in Analytics.RecordedEvents; nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        TooManyItems,
        SizeLimitReached,
        TooManyRequests,
        InvalidData,
        UnsupportedPlatform
    }

    public class RecordedAnalyticsEvent
    {
        public string name;
        public Dictionary<string, object> parameters;
    }

    public static class Analytics
    {
        // Every event posted this run, in order.
        public static readonly List<RecordedAnalyticsEvent> RecordedEvents = new List<RecordedAnalyticsEvent>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            RecordedAnalyticsEvent recorded = new RecordedAnalyticsEvent();
            recorded.name = customEventName;
            recorded.parameters = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            RecordedEvents.Add(recorded);
            // Every call returns Ok and records a full copy of the data, with no limit on
            // parameter count or size, unlike Unity, which can return results such as
            // NotInitialized or TooManyItems instead of Ok.
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Analytics.Experimental
{
    public enum AuthorizationNetwork
    {
        None,
        Internal,
        Facebook,
        Twitter,
        Google,
        GameCenter
    }

    public enum ScreenName
    {
        None,
        MainMenu,
        Settings,
        Map,
        Lose,
        Win,
        Credits,
        Title,
        IAPPromo,
        CrossPromo,
        FeaturePromo,
        Hint,
        Pause,
        Inventory,
        Leaderboard,
        Achievements,
        Lobby
    }

    public enum StoreType
    {
        Soft,
        Premium
    }

    // The standard events, posted as custom events with Unity's names and parameters.
    public static class AnalyticsEvent
    {
        public static AnalyticsResult GameStart(IDictionary<string, object> eventData = null)
        {
            return Post("game_start", eventData);
        }

        public static AnalyticsResult GameOver(string levelName = null, IDictionary<string, object> eventData = null)
        {
            return Post("game_over", eventData, "level_name", levelName);
        }

        public static AnalyticsResult LevelStart(string levelName, IDictionary<string, object> eventData = null)
        {
            return Post("level_start", eventData, "level_name", levelName);
        }

        public static AnalyticsResult LevelQuit(string levelName, IDictionary<string, object> eventData = null)
        {
            return Post("level_quit", eventData, "level_name", levelName);
        }

        public static AnalyticsResult AdStart(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            return Post("ad_start", eventData, "rewarded", rewarded, "network", network, "placement_id", placementId);
        }

        public static AnalyticsResult AdComplete(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            return Post("ad_complete", eventData, "rewarded", rewarded, "network", network, "placement_id", placementId);
        }

        public static AnalyticsResult PostAdAction(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            return Post("post_ad_action", eventData, "rewarded", rewarded, "network", network, "placement_id", placementId);
        }

        public static AnalyticsResult UserSignup(AuthorizationNetwork authorizationNetwork, IDictionary<string, object> eventData = null)
        {
            return Post("user_signup", eventData, "authorization_network", authorizationNetwork.ToString().ToLowerInvariant());
        }

        public static AnalyticsResult ScreenVisit(ScreenName screenName, IDictionary<string, object> eventData = null)
        {
            return Post("screen_visit", eventData, "screen_name", screenName.ToString().ToLowerInvariant());
        }

        public static AnalyticsResult StoreOpened(StoreType storeType, IDictionary<string, object> eventData = null)
        {
            return Post("store_opened", eventData, "type", storeType.ToString().ToLowerInvariant());
        }

        private static AnalyticsResult Post(string name, IDictionary<string, object> eventData, params object[] namesAndValues)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                if (namesAndValues[i + 1] != null)
                {
                    parameters[(string)namesAndValues[i]] = namesAndValues[i + 1];
                }
            }
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    parameters[pair.Key] = pair.Value;
                }
            }
            return UnityEngine.Analytics.Analytics.CustomEvent(name, parameters);
        }
    }
}
