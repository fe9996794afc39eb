/*
 * Contract to add or remove a button with a menu callback and to set text in a numbered slot.
 */
using pelvabex.apps.common;

namespace pelvabex.apps.common
{
	public interface IinfoPane
	{
		void addButton(IMenuCallback callback);
		void removeButton();
		void setText(string txt, int slot_nr);
	}
}
