/*
 * Shows a stored amount as cash by dividing it by 100 and formatting it with the current culture's
 * currency format after "CASH", so 12345 shows as 123.45. Amounts up to Int32.MaxValue are
 * animated with DOTween through the tweenedAmount setter, either over 0.5 seconds or over a time
 * the caller gives. Larger amounts are set at once.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System;

namespace Ixlaria
{
	public class VideoPokerCashDisplay : PSHudResourceDisplay
	{
		public TextMeshProUGUI TextMeshLabel;

		public override long tweenedAmount {
			get { return this.Amount; }
			set {
				this.Amount = value;
				double cashOutCredits = Convert.ToDouble (Amount) / 100;
				TextMeshLabel.text = "CASH " + cashOutCredits.ToString ("C");
			}
		}

		public override void SetDisplayAmount (long changedAmount)
		{    
			if (changedAmount > Int32.MaxValue) {
				this.SetAmount (changedAmount);
			} else {
				DOTween.To (() => this.tweenedAmount, x => this.tweenedAmount = x, changedAmount, 0.5f);
			}
		}

		public void SetDisplayAmountWithTween (long changedAmount, float time)
		{    
			if (changedAmount > Int32.MaxValue) {
				this.SetAmount (changedAmount);
			} else {
				DOTween.To (() => this.tweenedAmount, x => this.tweenedAmount = x, changedAmount, time);
			}
		}

		public override void SetAmount (long changedAmount)
		{
			this.tweenedAmount = changedAmount;    
		}
	}
}
