// The listener of the compass stand-in (SensorManagerEx): the device's callback, which this machine never makes.
namespace pelvabex.map
{
	/// <summary>
	/// Receives the compass heading in degrees from the device's orientation sensor.
	/// </summary>
	public interface SensorEventListenerEx
	{
		void onSensorChangedEx(float compassDirection);
	}
}
