/*
 * Shows an array of app commands as a rich list with a back command, and handles its own commands.
 * The constructor fills the list so that list index i stays paired with mCommands[i].
 * commandAction relies on that pairing to run the chosen command, and then hides the list whatever
 * command came in.
 */
using pelvabex.apps.common;
using pelvabex.lang;
using pelvabex.gui;
using pelvabex.util;
using onyx.microedition.lcdui;
using javax.microedition.lcdui;
namespace pelvabex.apps.common
{
	public class AppCommandExecutionList : onyx.microedition.lcdui.RichList, javax.microedition.lcdui.CommandListener
	{
		private void  initMembers()
		{
			mPreviousDisplayable = null;
		}
		public AppCommandExecutionList(System.String title, IAppCommand[] commands):base(title, 3)
		{
			initMembers();
			this.addCommand(pelvabex.gui.GuiMaster.BACK_CMD);
			this.setCommandListener((javax.microedition.lcdui.CommandListener) this);
			fill(commands);
		}
		/// <summary>
		/// Only records the screen that was current; it does not switch the display.
		/// </summary>
		public virtual void  showDisplayable()
		{
			mPreviousDisplayable = pelvabex.gui.GuiMaster.getDefaultDisplay().getCurrent();
		}
		public virtual void hide()
		{
			base.hideAnimated();
		}
		public virtual void  commandAction(javax.microedition.lcdui.Command c, Displayable d)
		{
			try
			{
				// Icons are refreshed before the command runs, so the chosen entry already shows
				// as selected; the command receives itself as its argument. Any other command,
				// such as back, skips this block and only hides the list.
				if ((System.Object) c == (System.Object) javax.microedition.lcdui.List.SELECT_COMMAND)
				{
					updateItemImages(getSelectedIndex());
					
					IAppCommand command = mCommands[getSelectedIndex()];
					command.execute(command);
				}
				
				hide();
			}
			catch (System.Exception e)
			{
				
				pelvabex.util.Log.logError(pelvabex.lang.StringTable.mError_0177, e);
			}
		}
		/// <summary>
		/// Rewrites every entry's name and icon, using the selected form only for currentIdx.
		/// mCommands must still be the array that fill appended, or the indexes no longer match the
		/// entries.
		/// </summary>
		public virtual void  updateItemImages(int currentIdx)
		{

			for (int i = 0; i < mCommands.Length; i++)
			{
				bool selected = i == currentIdx;
				
				HelpInfo hi = mCommands[i].getHelpInfo();
				set(i, hi.getName(), pelvabex.util.Icons.getIconSelected(hi.getIconName(), selected));
			}
		}
		public virtual void  fill(IAppCommand[] commands)
		{
			mCommands = commands;
			int first_enabled = 0;
			for (int i = 0; i < commands.Length; i++)
			{
				appendEx(commandToListItem(commands[i]));
				if (!commands[i].canExecute())
				{
					first_enabled = i;
				}
			}
			setSelectedIndex(first_enabled, true);
		}
		static public ListItem commandToListItem(IAppCommand command)
		{
			HelpInfo hi = command.getHelpInfo();
			bool disabled = !command.canExecute();
			return new ListItem(hi.getName(), pelvabex.util.Icons.getIconSelected(hi.getIconName(), disabled), hi.getInfo(), - 1, false, true);
		}
		public Displayable mPreviousDisplayable;
		public IAppCommand[] mCommands;
	}
}
