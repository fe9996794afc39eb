/*
 * Bidirectional cursor over FileRecord items, with has-next and has-previous checks.
 */
using pelvabex.db;

namespace pelvabex.db
{
	public interface FileRecordEnumeration
	{
		bool hasNextElement();
		FileRecord getNextRecord();
		bool hasPreviousElement();
		FileRecord getPreviousRecord();
	}
}
