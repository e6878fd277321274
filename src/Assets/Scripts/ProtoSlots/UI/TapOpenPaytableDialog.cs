/*
 * OnTouch logs and raises the open-paytable UI notification instead of opening the dialog itself.
 */
using UnityEngine;

namespace Ixlaria {
public class TapOpenPaytableDialog : MonoBehaviour {

	// Use this for initialization
	public TapOpenPaytableDialog () {
	
	}

	public void OnTouch()
	{
		Debug.Log("Touch paytable. Try and open");
		PSEngineNotifications.RaiseUIOpenPaytableDialog();
	}
}
}
