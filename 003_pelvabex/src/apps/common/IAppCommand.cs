/*
 * Contract for a command: tag storage, visibility, help info, an executability check and execution
 * with a command argument.
 */
using pelvabex.apps.common;

namespace pelvabex.apps.common
{
	public interface IAppCommand
	{
		object getTag();
		void setTag(object tag);
		AppCommandVisibility getVisibility();
		HelpInfo getHelpInfo();
		bool canExecute();
		object execute(IAppCommand cmd);
	}
}
