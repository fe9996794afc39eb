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
