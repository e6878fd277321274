/*
 * Game state that raises the keno notification with true on entry, also running the base entry
 * logic, and with false on exit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixlaria {
    public class KenoState : PSGameState{

        public KenoState() { }
        public override void Setup() { }

        public override void OnEnterState() {
            PSEngineNotifications.RaiseKenoState(true);
            base.OnEnterState();
        }

        public override void OnExitState() {
            PSEngineNotifications.RaiseKenoState(false);
        }
    }
}
