using DG.Tweening;
using UnityEngine;

namespace Ixlaria
{
    // The control card: sums the bets and the wins of the keno cards in play.
    public class KenoPaytableSwitch : MonoBehaviour
    {
        public KenoPaytableView[] kenoCards;

        public int totalBet { get; private set; }
        public int totalWin { get; private set; }

        private bool picking;

        public void Refresh()
        {
            totalBet = 0;
            foreach (KenoPaytableView card in kenoCards)
            {
                if (card.isPlayable())
                {
                    totalBet += card.getBetMultiple();
                }
            }
        }

        public void clearResult()
        {
            totalWin = 0;
        }

        public void setPicking(bool isPicking)
        {
            picking = isPicking;
        }

        // the cards record their own hits; the control card sums their payouts in showPayout
        public void dropKenoBall(int number, Sequence kenoPick, int position)
        {
        }

        public void showPayout()
        {
            totalWin = 0;
            foreach (KenoPaytableView card in kenoCards)
            {
                if (card.getPickCount() > 0)
                {
                    totalWin += card.getPayout() * card.getBetMultiple();
                }
            }
        }
    }
}
