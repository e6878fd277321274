// Shared constants should go here.
// This class does not depend on UnityEngine.
using System;

public static class PSConstants {
	/// <summary>
	/// The long durations in this class are in seconds, and each getter recomputes its value on
	/// every access.
	/// </summary>
	public static long BonusTime { get { return 2 * 3600; } } // 2 hours
	public static long SpeedUpCoolDownTime { get { return 24 * 3600; } } // 1 day
	/// <summary>
	/// 86000 is 400 seconds short of a full day's 86400.
	/// </summary>
	public static int FirstDefaultNotificaitonTime { get { return 86000;} } //in just under 24 hours 
	/// <summary>
	/// 3, 7 and 14 days come to 259200, 604800 and 1209600 seconds, all well within int range.
	/// </summary>
	public static int SecondDefaultNotificaitonTime { get { return (int)TimeSpan.FromDays(3).TotalSeconds;} } //in 3 days
	public static int ThirdDefaultNotificaitonTime { get { return (int)TimeSpan.FromDays(7).TotalSeconds;} } //in 7 days 
	public static int FourthDefaultNotificaitonTime { get { return (int)TimeSpan.FromDays(14).TotalSeconds;} } //in 14 days
	public static long NewPlayerDealTime { get { return (1800); } }
	public static string DealCountdownTimerKey { get { return "new_player_deal_time"; } }
    public static float LongPressTime{ get{ return 1.5f; } }//Seconds
	/// <summary>
	/// Matches the "coin" item key that PSConfig and PSApplication use for the inventory.
	/// </summary>
	public static string GameCurrencyName { get { return "coin"; }}
	
	/// <summary>
	/// Evaluates to 86400 seconds.
	/// </summary>
	public static long DailyBonusInterval {
			get {
				return 24 * 60 * 60;
			}
		}
	
	public static long DailyBonusExpirationInterval {
			get {
				return 24 * 60 * 60;
			}
		}

	public static long DailyBonusFriendMultiplier {
			get {
				return 100;
			}
		}

	public static long DailyBonusLoyaltyMultiplier {
			get {
				return 100;
			}
		}
		
		
	public static long VideoBonusAmount {
			get {
				return 20;
			}
		}
		
	public static int HourlyBonusAmount {
			get {
				return 5000;
			}
		}

}
