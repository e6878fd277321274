/*
 * Opens a prefilled mailto link so a player who gave a low rating can send feedback along with
 * build, platform, user and device details.
 */
using UnityEngine;

namespace Ixlaria
{
    public class ReviewLowDialog : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        public void SendSupportEmail()
        {
            string emailaddress = "support@game.example";
            string subject = MyEscapeURL("Rating Feedback");

            string userId = string.Empty;
            if (PlayerPrefs.HasKey("user_id"))
            {
                userId = PlayerPrefs.GetString("user_id");
            }

            // User ID stays empty when no "user_id" is stored. The whole body, line breaks
            // included, is escaped once before it goes into the URL.
            string body = MyEscapeURL("Here are some suggestions for the game: \n\n [Type details here] \r\n\n" +
                "Bundle: " + PSApplication.bundleId + "\n" +
                "Build Number: " + PSApplication.buildNumber + "\n" +
                "Platform: " + Application.platform + "\n" +
                "User ID: " + userId + "\n" +
                "Device Model: " + SystemInfo.deviceModel + "\n" +
                "Operating System: " + SystemInfo.operatingSystem);
            Debug.Log("send support email");
            Application.OpenURL("mailto:" + emailaddress + "?subject=" + subject + "&body=" + body);
        }




        string MyEscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
