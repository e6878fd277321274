/*
 * Signals the twenty-hand engine notification true when the state is entered, ahead of the base
 * entry logic, and false when it is exited.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixlaria
{
	public class TwentyHandVideoPokerState : PSGameState
	{
		public override void Setup ()
		{
		}

		public override void OnEnterState ()
		{
            PSEngineNotifications.RaiseTwentyHandVideoPokerState(true);
            base.OnEnterState ();
		}

		public override void OnExitState ()
		{
            PSEngineNotifications.RaiseTwentyHandVideoPokerState(false);
		}
	}
}
