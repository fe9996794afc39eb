/*
 * History entry that can be replayed, named and serialized to a string.
 */
using pelvabex.history;

namespace pelvabex.history
{
	public interface IHistoryEntry
	{
		void replay();
		string getName();
		string serializeToString();
	}
}
