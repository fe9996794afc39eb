/*
 * Shows a form titled "Schnell-Befehle" that lists app commands, each as its icon beside a combo
 * box for picking the command's visibility, under headers named after their parent help entries.
 * showDisplayable remembers the current screen before taking over the display, and hide asks the
 * command manager to update its items before returning to that screen. Picking a value in a combo
 * box finds the command through mItem2CmdHash and passes the new visibility to the command
 * manager. The "?" item command opens an alert with the command's help text, and the optional
 * "Alle anzeigen" button refills the form with every command the manager returns.
 */
using System;

namespace pelvabex.apps.common
{
	using Command = javax.microedition.lcdui.Command;
	using CommandListener = javax.microedition.lcdui.CommandListener;
	using Displayable = javax.microedition.lcdui.Displayable;
	using Form = javax.microedition.lcdui.Form;
	using ImageItem = javax.microedition.lcdui.ImageItem;
	using Item = javax.microedition.lcdui.Item;
	using ItemCommandListener = javax.microedition.lcdui.ItemCommandListener;
	using ItemStateListener = javax.microedition.lcdui.ItemStateListener;
	using Spacer = javax.microedition.lcdui.Spacer;
	using StringItem = javax.microedition.lcdui.StringItem;
	using AlertBox = pelvabex.gui.AlertBox;
	using GuiMaster = pelvabex.gui.GuiMaster;
	using Icons = pelvabex.util.Icons;
	using Log = pelvabex.util.Log;
	using ComboBoxItem = onyx.microedition.lcdui.ComboBoxItem;
	using GrouperItem = onyx.microedition.lcdui.GrouperItem;
	using HorizontalGrouper = onyx.microedition.lcdui.HorizontalGrouper;
	using ItemButtonCommand = onyx.microedition.lcdui.ItemButtonCommand;
	using SimpleButton = onyx.microedition.lcdui.SimpleButton;

	public class AppCommandView : Form, CommandListener, ItemStateListener
	{
		/// <summary>
		/// One shared instance is added to every combo box; the listener attached to each item, not
		/// the command itself, decides which help text is shown.
		/// </summary>
		public static Command CMD_INFO = new ItemButtonCommand("?", Command.HELP);
		public class GroupAndChilds : java.lang.ObjectJava
		{
			public HelpInfo mGroup;
			public pelvabex.util.VectorNS<IAppCommand> mChilds;
		}
		public Displayable mPreviousDisplayable;

		/// <summary>
		/// Filled by convertCommand2Item and read by itemStateChanged to map a changed combo box
		/// back to its command.
		/// </summary>
		public java.util.Hashtable<Item, IAppCommand> mItem2CmdHash;

		private void initMembers()
		{
			mPreviousDisplayable = null;

			mItem2CmdHash = new java.util.Hashtable<Item, IAppCommand>();
		}

		public AppCommandView(IAppCommand[] appCommands, bool includeButtonForAllCommands) : base("Schnell-Befehle")
		{
			initMembers();
			addCommand(GuiMaster.BACK_CMD);
			setCommandListener(this);
			fill(appCommands);
			if (includeButtonForAllCommands)
			{
				AppCommandView ctx = this;
				append(new SimpleButtonAnonymousInnerClassHelper("Alle anzeigen", ctx));
			}
		}

		public virtual void showDisplayable()
		{
			// Must run before setCurrent(this); otherwise the stored screen would be this form and
			// hide could not return to the earlier one.
			mPreviousDisplayable = GuiMaster.getDefaultDisplay().getCurrent();
			GuiMaster.getDefaultDisplay().setCurrent(this);
		}

		public override void hide()
		{

			try
			{
				Application.getInstance().getAppCommandManager().updateItems();
				// Runs after updateItems in the same try, so if updateItems throws, the error is
				// only logged and this form stays on screen.
				GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
			}
			catch (Exception e)
			{
				Log.logError("AppCommandView-hide", e);
			}
		}

		public virtual void commandAction(Command c, Displayable disp)
		{
			if (c == GuiMaster.BACK_CMD)
			{
				hide();
			}
		}

