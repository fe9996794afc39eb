/*
 * Record made of a string key and a byte array value.
 */
using pelvabex.db;

namespace pelvabex.db
{
	public interface FileRecord
	{
		string getKey();
		byte[] getValue();
	}
}
