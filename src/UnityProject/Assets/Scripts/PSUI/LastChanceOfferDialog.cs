/*
 * Shows a timed purchase offer with a countdown. The deadline is stored in PlayerPrefs as a UTC
 * tick count in a string. Start creates or renews that deadline and marks this offer as the
 * current IAP deal, and Update redraws the remaining time on every frame. Closing the dialog
 * without a purchase raises the new player deal event.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using Ixlaria;

public class LastChanceOfferDialog : MonoBehaviour
{
    bool purchased;
    /// <summary>
    /// When set, an expired deadline found in Start is left expired instead of being renewed.
    /// </summary>
    public bool expiredThisSession;    
    public TextMeshProUGUI countdownLabel;

	void Start()
    {
        PlayerPrefs.SetString("current_iap_deal", "com.welsafen.keno4card.lastchanceofferpackage");

        if (!PlayerPrefs.HasKey("last_chance_deal_time"))
        {
            this.ResetDealCountdown();
        }
        else
        {
            var dealTimeValue = PlayerPrefs.GetString("last_chance_deal_time");
            // Remaining time is the stored tick count minus the current UTC ticks; under one
            // second counts as expired.
            var utcTicks = System.Convert.ToInt64(dealTimeValue) - System.DateTime.UtcNow.Ticks;
            var utcTimeSpan = TimeSpan.FromTicks(utcTicks);

            if (utcTimeSpan.TotalSeconds < 1)
            {
                if(!this.expiredThisSession)
                {
                    this.ResetDealCountdown();
                }

            }
            else
            {
                countdownLabel.text = utcTimeSpan.Hours.ToString("00") + ":" +
                    utcTimeSpan.Minutes.ToString("00") + ":" + 
                    utcTimeSpan.Seconds.ToString("00");
            }
        }
    }

    /// <summary>
    /// Sets the deadline to now plus PSConstants.NewPlayerDealTime seconds and shows that span at
    /// once. For example, 5400 seconds shows "01:30:00".
    /// </summary>
    void ResetDealCountdown()
    {
        var val = System.DateTime.UtcNow.AddSeconds(PSConstants.NewPlayerDealTime).Ticks.ToString();
        PlayerPrefs.SetString("last_chance_deal_time", val);

        var utcTicks = System.Convert.ToInt64(val) - System.DateTime.UtcNow.Ticks;
        var utcTimeSpan = TimeSpan.FromTicks(utcTicks);

        countdownLabel.text = utcTimeSpan.Hours.ToString("00") + ":" +
                    utcTimeSpan.Minutes.ToString("00") + ":" +
                    utcTimeSpan.Seconds.ToString("00");
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
    }

    public void OnPurchaseComplete(Product product)
    {
        this.purchased = true;
        PSUIManager.Instance.CloseDialog(this.gameObject);
    }

    /// <summary>
    /// The event is raised only when no purchase completed in this dialog.
    /// </summary>
    public void OnClose()
    {
        Debug.Log("Close new Player Offer");
        if (!this.purchased)
        {
            PSGameNotifications.RaiseNewPlayerDealEvent();
        }
    }

    void Update()
    {
        if (PlayerPrefs.HasKey("last_chance_deal_time"))
        {
            var dealTimeValue = PlayerPrefs.GetString("last_chance_deal_time");
            var utcTicks = System.Convert.ToInt64(dealTimeValue) - System.DateTime.UtcNow.Ticks;
            var utcTimeSpan = TimeSpan.FromTicks(utcTicks);
            // After expiry the label stays "LAST CHANCE" until the deadline is renewed.
            if (utcTimeSpan.TotalSeconds < 1)
            {
                countdownLabel.text = "LAST CHANCE";
            }
            else
            {
                countdownLabel.text = utcTimeSpan.Hours.ToString("00") + ":" + 
                    utcTimeSpan.Minutes.ToString("00") + ":" +
                    utcTimeSpan.Seconds.ToString("00");
            }
        }
    }
}
