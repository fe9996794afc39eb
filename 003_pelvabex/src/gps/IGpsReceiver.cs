/*
 * Debuggable component that connects in a given mode, disconnects and reports whether it is
 * connected.
 */
using pelvabex.gps;
using pelvabex.util;

namespace pelvabex.gps
{
	public interface IGpsReceiver : pelvabex.util.IDbgComponent
	{
		void connect(int mode);
		void disconnect();
		bool isConnected();
	}
}
