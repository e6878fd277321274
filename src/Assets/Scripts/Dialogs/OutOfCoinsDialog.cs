/*
 * Logs the player's coin balance to Unity Analytics when the out-of-coins dialog starts.
 * DisplayButtons shows the OK button and hides the "no thanks" and new slot buttons, finding each
 * by GameObject name. The OK button also logs the current balance when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixlaria
{
	public class OutOfCoinsDialog : MonoBehaviour
	{
		private Button okButton;
		private Button noThanksButton;
		private Button newSlotButton;
		// Use this for initialization
		void Start()
		{
			Debug.Log("Start OutOfCoinsDialog");

			// Reads the "coin" count from the "currency" inventory at the moment the dialog
			// starts.
			PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
			long coins = inventory.GetCount("coin");
			UnityEngine.Analytics.Analytics.CustomEvent("economy.outOfCurrency", new System.Collections.Generic.Dictionary<string, object>
			  {
				  { "coin", coins }
			  });
		}

		public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason failureReason)
		{

		}

		public void OnPurchaseComplete(UnityEngine.Purchasing.Product product)
		{

		}

		public void DisplayButtons(int currentLevel)
		{
			// show or hide the okButton
			okButton = GameObject.Find("OkButton").GetComponent<Button>();

			if (okButton)
			{
				okButton.gameObject.SetActive(true);
				// Each call to DisplayButtons adds another listener, and the balance is read when
				// the button is clicked, not when the listener is added.
				okButton.onClick.AddListener(delegate ()
				{
					PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
					long coins = inventory.GetCount("coin");
					UnityEngine.Analytics.Analytics.CustomEvent("economy.openIAPFromOutOfCoins", new System.Collections.Generic.Dictionary<string, object>
					  {
						  { "coin", coins }
					  });
				});
			}

			noThanksButton = GameObject.Find("NoThanksButton").GetComponent<Button>();

			if (noThanksButton)
			{
				noThanksButton.gameObject.SetActive(false);
			}

			newSlotButton = GameObject.Find("NewSlotButton").GetComponent<Button>();

			if (newSlotButton)
			{
				newSlotButton.gameObject.SetActive(false);
			}
		}
	}
}
