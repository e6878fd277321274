/*
 * Runs the bonus wheel on WheelBonusCore. Start builds the wedges in a coroutine and links the
 * flipper, and each wedge takes its colour and prize label from the two arrays filled here. A spin
 * starts only while none is running, stops three seconds later on a random wedge, and SpinComplete
 * stores the prize in the flipper and asks the parent BonusGameDialog, if there is one, to show
 * the completion.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Ixlaria
{
	// The bonus game wheel: spins, stops on a random wedge and hands its prize to the flipper.
	public class PrizeWheel : WheelBonusCore
	{
		public GameObject wheelWedge;
		public PrizeFlipper flipper;

		void Start ()
		{
			StartCoroutine (BuildWheel ());
			flipper.setWheelInfo (this);
		}

		public void spinWheel ()
		{
			// Without this guard a second click would start a second SpinAndStop while the first
			// still runs.
			if (!IsSpinning ()) {
				StartCoroutine (SpinAndStop ());
			}
		}

		IEnumerator SpinAndStop ()
		{
			Spin (SpinComplete);
			// WaitForSeconds counts scaled time, so the spin runs longer while Time.timeScale is
			// below 1.
			yield return new WaitForSeconds (3f);
			// The int Range excludes its upper bound: with wheelSections 10, the stop index is 0
			// to 9.
			StartCoroutine (StopSpinAtWedgeIndex (UnityEngine.Random.Range (0, wheelSections)));
		}

		void SpinComplete (long prize)
		{
			flipper.ptsVal = prize;
			BonusGameDialog dialog = GetComponentInParent<BonusGameDialog> ();
			if (dialog != null) {
				dialog.showBonusGameComplete ();
			}
		}

		public override void GetWedgePrefab (int index, Action<GameObject> callback)
		{
			callback (wheelWedge);
		}

		public override void ApplyTreatmentToWedgeAtIndex (GameObject wedgeGO, int index)
		{
			// The index must be below 10, the length of both arrays filled below.
			wedgeGO.GetComponent<Image> ().color = wedgeIndexColors [index];
			wedgeGO.GetComponentInChildren<TextMeshProUGUI> ().text = wheelValues [index].ToString ();
		}

		public override void updateWedgeColor (int i)
		{
		}

		public override Vector3 getGlintOffset ()
		{
			return Vector3.one;
		}

		// the same prizes and colours as the daily bonus wheel
		public override void setWheelValues ()
		{
			wheelValues = new int[] { 10000, 2000, 5000, 1000, 7500, 3000, 9000, 5000, 8000, 1500 };
		}

		public override void setWedgeIndexColors ()
		{
			wedgeIndexColors = new Color[] {
				new Color (1f, 1f, 1f), new Color (1f, 1f, 0f), new Color (0f, 1f, 0f), new Color (1f, 0f, 1f), new Color (0f, 1f, 1f),
				new Color (1f, 0.5f, 0f), new Color (1f, 0f, 0f), new Color (0f, 1f, 0f), new Color (1f, 0f, 1f), new Color (0f, 1f, 1f)
			};
		}
	}
}
