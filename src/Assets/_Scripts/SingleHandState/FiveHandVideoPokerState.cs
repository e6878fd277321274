/*
 * Entering this state raises RaiseFiveHandVideoPokerState with true before the base entry runs.
 * Leaving it raises the same notification with false.
 */
namespace Ixlaria
{
	public class FiveHandVideoPokerState : PSGameState
	{
		public override void Setup ()
		{
		}

		public override void OnEnterState ()
		{
			PSEngineNotifications.RaiseFiveHandVideoPokerState (true);
			base.OnEnterState ();
		}

		public override void OnExitState ()
		{
			PSEngineNotifications.RaiseFiveHandVideoPokerState (false);
		}
	}
}
