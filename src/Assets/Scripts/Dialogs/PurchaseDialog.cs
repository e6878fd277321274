/*
 * Opens the premium store dialog when the engine raises UIOpenPurchaseDialog, and logs a
 * store-open analytics event with the current coin balance. Closing it through closePurchaseDialog
 * may chain into the special offer dialog, depending on AdManager.ShouldShowOffer.
 */
using UnityEngine;

namespace Ixlaria
{
	public class PurchaseDialog : MonoBehaviour
	{
		void Start()
		{
		}

		public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason failureReason)
		{

		}

		public void OnPurchaseComplete(UnityEngine.Purchasing.Product product)
		{

		}

		public void closePurchaseDialog()
		{
			// Closes through the child close button component, so the usual close handling runs
			// before any offer opens.
			this.gameObject.GetComponentInChildren<PSButtonCloseDialog>().OnClick();

			Debug.Log("closePurchaseDialog");

			// ShouldShowOffer increments "special_offer_seen" whenever it returns true, so each
			// call counts one showing.
			if (AdManager.Instance.ShouldShowOffer())
			{
				AdManager.Instance.ShowOffer();
			}
		}

		public static void HookEngineEvent()
		{
			Debug.Log("HookEngineEvent");
			// Must be called once; each extra call adds another subscription.
			PSEngineNotifications.UIOpenPurchaseDialog += PurchaseDialog_Show;
		}

		public static void PurchaseDialog_Show()
		{
			Debug.Log("PurchaseDialog_Show");
			PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
			// Read before the dialog opens and sent with the StoreOpened event as "coin".
			long coins = inventory.GetCount("coin");

			PurchaseDialog purchaseDialog = PSUIManager.Instance.OpenCustomDialog<PurchaseDialog>();

			UnityEngine.Analytics.Experimental.AnalyticsEvent.StoreOpened(UnityEngine.Analytics.Experimental.StoreType.Premium, new System.Collections.Generic.Dictionary<string, object>
			  {
				  {"coin", coins}
			  });
		}

	}
}
