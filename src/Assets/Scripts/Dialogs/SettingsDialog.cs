/*
 * Lets the player toggle music and sound through PSGameSoundControl and open the rating page. The
 * static show handler, linked to UIOpenSettingsDialog by HookEngineEvent, opens the dialog, sets
 * both toggles from the saved "game_sound" and "game_music" prefs, logs a screen visit and fills
 * the optional version label.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;

namespace Ixlaria
{
	public class SettingsDialog : MonoBehaviour
	{
		public Toggle musicCheckbox;
		public Toggle soundCheckbox;
		public TextMeshProUGUI versionLabel;

        public string ratingsUrlIos;
        public string ratingsUrlAndroid;
        public string ratingsUrlWeb;

        // Use this for initialization
        void Start()
		{

		}

		public void onMusicClick ()
		{
			Debug.Log("Settings Dialog - onMusicClick - " + musicCheckbox.isOn);
			// Passes the toggle's state after the click, so the saved setting follows the
			// checkbox.
			PSGameSoundControl.instance.setMusic (musicCheckbox.isOn);
		}

		public void onSoundClick ()
		{
			Debug.Log("Settings Dialog - onSoundClick -" + soundCheckbox.isOn);
			PSGameSoundControl.instance.setSound (soundCheckbox.isOn);
		}

		public void openRatingsURL ()
		{
			Debug.Log ("Sound Dialog - opensRatingsUrl");
            Utility.OpenRatePage();
		}

		 

		public static void HookEngineEvent()
		{
			PSEngineNotifications.UIOpenSettingsDialog += SettingsDialog_Show;
		}

		static private void SettingsDialog_Show()
		{
			Debug.Log("SettingsDialog_Show");
			var settingsDialog = PSUIManager.Instance.OpenCustomDialog<SettingsDialog>();
			// Reads the saved prefs each time the dialog opens, so the toggles match the stored
			// values.
			settingsDialog.soundCheckbox.isOn = PlayerPrefsX.GetBool("game_sound");
			settingsDialog.musicCheckbox.isOn = PlayerPrefsX.GetBool("game_music");

			UnityEngine.Analytics.Experimental.AnalyticsEvent.ScreenVisit(UnityEngine.Analytics.Experimental.ScreenName.Settings, null);

			// The label is optional; dialogs without one skip this step.
			if (settingsDialog.versionLabel != null)
			{
				// Joins the app version and build number with a dot, so version "1.2" and build 45
				// give "Version 1.2.45".
				settingsDialog.versionLabel.text = "Version " + Application.version + "." + PSApplication.buildNumber;
			}
		}

        public void ClickReferrer()
        {
        }

    }
}
