/*
 * Sets up a ten-wedge bonus wheel on top of WheelBonusCore: it supplies the wedge prefab, fixed
 * coin values and colors, and labels each built wedge with its value and color. Start builds the
 * wheel in a coroutine and passes this wheel to the flipper. Stop picks a random wedge and hands
 * it to the base class's stop coroutine, but only while the wheel is spinning.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class DailyBonusWheel : WheelBonusCore {

	public GameObject wheelWedge;
    public WheelBonusFlipper flipper;


	void Start() {
		StartCoroutine( "BuildWheel" );

		flipper.setWheelInfo(this);



	}

	public override void GetWedgePrefab(int index, Action<GameObject> callback) {
		callback (wheelWedge);
	}

	public override void updateWedgeColor(int i) {
		// the object will already show the color.
	}

	public override void ApplyTreatmentToWedgeAtIndex(GameObject wedgeGO, int index) {


		// The index must stay within 0–9, because both arrays hold ten entries.
		wedgeGO.GetComponent<Image> ().color = wedgeIndexColors [index];
		wedgeGO.GetComponentInChildren<TextMeshProUGUI> ().text = wheelValues [index].ToString ();
	}
	
	public override Vector3 getGlintOffset() {
		return new Vector3(1,1);
	}


	public void Stop() {
		System.Random rnd = new System.Random ();
		// The upper bound of Next is exclusive, so the result is 0–9, one for each wedge.
		int wedgeIndex = rnd.Next (0, 10);
		if (IsSpinning ()) {
			
			StartCoroutine (StopSpinAtWedgeIndex (wedgeIndex));
			
		}
	}

	public override void setWheelValues ()
	{
		// default wheel values, so we can use all the 3 wheels in a scene
		wheelValues = new int[10];
		// Indices 2 and 7 both hold 5000, so Stop's uniform pick lands on a 5000 wedge 2 times in
		// 10.
		wheelValues[0] = 10000;
		wheelValues[1] = 2000;
		wheelValues[2] = 5000;
		wheelValues[3] = 1000;
		wheelValues[4] = 7500;
		wheelValues[5] = 3000;
		wheelValues[6] = 9000;
		wheelValues[7] = 5000;
		wheelValues[8] = 8000;
		wheelValues[9] = 1500;
	}

	// default colors, so we can use all the 3 wheels in a scene
	public override void setWedgeIndexColors ()
	{
		wedgeIndexColors = new Color[10];
		wedgeIndexColors[0] = new Color(1f, 1f, 1f);
		wedgeIndexColors[1] = new Color(1f, 1f, 0f);
		wedgeIndexColors[2] = new Color(0f, 1f, 0f);
		wedgeIndexColors[3] = new Color(1f, 0f, 1f);
		wedgeIndexColors[4] = new Color(0f, 1f, 1f);
		wedgeIndexColors[5] = new Color(1f, 0.5f, 0f);
		wedgeIndexColors[6] = new Color(1f, 0f, 0f);
		wedgeIndexColors[7] = new Color(0f, 1f, 0f);
		wedgeIndexColors[8] = new Color(1f, 0f, 1f);
		wedgeIndexColors[9] = new Color(0f, 1f, 1f);
	}

	public override IEnumerator BuildDecor ()
	{
		yield return null;
	}


}
