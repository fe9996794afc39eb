/*
 * Single callback that takes an integer reason code and a context object.
 */
using pelvabex.apps.common;

namespace pelvabex.apps.common
{
	public interface IApplicationCallback
	{
		void onApplicationChanged(int reason, object context);
	}
}
