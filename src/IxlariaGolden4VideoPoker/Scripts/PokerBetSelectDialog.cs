/*
 * Dialog of bet buttons. On start, it disables each button whose labelled amount times 100 is more
 * than the player's coin count. Choosing a bet stores that amount times 100 under
 * "video_poker_bet" and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Ixlaria
{
    public class PokerBetSelectDialog : MonoBehaviour
    {
        public Button[] amountButtons;

        // Start is called before the first frame update
        void Start()
        {
            PSInventory currency = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
            long coin = currency.GetCount("coin");

            foreach (var button in amountButtons)
            {
                // Trim removes these characters only from the ends of the label, so "$0.25" parses
                // as 0.25 and needs 25 coins.
                char[] trimBetChars = {'$', 'o', ' '};
                string betText = button.GetComponentInChildren<TextMeshProUGUI>().text.Trim(trimBetChars);
                float betAmount = System.Convert.ToSingle(betText);
                if (coin < (betAmount) * 100)
                {
                    button.interactable = false;
                }
            }
        }

        public void setBet(TextMeshProUGUI betAmount)
        {
            char[] trimBetChars = {'$', 'o', ' '};
            string betText = betAmount.text.Trim(trimBetChars);
            float betValue = System.Convert.ToSingle(betText);
            // Turns the bet into a whole count in hundredths; Convert.ToInt64 rounds the float to
            // the nearest integer, so 0.25 becomes 25.
            long betAmountValue = System.Convert.ToInt64(betValue * 100f);
            Debug.Log("Store new bet amount " + betAmountValue);
            PlayerPrefsX.SetLong("video_poker_bet", betAmountValue);
            PSUIManager.Instance.CloseDialog(gameObject);
        }

        // Update is called once per frame
        void Update()
        {
        
        }
    }
}
