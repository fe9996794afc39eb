/*
 * Integer reason codes 1 to 6 identifying track open, close, start, stop, widget open and pause
 * events.
 */
namespace pelvabex.apps.common
{
	public class IApplicationCallbackImpl
	{
		public const int REASON_TRACK_OPENED = 1;
		public const int REASON_TRACK_CLOSED = 2;
		public const int REASON_TRACK_START = 3;
		public const int REASON_TRACK_STOP = 4;
		public const int REASON_TRACK_OPENED_WIDGET = 5;
		public const int REASON_TRACK_PAUSE = 6;
	}
}
