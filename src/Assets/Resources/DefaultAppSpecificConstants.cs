/*
 * Holds the app-wide tuning values: the ad and attribution keys, the starting coin amount, the
 * video poker defaults, the notification texts, and the session and day windows that the ad and
 * offer logic in AdManager checks. Every member is a static getter that returns a fixed literal,
 * so a change here applies wherever the getter is read.
 */
using UnityEngine;

public class DefaultAppSpecificConstants
{
	public static string AppLovinSDKKey
	{
		get
		{
			return "YOUR_APPLOVIN_SDK_KEY";
		}
	}

	public static string HeyZapSDKKey
	{
		get
		{
			return "YOUR_HEYZAP_SDK_KEY";
		}
	}

	public static string AppsFlyerKey
	{
		get
		{
			return "YOUR_APPSFLYER_KEY";
		}
	}

	public static string IronSrcKey
	{
		get
		{
			return "YOUR_IRONSOURCE_KEY";
		}
	}

	/// <summary>
	/// The coin amount for a new player, as the name says.
	/// </summary>
	public static int AppStartingCurrency
	{
		get
		{
			return 10000;
		}
	}

	public static string VideoPokerDefaultBackImage
	{
		get
		{
			return "Back_5";
		}
	}

	public static int VideoPokerDefaultHandCount
	{
		get { return 1; }
	}

	public static int VideoPokerDefaultDealSpeed
	{
		get
		{
			return 3;
		}
	}

	public static int VideoPokerDefaultBet
	{
		get { return 5; }
	}

	public static Color VideoPokerDefaultBackgroundColor
	{
		// Divides by 255 because Unity Color takes channels from 0 to 1, so 140/255 ≈ 0.55 gives a
		// medium green.
		get { return new Color(0/255.0f,140/255.0f,0/255.0f); }
	}



    public static string HourlyBonusNotificationMessage
    {
        get { return "Hourly Bonus Ready"; }
    }

    public static string HourlyBonusNotificationTitle
    {
        get { return "Collect your free video poker bonus now!"; }
    }

    public static string DailyBonusNotificationMessage
    {
		get { return "Daily Bonus Ready"; }
    }

    public static string DailyBonusNotificationTitle
    {
        get { return "Collect your free video poker bonus now!"; }
    }

    public static string FirstBonusNotificationMessage
    {
        get { return "Play deuces wild now and get a free bonus!"; }
    }

    public static string SecondBonusNotificationMessage
    {
        get { return "Play deuces wild now and get a free bonus!"; }
    }

    public static string ThirdBonusNotificationMessage
    {
        get { return "Play deuces wild now and get a free bonus!"; }
    }

    public static string FourthBonusNotificationMessage
    {
        get { return "Play deuces wild now and get a free bonus!"; }
    }

    public static string FirstBonusNotificationTitle
    {
        get { return "Daily Bonus!"; }
    }

    public static string SecondBonusNotificationTitle
    {
        get { return "Daily Bonus!"; }
    }

    public static string ThirdBonusNotificationTitle
    {
        get { return "Daily Bonus!"; }
    }

    public static string FourthBonusNotificationTitle
    {
        get { return "Daily Bonus!"; }
    }

    public static int MIN_RATING_SESSION
    {
        get { return 2; }
    }

	/// <summary>
	/// When true, AdManager.ShowStartupInterstitial still runs the startup ad check after a startup
	/// offer has been shown; when false, the ad check runs only if no offer was shown.
	/// </summary>
	public static bool CAN_SHOW_STARTUP_OFFER_AND_AD
	{
        get { return true; }
    }

	/// <summary>
	/// The startup and lobby ads need both this session count and MIN_AD_DAY_COUNT: a non-payer at
	/// session 4 on day 3 qualifies, but not at session 4 on day 2.
	/// </summary>
	public static int MIN_AD_SESSION_COUNT
	{
        get { return 4; }
    }

	public static int MIN_AD_DAY_COUNT
	{
        get { return 3; }
    }

	public static int MIN_HOMESCREEN_VIDEO_AD_DAY_COUNT
	{
        // From this many days after install, the lobby shows one rewarded video instead of an
        // interstitial, until the "lobby_video_seen" pref is set.
        get { return 14; }
    }

	/// <summary>
	/// The new player offer shows at startup for sessions 1 through 6 inclusive, for non-payers who
	/// have not bought "first_time_offer".
	/// </summary>
	public static int FIRST_TIME_OFFER_MIN_SESSION
	{
        get { return 1; }
    }

	public static int FIRST_TIME_OFFER_MAX_SESSION
	{
        get { return 6; }
    }

	/// <summary>
	/// The last chance offer shows at startup on days 3 through 5 inclusive, for non-payers, when
	/// the new player offer does not apply.
	/// </summary>
	public static int LAST_CHANCE_OFFER_MIN_DAY
	{
        get { return 3; }
    }

	public static int LAST_CHANCE_OFFER_MAX_DAY
	{
        get { return 5; }
    }

	/// <summary>
	/// ShouldShowOffer uses strict bounds, so the special offer is possible only in sessions 8
	/// through 19.
	/// </summary>
	public static int SPECIAL_OFFER_MIN_SESSION
	{
        get { return 7; }
    }

	public static int SPECIAL_OFFER_MAX_SESSION
	{
        get { return 20; }
    }

	/// <summary>
	/// Compared against "special_offer_seen", which InitializeAdNetworks resets to 0, so at most
	/// three offers are shown per session.
	/// </summary>
	public static int SPECIAL_OFFER_TIMES_SHOWN_PER_SESSION
	{
        get { return 3; }
    }

	/// <summary>
	/// CanDoubleDailyBonus is true for non-payers from day 3 after install onward.
	/// </summary>
	public static int DOUBLE_DAILY_BONUS_MIN_DAY
	{
        get { return 3; }
    }
}
