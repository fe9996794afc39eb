/*
 * Item that exposes an untyped identifier object.
 */
using pelvabex.gui;

namespace pelvabex.gui
{
	public interface IIdentifyItem
	{
		object getId();
	}
}
