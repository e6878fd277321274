/*
 * A component for the special offer dialog that AdManager.ShowOffer opens.
 */
using UnityEngine;

namespace Ixlaria
{
	public class SpecialOfferDialog : MonoBehaviour
	{

		public SpecialOfferDialog ()
		{
		}

		/// <summary>
		/// Purchase callbacks that take no action.
		/// </summary>
		public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason failureReason)
		{

		}

		public void OnPurchaseComplete(UnityEngine.Purchasing.Product product)
		{

		}
	}
}
