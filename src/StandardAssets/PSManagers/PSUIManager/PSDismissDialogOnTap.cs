/*
 * Closes Dialog when this object is clicked; in strict mode, a drag before the click cancels that
 * one close.
 */
using UnityEngine;

namespace Ixlaria
{
    public class PSDismissDialogOnTap : MonoBehaviour
    {
        public GameObject Dialog;
        public bool isStrict = false;

        private bool isNeutralized = false;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDrag()
        {
            if (isStrict)
            {
                // Set by any drag in strict mode and used up by the next click.
                isNeutralized = true;
            }
        }

        void OnClick()
        {
            if (Dialog != null)
            {
                if (!isStrict || !isNeutralized)
                {
                    PSUIManager.Instance.CloseDialog(Dialog);
                }
                // Reset after every click, so only the click that ends a drag is cancelled; no
                // reset happens while Dialog is null.
                isNeutralized = false;
            }
        }
    }
}
