using pelvabex.gui;

namespace pelvabex.gui
{
	/// <summary>
	/// Listener told whether an item was executed, with the item and its index; it returns a bool.
	/// </summary>
	public interface IWmItemSelectListener
	{
		bool onItemSelected(bool executed, object selected_item, int selected_item_idx);
	}
}
