using TMPro;
using UnityEngine;

namespace Ixlaria
{
	// A message dialog: the caller fills in its title and summary.
	public class TapjoyAwardDialog : MonoBehaviour
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI summaryLabel;
	}
}
