/*
 * Closes dialogToClose through PSUIManager when the UI message picked by trigger arrives. The tap
 * sound plays for press, release and click but not for hover, and a disabled component ignores
 * everything.
 */
using UnityEngine;

namespace Ixlaria
{
    public class PSButtonCloseDialog : MonoBehaviour
    {
        /// <summary>
        /// A nested enum with the same five cases used for selection; the default is OnClick.
        /// </summary>
        public enum Trigger
        {
            OnClick,
            OnMouseOver,
            OnMouseOut,
            OnPress,
            OnRelease
        }

        public GameObject dialogToClose;

        public Trigger trigger = Trigger.OnClick;

        void OnHover(bool isOver)
        {
            if (!enabled) return;

            if (isOver && trigger == Trigger.OnMouseOver ||
                !isOver && trigger == Trigger.OnMouseOut)
            {
                PSUIManager.Instance.CloseDialog(dialogToClose);
            }
        }

        void OnPress(bool isPressed)
        {
            if (!enabled) return;

            if (isPressed && trigger == Trigger.OnPress ||
                !isPressed && trigger == Trigger.OnRelease)
            {
                //Play Tap SFX
                PSEngineNotifications.RaiseSound("sndTap");

                PSUIManager.Instance.CloseDialog(dialogToClose);
            }
        }

        /// <summary>
        /// Public, so it can also be called directly; it still checks enabled and the trigger.
        /// </summary>
        public void OnClick()
        {
            if (!enabled) return;

            if (trigger == Trigger.OnClick)
            {
                //Play Tap SFX
                PSEngineNotifications.RaiseSound("sndTap");

                PSUIManager.Instance.CloseDialog(dialogToClose);
            }
        }
    }
}
