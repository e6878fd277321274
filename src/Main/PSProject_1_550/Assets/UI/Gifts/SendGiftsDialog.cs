using UnityEngine;

namespace Ixlaria
{
    // Lists the friends the player can send a gift to, one SendGiftCell each.
    public class SendGiftsDialog : MonoBehaviour
    {
        public GameObject noFriendsLabel;

        // the cells of friends just sent a gift are gone; say so when none are left
        public void UpdateCellDisplay()
        {
            int cellCount = GetComponentsInChildren<SendGiftCell>().Length;
            if (noFriendsLabel != null)
            {
                noFriendsLabel.SetActive(cellCount == 0);
            }
        }
    }
}
