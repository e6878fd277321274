/*
 * Game state that raises the free-play notification with true on entry and false on exit.
 */
namespace Ixlaria
{
	public class FreePlayState : PSGameState
	{
		public override void Setup()
		{
		}

		public override void OnEnterState()
		{
			PSEngineNotifications.RaiseFreePlayState(true);
			base.OnEnterState();
		}	

		public override void OnExitState()
		{
			PSEngineNotifications.RaiseFreePlayState(false);
		}
	}
}
