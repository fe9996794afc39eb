namespace pelvabex.map
{
	/// <summary>
	/// Device stand-in: the accelerometer of a phone. This machine has none, so isSupported is
	/// false and no listener is ever called.
	/// </summary>
	public class AccelerometerManager : java.lang.ObjectJava
	{
		public static AccelerometerListener mListener;

		public static bool isSupported()
		{
			return false;
		}

		public static void startListening(AccelerometerListener listener)
		{
			mListener = listener;
		}

		public static void stopListening()
		{
			mListener = null;
		}
	}
}
