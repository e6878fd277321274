using UnityEngine;
using System;
using TMPro;

/// <summary>
/// Keeps the next bonus time (UTC ticks as a string) and the streak in PlayerPrefs.
/// </summary>
public class DailyBonusManager : MonoBehaviour {

	private TextMeshProUGUI buttonLabel;

	public AudioSource bonusCollectSound;
	private static DailyBonusManager instance;
	
	/// <summary>
	/// Finds the scene instance lazily. When none exists it logs a warning and returns null.
	/// </summary>
	public static DailyBonusManager Instance
	{
		get
		{
			if (instance == null)
			{
				DailyBonusManager mb = (DailyBonusManager)FindObjectOfType(typeof(DailyBonusManager));
				
				if (mb != null)
				{
					instance = mb;
				}
				else
				{
					Debug.LogWarning("AdManager needs to be attached to a GameObject in editor mode so a Main Panel can be specified!");
				}
			}
			return instance;
		}
	}


	// Use this for initialization
	void Start () {
			}
	
	// returns false if we have collected the daily bonus
	public bool isDailyBonusAvailable() {
		// if we dont have a prefs for today, which means we haven't made a bonus yet then its available
		if (PlayerPrefs.HasKey ("next_daily_bonus_time")) {
			// available once the next bonus time has passed.
			String lastDailyBonusDayStart = PlayerPrefs.GetString("next_daily_bonus_time");
			// The stored value is the next allowed time, not the last collection, so availability
			// only compares now against it.
			if(DateTime.UtcNow.Ticks > Convert.ToInt64(lastDailyBonusDayStart)) {
				return true;
			} else {
				return false;
			}
		}

		// With no stored time the bonus was never collected, so it is available.
		return true;
	}

	// increments the bonus streak.If expired its streak becomes 1,
	// if its passed 24 hours and hasnt expired, then it becomes higher
	private void IncrementBonusStreak() {
		int streakNumber = 1;
		if (PlayerPrefs.HasKey ("next_daily_bonus_time")) {
			String  lastDailyBonusDayStart = PlayerPrefs.GetString("next_daily_bonus_time");
			// The streak resets once now is past the next bonus time plus
			// DailyBonusExpirationInterval seconds.
			if(DateTime.UtcNow.Ticks >
			   new DateTime(long.Parse(lastDailyBonusDayStart)).AddSeconds(PSConstants.DailyBonusExpirationInterval).Ticks){
				// you expired, you have to start at 1
			} else {
				// still not expired.
				if(PlayerPrefs.HasKey("daily_bonus_streak")) {
					// A stored streak of 3 becomes 4.
					streakNumber += PlayerPrefs.GetInt("daily_bonus_streak");
				}
			}
		} else {
			// first time you collected, its starting at 1
		}
		Debug.Log ("bonus streak will be "+streakNumber);
		PlayerPrefs.SetInt ("daily_bonus_streak", streakNumber);
	}

	public int getBonusStreak() {
		int streakNumber = 1;
		if (!PlayerPrefs.HasKey ("next_daily_bonus_time")) {
			// no bonus yet.
		} else {
			String  lastDailyBonusDayStart = PlayerPrefs.GetString("next_daily_bonus_time");
			if(DateTime.UtcNow.Ticks >
			   new DateTime(long.Parse(lastDailyBonusDayStart)).AddSeconds(PSConstants.DailyBonusExpirationInterval).Ticks){
				// you expired, you have to start at 1
			} else {
				// still not expired.
				if(PlayerPrefs.HasKey("daily_bonus_streak")) {
					// Gives the streak the next collect would record (stored + 1), so the dialog
					// shows the loyalty value that will be saved.
					streakNumber = PlayerPrefs.GetInt("daily_bonus_streak")+1;
				}
			}
		}
		Debug.Log ("bonus streak is currently "+streakNumber);
		return streakNumber;
	}

	public void CollectBonus() {
		Debug.Log ("Click");
		// Must run before the new time is written, because IncrementBonusStreak reads the previous
		// next_daily_bonus_time.
		IncrementBonusStreak ();
		// Now plus DailyBonusInterval seconds, in ticks. isDailyBonusAvailable parses this string
		// back.
		String bonusDate = DateTime.UtcNow.AddSeconds (PSConstants.DailyBonusInterval).Ticks.ToString ();
		PlayerPrefs.SetString ("next_daily_bonus_time", bonusDate);
		// schedule local notifications for next bonus time;
		PSNotificationManager.ScheduleLocalNotifications ();
		bonusCollectSound.Play ();
	}

	// Update is called once per frame
	void Update () {
	}
}
