/*
 * Runs a countdown for the new player deal. The deal's end time is stored in PlayerPrefs as UTC
 * ticks, so the countdown continues across sessions. Start restarts an expired window unless
 * expiredThisSession is set, and Update redraws the label every frame. A completed purchase closes
 * the dialog and stops OnClose from raising the new player deal event.
 */
using DG.Tweening;
using Ixlaria;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NewPlayerOfferDialog : MonoBehaviour {
    /// <summary>
    /// Read only by Start: when true, an expired deal stays expired instead of getting a fresh
    /// window.
    /// </summary>
    public bool expiredThisSession = false;
    public TextMeshProUGUI countdownLabel;
    bool purchased = false;
    // Use this for initialization
    void Start() {
        // Records which product the current deal refers to, under a shared pref key.
        PlayerPrefs.SetString("current_iap_deal", "com.welsafen.keno4card.newplayerofferpackage");
        if (!PlayerPrefs.HasKey("new_player_deal_time")) {
            ResetDealCountdown();
        }
        else {
            string storedEndTime = PlayerPrefs.GetString("new_player_deal_time");
            // Ticks are 100 ns units, so the result is negative once the stored end time has
            // passed.
            long diff = Convert.ToInt64(storedEndTime) - DateTime.UtcNow.Ticks;
            TimeSpan timeLeft = TimeSpan.FromTicks(diff);
            if (timeLeft.TotalSeconds < 1) {
                if (!expiredThisSession) {
                    ResetDealCountdown();
                }
            }
            else {
                // TimeSpan.Hours drops whole days, so 25 hours left shows as "01:00:00".
                countdownLabel.text = timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");
            }
        }
    }

    void ResetDealCountdown() {
        // NewPlayerDealTime is read as seconds and added to the current UTC time.
        var dealEndTime = DateTime.UtcNow.AddSeconds(PSConstants.NewPlayerDealTime).Ticks.ToString();
        PlayerPrefs.SetString("new_player_deal_time", dealEndTime);
        // Reads the end time back from the string just stored, so the label starts at almost the
        // full duration.
        long diff = Convert.ToInt64(dealEndTime) - DateTime.UtcNow.Ticks;
        TimeSpan timeLeft = TimeSpan.FromTicks(diff);
        countdownLabel.text = timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");
    }

    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason failureReason) {
    }

    public void OnPurchaseComplete(UnityEngine.Purchasing.Product product) {
        // Set before the dialog closes so that OnClose sees the purchase.
        this.purchased = true;
        PSUIManager.Instance.CloseDialog(this.gameObject);
    }

    public void OnClose() {
        Debug.Log("Close new Player Offer");
        if (!this.purchased) {
            // Raised only when the dialog closes without a purchase.
            PSGameNotifications.RaiseNewPlayerDealEvent();
        }
    }

    // Update is called once per frame
    void Update() {
        if (PlayerPrefs.HasKey("new_player_deal_time")) {
            string storedEndTime = PlayerPrefs.GetString("new_player_deal_time");
            long diff = Convert.ToInt64(storedEndTime) - DateTime.UtcNow.Ticks;
            TimeSpan timeLeft = TimeSpan.FromTicks(diff);

            // Unlike Start, Update never restarts the window; it shows "LAST CHANCE" once less
            // than a second remains.
            if (timeLeft.TotalSeconds < 1) {
                countdownLabel.text = "LAST CHANCE";
            }
            else {
                countdownLabel.text = timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");
            }
        }
    }
}
