/*
 * A game state that raises RaiseFiftyHandVideoPokerState with true and then runs the base entry
 * when entered, and raises it with false when left.
 */
namespace Ixlaria
{
	public class FiftyHandVideoPokerState : PSGameState
	{
		public override void Setup ()
		{
		}

		public override void OnEnterState ()
		{
			PSEngineNotifications.RaiseFiftyHandVideoPokerState (true);
			base.OnEnterState ();
		}

		public override void OnExitState ()
		{
			PSEngineNotifications.RaiseFiftyHandVideoPokerState (false);
		}
	}
}
