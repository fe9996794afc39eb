using System;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.lang;
using pelvabex.util;
using javax.microedition.lcdui;

namespace pelvabex.plugins.KeyAssign
{
	/// <summary>
	/// Key assignment plugin: puts the program's commands (the app commands of the command
	/// manager) on phone keys. The app finds it by name (findComponent("KeyAssign")) as its key
	/// handler; a key press handed to keyAction runs the command assigned to that key. The
	/// assignments are kept in the property PROPERTY_KEYS as "keyCode=commandId" entries, the id
	/// being the command's HelpInfo id.
	/// </summary>
	public class KeyAssign : java.lang.ObjectJava, IKeyHandler, Component, IMenuCallback, CommandListener
	{
		public const string PROPERTY_KEYS = "keyassign.keys";

		public static Command CMD_EXECUTE = new Command(StringTable.mKeyAssign_Execute, Command.ITEM, 1);
		public static Command CMD_ASSIGN = new Command(StringTable.mKeyAssign_AssignKey, Command.ITEM, 2);
		public static Command CMD_REMOVE = new Command(StringTable.mKeyAssign_RemoveKey, Command.ITEM, 3);
		public static Command CMD_INFO = new Command(StringTable.mKeyAssign_Info, Command.ITEM, 4);

		public static IApplication mApp;
		public static KeyAssign mInst;

		/// <summary>
		/// Key code (as text) to command id (as text).
		/// </summary>
		public MyHashtable mKeyCmdAssignments;
		public bool mEnabled;
		public List mList;
		public IAppCommand[] mListCommands;
		public Displayable mPreviousDisplayable;

		public static string getPluginName()
		{
			return "KeyAssign";
		}

		/// <summary>
		/// Reads the stored assignments, registers the plugin with the app (so findComponent finds
		/// it) and adds the "commands/keys" entry to the settings.
		/// </summary>
		public static void init(IApplication app)
		{
			mApp = app;
			mInst = new KeyAssign();
			mInst.load();
			Application.addApplicationListener(mInst);
			mApp.getPropertyMenu().addMenuItem(StringTable.mKeyAssign_KeyAssign, null, null, mInst, null);
		}

		public static void uninit(IApplication app)
		{
			mApp = null;
			mInst = null;
		}

		public KeyAssign()
		{
			mKeyCmdAssignments = new MyHashtable();
			mEnabled = true;
		}

		public virtual void load()
		{
			mKeyCmdAssignments.clear();
			string[] entries = PropertyManagerMe.getInstance().getPropertyMulti(PROPERTY_KEYS);
			if (entries != null)
			{
				for (int i = 0; i < entries.Length; i++)
				{
					mKeyCmdAssignments.setValueString(entries[i]);
				}
			}
		}

		public virtual void save()
		{
			string[] entries = new string[mKeyCmdAssignments.size()];
			java.util.Enumeration keys = mKeyCmdAssignments.keys();
			for (int i = 0; keys.hasMoreElements(); i++)
			{
				string key = (string) keys.nextElement();
				entries[i] = key + "=" + mKeyCmdAssignments.getString(key);
			}
			PropertyManagerMe.getInstance().setPropertyMulti(PROPERTY_KEYS, entries);
		}

		/// <summary>
		/// A key takes one command; a command keeps at most one key.
		/// </summary>
		public virtual void assignKey(int keyCode, IAppCommand cmd)
		{
			removeKey(cmd);
			mKeyCmdAssignments.put("" + keyCode, "" + cmd.getHelpInfo().getId());
			save();
		}

		public virtual void removeKey(IAppCommand cmd)
		{
			int key = getKey(cmd);
			if (key != 0)
			{
				mKeyCmdAssignments.remove("" + key);
				save();
			}
		}

		/// <summary>
		/// The key of the command, or 0 when it has none.
		/// </summary>
		public virtual int getKey(IAppCommand cmd)
		{
			string id = "" + cmd.getHelpInfo().getId();
			java.util.Enumeration keys = mKeyCmdAssignments.keys();
			while (keys.hasMoreElements())
			{
				string key = (string) keys.nextElement();
				if (id.Equals(mKeyCmdAssignments.getString(key)))
				{
					return java.lang.IntegerJava.parseInt(key);
				}
			}
			return 0;
		}

		/// <summary>
		/// The command assigned to the key among the app's commands, or null.
		/// </summary>
		public virtual IAppCommand getCommand(int keyCode)
		{
			string id = mKeyCmdAssignments.getString("" + keyCode);
			if (id == null)
			{
				return null;
			}
			IAppCommand[] cmds = mApp.getAppCommandManager().getAllAppCommands();
			for (int i = 0; i < cmds.Length; i++)
			{
				if (id.Equals("" + cmds[i].getHelpInfo().getId()))
				{
					return cmds[i];
				}
			}
			return null;
		}

		/// <summary>
		/// IKeyHandler: runs the command assigned to the key. 1 when the key was used, 0 when the
		/// caller should handle it.
		/// </summary>
		public virtual int keyAction(int key)
		{
			if (!mEnabled)
			{
				return 0;
			}
			IAppCommand cmd = getCommand(key);
			if (cmd == null || !cmd.canExecute())
			{
				return 0;
			}
			try
			{
				cmd.execute(cmd);
			}
			catch (Exception e)
			{
				Log.logError(StringTable.mKeyAssign_Execute, e);
			}
			return 1;
		}

