/*
 * Extends INmsSender with registering and unregistering INmsReceiver instances.
 */
using pelvabex.apps.common;
using pelvabex.nms;

namespace pelvabex.apps.common
{
	public interface INms : INmsSender
	{
		void registerNmsReceiver(INmsReceiver nms_receiver);
		void unregisterNmsReceiver(INmsReceiver nms_receiver);
	}
}
