/*
 * Plays the linked dialog's Animation clip named by its dialogIdentifier plus "_Out" (identifier
 * "Shop" gives "Shop_Out") when OnClick is invoked; nothing happens if the dialog or its Animation
 * is missing.
 */
using UnityEngine;

namespace Ixlaria
{
    public class PSAnimateDialogOnTap : MonoBehaviour
    {
        public PSDialog Dialog;

        void Start()
        {
            enabled = false;
        }

        void OnClick()
        {
            if (Dialog != null && Dialog.GetComponent<Animation>() != null)
            {
                Dialog.GetComponent<Animation>().Play(Dialog.dialogIdentifier + "_Out");
            }
        }
    }
}
