/*
 * Two touch entry points for the purchase screen: OnTouch raises the engine-level
 * open-purchase-dialog notification, while OnGameScreenTouch raises the game-level
 * open-purchase-menu event instead.
 */
using UnityEngine;
using Ixlaria;

namespace Ixlaria
{

    public class TapOpenPurchase : MonoBehaviour
    {

        public void OnTouch()
        {
            Debug.Log("Touch purcahse. Try and open");
            PSEngineNotifications.RaiseUIOpenPurchaseDialog();


        }

        public void OnGameScreenTouch()
        {
            Debug.Log("Touch purcahse from game screen. Try and open");
            PSGameNotifications.RaiseOpenPurchaseMenuEvent();
        }
    }
}
