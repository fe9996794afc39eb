// Stand-in for the phone's accelerometer: this machine has none, so isSupported is false and no listener is ever called.
namespace pelvabex.map
{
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
