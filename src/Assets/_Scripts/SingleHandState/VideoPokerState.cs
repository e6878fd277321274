/*
 * Signals RaiseVideoPokerState with true on entry, before the base entry, and with false on exit.
 */
namespace Ixlaria
{
	public class VideoPokerState : PSGameState
	{
		public override void Setup ()
		{
		}

		public override void OnEnterState ()
		{
			PSEngineNotifications.RaiseVideoPokerState (true);
			base.OnEnterState ();
		}

		public override void OnExitState ()
		{
			PSEngineNotifications.RaiseVideoPokerState (false);
		}
	}
}
