/*
 * Completion callback with a context, a success flag and extra info.
 */
using onyx.services;

namespace onyx.services
{
	public interface IAsyncResult
	{
		void callFinished(object context, bool success, object info);
	}
}
