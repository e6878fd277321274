/*
 * Turns three button handlers into game-wide notifications for bet one, bet five and change bet.
 * The controls hold no game logic themselves, and whatever listeners subscribe carry out the
 * action.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixlaria
{
    public class VideoPokerBetControl : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        public void OnBet1()
        {
            PSGameNotifications.RaiseVideoPokerBet1Event();
        }

        public void OnBet5()
        {
            PSGameNotifications.RaiseVideoPokerBet5Event();
        }

        public void OnChangeBet()
        {
            PSGameNotifications.RaiseVideoPokerChangeBetEvent();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
