/*
 * Draws and handles the map's quick-command buttons and also keeps the registry of app commands.
 * registerAppCommand stores each new command, applies a visibility saved under PROPERTY_PREFIX
 * plus the command's help id, and rebuilds the left and right button columns. setVisibility saves
 * a new choice under the same key and rebuilds the columns as well. getButtonRect derives every
 * button position from the size last given to initSize, and drawing and hit tests both use it. A
 * press records the button under the finger in mPressed, and the release runs that command only if
 * the finger is still on it.
 */
namespace pelvabex.map
{
	using Graphics = javax.microedition.lcdui.Graphics;
	using Image = javax.microedition.lcdui.Image;
	using pelvabex.apps.common;
	using pelvabex.gui;
	using pelvabex.util;

	/// <summary>
	/// The quick-command buttons on the map: every registered app command whose visibility is
	/// BottomLeft or BottomRight gets a button stacked up from that bottom corner; a tap runs the
	/// command. It is the app's command manager; a visibility chosen by the user is kept in the
	/// properties ("appcmd.&lt;help id&gt;") and given back to the command when it registers.
	/// </summary>
	public class DynamicHotButtons : java.lang.ObjectJava, IAppCommandManager, Component
	{
		/// <summary>
		/// The stored value is the visibility id as decimal text, which getStoredVisibility reads
		/// back.
		/// </summary>
		public const string PROPERTY_PREFIX = "appcmd.";

		public MultiComponent mHost;
		/// <summary>
		/// Every registered command in registration order, without duplicates. The two columns are
		/// rebuilt from this list.
		/// </summary>
		public java.util.Vector mCommands = new java.util.Vector();
		/// <summary>
		/// Column arrays whose index 0 is the bottom button. updateItems replaces them whole.
		/// </summary>
		public IAppCommand[] mLeft = new IAppCommand[0];
		public IAppCommand[] mRight = new IAppCommand[0];
		public int mWidth;
		public int mHeight;
		public bool mEnabled = true;
		/// <summary>
		/// The button a press went down on, or null when there is none. It is drawn highlighted and
		/// is cleared on release.
		/// </summary>
		public IAppCommand mPressed;

		public DynamicHotButtons(MultiComponent host)
		{
			mHost = host;
			mHost.addComponent(this);
		}

		public virtual IAppCommand registerAppCommand(IAppCommand cmd)
		{
			// A command already in the list is returned unchanged, and its stored visibility is
			// not read again.
			if (!mCommands.contains(cmd))
			{
				mCommands.addElement(cmd);
				AppCommandVisibility stored = getStoredVisibility(cmd);
				// Only an AppCommand can take the stored visibility. Other IAppCommand
				// implementations keep their own.
				if (stored != null && cmd is AppCommand)
					((AppCommand)cmd).setVisibility(stored);
				updateItems();
			}
			return cmd;
		}

		public virtual IAppCommand[] getAllAppCommands()
		{
			IAppCommand[] all = new IAppCommand[mCommands.size()];
			for (int i = 0; i < all.Length; i++)
				all[i] = (IAppCommand)mCommands.elementAt(i);
			return all;
		}

		public virtual void setVisibility(IAppCommand cmd, AppCommandVisibility visibility)
		{
			if (cmd is AppCommand)
				((AppCommand)cmd).setVisibility(visibility);
			try
			{
				// A failure while saving is only logged. The visibility set above and the rebuilt
				// columns still take effect.
				PropertyManagerMe.getInstance().setProperty(PROPERTY_PREFIX + cmd.getHelpInfo().getId(), visibility.getId().ToString());
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("DynamicHotButtons.setVisibility", e);
			}
			updateItems();
		}

		public virtual AppCommandVisibility getStoredVisibility(IAppCommand cmd)
		{
			try
			{
				string v = PropertyManagerMe.getInstance().getProperty(PROPERTY_PREFIX + cmd.getHelpInfo().getId());
				// An empty or missing value gives null. A non-numeric value throws in int.Parse,
				// is logged, and also gives null.
				if (v != null && v.Length > 0)
					return AppCommandVisibility.fromId(int.Parse(v));
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("DynamicHotButtons.getStoredVisibility", e);
			}
			return null;
		}

