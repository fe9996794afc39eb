/*
 * Named factory that creates an IGpsReader and supplies a display name.
 */
using pelvabex.gps;

namespace pelvabex.gps
{
	public interface IGpsReaderMoniker
	{
		string getDisplayName();
		IGpsReader createReader();
	}
}
