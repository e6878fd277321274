/*
 * Opens the purchase complete dialog through PSUIManager whenever the engine raises
 * UIOpenPurchaseCompleteDialog. HookEngineEvent must be called once to make that link.
 */
using UnityEngine;

namespace Ixlaria
{
	public class PurchaseCompleteDialog : MonoBehaviour
	{
		void Start()
		{

		}

		public static void HookEngineEvent()
		{
			Debug .Log("HookEngineEvent UIOpenPurchaseCompleteDialog");
			// Subscribes with +=, so calling this twice opens two dialogs for each event.
			PSEngineNotifications.UIOpenPurchaseCompleteDialog += PurchaseCompleteDialogShow;
		}

		static private void PurchaseCompleteDialogShow()
		{
			PSUIManager.Instance.OpenCustomDialog<PurchaseCompleteDialog>();
		}
	}
}
