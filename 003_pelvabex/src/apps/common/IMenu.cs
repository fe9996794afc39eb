/*
 * Menu contract whose add overloads take text with an icon, a command, or help info. Each returns
 * an item object that is later used for removal and containment checks.
 */
using pelvabex.apps.common;

namespace pelvabex.apps.common
{
	public interface IMenu
	{
		object addMenuItem(string name, string icon_name, string description, IMenuCallback callback, object context);
		object addMenuItem(IAppCommand command);
		object addMenuItem(HelpInfo info, IMenuCallback callback, object context);
		bool removeMenuItem(object item);
		bool contains(object item);
		void updateItems();
	}
}