		/// <summary>
		/// Buckets commands by the parent of their help info, keeping input order inside each
		/// bucket. Every entry of HelpInfo.GroupOrder yields one result in that order, with mChilds
		/// null when no command has that parent; remaining parents follow in hashtable enumeration
		/// order. Example: A under G2, B under G1, C under X, with GroupOrder [G1, G2, G3], gives
		/// G1:{B}, G2:{A}, G3:null, X:{C}.
		/// </summary>
		public static pelvabex.util.VectorNS<GroupAndChilds> groupCommandsByGroup(IAppCommand[] commands)
		{
			java.util.Hashtable<HelpInfo, pelvabex.util.VectorNS<IAppCommand>> h = new java.util.Hashtable<HelpInfo, pelvabex.util.VectorNS<IAppCommand>>();
			HelpInfo g, par;
			pelvabex.util.VectorNS<IAppCommand> v;
			foreach (IAppCommand cmd in commands)
			{
				g = cmd.getHelpInfo();
				par = g.getParent();
				v = h.get(par);
				if (v == null)
				{
					v = new pelvabex.util.VectorNS<IAppCommand>();
					h.put(par, v);
				}
				v.addElement(cmd);
			}
			pelvabex.util.VectorNS<GroupAndChilds> ret = new pelvabex.util.VectorNS<GroupAndChilds>();
			foreach (HelpInfo gNext in HelpInfo.GroupOrder)
			{
				GroupAndChilds gac = new GroupAndChilds();
				gac.mGroup = gNext;
				gac.mChilds = h.get(gNext);
				// Removing each handled parent leaves only parents outside GroupOrder for the loop
				// below.
				h.remove(gNext);
				ret.addElement(gac);
			}

			{
				//-------- Handle Unknown groups :
				java.util.Enumeration<HelpInfo> hen = h.keys();
				while (hen.hasMoreElements())
				{
					HelpInfo gNext = hen.nextElement();
					GroupAndChilds gac = new GroupAndChilds();
					gac.mGroup = gNext;
					gac.mChilds = h.get(gNext);
					ret.addElement(gac);
				}
			}
			return ret;
		}

		public virtual void fill(IAppCommand[] commands)
		{
			// Clears every item, including the "Alle anzeigen" button, so a refill shows only the
			// new commands.
			deleteAll();
			if (commands == null)
			{
				return;
			}

			// A single command is shown alone, with no group header or spacer.
			if (commands.Length == 1)
			{
				convertCommand2Item(commands[0]).appendToForm(this);
				return;
			}
			int i = 0;
			pelvabex.util.VectorNS<GroupAndChilds> groupsInArray = groupCommandsByGroup(commands);
			foreach (GroupAndChilds gac in groupsInArray)
			{

				// i counts every group, even those with null mChilds, so a spacer precedes each
				// group after the first even when that group adds nothing.
				if (i > 0)
				{
					append(new Spacer(5, 5));
				}

				if (gac.mChilds != null)
				{

					append(new StringItem(null, gac.mGroup.getName()));
					foreach (IAppCommand j in gac.mChilds)
					{
						convertCommand2Item(j).appendToForm(this);
					}
				}

				i++;
			}
		}

		public virtual void itemStateChanged(Item item)
		{
			// Only combo boxes registered in mItem2CmdHash lead to a visibility change; any other
			// item is ignored.
			if (item is ComboBoxItem)
			{
				ComboBoxItem cbi = (ComboBoxItem)item;
				IAppCommand cmd = mItem2CmdHash.get(item);
				if (cmd != null)
				{
					AppCommandVisibility visi = (AppCommandVisibility) cbi.getSelectedObject();
					Application.getInstance().getAppCommandManager().setVisibility(cmd, visi);
				}
			}
		}

		public virtual HorizontalGrouper convertCommand2Item(IAppCommand command)
		{
			ComboBoxItem cbi = new ComboBoxItem(command.getHelpInfo().getName(), AppCommandVisibility.AllVisibilities);
			cbi.setItemStateListener(this);
			// Preselects the command's current visibility among
			// AppCommandVisibility.AllVisibilities.
			cbi.setSelectedObject(command.getVisibility());
			cbi.addCommand(CMD_INFO);
			// Each combo box gets its own listener holding its command, so the shared CMD_INFO
			// opens the help of the right command.
			cbi.setItemCommandListener(new ItemCommandListenerAnonymousInnerClassHelper(command));
			mItem2CmdHash.put(cbi, command);

			ImageItem ii = new ImageItem(null, Icons.getIcon(command.getHelpInfo().getIconName()), 8, null);
			HorizontalGrouper hg = new HorizontalGrouper(new GrouperItem[] {new GrouperItem(ii, 1), new GrouperItem(cbi, 100)});
			return hg;
		}

public class SimpleButtonAnonymousInnerClassHelper : SimpleButton
{
	private AppCommandView outerInstance;

	public SimpleButtonAnonymousInnerClassHelper(string text, AppCommandView outerInstance) : base(text)
	{
		this.outerInstance = outerInstance;
	}

	public SimpleButtonAnonymousInnerClassHelper(string text, string p1, AppCommandView outerInstance) : base(text, p1)
	{
		this.outerInstance = outerInstance;
	}

	public override void onClick()
	{
		// fill removes this button along with all other items, so afterwards the form holds only
		// the full command list.
		outerInstance.fill(Application.getInstance().getAppCommandManager().getAllAppCommands());
	}
}

public class ItemCommandListenerAnonymousInnerClassHelper : ItemCommandListener
{
	private IAppCommand command;

	public ItemCommandListenerAnonymousInnerClassHelper(IAppCommand command)
	{
		this.command = command;
	}

	public virtual void commandAction(Command c, Item item)
	{
		// Shows the captured command's name and info text whichever command or item triggered the
		// call.
		AlertBox.showInfoOk(command.getHelpInfo().getName(), command.getHelpInfo().getInfo());
	}
}

	}

}