		public virtual string getKeyName(int keyCode)
		{
			if (keyCode == 0)
			{
				return StringTable.mKeyAssign_KeyNo;
			}
			if (keyCode == ICanvasLayerImpl.SOFT1)
			{
				return StringTable.mKeyAssign_Menue1;
			}
			if (keyCode == ICanvasLayerImpl.SOFT2)
			{
				return StringTable.mKeyAssign_Menue2;
			}
			return StringTable.mKeyAssign_Key + " " + (keyCode > 32 && keyCode < 127 ? "" + (char) keyCode : "" + keyCode);
		}

		/// <summary>
		/// IMenuCallback: the settings entry shows the list of commands with their keys.
		/// </summary>
		public virtual void onMenuItemSelected(object context)
		{
			mPreviousDisplayable = GuiMaster.getDefaultDisplay().getCurrent();
			mList = new List(StringTable.mKeyAssign_KeyAssign, Choice.IMPLICIT);
			mList.addCommand(GuiMaster.BACK_CMD);
			mList.addCommand(CMD_EXECUTE);
			mList.addCommand(CMD_ASSIGN);
			mList.addCommand(CMD_REMOVE);
			mList.addCommand(CMD_INFO);
			mList.setCommandListener(this);
			fillList();
			GuiMaster.getDefaultDisplay().setCurrent(mList);
		}

		public virtual void fillList()
		{
			mListCommands = mApp.getAppCommandManager().getAllAppCommands();
			mList.deleteAll();
			for (int i = 0; i < mListCommands.Length; i++)
			{
				HelpInfo info = mListCommands[i].getHelpInfo();
				mList.append(info.getName() + " (" + getKeyName(getKey(mListCommands[i])) + ")", Icons.getDialogIcon(info.getIconName()));
			}
		}

		public virtual void commandAction(Command c, Displayable d)
		{
			if (c == GuiMaster.BACK_CMD)
			{
				GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
				return;
			}
			int idx = mList.getSelectedIndex();
			if (idx < 0 || idx >= mListCommands.Length)
			{
				return;
			}
			IAppCommand cmd = mListCommands[idx];
			if (c == CMD_EXECUTE || c == List.SELECT_COMMAND)
			{
				GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
				cmd.execute(cmd);
			}
			else if (c == CMD_ASSIGN)
			{
				GuiMaster.getDefaultDisplay().setCurrent(new KeyCanvas(this, cmd));
			}
			else if (c == CMD_REMOVE)
			{
				removeKey(cmd);
				fillList();
			}
			else if (c == CMD_INFO)
			{
				AlertBox.showInfo(cmd.getHelpInfo().getName(), cmd.getHelpInfo().getInfo(), mList);
			}
		}

		/// <summary>
		/// Asks for the key of a command; the keys that move and select (game actions UP, DOWN,
		/// LEFT, RIGHT, FIRE) are refused.
		/// </summary>
		public class KeyCanvas : Canvas
		{
			public KeyAssign mKeyAssign;
			public IAppCommand mCmd;

			public KeyCanvas(KeyAssign keyAssign, IAppCommand cmd)
			{
				mKeyAssign = keyAssign;
				mCmd = cmd;
			}

			public override void paint(Graphics g)
			{
				g.setColor(0xffffff);
				g.fillRect(0, 0, getWidth(), getHeight());
				g.setColor(0);
				g.drawString(StringTable.mKeyAssign_PressKey, getWidth() / 2, getHeight() / 2, Graphics.HCENTER | Graphics.BASELINE);
			}

			public override void keyPressed(int keyCode)
			{
				int action = getGameAction(keyCode);
				if (action == UP || action == DOWN || action == LEFT || action == RIGHT || action == FIRE)
				{
					AlertBox.showInfo(StringTable.mKeyAssign_AssignKey, StringTable.mKeyAssign_ForbiddenKey, this);
					return;
				}
				mKeyAssign.assignKey(keyCode, mCmd);
				mKeyAssign.fillList();
				GuiMaster.getDefaultDisplay().setCurrent(mKeyAssign.mList);
			}
		}

		// Component: the app hands its components keys; this one has nothing to draw or point at.
		public virtual bool draw(Graphics g)
		{
			return false;
		}

		public virtual int keyAction(int key, int key_code)
		{
			return keyAction(key_code);
		}

		public virtual void initSize(int width, int height)
		{
		}

		public virtual string getTxt()
		{
			return StringTable.mKeyAssign_KeyAssign;
		}

		public virtual void update()
		{
		}

		public virtual bool pointerPressed(int x, int y)
		{
			return false;
		}

		public virtual bool pointerReleased(int x, int y)
		{
			return false;
		}

		public virtual bool pointerDragged(int x, int y)
		{
			return false;
		}

		public virtual void pointerPressed(int x1, int y1, int x2, int y2)
		{
		}

		public virtual void pointerReleased(int x1, int y1, int x2, int y2)
		{
		}

		public virtual void pointerDragged(int x1, int y1, int x2, int y2)
		{
		}

		public virtual void setEnabled(bool en)
		{
			mEnabled = en;
		}

		public virtual bool isEnabled()
		{
			return mEnabled;
		}

		public override string ToString()
		{
			return getPluginName();
		}

		/// <summary>
		/// Equal by plugin name, so Application.getApplicationListener("KeyAssign") finds it.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			return this.ToString().Equals(obj.ToString());
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
	}
}
