/*
 * Shows the balance as a count of credits, where one credit equals the stored bet amount, and
 * keeps an optional cash display in step with the raw balance. A rise in credits is tweened only
 * while the object is active and no purchase has been made. It runs over a time that grows with
 * the win, with a win sound that Update stops once that time has passed. Any other change is
 * applied at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace Ixlaria
{
	public class VideoPokerCreditsDisplay : PSHudResourceDisplay
	{
		public AudioSource winSound;
		private float winSoundTimer = 0;

		public TextMeshProUGUI TextMeshLabel;
		private double betAmount = 1.0;

		public VideoPokerCashDisplay cashDisplay;

		public override long tweenedAmount {
			get { return this.Amount; }
			set {
				this.Amount = value;
				TextMeshLabel.text = "CREDIT " + Amount.ToString ();
			}
		}

		public override void SetDisplayAmount (long changedAmount)
		{    
			betAmount = PlayerPrefsX.GetLong("video_poker_bet");
			// changedAmount is divided as a double and then floored: a balance of 2500 at a bet of
			// 25 gives 100 credits, and 2510 also gives 100.
			double tempCredits = Math.Floor(changedAmount / betAmount);
			long newCredits = Convert.ToInt64 (Math.Floor(tempCredits));

			if (newCredits > Amount && this.gameObject.activeInHierarchy == true && ! PSPurchaseManager.hasPurchase()) { 
				float tweenTime = 0.5f;
				long winCredits = newCredits - Amount;
				// Bigger wins count up for longer: going from 50 to 200 credits is a win of 150,
				// which takes 4 seconds.
				if (winCredits >= 1000) {
					tweenTime = 15f;
				} else if (winCredits >= 400) {
					tweenTime = 10f;
				} else if (winCredits >= 100) {
					tweenTime = 4f;
				} else if (winCredits >= 5) {
					tweenTime = 0.6f;
				} else {
					tweenTime = 0.5f;
				}
				winSoundTimer = tweenTime;
				winSound.Play ();
				// Above Int32.MaxValue, both displays are set without animation, although the win
				// sound still plays.
				if (changedAmount > Int32.MaxValue) {
					if (cashDisplay) {
						cashDisplay.SetAmount (changedAmount);
					}
					this.tweenedAmount = newCredits;
				} else {
					DOTween.To (() => this.tweenedAmount, x => this.tweenedAmount = x, newCredits, tweenTime).SetEase (Ease.Linear);

					if (cashDisplay) {
						cashDisplay.SetDisplayAmountWithTween (changedAmount, tweenTime);
					}
				}
			} else {
				if (cashDisplay) {
					cashDisplay.SetAmount (changedAmount);
				}
				this.tweenedAmount = newCredits;
			}
		}

		public override void SetAmount (long changedAmount)
		{    
			betAmount = PlayerPrefsX.GetLong("video_poker_bet");
			double tempCredits = Math.Floor(changedAmount / betAmount);
			long newCredits = Convert.ToInt64 (Math.Floor(tempCredits));
			this.Amount = newCredits;
			TextMeshLabel.text = "CREDIT " + Amount.ToString ();

			if (cashDisplay) {
				cashDisplay.SetAmount (changedAmount);
			}
		}

		void OnDisable ()
		{
			if (winSound != null) {
				if (winSound.isPlaying == true) {
					winSound.Stop ();
				}
			}
		}

		void Update ()
		{
			winSoundTimer -= Time.deltaTime;
			if (winSound.isPlaying) {
				if (winSoundTimer <= 0 || this.gameObject.activeInHierarchy == false) {
					Debug.Log ("stop the sound");
					winSound.Stop ();
				}
			}
		}
	}
}
