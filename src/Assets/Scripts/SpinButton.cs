using TMPro;
using UnityEngine;

namespace Ixlaria
{
    // The start button: a click plays one game, the auto spin click keeps playing until the button is clicked again.
    public class SpinButton : MonoBehaviour
    {
        public TextMeshProUGUI buttonLabel;

        public void OnSpinClick()
        {
            PSGameNotifications.RaiseSpinEvent();
        }

        public void OnAutoSpinClick()
        {
            PSGameNotifications.RaiseAutoSpinEvent();
        }

        public void EnableAutoSpin()
        {
            if (buttonLabel != null)
            {
                buttonLabel.text = "STOP";
            }
        }

        public void DisableAutoSpin()
        {
            if (buttonLabel != null)
            {
                buttonLabel.text = "START";
            }
        }
    }
}
