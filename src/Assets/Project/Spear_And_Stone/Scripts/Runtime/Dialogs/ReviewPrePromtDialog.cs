/*
 * Star-rating prompt: the toggles show the chosen rating, and submitting routes to a high or low
 * follow-up dialog. Submitting also stores the rating and app version in PlayerPrefs and sends an
 * analytics event. BonusSystem and BonusButton check the stored "app_rating" to stop offering the
 * prompt and switch to the speed-up flow.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

namespace Ixlaria
{
    public class ReviewPrePromtDialog : MonoBehaviour
    {
        private string kApplicationRatedVersionKey = "app_rated_version";
        private string kApplicationRatingKey = "app_rating";
        
        int selectedRating = 0;

        public Button submitButton;
        public Toggle[] toggles;

        // Use this for initialization
        void Start()
        {
            // Submit stays disabled until SelectRating runs, so a rating of 0 cannot be submitted
            // through the button.
            submitButton.interactable = false;
        }


        //this is the first prompt to get the rating. 
        public void SelectRating(int value)
        {
            selectedRating = value;

            int i = 0;
            Debug.Log("selected rating " + value);

            submitButton.interactable = true;

            // Lights the first value toggles: value 3 turns toggles 0 to 2 on and the rest off.
            foreach (Toggle t in toggles)
            {
                if (i < value)
                {
                    t.isOn = true;
                }
                else
                {
                    t.isOn = false;
                }
                i++;
            }

        }

        public void SubmitRating()
        {
            // Only a rating of 5 or more opens the high dialog; ratings 1 to 4 go to the low
            // dialog.
            if (selectedRating > 4)
            {
                ReviewHighDialog highDiag = PSUIManager.Instance.OpenCustomDialog<ReviewHighDialog>();
                PSDialog dialog = highDiag.GetComponent<PSDialog>();
                dialog.CloseDelegate = onReviewClose;
            }
            else
            {
                ReviewLowDialog lowDiag = PSUIManager.Instance.OpenCustomDialog<ReviewLowDialog>();
                PSDialog dialog = lowDiag.GetComponent<PSDialog>();
                dialog.CloseDelegate = onReviewClose;
            }


            PlayerPrefs.SetInt(kApplicationRatingKey, selectedRating);
            PlayerPrefs.SetString(kApplicationRatedVersionKey, Application.version);

            string eventName = "player.appRating";
            Dictionary<string, object> values = new Dictionary<string, object>();

            values.Add("rating", selectedRating);

            Analytics.CustomEvent(eventName, values);
        }

        /// <summary>
        /// Set on both follow-up dialogs, so the 5000 coins are granted whatever the rating. The
        /// profile is then saved.
        /// </summary>
        void onReviewClose()
        {
            PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
            inventory.Add("coin", 5000);

            PSApplication.SaveProfileToPrefs();
        }



        // Update is called once per frame
        void Update()
        {

        }
    }
}
