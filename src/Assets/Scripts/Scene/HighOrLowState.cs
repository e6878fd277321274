/*
 * Game state that raises the high-or-low notification with true on entry and false on exit.
 */
namespace Ixlaria
{
	public class HighOrLowState : PSGameState
	{
		public override void Setup()
		{
		}

		public override void OnEnterState()
		{

			PSEngineNotifications.RaiseHighOrLowState(true);
			base.OnEnterState();
		}	

		public override void OnExitState()
		{

			PSEngineNotifications.RaiseHighOrLowState(false);
		}
	}
}
