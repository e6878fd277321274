/*
 * Subscribes a static handler to the engine's free-spins-complete dialog event; the handler only
 * logs, and it ignores the total won.
 */
using TMPro;
using UnityEngine;

namespace Ixlaria
{
    public class FreeSpinsCompleteDialog : MonoBehaviour
    {
        public TextMeshProUGUI TitleLabel;


        private static FreeSpinsCompleteDialog dialog;

        void Start()
        {

        }

        static PSEngineNotifications.FreeSpinsCompletePopupHandler dm;

        /// <summary>
        /// Each call adds another subscription, so calling it twice makes the handler run twice per
        /// event.
        /// </summary>
        public static void HookEngineEvent()
        {
            Debug.Log("HookEngineEvent UIOpenPurchaseCompleteDialog");
            PSEngineNotifications.UIOpenFreeSpinsCompleteDialog += FreeSpinsCompleteDialogShow;
        }

        private static void FreeSpinsCompleteDialogShow(int totalWon)
        {
            Debug.Log("oFreeSpinsCompleteDialogShow");
        }
    }
}
