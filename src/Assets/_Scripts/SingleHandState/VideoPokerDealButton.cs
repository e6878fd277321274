using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Ixlaria
{
    /// <summary>
    /// A click only raises the deal notification.
    /// </summary>
    public class VideoPokerDealButton : MonoBehaviour
    {
        public TextMeshProUGUI buttonLabel;
        public Button doubleButton;
        public Button shareButton;
        public Button buyCreditsButton;
        // Use this for initialization
        void Start()
        {

        }

        public void OnDealClick()
        {
            PSGameNotifications.RaiseVideoPokerDealEvent();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
