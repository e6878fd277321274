using TMPro;
using UnityEngine;

namespace Ixlaria
{
    // The gifts button; its badge shows how many gifts wait to be opened.
    public class GiftsButton : MonoBehaviour
    {
        public GameObject badge;
        public TextMeshProUGUI badgeLabel;

        public void InitBadge()
        {
            int giftCount = PSGiftManager.Instance.GetGiftCount();
            badge.SetActive(giftCount > 0);
            badgeLabel.text = giftCount.ToString();
        }
    }
}
