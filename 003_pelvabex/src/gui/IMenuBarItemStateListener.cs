/*
 * Listener asked about pressed-state changes on an item, with a call to cancel the last change.
 */
using pelvabex.gui;

namespace pelvabex.gui
{
	public interface IMenuBarItemStateListener
	{
		bool onPressedChanged(IMenuBarItem item, bool pressed);
		void cancelLastChange();
	}
}
