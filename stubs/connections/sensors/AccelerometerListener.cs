// The listener of the accelerometer stand-in (AccelerometerManager): the device's callback, which this machine never makes.
namespace pelvabex.map
{
	/// <summary>
	/// Receives the device's acceleration (m/s², device axes).
	/// </summary>
	public interface AccelerometerListener
	{
		void onAccelerationChanged(float x, float y, float z);
	}
}
