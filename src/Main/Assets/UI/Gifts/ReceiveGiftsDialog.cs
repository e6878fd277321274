/*
 * Builds one gift cell in Start for the default gift, if the gift manager has one, and then one
 * for each stored gift request whose id is not listed under the "requests_to_delete" preference.
 * Every cell gets the same giftAmount. OnCollect pays the cell's amount into the currency
 * inventory, saves the profile, consumes the gift, refreshes the gifts button badge and removes
 * the cell.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixlaria
{
    // Lists the gifts waiting for the player, one ReceiveGiftCell each; collecting one adds its coins.
    public class ReceiveGiftsDialog : MonoBehaviour
    {
        public ReceiveGiftCell cellTemplate;
        public Transform cellContainer;
        /// <summary>
        /// This one value is given to every cell, the default gift included.
        /// </summary>
        public int giftAmount = 1000;

        void Start()
        {
            if (PSGiftManager.Instance.HasDefaultGift())
            {
                AddCell("default", PSFacebookManager.FriendID, PSFacebookManager.FriendName);
            }
            List<string> deleteList = new List<string>();
            // Without the HasKey check a missing key would be read. With it, an absent list leaves
            // deleteList empty, so every request gets a cell.
            if (PlayerPrefs.HasKey("requests_to_delete"))
            {
                deleteList.AddRange(PlayerPrefsX.GetStringArray("requests_to_delete"));
            }
            foreach (object request in PSGiftManager.Instance.GetGifts().Values)
            {
                // Each gift value must be a dictionary holding "id" and a "from" dictionary with
                // "id" and "name". Any other shape makes these casts throw, while "as string"
                // turns a non-string id or name into null.
                Dictionary<string, object> reqInfo = (Dictionary<string, object>)request;
                Dictionary<string, object> from = (Dictionary<string, object>)reqInfo["from"];
                if (!deleteList.Contains(reqInfo["id"] as string))
                {
                    AddCell(reqInfo["id"] as string, from["id"] as string, from["name"] as string);
                }
            }
        }

        void AddCell(string giftId, string fromId, string friendName)
        {
            ReceiveGiftCell cell = Instantiate(cellTemplate, cellContainer);
            cell.SetGiftId(giftId);
            cell.SetFromId(fromId);
            cell.SetFriendName(friendName);
            cell.SetAmount(giftAmount);
            // "N0" groups digits and drops decimals, so under an English culture 1000 shows as
            // "1,000".
            cell.SetAmountText(giftAmount.ToString("N0"));
            // The clone keeps the template's active state, so it is switched on here.
            cell.gameObject.SetActive(true);
        }

        public void OnCollect(ReceiveGiftCell cell)
        {
            Debug.Log("collect gift " + cell.GetGiftId());
            // The coins are added and the profile saved before the gift is consumed and its cell
            // destroyed.
            PSGlobals.GetManager<PSPlayer>().GetInventory("currency").Add(PSConstants.GameCurrencyName, cell.amount);
            PSApplication.SaveProfileToPrefs();
            PSGiftManager.Instance.ConsumeGift(cell.GetGiftId());
            FindObjectOfType<GiftsButton>().InitBadge();
            Destroy(cell.gameObject);
        }
    }
}
