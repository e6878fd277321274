using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Ixlaria
{
    public class VideoPokerMenuButton : MonoBehaviour
    {
        public TextMeshPro totalWon;
        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Only raises the video poker menu notification.
        /// </summary>
        public void OnMenuClick()
        {
            PSGameNotifications.RaiseVideoPokerMenuEvent();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
