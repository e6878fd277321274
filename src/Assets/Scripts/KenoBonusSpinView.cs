using TMPro;
using UnityEngine;

namespace Ixlaria
{
    // Shows the bonus spins left and what they have won so far.
    public class KenoBonusSpinView : MonoBehaviour
    {
        public TextMeshProUGUI spinsLeftLabel;
        public TextMeshProUGUI totalWonLabel;

        public void SetSpinsLeft(int spinsLeft)
        {
            spinsLeftLabel.text = spinsLeft.ToString();
        }

        public void SetTotalWon(int totalWon)
        {
            totalWonLabel.text = totalWon.ToString();
        }
    }
}
