using UnityEngine;

public class DailyBonusButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Visible only while DailyBonusManager reports a bonus; OnClick hides it again.
		if (DailyBonusManager.Instance.isDailyBonusAvailable ()) {
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
	}
	
	public void OnClick() {
		gameObject.SetActive (false);
		// open up the Daily Bonus UI
		Ixlaria.PSUIManager.Instance.OpenCustomDialog<DailyBonusDialog>();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
