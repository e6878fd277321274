using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ixlaria
{
    // One keno card: the numbers picked on it (1 to 80, at most 10), its bet multiple (1 to 10, bet one steps past 10 to none),
    // the balls it hit in the last game and what they pay per credit bet. Its number cells show the picks and the hits.
    public class KenoPaytableView : MonoBehaviour
    {
        public const int MAX_PICKS = 10;
        public const int MAX_BET_MULTIPLE = 10;

        // What one credit pays: PAYTABLE[numbers picked][numbers hit].
        public static readonly int[][] PAYTABLE =
        {
            new int[] { 0 },
            new int[] { 0, 3 },
            new int[] { 0, 0, 15 },
            new int[] { 0, 0, 2, 46 },
            new int[] { 0, 0, 2, 5, 91 },
            new int[] { 0, 0, 0, 3, 12, 810 },
            new int[] { 0, 0, 0, 1, 6, 100, 1600 },
            new int[] { 0, 0, 0, 1, 2, 15, 100, 5000 },
            new int[] { 0, 0, 0, 0, 0, 10, 70, 500, 10000 },
            new int[] { 0, 0, 0, 0, 1, 4, 50, 200, 2000, 10000 },
            new int[] { 0, 0, 0, 0, 0, 2, 20, 140, 1000, 4000, 10000 }
        };

        public int pickCount;
        public Image[] numberCells;

        private List<int> picks = new List<int>();
        private List<int> hits = new List<int>();
        private int betMultiple;
        private bool lastBallHit;
        private bool bonusMode;
        private bool uiEnabled = true;

        public void SelectNumber(int number)
        {
            if (!uiEnabled)
            {
                return;
            }

            if (picks.Contains(number))
            {
                picks.Remove(number);
            }
            else if (picks.Count < MAX_PICKS)
            {
                picks.Add(number);
            }
            updatePickCount();
            showCells();
        }

        // picks again as many numbers as are picked now, or the most when none are
        public void QuickPick()
        {
            int count = pickCount > 0 ? pickCount : MAX_PICKS;
            picks.Clear();
            while (picks.Count < count)
            {
                int number = Random.Range(1, 81);
                if (!picks.Contains(number))
                {
                    picks.Add(number);
                }
            }
            clearResult();
            updatePickCount();
        }

        public void ClickErase()
        {
            picks.Clear();
            clearResult();
            updatePickCount();
        }

        public void updatePickCount()
        {
            pickCount = picks.Count;
        }

        public int getPickCount()
        {
            return pickCount;
        }

        public void SetBetMultiple(int multiple)
        {
            betMultiple = multiple;
        }

        public int getBetMultiple()
        {
            return betMultiple;
        }

        public void ClickBet1()
        {
            betMultiple = betMultiple >= MAX_BET_MULTIPLE ? 0 : betMultiple + 1;
        }

        public void ClickBetMax()
        {
            betMultiple = MAX_BET_MULTIPLE;
        }

        public bool isPlayable()
        {
            return pickCount > 0 && betMultiple > 0;
        }

        // the paytable row of the picked numbers is in play
        public bool hasActiveWinRow()
        {
            return isPlayable();
        }

        public void resetGame()
        {
            clearResult();
        }

        public void clearResult()
        {
            hits.Clear();
            lastBallHit = false;
            showCells();
        }

        // a drawn ball; true when it is one of this card's numbers
        public bool dropKenoBall(int number, Sequence kenoPick, int position)
        {
            bool hit = picks.Contains(number);
            if (hit)
            {
                hits.Add(number);
                kenoPick.AppendCallback(() =>
                {
                    numberCells[number - 1].color = new Color(1, 0, 0);
                });
            }
            lastBallHit = hit;
            return hit;
        }

        public bool isLastBallHit()
        {
            return lastBallHit;
        }

        // pays per credit bet for the balls hit
        public int getPayout()
        {
            return PAYTABLE[pickCount][hits.Count];
        }

        public void EnterBonusMode()
        {
            bonusMode = true;
        }

        public void ExitBonusMode()
        {
            bonusMode = false;
        }

        public void setUIEnabled(bool isEnabled)
        {
            uiEnabled = isEnabled;
        }

        // picked cells yellow, the others white
        private void showCells()
        {
            for (int i = 0; i < numberCells.Length; i++)
            {
                numberCells[i].color = picks.Contains(i + 1) ? new Color(1, 1, 0) : Color.white;
            }
        }
    }
}