		/// <summary>
		/// Sorts the commands into the two button columns by their visibility.
		/// </summary>
		public virtual void updateItems()
		{
			java.util.Vector left = new java.util.Vector();
			java.util.Vector right = new java.util.Vector();
			for (int i = 0; i < mCommands.size(); i++)
			{
				IAppCommand cmd = (IAppCommand)mCommands.elementAt(i);
				AppCommandVisibility v = cmd.getVisibility();
				// Commands with any other visibility get no button. Within a column, the first
				// registered command sits in the corner.
				if (AppCommandVisibility.BottomLeft.Equals(v))
					left.addElement(cmd);
				else if (AppCommandVisibility.BottomRight.Equals(v))
					right.addElement(cmd);
			}
			IAppCommand[] l = new IAppCommand[left.size()];
			for (int i = 0; i < l.Length; i++)
				l[i] = (IAppCommand)left.elementAt(i);
			IAppCommand[] r = new IAppCommand[right.size()];
			for (int i = 0; i < r.Length; i++)
				r[i] = (IAppCommand)right.elementAt(i);
			mLeft = l;
			mRight = r;
		}

		public virtual int getButtonSize()
		{
			// The size is a seventh of the shorter side, but at least 24. For example, a 240 x 320
			// screen gives 240 / 7 = 34.
			int s = (mWidth < mHeight ? mWidth : mHeight) / 7;
			return s < 24 ? 24 : s;
		}

		/// <summary>
		/// Button i of a column: {x, y, size}; the first button sits in the bottom corner.
		/// </summary>
		public virtual int[] getButtonRect(bool leftColumn, int i)
		{
			int s = getButtonSize();
			// The margin is a sixth of the size. With s = 34 the margin is 5, so on a 240 x 320
			// screen right button 0 is at x = 240 - 5 - 34 = 201, y = 320 - 39 = 281, and button 1
			// is at y = 242.
			int m = s / 6;
			int x = leftColumn ? m : mWidth - m - s;
			int y = mHeight - (m + s) * (i + 1);
			return new int[] { x, y, s };
		}

		public virtual IAppCommand getButtonAt(int x, int y)
		{
			for (int c = 0; c < 2; c++)
			{
				IAppCommand[] col = c == 0 ? mLeft : mRight;
				for (int i = 0; i < col.Length; i++)
				{
					int[] r = getButtonRect(c == 0, i);
					// The right and bottom edges are exclusive. The left column is tested first,
					// and the first match wins.
					if (x >= r[0] && x < r[0] + r[2] && y >= r[1] && y < r[1] + r[2])
						return col[i];
				}
			}
			return null;
		}

		public virtual bool draw(Graphics g)
		{
			// The caller's colour is saved here and restored after all buttons are drawn.
			int old = g.getColor();
			for (int c = 0; c < 2; c++)
			{
				IAppCommand[] col = c == 0 ? mLeft : mRight;
				for (int i = 0; i < col.Length; i++)
				{
					int[] r = getButtonRect(c == 0, i);
					IAppCommand cmd = col[i];
					g.setColor(cmd == mPressed ? unchecked((int)0xff8080ff) : unchecked((int)0xffe0e0e0));
					g.fillRoundRect(r[0], r[1], r[2], r[2], r[2] / 4, r[2] / 4);
					g.setColor(0x404040);
					g.drawRoundRect(r[0], r[1], r[2], r[2], r[2] / 4, r[2] / 4);
					Image icon = Icons.getIcon(cmd.getHelpInfo().getIconName(), false);
					if (icon != null)
						g.drawImage(icon, r[0] + r[2] / 2, r[1] + r[2] / 2, Graphics.HCENTER | Graphics.VCENTER);
					else
						g.drawString(cmd.getHelpInfo().getName(), r[0] + r[2] / 2, r[1] + r[2] / 2, Graphics.HCENTER | Graphics.TOP);
				}
			}
			g.setColor(old);
			return false;
		}

		public virtual bool pointerPressed(int x, int y)
		{
			// Returns false for a press that hits no button.
			mPressed = getButtonAt(x, y);
			return mPressed != null;
		}

		/// <summary>
		/// Runs the command when the finger is lifted on the button it went down on.
		/// </summary>
		public virtual bool pointerReleased(int x, int y)
		{
			IAppCommand pressed = mPressed;
			mPressed = null;
			if (pressed == null)
				return false;
			// If the finger slid off the button, or the command cannot execute, the release is
			// still consumed but nothing runs.
			if (pressed == getButtonAt(x, y) && pressed.canExecute())
			{
				try
				{
					// The command is passed itself as the argument. Any exception is logged, so it
					// does not reach the pointer handling.
					pressed.execute(pressed);
				}
				catch (System.Exception e)
				{
					Log.logErrorNoUi("DynamicHotButtons.execute", e);
				}
			}
			return true;
		}

		public virtual bool pointerDragged(int x, int y)
		{
			// While a button is held, drags are reported as handled.
			return mPressed != null;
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

		public virtual int keyAction(int key, int key_code)
		{
			// Keys are not handled, and 0 is returned for every key.
			return 0;
		}

		public virtual void initSize(int width, int height)
		{
			mWidth = width;
			mHeight = height;
		}

		public virtual string getTxt()
		{
			return null;
		}

		public virtual void update()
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
	}
}
