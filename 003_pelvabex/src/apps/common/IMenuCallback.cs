/*
 * Callback that receives a context object when a menu item is selected.
 */
using pelvabex.apps.common;

namespace pelvabex.apps.common
{
	public interface IMenuCallback
	{
		void onMenuItemSelected(object context);
	}
}
