using UnityEngine;

namespace Ixlaria
{
	// Shown when the player has logged in to Facebook.
	public class FacebookLoginCompleteDialog : MonoBehaviour
	{
	}
}
