using TMPro;
using UnityEngine;

namespace Ixlaria
{
	// Tells the player what the bonus game won.
	public class BonusCompleteDialog : MonoBehaviour
	{
		/// <summary>
		/// Labels this dialog fills in; Unity serializes public fields, so they are assigned in the
		/// inspector.
		/// </summary>
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI summaryLabel;
	}
}
