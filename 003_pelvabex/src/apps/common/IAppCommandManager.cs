/*
 * Contract for registering commands, listing all registered ones, setting a command's visibility
 * and refreshing items.
 */
using pelvabex.apps.common;

namespace pelvabex.apps.common
{
	public interface IAppCommandManager
	{
		IAppCommand registerAppCommand(IAppCommand cmd);
		IAppCommand[] getAllAppCommands();
		void setVisibility(IAppCommand cmd, AppCommandVisibility visibility);
		void updateItems();
	}
}
