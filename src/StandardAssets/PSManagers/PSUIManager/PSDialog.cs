/*
 * Per-dialog settings: identifier, modality, touch pass-through, hit zone, open and close eases
 * and durations, optional transition overrides and a close callback. The class only stores values
 * and defines no methods of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Ixlaria
{
    [ExecuteInEditMode]
    public class PSDialog : MonoBehaviour
    {
        [HideInInspector]
        public GameObject dialogContainer; // Contains dialog bg and contents

        public string dialogIdentifier = "DefaultDialog";

        public bool letTouchFallThrough = false;

        public bool isModal = true;

        /// <summary>
        /// The defaults are a one-by-one hit zone with no offset.
        /// </summary>
        public Vector2 hitZone = Vector2.one;
        public Vector2 hitZoneOffset = Vector2.zero;

        public Ease openEaseType = Ease.Linear;
        public float openDuration = 0.5f;

        public Ease closeEaseType = Ease.Linear;
        public float closeDuration = 0.5f;

        public bool AnimateOnFocusOutside = false;
        public bool DismissOnFocusOutside = false;

        /// <summary>
        /// Each override flag sits beside the anchor and style fields it relates to; nothing in
        /// this class reads any of them.
        /// </summary>
        public bool overrideDefaultOpenTransitionSettings = false;
        public UIScreenAnchor OpenStartScreenAnchor = UIScreenAnchor.Inside;
        public UIScreenAnchor OpenEndScreenAnchor = UIScreenAnchor.Inside;
        public UITransitionStyle OpenTransitionStyle = UITransitionStyle.Grow;

        public bool overrideDefaultCloseTransitionSettings = false;        
        public UIScreenAnchor CloseEndScreenAnchor = UIScreenAnchor.Inside;
        public UITransitionStyle CloseTransitionStyle = UITransitionStyle.Grow;

        private System.Action _closeDelegate;
        /// <summary>
        /// A plain wrapper over _closeDelegate. It defaults to null, and nothing in this class
        /// invokes it.
        /// </summary>
        public System.Action CloseDelegate
        {
            get { return _closeDelegate; }
            set { _closeDelegate = value; }
        }
    }
}
