/*
 * Raises RaiseVideoPokerMenuState with true on entry, ahead of the base entry, and with false on
 * exit.
 */
namespace Ixlaria
{
	public class VideoPokerMenuState : PSGameState
	{
		public override void Setup ()
		{
		}

		public override void OnEnterState ()
		{
			PSEngineNotifications.RaiseVideoPokerMenuState (true);
			base.OnEnterState ();
		}

		public override void OnExitState ()
		{
			PSEngineNotifications.RaiseVideoPokerMenuState (false);
		}
	}
}
