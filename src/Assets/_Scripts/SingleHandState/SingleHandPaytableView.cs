/*
 * Builds and drives a paytable that has a column of hand names beside one column per bet multiple,
 * with labels instantiated from a template at run time. setVideoPokerGame must run before
 * HighlightWin, because it stores the game and creates the labels that HighlightWin later finds by
 * name. Both methods walk the paytable in the same descending payout order. OnBet1 and OnBet5 move
 * the selected column, kept in the inherited currentPayboxIndex, and refresh the on-screen bet
 * label. ClearWin and HighlightWin recolour label text to show a win.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Linq;

namespace Ixlaria
{
	public class SingleHandPaytableView : VideoPokerPaytableView
	{
		/// <summary>
		/// Column i lists each payout multiplied by i + 1, so the selected box index is the bet
		/// multiple minus one.
		/// </summary>
		public Image[] payBoxes;
		public Image payoutTitleBox;
		public TextMeshPro paytableLineLabel;

		private Color blue = new Color (0.0f, 0.0f, 0.25f);
		private Color red = new Color (1.0f, 0.0f, 0.0f);
		/// <summary>
		/// Every label instantiated by setVideoPokerGame is kept here so that ClearLabels can
		/// destroy it before a rebuild.
		/// </summary>
		private List<TextMeshPro> labels = new List<TextMeshPro> ();

		// Use this for initialization
		void Start ()
		{
		}

		/// <summary>
		/// All five boxes are reset before the selected one is painted red, which leaves exactly
		/// one highlighted; the five direct indexes need payBoxes to hold at least five entries.
		/// </summary>
		void OnEnable ()
		{	
			payBoxes [0].color = blue;
			payBoxes [1].color = blue;
			payBoxes [2].color = blue;
			payBoxes [3].color = blue;
			payBoxes [4].color = blue;
			payBoxes [currentPayboxIndex].color = red;

			payoutTitleBox.color = blue;
		}

		/// <summary>
		/// Without this, a second setVideoPokerGame call would stack a new set of labels over the
		/// old ones.
		/// </summary>
		void ClearLabels ()
		{
			labels.ForEach ((TextMeshPro child) => {
				Destroy (child.gameObject);
			});
			labels.Clear ();
		}

		public override void setVideoPokerGame (VideoPokerGame game)
		{
			TextMeshPro onscreenButtonLabel = GameObject.Find ("BetMultiplierLabel").GetComponent<TextMeshPro> ();
			onscreenButtonLabel.text = "BET " + (currentPayboxIndex + 1).ToString ();

			videoPokerGame = game;
			int payoutIndex = 0;
			if (labels.Count > 0) {
				ClearLabels ();
			}
			// OrderBy followed by Reverse puts the highest payout first and reverses the original
			// order among equal payouts; HighlightWin repeats this exact ordering.
			var sortedPayDict = videoPokerGame.paytable.OrderBy (kvp => kvp.Value.payout).Reverse ();
			foreach (KeyValuePair<VideoPokerGame.PokerHandType,VideoPokerGame.PaytableItem> kvp in sortedPayDict) {
				// Rows are made only for positive payouts, and payoutIndex counts the rows shown.
				// Since the order is descending, those entries come first, so their indices match
				// the ones HighlightWin counts.
				if (kvp.Value.payout > 0) {
					// The height is split with integer division over every paytable entry,
					// including those not shown: a 300-unit box with 10 entries gives 30 per line.
					int lineHeight = (int)payoutTitleBox.rectTransform.rect.height / videoPokerGame.paytable.Count;
					paytableLineLabel.textContainer.height = lineHeight;
					// With a height of 300 and lines of 30, globalTop is -150 + 15 = -135, so row
					// 0 sits at y 135 and row 1 at 105.
					float globalTop = -((int)payoutTitleBox.rectTransform.rect.height / 2) + paytableLineLabel.textContainer.height / 2.0f;
					TextMeshPro textLabel = Instantiate (paytableLineLabel);
					labels.Add (textLabel);
					// HighlightWin looks this label up by this exact name, and the same applies to
					// the PayoutColumn names below.
					textLabel.name = "PayoutName" + payoutIndex.ToString ();
					textLabel.text = kvp.Value.name;
					textLabel.transform.parent = payoutTitleBox.gameObject.transform;
					textLabel.transform.localPosition = new Vector3 (0.0f, -globalTop - payoutIndex * textLabel.textContainer.height, 0.0f);
					textLabel.transform.localScale = payoutTitleBox.gameObject.transform.localScale;
					textLabel.textContainer.width = (int)payoutTitleBox.rectTransform.rect.width - 10;
					textLabel.alignment = TextAlignmentOptions.Left;

					int payoutForBet = kvp.Value.payout;
					int payoutColumn = 0;
					foreach (Image payoutBox in payBoxes) {
						TextMeshPro payoutHandLabel = Instantiate (paytableLineLabel);
						labels.Add (payoutHandLabel);
						payoutHandLabel.name = "PayoutColumn" + payoutColumn + "Item" + payoutIndex.ToString ();
						// A payout of 250 in column 4 shows 250 × 5 = 1250.
						payoutHandLabel.text = (payoutForBet * (payoutColumn + 1)).ToString ();
						payoutHandLabel.transform.parent = payoutBox.gameObject.transform;
						payoutHandLabel.transform.localPosition = new Vector3 (0.0f, -globalTop - payoutIndex * textLabel.textContainer.height, 0.0f);
						payoutHandLabel.transform.localScale = payoutBox.gameObject.transform.localScale;
						payoutHandLabel.textContainer.width = payoutBox.rectTransform.rect.width - 10;
						payoutHandLabel.textContainer.height = textLabel.textContainer.height;
						payoutHandLabel.alignment = TextAlignmentOptions.Right;
						payoutColumn++;
					}

					payoutIndex++;
				}
			}
		}

		public override void OnBet1 ()
		{
			payBoxes [currentPayboxIndex].color = blue;
			currentPayboxIndex++;
			// The selection wraps past the last box: with five boxes, index 4 steps to 0.
			if (currentPayboxIndex == payBoxes.Length) {
				currentPayboxIndex = 0;
			}
			payBoxes [currentPayboxIndex].color = red;

			TextMeshPro onscreenButtonLabel = GameObject.Find ("BetMultiplierLabel").GetComponent<TextMeshPro> ();
			onscreenButtonLabel.text = "BET " + (currentPayboxIndex + 1).ToString ();
		}

		public override void OnBet5 ()
		{
			payBoxes [currentPayboxIndex].color = blue;
			// This jumps straight to the fifth column, then raises the deal event, so a bet-five
			// press also starts a deal.
			currentPayboxIndex = 4;
			payBoxes [currentPayboxIndex].color = red;

			TextMeshPro onscreenButtonLabel = GameObject.Find ("BetMultiplierLabel").GetComponent<TextMeshPro> ();
			onscreenButtonLabel.text = "BET " + (currentPayboxIndex + 1).ToString ();

            PSGameNotifications.RaiseVideoPokerDealEvent();
		}

		public override void ClearWin ()
		{
			// Every label under the title box and under each pay box is set back to yellow, which
			// undoes the white from HighlightWin.
			TextMeshPro[] paycells = payoutTitleBox.GetComponentsInChildren<TextMeshPro> ();
			foreach (TextMeshPro cell in paycells) {
				cell.color = new Color (1.0f, 1.0f, 0);
			}

			foreach (Image payoutBox in payBoxes) {
				TextMeshPro[] payoutCells = payoutBox.GetComponentsInChildren<TextMeshPro> ();
				foreach (TextMeshPro cell in payoutCells) {
					cell.color = new Color (1.0f, 1.0f, 0);
				}
			}
		}
		public override void HighlightWin (VideoPokerGame.PokerHandType winningHand)
		{
			int index = 0;
			var sortedPayDict = videoPokerGame.paytable.OrderBy (kvp => kvp.Value.payout).Reverse ();
			foreach (KeyValuePair<VideoPokerGame.PokerHandType,VideoPokerGame.PaytableItem> kvp in sortedPayDict) {
				// index counts every entry, but positive-payout entries lead the order, so for
				// them it equals the row number used when the labels were named.
				if (winningHand == kvp.Key) {
					string payoutName = "PayoutName" + index.ToString ();

					TextMeshPro payoutNameLabel = GameObject.Find (payoutName).GetComponent<TextMeshPro> ();
					payoutNameLabel.color = new Color (1.0f, 1.0f, 1.0f);

					// Only the cell in the currently selected bet column is highlighted.
					string columnName = "PayoutColumn" + currentPayboxIndex + "Item" + index.ToString ();
					TextMeshPro payoutValueLabel = GameObject.Find (columnName).GetComponent<TextMeshPro> ();
					payoutValueLabel.color = new Color (1.0f, 1.0f, 1.0f);
				}	
				index++;
			}	


		}

		// Update is called once per frame
		void Update ()
		{
		}
	}
}
