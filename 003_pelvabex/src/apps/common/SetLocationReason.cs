/*
 * Provides six shared instances that carry no data and differ only by identity; the internal
 * constructor stops code outside the assembly from creating more.
 */
using java.lang;

namespace pelvabex.apps.common
{
	public class SetLocationReason: ObjectJava
	{
		internal SetLocationReason() {}

		public static SetLocationReason
			PluginCall = new SetLocationReason(),
			OpenMap = new SetLocationReason(),
			OpenNms = new SetLocationReason(),
			OpenTrack = new SetLocationReason(),
			LocationSearch = new SetLocationReason(),
			GotoWaypoint = new SetLocationReason();
	}
}
