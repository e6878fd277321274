using System.Collections.Generic;
using UnityEngine;

namespace Ixlaria
{
    // Lists the friends the player can send a gift to, one SendGiftCell each.
    public class SendGiftsDialog : MonoBehaviour
    {
        public SendGiftCell cellTemplate;
        public Transform cellContainer;
        public GameObject noFriendsLabel;

        void Start()
        {
            // A cell is made only for friends EligibleToSendGift; each entry needs "id" and
            // "first_name" strings.
            foreach (object friend in PSFacebookManager.Instance.GetPlayingFriends())
            {
                Dictionary<string, object> friendData = (Dictionary<string, object>)friend;
                string facebookId = friendData["id"] as string;
                if (PSFacebookManager.Instance.EligibleToSendGift(facebookId))
                {
                    SendGiftCell cell = Instantiate(cellTemplate, cellContainer);
                    cell.facebookId = facebookId;
                    cell.friendName.text = friendData["first_name"] as string;
                    cell.gameObject.SetActive(true);
                }
            }
            UpdateCellDisplay();
        }

        // the cells of friends just sent a gift are gone; say so when none are left
        public void UpdateCellDisplay()
        {
            // Only active objects count, so an inactive template is skipped; Destroy takes effect
            // at the end of the frame, so a cell destroyed this frame still counts.
            int cellCount = cellContainer.GetComponentsInChildren<SendGiftCell>().Length;
            noFriendsLabel.SetActive(cellCount == 0);
        }
    }
}
