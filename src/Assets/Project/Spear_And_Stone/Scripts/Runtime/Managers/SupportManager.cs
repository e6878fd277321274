/*
 * Handles player support: it composes a help-request email with diagnostic details and grants coin
 * awards listed for this player in a remote setting. CheckSupportAwards parses that JSON and skips
 * award ids already recorded in PlayerPrefs. For each new award it opens a message dialog through
 * showSupportMessage and records the id. The coins are added only when that dialog is closed.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections.Generic;
using System;


namespace Ixlaria
{
    public class SupportManager : MonoBehaviour
    {
        private static SupportManager instance;
        /// <summary>
        /// Lazily finds an existing SupportManager in the scene. It never creates one, so it
        /// returns null, after a warning, when none exists.
        /// </summary>
        public static SupportManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (SupportManager)FindObjectOfType(typeof(SupportManager));

                    if (instance == null)
                    {
                        Debug.LogWarning(
                            "AdManager needs to be attached to a GameObject in editor mode so a Main Panel can be specified!");
                    }
                }
                return instance;
            }
        }

        public string email = "support@game.example";

        // Use this for initialization
        void Start()
        {

        }


        public void SendSupportEmail(string reportBody, string title)
        {
            string subject = MyEscapeURL("Help Request: " + title);


            
            string userId = string.Empty;
            if (PlayerPrefs.HasKey("user_id"))
            {
                userId = PlayerPrefs.GetString("user_id");
            }

            // The body carries the report plus build, device, session, day, payer and XP details.
            // Version joins Application.version and the build number, so "1.2" and 45 give
            // "1.2.45".
            string body = MyEscapeURL(
                "I need help with the following issue: \n\n" + reportBody + " \r\n\n" +
                "Bundle: " + PSApplication.bundleId + "\n" +
                "Version: " + Application.version + "."+PSApplication.buildNumber+"\n" +
                "Platform: " + Application.platform + "\n" +
                "User ID: " + userId + "\n" +
                "Device Model: " + SystemInfo.deviceModel + "\n" +
                "Operating System: " + SystemInfo.operatingSystem + "\n" +
                "Session: " + PSApplication.GetSessionCount() + "\n" +
                "Day: " + PSApplication.GetDaysSinceInstall() + "\n" +
                "Misc: " + PSApplication.IsPayer() + "\n" +
                "XP: " + PSApplication.GetXp());


            Debug.Log("send support email");


            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        }


        public string MyEscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }

        /// <summary>
        /// Returns fixed sample JSON shaped as user ids mapping to award ids, each mapping to an
        /// object with a message and an amount.
        /// </summary>
        public string getTestDataString()
        {
            return "{ \"user_support_awards\" : {\"bed3eee0-7919-4d88-b07b-da29bfcb3548\" : { \"72\" : { \"message\" : \"i win!\", \"amount\" : 1000 }, \"42\" : { \"message\" : \"i lose!\", \"amount\" : 2000 } }, \"fb55b844-58ba-40cb-bedc-09afa9d599b6\" : { \"91\" : { \"message\" : \"i win!\", \"amount\" : 1000 }, \"19\" : { \"message\" : \"i lose!\", \"amount\" : 2000 } } } }";
        }


        /// <summary>
        /// Expected remote value: top-level keys are user ids, each mapping award ids to objects
        /// with an optional "message" and "amount". userId is empty when none is stored. An empty
        /// setting, unparsable JSON or no entry for this user ends the check with nothing granted.
        /// </summary>
        public void CheckSupportAwards()
        {
            string userId = PlayerPrefs.GetString("user_id");
            string remoteJson = RemoteSettings.GetString("user_support_awards", string.Empty);

            if (remoteJson == null || remoteJson == string.Empty)
            {
                return;
            }

            var dict = Json.Deserialize(remoteJson) as Dictionary<string, object>;
            if (dict == null)
            {
                Debug.Log("error parsing support award json");
                return;
            }



            if (dict.Count > 0 && dict.ContainsKey(userId))
            {
                Debug.Log("support award array found for user " + userId);

                var jsonAwardsArray = dict[userId] as Dictionary<string, object>;

                List<string> awardsProcessed = new List<string>();

                // Ids of awards already shown on this device, kept as a string array under
                // "support_awards_completed". The list is only searched, so duplicates in it do no
                // harm.
                List<string> completedList;

                //get the string array of completed awards from Player prefs
                if (PlayerPrefs.HasKey("support_awards_completed"))
                {
                    string[] completedArray = PlayerPrefsX.GetStringArray("support_awards_completed");
                    completedList = new List<string>(completedArray);
                }


                //there is no completed award list yet so create one.
                else
                {
                    completedList = new List<string>();
                }

                if (jsonAwardsArray == null)
                {
                    Debug.Log("award array is null!");
                    return;
                }

                Debug.Log("award array length: " + jsonAwardsArray.Count);

                foreach (KeyValuePair<string, object> kvp in jsonAwardsArray)
                {
                    var awardData = jsonAwardsArray[kvp.Key] as Dictionary<string, object>;

                    // A non-object award entry returns from the whole method, so later awards in
                    // this call are not processed. Those handled before it are already recorded.
                    if (awardData == null)
                    {
                        Debug.Log("awardData is null for key: " + kvp.Key);
                        return;
                    }

                    //if the award id is NOT in the completed list
                    //then completed it.
                    bool match = false;
                    foreach (string comp in completedList)
                    {
                        if (comp == kvp.Key)
                        {
                            match = true;

                        }
                    }

                    if (!match)
                    {
                        // Amount defaults to 0 when missing. Convert.ToInt64 accepts the parsed
                        // number whatever boxed numeric type it came back as.
                        long amount = 0;
                        if (awardData.ContainsKey("amount"))
                        {
                            amount = Convert.ToInt64(awardData["amount"]);
                        }

                        // Example: message "Thanks" with amount 1000 shows "Thanks 1000"; with no
                        // message it shows "You've been awarded: 1000".
                        string message = "You've been awarded: " + amount;

                        if (awardData.ContainsKey("message"))
                        {
                            message = awardData["message"].ToString();
                            message = message + " " + amount;
                        }

                        Debug.Log("new award found of " + amount);

                        showSupportMessage(message, amount);


                        awardsProcessed.Add(kvp.Key);
                    }

                    // The id is recorded and saved right after the dialog opens, so the award is
                    // marked done before its coins arrive on close.
                    foreach (string s in awardsProcessed)
                    {
                        completedList.Add(s);

                        PlayerPrefsX.SetStringArray("support_awards_completed", completedList.ToArray());
                    }
                    awardsProcessed.Clear();
                }
            }
        }


        /// <summary>
        /// Reuses the award dialog type with a new title and text. The close delegate captures the
        /// amount, adds the coins to the "currency" inventory and saves the profile.
        /// </summary>
        public void showSupportMessage(string message, long amount)
        {
           Debug.Log("C#: Show support message: amount: " + message);

            TapjoyAwardDialog tapjoyDialog = PSUIManager.Instance.OpenCustomDialog<TapjoyAwardDialog>();

            tapjoyDialog.titleLabel.text = "Support Message";

            tapjoyDialog.summaryLabel.text = message;

            var dialog = tapjoyDialog.GetComponent<PSDialog>();
            dialog.CloseDelegate = () =>
            {
                Debug.Log("Closing reward dialog");

                //keep track of the inventory # of coins
                PSInventory profileInventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");

                profileInventory.Add("coin", amount);

                PSApplication.SaveProfileToPrefs();
            };
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
