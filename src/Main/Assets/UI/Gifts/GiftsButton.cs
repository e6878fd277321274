using TMPro;
using UnityEngine;

namespace Ixlaria
{
    // The gifts button; its badge shows how many gifts wait to be opened.
    // A click opens the gifts, or offers the Facebook login while the player is logged out.
    public class GiftsButton : MonoBehaviour
    {
        public GameObject badge;
        public TextMeshProUGUI badgeLabel;
        public PSDialog giftsDialog;
        public PSDialog loginDialog;

        public void OnClick()
        {
            PSUIManager.Instance.OpenDialog(PSFacebookManager.Instance.IsLoggedIn() ? giftsDialog : loginDialog);
        }

        /// <summary>
        /// Hidden at zero, which includes every logged-out state, since GetGiftCount then gives 0.
        /// </summary>
        public void InitBadge()
        {
            int giftCount = PSGiftManager.Instance.GetGiftCount();
            badge.SetActive(giftCount > 0);
            badgeLabel.text = giftCount.ToString();
        }
    }
}
