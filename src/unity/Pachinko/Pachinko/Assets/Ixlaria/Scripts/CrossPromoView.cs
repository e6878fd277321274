/*
 * Cross-promotion panel that tints its background with a color saved in PlayerPrefs. On click it
 * posts an ad analytics event and opens the Android store page for the configured package.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class CrossPromoView : MonoBehaviour {
	
	public Image background;

	public string iOSApplicationID;
	public string AndroidPackageName;
	public string AmazonPackageName;

	public TextMeshProUGUI adNotice;

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("video_poker_background_color") && background != null) {
			background.color = PlayerPrefsX.GetColor("video_poker_background_color");
			Debug.Log("set the color"+background.color);
		}
	}

	/// <summary>
	/// Repeats the tint on every activation, so a color saved while the panel was hidden takes
	/// effect when it is shown again.
	/// </summary>
	void OnEnable() {

		if(PlayerPrefs.HasKey("video_poker_background_color") && background != null) {
			background.color = PlayerPrefsX.GetColor("video_poker_background_color");
			Debug.Log("set the color"+background.color);
		}
	}
	
	public void ClickPromo() {
		UnityEngine.Analytics.Experimental.AnalyticsEvent.PostAdAction(false, "internal", "Lobby_Native", null);
		Ixlaria.Utility.OpenCrossPromoAndroid(AndroidPackageName);
	}

	// Update is called once per frame
	void Update () {
	}
}
