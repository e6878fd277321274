using TMPro;
using UnityEngine;

namespace Ixlaria
{
    // A friend the player can send a gift to.
    public class SendGiftCell : MonoBehaviour
    {
        public string facebookId;
        public TextMeshProUGUI friendName;

        /// <summary>
        /// facebookId is set by SendGiftsDialog when the cell is made.
        /// </summary>
        public void OnSendGift()
        {
            PSGiftManager.Instance.SendGift(facebookId);
        }
    }
}
