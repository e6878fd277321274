using UnityEngine;
using TMPro;
using DG.Tweening;

namespace Ixlaria
{
    public class PSHudResourceDisplay : MonoBehaviour
    {
        // Set to the resource name that should be displayed
        public string ResourceName;
        public long Amount;

        public GameObject DooberAnchor;
        public TextMeshProUGUI AmountLabel;

        void Start()
        {
            // Subscribed in Start and unsubscribed in OnDestroy, so the static event keeps no
            // reference to a destroyed display.
            PSEngineNotifications.ResourceChanged += OnResourceChanged;
        }

        void OnDestroy()
        {
            PSEngineNotifications.ResourceChanged -= OnResourceChanged;
        }

        private void OnResourceChanged(string inventoryName, string itemName, long amount, long delta)
        {
            if (itemName == ResourceName)
            {
                SetDisplayAmount(amount);
            }
        }

        public virtual long tweenedAmount
        {
            get
            {
                return Amount;
            }

            // Every write refreshes the label, so AmountLabel must be set.
            set
            {
                Amount = value;
                AmountLabel.text = Amount.ToString();
            }
        }

        // The Amount value will be tweened to the changedAmount
        public virtual void SetDisplayAmount(long changedAmount)
        {
            // Counts from the current Amount to the new value over 0.5 s.
            DOTween.To(() => tweenedAmount, SetTweenedAmount, changedAmount, 0.5f);
        }

        // The Amount value will be set to the changedAmount immediately with no tween
        public virtual void SetAmount(long changedAmount)
        {
            tweenedAmount = changedAmount;
        }

        private void SetTweenedAmount(long x)
        {
            tweenedAmount = x;
        }
    }
}
