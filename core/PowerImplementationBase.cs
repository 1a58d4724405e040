/*
 * Holds the last reported charger and battery state; subclasses update all three values together
 * through SetBatteryState.
 */
namespace Selbevio
{
	public abstract class PowerImplementationBase
	{
		public bool IsPluggedIn { get; private set; }
		public int BatteryLevel { get; private set; }
		public int BatteryScale { get; private set; }

		protected void SetBatteryState (bool plugged, int level, int scale)
		{
			IsPluggedIn = plugged;
			BatteryLevel = level;
			BatteryScale = scale;
		}
	}
}
