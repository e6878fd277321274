// Stand-in for the IronSource Unity SDK (IronSource, IronSourceEvents, IronSourceError, IronSourcePlacement,
// IronSourceAdUnits): init is recorded; no ad is ready unless a test sets IronSource.RewardedVideoAvailableForTests
// or IronSource.InterstitialReadyForTests; showing a ready ad raises the SDK's events in the SDK's order.
using System;
using System.Collections.Generic;

public static class IronSourceAdUnits
{
    public static string REWARDED_VIDEO
    {
        get { return "rewardedvideo"; }
    }

    public static string INTERSTITIAL
    {
        get { return "interstitial"; }
    }
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        code = errorCode;
        description = errorDescription;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}

public class IronSourcePlacement
{
    private readonly string placementName;
    private readonly string rewardName;
    private readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getPlacementName()
    {
        return placementName;
    }

    public override string ToString()
    {
        return placementName + " : " + rewardName + " : " + rewardAmount;
    }
}

public class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    internal static void RewardedVideoAvailabilityChanged(bool available)
    {
        if (onRewardedVideoAvailabilityChangedEvent != null)
        {
            onRewardedVideoAvailabilityChangedEvent(available);
        }
    }

    // A rewarded video watched to the end: opened, started, ended, rewarded, closed.
    internal static void RewardedVideoShown(IronSourcePlacement placement)
    {
        Raise(onRewardedVideoAdOpenedEvent);
        Raise(onRewardedVideoAdStartedEvent);
        Raise(onRewardedVideoAdEndedEvent);
        if (onRewardedVideoAdRewardedEvent != null)
        {
            onRewardedVideoAdRewardedEvent(placement);
        }
        Raise(onRewardedVideoAdClosedEvent);
    }

    internal static void RewardedVideoShowFailed(IronSourceError error)
    {
        if (onRewardedVideoAdShowFailedEvent != null)
        {
            onRewardedVideoAdShowFailedEvent(error);
        }
    }

    internal static void InterstitialReady()
    {
        Raise(onInterstitialAdReadyEvent);
    }

    internal static void InterstitialLoadFailed(IronSourceError error)
    {
        if (onInterstitialAdLoadFailedEvent != null)
        {
            onInterstitialAdLoadFailedEvent(error);
        }
    }

    // An interstitial seen and dismissed: opened, show succeeded, closed.
    internal static void InterstitialShown()
    {
        Raise(onInterstitialAdOpenedEvent);
        Raise(onInterstitialAdShowSucceededEvent);
        Raise(onInterstitialAdClosedEvent);
    }

    internal static void InterstitialShowFailed(IronSourceError error)
    {
        if (onInterstitialAdShowFailedEvent != null)
        {
            onInterstitialAdShowFailedEvent(error);
        }
    }

    private static void Raise(Action action)
    {
        if (action != null)
        {
            action();
        }
    }
}

public interface IronSourceIAgent
{
    void init(string appKey, params string[] adUnits);
    void setUserId(string userId);
    void onApplicationPause(bool pause);
    bool isRewardedVideoAvailable();
    void showRewardedVideo(string placementName);
    void loadInterstitial();
    bool isInterstitialReady();
    void showInterstitial(string placementName);
}

public class IronSource : IronSourceIAgent
{
    private static readonly IronSource agent = new IronSource();
    private static bool rewardedVideoAvailable;
    private static bool interstitialReady;

    // What init was given, and the user id and pause state the app set.
    public static string InitAppKey { get; private set; }
    public static readonly List<string> InitAdUnits = new List<string>();
    public static string UserId { get; private set; }
    public static bool Paused { get; private set; }

    // Set only by a test: the network has a rewarded video to show (raises the availability event on change).
    public static bool RewardedVideoAvailableForTests
    {
        get { return rewardedVideoAvailable; }
        set
        {
            if (rewardedVideoAvailable != value)
            {
                rewardedVideoAvailable = value;
                IronSourceEvents.RewardedVideoAvailabilityChanged(value);
            }
        }
    }

    // Set only by a test: an interstitial has loaded (raises the ready event when it becomes ready).
    public static bool InterstitialReadyForTests
    {
        get { return interstitialReady; }
        set
        {
            bool becameReady = value && !interstitialReady;
            interstitialReady = value;
            if (becameReady)
            {
                IronSourceEvents.InterstitialReady();
            }
        }
    }

    public static IronSourceIAgent Agent
    {
        get { return agent; }
    }

    /// <summary>
    /// Only records the key and ad units; nothing is contacted or loaded, so ads become available
    /// only when a test sets RewardedVideoAvailableForTests or InterstitialReadyForTests.
    /// </summary>
    public void init(string appKey, params string[] adUnits)
    {
        InitAppKey = appKey;
        InitAdUnits.Clear();
        InitAdUnits.AddRange(adUnits);
    }

    public void setUserId(string userId)
    {
        UserId = userId;
    }

    public void onApplicationPause(bool pause)
    {
        Paused = pause;
    }

    public bool isRewardedVideoAvailable()
    {
        return rewardedVideoAvailable;
    }

    public void showRewardedVideo(string placementName)
    {
        if (!rewardedVideoAvailable)
        {
            IronSourceEvents.RewardedVideoShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }
        // The reward is always "Virtual Item" with an amount of 1, whatever the placement name,
        // rather than the reward configured for that placement as in the SDK.
        IronSourceEvents.RewardedVideoShown(new IronSourcePlacement(placementName, "Virtual Item", 1));
    }

    public void loadInterstitial()
    {
        if (interstitialReady)
        {
            IronSourceEvents.InterstitialReady();
        }
        else
        {
            IronSourceEvents.InterstitialLoadFailed(new IronSourceError(509, "No ads to show"));
        }
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial(string placementName)
    {
        if (!interstitialReady)
        {
            IronSourceEvents.InterstitialShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }
        // interstitialReady stays true after a show, so the same interstitial can be shown again
        // without calling loadInterstitial; in the SDK an interstitial has to be loaded again
        // after each show.
        IronSourceEvents.InterstitialShown();
    }
}
