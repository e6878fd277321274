/*
 * An empty dialog component that only marks a paytable dialog prefab.
 */
using UnityEngine;

namespace Ixlaria
{
	public class PaytableDialog : MonoBehaviour
	{
		public PaytableDialog()
		{
		}
	}
}
