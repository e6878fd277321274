/*
 * Builds and updates the multihand paytable. setVideoPokerGame creates one MultihandPaytableItem
 * per paytable entry, ordered from highest payout down, and stacks them in two columns. The bet
 * buttons change the shared index currentPayboxIndex (0–4). Every row uses that index plus one as
 * its multiple, and the "BetMultiplierLabel" text shows it as "BET n". ClearWin zeroes every row's
 * count, and HighlightWin adds one to each row whose hand type matches, so the counts tally wins
 * until they are cleared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

namespace Ixlaria
{
    public class MultihandPaytableView : VideoPokerPaytableView
    {
        public RectTransform leftPaytable;
        public RectTransform rightPaytable;

        public MultihandPaytableItem paytableItem;

        /// <summary>
        /// Rows created by setVideoPokerGame; they are destroyed and replaced whenever a new game
        /// is set.
        /// </summary>
        List<MultihandPaytableItem> paylines = new List<MultihandPaytableItem>();

        // Start is called before the first frame update
        void Start()
        {
        }

        void ClearPaylines()
        {
            // Destroys each row's GameObject before emptying the list, so old rows do not stay in
            // the columns.
            paylines.ForEach(child => { Destroy(child.gameObject); });
            paylines.Clear();
        }

        public override void setVideoPokerGame(VideoPokerGame game)
        {
            videoPokerGame = game;

            if (paylines.Count > 0)
            {
                ClearPaylines();
            }

            // OrderBy then Reverse puts the highest payout first; rows with equal payouts come out
            // in the reverse of their sorted order.
            var sortedPaytable = videoPokerGame.paytable.OrderBy(kvp => kvp.Value.payout).Reverse();
            // The left column takes the larger half: with 11 entries, as in WhiteHotAces, the left
            // column gets 6 rows and the right gets 5.
            int leftSideCount = Mathf.CeilToInt((float)sortedPaytable.Count() / 2f);
            int rightSideCount = Mathf.FloorToInt((float)sortedPaytable.Count() / 2f);

            TextMeshPro payboxText = GameObject.Find("BetMultiplierLabel").GetComponent<TextMeshPro>();
            // Shows the current multiple, e.g. index 0 shows "BET 1".
            payboxText.text = "BET " + (currentPayboxIndex + 1);

            int rightPayCount = 0;
            int leftPayCount = 0;
            // Gap between rows, in the column's local units.
            float paydivMargin = 4f;
            int i = 0;

            foreach (var pair in sortedPaytable)
            {
                MultihandPaytableItem payline;
                payline = Instantiate(paytableItem);
                payline.nameLabel.text = pair.Value.name;
                payline.setValue(pair.Value.payout);
                // The name is set before setMultiple because setMultiple refreshes the value label
                // only when a name is present.
                payline.setMultiple(currentPayboxIndex + 1);
                payline.setCount(0);
                payline.winResult = pair.Key;
                payline.GetComponent<UnityEngine.UI.Image>().color = pair.Value.color;

                // The first leftSideCount rows, which have the highest payouts, go to the left
                // column.
                if (i < leftSideCount)
                {
                    payline.transform.SetParent(leftPaytable);
                    // Each slot is the column height plus one margin, divided by the row count,
                    // and each row is one slot minus the margin, so n rows and n-1 gaps fill the
                    // column. Example: a 300-high column with 6 rows gives slots of 304/6 ≈ 50.67
                    // and rows ≈ 46.67 tall.
                    float paydivHeight = (leftPaytable.rect.height + paydivMargin) / leftSideCount;
                    payline.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, paydivHeight - paydivMargin);
                    payline.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, leftPaytable.rect.width);
                    payline.transform.localScale = leftPaytable.transform.localScale;
                    // Row k is centred at height/2 - slot/2 - k*slot, shifted up by one margin, so
                    // rows run downward from the top of the column.
                    payline.transform.localPosition = new Vector3(0, -paydivHeight / 2 + leftPaytable.rect.height / 2 - leftPayCount * paydivHeight + paydivMargin, 0);
                    leftPayCount++;
                }
                else
                {
                    payline.transform.SetParent(rightPaytable);
                    // Same layout as the left column, using the right column's size and its own
                    // row count.
                    float paydivHeight = (rightPaytable.rect.height + paydivMargin) / rightSideCount;
                    payline.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, paydivHeight - paydivMargin);
                    payline.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rightPaytable.rect.width);
                    payline.transform.localScale = rightPaytable.transform.localScale;
                    payline.transform.localPosition = new Vector3(0, -paydivHeight / 2 + rightPaytable.rect.height / 2 - rightPayCount * paydivHeight + paydivMargin, 0);
                    rightPayCount++;
                }
                paylines.Add(payline);
                i++;
            }

        }

        public override void OnBet1()
        {
            // Bet One cycles the index through 0–4, so the multiple runs from 1 to 5 and wraps
            // back to 1 after 5.
            currentPayboxIndex++;
            if (currentPayboxIndex == 5)
                currentPayboxIndex = 0;

            foreach (var payline in paylines)
            {
                payline.setMultiple(currentPayboxIndex + 1);
            }

            TextMeshPro payboxText = GameObject.Find("BetMultiplierLabel").GetComponent<TextMeshPro>();
            payboxText.text = "BET " + (currentPayboxIndex + 1);
        }

        public override void OnBet5()
        {
            // Max bet fixes the multiple at 5 and also raises the deal notification, which OnBet1
            // does not.
            currentPayboxIndex = 4;

            foreach (var payline in paylines)
            {
                payline.setMultiple(currentPayboxIndex + 1);
            }

            PSGameNotifications.RaiseVideoPokerDealEvent();

            TextMeshPro payboxText = GameObject.Find("BetMultiplierLabel").GetComponent<TextMeshPro>();
            payboxText.text = "BET " + (currentPayboxIndex + 1);
        }

        public override void ClearWin()
        {
            foreach (var payline in paylines)
            {
                // Resets every row's tally to zero.
                payline.setCount(0);
            }

        }

        public override void HighlightWin(VideoPokerGame.PokerHandType winningHand)
        {
            foreach (var payline in paylines)
            {
                // Every row with the matching hand type gets one more win; a hand type with no row
                // changes nothing.
                if (payline.winResult == winningHand)
                {
                    payline.addWin();
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
