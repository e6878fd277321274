/*
 * Raises the ten-hand engine notification with true on entering the state, before the base entry
 * logic, and with false on exit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixlaria
{
	public class TenHandVideoPokerState : PSGameState
	{
		public override void Setup ()
		{
		}

		public override void OnEnterState ()
		{
			PSEngineNotifications.RaiseTenHandVideoPokerState (true);
			base.OnEnterState ();
		}

		public override void OnExitState ()
		{
			PSEngineNotifications.RaiseTenHandVideoPokerState (false);
		}
	}
}
