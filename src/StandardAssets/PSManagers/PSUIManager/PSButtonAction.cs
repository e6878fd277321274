/*
 * Base class for buttons that put their work in an overridden PerformAction. The trigger field
 * picks which UI message runs it: hover, unhover, press, release or click. Press, release and
 * click also raise "sndTap", while hover does not, and a disabled component ignores every message.
 */
using UnityEngine;

namespace Ixlaria
{
    public class PSButtonAction : MonoBehaviour
    {
        public PSButtonTrigger trigger;

        void OnHover(bool isOver)
        {
            if (!enabled) return;

            // && binds tighter than ||, so this reads (entering and OnMouseOver) or (leaving and
            // OnMouseOut).
            if (isOver && trigger == PSButtonTrigger.OnMouseOver ||
                !isOver && trigger == PSButtonTrigger.OnMouseOut)
            {
                PerformAction();
            }
        }

        void OnPress(bool isPressed)
        {
            if (!enabled) return;

            if (isPressed && trigger == PSButtonTrigger.OnPress ||
                !isPressed && trigger == PSButtonTrigger.OnRelease)
            {
                PSEngineNotifications.RaiseSound("sndTap");

                PerformAction();
            }
        }

        void OnClick()
        {
            if (!enabled) return;

            if (trigger == PSButtonTrigger.OnClick)
            {
                //Play Tap SFX
                PSEngineNotifications.RaiseSound("sndTap");

                PerformAction();
            }
        }

        /// <summary>
        /// Empty here, so a button that does not override it only plays the tap sound.
        /// </summary>
        protected virtual void PerformAction()
        {

        }
    }
}
