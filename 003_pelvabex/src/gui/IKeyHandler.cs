/*
 * Turns a key into an integer result of a key action.
 */
using pelvabex.gui;

namespace pelvabex.gui
{
	public interface IKeyHandler
	{
		int keyAction(int key);
	}
}
