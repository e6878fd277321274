/*
 * Bonus dialog linking a PrizeWheel to a PrizeFlipper. spinWheel resets the shown total to "$0"
 * and spins, then Update copies flipper.ptsVal into winTotal every frame.
 */
using TMPro;

using UnityEngine;

namespace Ixlaria
{
	public class BonusGameDialog : MonoBehaviour
	{ 
		public GameObject dialogToClose;
		

		public PrizeWheel wheel;
		public PrizeFlipper flipper;

		public TextMeshProUGUI winTotal;

		// Use this for initialization
		void Start ()
		{
		}	

		public void OnBonusClose()
		{
			PSEngineNotifications.RaiseSound("sndTap");
			Debug.Log("on bonus close");
		    PSGameNotifications.RaiseDoubleUpCloseEvent(flipper.ptsVal);
			PSUIManager.Instance.CloseDialog( dialogToClose );

		}

		public void spinWheel()
		{
			winTotal.text = "$0";
			wheel.spinWheel();
		}

		public void showBonusGameComplete()
		{			
	        BonusCompleteDialog completeDialog = PSUIManager.Instance.OpenCustomDialog<BonusCompleteDialog>();

	        completeDialog.summaryLabel.text = "You won \n" + flipper.ptsVal;
	        PSDialog dialog = completeDialog.GetComponent<PSDialog>();
		    // Closing the summary runs OnBonusClose, which reports flipper.ptsVal through the
		    // double-up close event and closes dialogToClose.
		    dialog.CloseDelegate = OnBonusClose;
		}

		// Update is called once per frame
		void Update ()
		{
			winTotal.text = "$"+flipper.ptsVal;
		}
	}
}
