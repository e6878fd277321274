/*
 * Leaves one of three bonus buttons showing (normal, review or speed-up), chosen from PlayerPrefs:
 * whether "app_rating" exists, the session count, and two UTC tick deadlines, "bonus_time" and
 * "speed_up_cooldown_time". EnableButtons makes the whole choice. It runs on enable and after each
 * collect, review or speed-up callback. BonusReady is the per-frame shortcut used when the bonus
 * timer expires. CompleteSpeedUp is the only method here that writes PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BonusSystem : MonoBehaviour {

    public Button normalBonusButton;
    public Button reviewBonusButton;
    public Button reviewSpeedUpButton;

	// Use this for initialization
	void Start () {
	
	}


    void OnEnable()
    {
        EnableButtons();
    }

    /// <summary>
    /// Deadlines are UtcNow tick counts stored as strings. Less than one second remaining counts as
    /// expired, so a stored "0" is already over. Convert.ToInt64 throws on a non-integer string.
    /// </summary>
    private void EnableButtons()
    {
        Debug.Log("session " + Ixlaria.PSApplication.GetSessionCount());
        Debug.Log("days since install " + Ixlaria.PSApplication.GetDaysSinceInstall());

        // Not rated: before MIN_RATING_SESSION sessions only the normal button shows. After that,
        // a running bonus timer swaps it for the review button.
        if (!PlayerPrefs.HasKey("app_rating"))
        {
            if (Ixlaria.PSApplication.GetSessionCount() >= DefaultAppSpecificConstants.MIN_RATING_SESSION )
            {
                if (PlayerPrefs.HasKey("bonus_time"))
                {
                    string bonusTimeStr = PlayerPrefs.GetString("bonus_time");
                    long bonusTimeInt = Convert.ToInt64(bonusTimeStr);
                    long differenceInTicks = bonusTimeInt - DateTime.UtcNow.Ticks;

                    TimeSpan ts = TimeSpan.FromTicks(differenceInTicks);

                    // Example: a deadline one hour ahead gives about 3600 seconds, so the review
                    // button shows. Once less than one second is left, the normal one returns.
                    if (ts.TotalSeconds < 1)
                    {
                        normalBonusButton.gameObject.SetActive(true);
                        reviewBonusButton.gameObject.SetActive(false);
                        reviewSpeedUpButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        normalBonusButton.gameObject.SetActive(false);
                        reviewBonusButton.gameObject.SetActive(true);
                        reviewSpeedUpButton.gameObject.SetActive(false);
                    }


                }
                else
                {
                    Debug.Log("show the normal bonus button");


                    normalBonusButton.gameObject.SetActive(true);
                    reviewBonusButton.gameObject.SetActive(false);
                    reviewSpeedUpButton.gameObject.SetActive(false);

                }
            }
            else
            {
                Debug.Log("show the app normal button");
                normalBonusButton.gameObject.SetActive(true);
                reviewBonusButton.gameObject.SetActive(false);
                reviewSpeedUpButton.gameObject.SetActive(false);



            }
            
        }
        else
        {
            //make sure the time is over
            if (PlayerPrefs.HasKey("speed_up_cooldown_time"))
            {

                // Rated: a running speed-up cooldown keeps the normal button. Once the cooldown
                // ends, a running bonus timer shows speed-up, and an expired or absent one shows
                // normal.
                Debug.Log("has speed up key");
                string speedUpTimeStr = PlayerPrefs.GetString("speed_up_cooldown_time");
                long speedUpTimeInt = Convert.ToInt64(speedUpTimeStr);
                long differenceInTicks = speedUpTimeInt - DateTime.UtcNow.Ticks;

                TimeSpan ts = TimeSpan.FromTicks(differenceInTicks);

                Debug.Log("time left to speedup " + ts);

                if (ts.TotalSeconds < 1)
                {
                    Debug.Log("normal bonus button");

                    if (PlayerPrefs.HasKey("bonus_time"))
                    {
                        string bonusTimeStr = PlayerPrefs.GetString("bonus_time");
                        long bonusTimeInt = Convert.ToInt64(bonusTimeStr);
                        differenceInTicks = bonusTimeInt - DateTime.UtcNow.Ticks;

                        ts = TimeSpan.FromTicks(differenceInTicks);

                        if (ts.TotalSeconds < 1)
                        {
                            normalBonusButton.gameObject.SetActive(true);
                            reviewBonusButton.gameObject.SetActive(false);
                            reviewSpeedUpButton.gameObject.SetActive(false);
                        }
                        else
                        {

                            Debug.Log("speedup bonus button");

                            normalBonusButton.gameObject.SetActive(false);
                            reviewBonusButton.gameObject.SetActive(false);
                            reviewSpeedUpButton.gameObject.SetActive(true);

                        }


                    }
                    else
                    {
                        normalBonusButton.gameObject.SetActive(true);
                        reviewBonusButton.gameObject.SetActive(false);
                        reviewSpeedUpButton.gameObject.SetActive(false);
                    }

                }
                else
                {
                    Debug.Log("normal bonus button");

                    normalBonusButton.gameObject.SetActive(true);
                    reviewBonusButton.gameObject.SetActive(false);
                    reviewSpeedUpButton.gameObject.SetActive(false);
                }
            }
            else
            {
                // Rated with no cooldown key, for example before BonusButton.OnCollect first seeds
                // it, so speed-up is offered straight away.
                Debug.Log("speed up button after review made");

                normalBonusButton.gameObject.SetActive(false);
                reviewBonusButton.gameObject.SetActive(false);
                reviewSpeedUpButton.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// BonusButton.Update calls this every frame while the bonus timer is expired. The IsActive
    /// check skips the work once the normal button is showing.
    /// </summary>
    public void BonusReady()
    {
        if (!normalBonusButton.IsActive())
        {
            normalBonusButton.gameObject.SetActive(true);
            reviewBonusButton.gameObject.SetActive(false);
            reviewSpeedUpButton.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Re-runs EnableButtons so the buttons follow the values the caller just changed, such as a
    /// new bonus deadline or a saved rating.
    /// </summary>
    public void CollectBonus()
    {
        EnableButtons();
    }

    public void CompleteReview()
    {
        EnableButtons();
    }

    /// <summary>
    /// Ends the bonus wait by writing "0" as the deadline and starts a cooldown of
    /// PSConstants.SpeedUpCoolDownTime seconds. The refresh then shows the normal button, because
    /// the cooldown is running.
    /// </summary>
    public void CompleteSpeedUp()
    {
        PlayerPrefs.SetString("bonus_time", "0");
        string timeToAdd = DateTime.UtcNow.AddSeconds(PSConstants.SpeedUpCoolDownTime).Ticks.ToString();
        PlayerPrefs.SetString("speed_up_cooldown_time", timeToAdd);

        EnableButtons();


    }


    // Update is called once per frame
    void Update () {
	
	}
}
