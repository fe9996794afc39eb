// Stand-in for the phone's orientation (compass) sensor: this machine has none, so registered listeners are kept but never called.
namespace pelvabex.map
{
	public class SensorManagerEx : java.lang.ObjectJava
	{
		public java.util.Vector mListeners = new java.util.Vector();

		public static SensorManagerEx create()
		{
			return new SensorManagerEx();
		}

		public virtual void registerListener(SensorEventListenerEx listener)
		{
			if (!mListeners.contains(listener))
				mListeners.addElement(listener);
		}

		public virtual void unregisterListener(SensorEventListenerEx listener)
		{
			mListeners.removeElement(listener);
		}
	}
}
