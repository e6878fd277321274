using UnityEngine;

namespace Ixlaria
{
	// Offers the Facebook login; its login button logs in and closes the dialog.
	public class FacebookLoginDialog : MonoBehaviour
	{
		public void OnLogIn()
		{
			// LogIn calls this completion only after a successful login, so the dialog stays open
			// on error or cancel.
			PSFacebookManager.Instance.LogIn(() => PSUIManager.Instance.CloseDialog(gameObject));
		}
	}
}
