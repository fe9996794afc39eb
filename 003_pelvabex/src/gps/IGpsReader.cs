/*
 * Serializable GPS source with input and output streams, line reading gated by supportLines, and
 * close.
 */
using pelvabex.gps;

namespace pelvabex.gps
{
	public interface IGpsReader : pelvabex.util.IMySerialize
	{
		java.io.InputStream getInputStream();
		java.io.OutputStream getOutputStream();
		bool supportLines();
		string readLine();
		void close();
	}
}
