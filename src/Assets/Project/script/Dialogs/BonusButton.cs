/*
 * Drives the timed coin bonus button. The label text doubles as state: it reads COLLECT_STATE_TEXT
 * when the "bonus_time" deadline (UTC ticks in PlayerPrefs) has passed or was never set, and
 * otherwise shows an HH:MM:SS countdown. Collecting grants the bonus, starts a new deadline and
 * tells BonusSystem to refresh. Tapping while the timer runs may open the rating prompt. OnSpeedUp
 * trades a rewarded ad for BonusSystem.CompleteSpeedUp.
 */
using UnityEngine;
using System;
using TMPro;

namespace Ixlaria
{
	public class BonusButton : MonoBehaviour {

    private const string COLLECT_STATE_TEXT = "COLLECT";

    public AudioSource bonusCollectSound;
    
    public TextMeshProUGUI buttonLabel;

    public BonusSystem bonusSystem;
    

    // Use this for initialization
    void Start()
    {

        if (!PlayerPrefs.HasKey("bonus_time"))
        {
            buttonLabel.text = COLLECT_STATE_TEXT;
        }
        else
        {
            string bonusTimeStr = PlayerPrefs.GetString("bonus_time");
            long bonusTimeInt = Convert.ToInt64(bonusTimeStr);
            long differenceInTicks = bonusTimeInt- DateTime.UtcNow.Ticks;

            TimeSpan ts = TimeSpan.FromTicks(differenceInTicks);

            if (ts.TotalSeconds < 1)
            {
                buttonLabel.text = COLLECT_STATE_TEXT;
            }
            else
            {
                // The countdown uses the TimeSpan's hours, minutes and seconds parts, so 5400
                // seconds left shows 01:30:00.
                buttonLabel.text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
            }
          
        }
    }

    public void OnCollect()
    {
        Debug.Log("Click");
        // Comparing the label is the readiness check, so it relies on Start, Update or an earlier
        // collect having written it.
        if (buttonLabel.text == COLLECT_STATE_TEXT)
        {


            //collect the bonus!

            int amount = PSConstants.HourlyBonusAmount;


            PSUIManager.Instance.EnableDooberSize = true;
            // The third argument is a tenth of the amount by integer division, so 1000 gives 100.
            PSUIManager.Instance.AnimateBonusCollection("coin", amount, amount / 10, buttonLabel.transform.position);

            string bonusTimeStr = DateTime.UtcNow.AddSeconds(PSConstants.BonusTime).Ticks.ToString();
            PlayerPrefs.SetString("bonus_time", bonusTimeStr);

            long differenceInTicks = Convert.ToInt64(bonusTimeStr) - DateTime.UtcNow.Ticks;

            TimeSpan ts = TimeSpan.FromTicks(differenceInTicks);

            buttonLabel.text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");

            if (PlayerPrefs.HasKey("speed_up_cooldown_time"))
            {

            }
            else
            {
                // Seeding "0" makes the speed-up cooldown count as already over. After rating,
                // BonusSystem then offers speed-up only while the bonus timer runs, rather than
                // through its missing-key branch.
                PlayerPrefs.SetString("speed_up_cooldown_time", "0");
            }

            PSNotificationManager.ScheduleLocalNotifications();

            bonusCollectSound.Play();

            bonusSystem.CollectBonus();
        }
        else
        {
            Debug.Log("bonus not ready");

            string key = "app_rating";
            // The prompt opens only for players who have not rated and whose stored "session"
            // count has reached MIN_RATING_SESSION. Closing it refreshes BonusSystem.
            if (!PlayerPrefs.HasKey(key))
            {
                if (PlayerPrefs.HasKey("session")){
                    Debug.Log("session " + PlayerPrefs.GetInt("session"));
                    if (PlayerPrefs.GetInt("session") >= DefaultAppSpecificConstants.MIN_RATING_SESSION)
                    {
                        PSDialog dialog = PSUIManager.Instance.OpenCustomDialog<ReviewPrePromtDialog>().GetComponent<PSDialog>();
                        dialog.CloseDelegate = OnReviewPromptClose;
                    }
                }
            }
            
        }
    }


    public void OnSpeedUp()
	{
        AdManager.Instance.ShowRewarded("Speed_Up", new Callback(GiveReward));
	}

    /// <summary>
    /// Passed to the rewarded ad as its callback. CompleteSpeedUp writes "0" as the bonus deadline,
    /// so the next Update shows COLLECT.
    /// </summary>
    void GiveReward()
    {
        bonusSystem.CompleteSpeedUp();
    }


    void OnReviewPromptClose()
    {
        bonusSystem.CompleteReview();
    }



    // Update is called once per frame
    void Update () {

        // Once the deadline has passed, this sets COLLECT and calls BonusReady every frame. With
        // no key, the label keeps what Start or OnCollect wrote.
        if (PlayerPrefs.HasKey("bonus_time"))
        {
            string bonusTimeStr = PlayerPrefs.GetString("bonus_time");
            long bonusTimeInt = Convert.ToInt64(bonusTimeStr);
            long differenceInTicks = bonusTimeInt - DateTime.UtcNow.Ticks;

            TimeSpan ts = TimeSpan.FromTicks(differenceInTicks);

            if (ts.TotalSeconds < 1)
            {
                buttonLabel.text = COLLECT_STATE_TEXT;
                bonusSystem.BonusReady();
            }
            else
            {
                buttonLabel.text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
            }
        }
    }
}
}
