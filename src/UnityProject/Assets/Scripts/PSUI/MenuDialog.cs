/*
 * Mirrors the sound manager's mute flags in two checkboxes and raises the menu event. A checkbox
 * that is on means not muted, and each click saves the flipped flag to PlayerPrefs at once.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

namespace Ixlaria{
	public class MenuDialog : MonoBehaviour {

        public Toggle musicCheckbox;
		public Toggle soundCheckbox;

		public MenuDialog ()
		{
		}

		void Start () {

			// Needs PSSoundManager.instance to exist when Start runs.
			soundCheckbox.isOn = PSSoundManager.instance.muteFx == false;
			musicCheckbox.isOn = PSSoundManager.instance.muteMusic == false;
		}

		public void OnMusicClick()
		{
			Debug.Log ("Settings Dialog - onMusicClick - " + musicCheckbox.isOn);
			// Checkbox on means music plays, so the mute flag is its inverse, and that flag is
			// what gets saved.
			PSSoundManager.instance.muteMusic = musicCheckbox.isOn == false;
			PlayerPrefsX.SetBool("ixlaria_mute_music", PSSoundManager.instance.muteMusic);
			PlayerPrefs.Save ();
		}

		public void OnSoundClick()
		{
			Debug.Log ("Settings Dialog - onSoundClick -" + soundCheckbox.isOn);
			PSSoundManager.instance.muteFx = soundCheckbox.isOn == false;
			PlayerPrefsX.SetBool("ixlaria_mute_sound", PSSoundManager.instance.muteFx);
			PlayerPrefs.Save ();
		}

		public void OnMenuClick(){
			Ixlaria.PSGameNotifications.RaiseMenuEvent();
		}

		public static void MenuDialog_Show()
		{
			Debug.Log("SettingsDialog_Show");
		}

		void OnGUI()
		{
		}

		void Update () {
		}
	}
}
