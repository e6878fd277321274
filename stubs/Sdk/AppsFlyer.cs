// Stand-in for the AppsFlyer Unity SDK (AppsFlyer static API): records what the app sets and tracks; nothing is sent.
using System.Collections.Generic;

public class AppsFlyerTrackedEvent
{
    public string eventName;
    public Dictionary<string, string> eventValues;
}

public class AppsFlyer
{
    public static string CustomerUserId { get; private set; }
    public static string AppsFlyerKey { get; private set; }
    public static string AppId { get; private set; }

    // Every event tracked this run, in order.
    public static readonly List<AppsFlyerTrackedEvent> TrackedEvents = new List<AppsFlyerTrackedEvent>();

    public static void setCustomerUserID(string id)
    {
        CustomerUserId = id;
    }

    public static void setAppsFlyerKey(string key)
    {
        AppsFlyerKey = key;
    }

    public static void setAppID(string appleAppId)
    {
        AppId = appleAppId;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        AppsFlyerTrackedEvent tracked = new AppsFlyerTrackedEvent();
        tracked.eventName = eventName;
        tracked.eventValues = eventValues == null ? new Dictionary<string, string>() : new Dictionary<string, string>(eventValues);
        TrackedEvents.Add(tracked);
    }
}
