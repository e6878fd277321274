/*
 * Game state for the multihand video poker mode. Entering raises the notification with true before
 * running the base enter logic, and leaving raises it with false.
 */
using UnityEngine;

namespace Ixlaria
{
    public class MultihandVideoPokerState : PSGameState
    {

        public override void Setup()
        {
        }

        public override void OnEnterState()
        {
            // raise notification
            PSEngineNotifications.RaiseMultihandVideoPokerState(true);
            base.OnEnterState();
        }

        public override void OnExitState()
        {
            PSEngineNotifications.RaiseMultihandVideoPokerState(false);
        }
    }
}
