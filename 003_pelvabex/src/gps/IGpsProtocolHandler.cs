/*
 * Handler that is given an IGpsReader and reads IGpsInformation objects.
 */
using pelvabex.gps;

namespace pelvabex.gps
{
	public interface IGpsProtocolHandler
	{
		void setReader(IGpsReader r);
		IGpsInformation readGpsInformation();
	}
}
