namespace Ixlaria
{
	// The flipper of the bonus game wheel; it holds the prize the wheel stopped on.
	public class PrizeFlipper : WheelBonusFlipper
	{
		/// <summary>
		/// Set by PrizeWheel.SpinComplete to the prize the wheel stopped on.
		/// </summary>
		public long ptsVal;
	}
}
