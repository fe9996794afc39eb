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
