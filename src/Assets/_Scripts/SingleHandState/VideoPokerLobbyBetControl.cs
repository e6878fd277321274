/*
 * Shows the stored video poker bet and refreshes the credits display whenever that bet may have
 * changed. This happens once at Start and again each time the bet selection dialog closes, through
 * its CloseDelegate.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Ixlaria
{
    public class VideoPokerLobbyBetControl : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            OnChangeBetClosed();
        }

        public void OnChangeBetButton()
        {
            PokerBetSelectDialog dialog = PSUIManager.Instance.OpenCustomDialog<PokerBetSelectDialog>();
            PSDialog psDialog = dialog.GetComponent<PSDialog>();
            psDialog.CloseDelegate = OnChangeBetClosed;
        }

        public void OnChangeBetClosed()
        {
            long newBet = PlayerPrefsX.GetLong("video_poker_bet");
            // The stored bet is in hundredths: with the ".##" format, 25 shows as "$.25" and 500
            // as "$5".
            float newVisibleBet = (float)newBet / 100.0f;

            TextMeshPro onscreenButtonLabel = GameObject.Find("BetAmountLabel").GetComponent<TextMeshPro>();
            onscreenButtonLabel.text = "$" + newVisibleBet.ToString(".##");
            Debug.Log("OnChangeBetClosed Read and Set new bet amount " + newVisibleBet);

            PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
            long displayAmount = inventory.GetCount("coin");
            // The coin count is passed again so that the credits display divides it by the new
            // bet.
            PSHudResourceDisplay videoPokerCreditsDisplay = GameObject.Find("CreditsDisplay").GetComponent<PSHudResourceDisplay>();
            videoPokerCreditsDisplay.SetAmount(displayAmount);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
