/*
 * Holds one menu bar entry: its id, text, icon names and a bit set of state flags, and draws the
 * matching icon at its stored position. The constructor derives the icon variants from one base
 * name, and the drawing and icon lookup methods pick among them by reading the alive flags. The
 * pointer handlers toggle those flags only when the item manages its own flags. Size comes lazily
 * from the icon image, and hit testing uses a click region that stays empty until initClickRegion
 * is called.
 */
namespace pelvabex.map
{
	public class MenuBarItem : java.lang.ObjectJava, pelvabex.gui.IMenuBarItem
	{
		/// <summary>
		/// Bit values combined in mFlags; each state is tested with its own mask, so several can be
		/// set at once.
		/// </summary>
		public const int MENU_STATE_ACTIVE = 1;
		public const int MENU_STATE_ACTIVE_ALIVE = 2;
		public const int MENU_STATE_ACTIVE_SUPMENU = 4;
		public const int MENU_STATE_AUTO_SUPMENU_INVOKE = 8;
		public const int MENU_STATE_ALIVE_ITEM = 16;
		public const int MENU_STATE_ANCHOR_RIGHT_ITEM = 32;
		public const int MENU_STATE_ACTIVE_ALIVE_2 = 64;
		public int mId;
		public int mFlags;
		public pelvabex.gui.Style mStyle;
		public string mTxt;
		public string mIcon;
		public string mIconDeselected;
		public string mIconAlive;
		public string mIconAlive2;
		public pelvabex.util.Region mClickRegion;
		public bool mEnabled;
		public bool mManagedFlags;
		public bool mAnchor;
		public int mPosX;
		public int mPosY;
		public int mWidth;
		public int mHeight;
		public object mSubMenu;
		public object mSubMenuAnimator;
		public static bool ANCHOR_RIGHT_OR_BUTTON = true;
		public static bool ANCHOR_LEFT_OR_TOP = false;
		private void initMembers()
		{
			mClickRegion = null;
		}

		public MenuBarItem(int id, string icon, string txt, int flags, bool managedFlags) : this(id, icon, txt, flags, managedFlags, pelvabex.map.MenuBarItem.ANCHOR_RIGHT_OR_BUTTON)
		{
		}

		public MenuBarItem(int id, string icon, string txt, int flags, bool managedFlags, bool anchor)
		{
			{
				initMembers();
			}
			this.mId = id;
			this.mTxt = txt;
			this.mFlags = flags;
			this.mManagedFlags = managedFlags;
			this.mAnchor = anchor;
			// A base name with no underscore gets prefixed variants, e.g. "home" gives "e_home"
			// and "d_home", plus "ae_home" and "ad_home" when flag 16 is set; a null name or one
			// such as "e_home" is used unchanged for both states.
			if (icon != null && System.StringEx.indexOf(icon, '_') == -1)
			{
				this.mIconDeselected = "d_" + icon;
				this.mIcon = "e_" + icon;
				// Reads mFlags, so the flags must already be assigned above.
				if (isAliveItem())
				{
					this.mIconAlive2 = "ae_" + icon;
					this.mIconAlive = "ad_" + icon;
				}
			}
			else
			{
				this.mIconDeselected = icon;
				this.mIcon = icon;
			}
		}

		public MenuBarItem(int id, string icon, string txt, int flags) : this(id, icon, txt, flags, true)
		{
		}

		public virtual void setItemPos(int x, int y)
		{
			mPosX = x;
			mPosY = y;
		}

		public virtual int getWidth()
		{
			// Zero means not yet measured: the icon width is cached on the first successful
			// lookup, and stays zero, to be retried on the next call, while the image is missing.
			if (mWidth == 0 && mIcon != null)
			{
				javax.microedition.lcdui.Image image = pelvabex.util.Icons.getIcon(mIcon);
				if (image != null)
				{
					mWidth = image.getWidth();
				}
			}
			return mWidth;
		}

		public virtual int getHeight()
		{
			if (mHeight == 0 && mIcon != null)
			{
				javax.microedition.lcdui.Image image = pelvabex.util.Icons.getIcon(mIcon);
				if (image != null)
				{
					mHeight = image.getHeight();
				}
			}
			return mHeight;
		}

		public virtual void draw(bool selected, javax.microedition.lcdui.Graphics g, onyx.microedition.lcdui.IGraphicsEx gx, int dx, int dy)
		{
			string iconName = getIconName(selected);
			javax.microedition.lcdui.Image image = iconName != null ? pelvabex.util.Icons.getIcon(iconName) : null;
			if (image != null)
			{
				if (gx != null)
				{
					// Unselected items are drawn slightly translucent (208 of 255); without an
					// extended graphics object no alpha is set at all.
					gx.setAlpha(selected ? 255 : 208);
				}
				g.drawImage(image, mPosX + dx, mPosY + dy, javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT);
			}
		}

		public virtual void onPointerPressed(int x, int y)
		{
			if (mManagedFlags)
			{
				// A press toggles MENU_STATE_ACTIVE_ALIVE (value 2), so a second press on an alive
				// item clears it instead of setting it.
				if (isAlive())
				{
					clearFlag(2);
					return;
				}
				setFlag(2);
			}
		}

		public virtual bool onPointerReleased(int x, int y)
		{
			// Releasing outside the click region cancels the alive state; the result is false in
			// every case.
			if (!contains(x, y) && mManagedFlags)
			{
				clearFlag(MENU_STATE_ACTIVE_ALIVE);
			}
			return false;
		}

		public virtual bool isSeparator()
		{
			// An item built with a null icon counts as a separator.
			return mIcon == null;
		}

		public virtual string getTxt()
		{
			return mTxt;
		}

		public virtual bool isEnabled()
		{
			return mEnabled;
		}

		public virtual int getId()
		{
			return mId;
		}

		public virtual object getTag()
		{
			return null;
		}

		public virtual void setMenu(object subMenu)
		{
			mSubMenu = subMenu;
			// Menu lists take this item's style and are resized to fit their items; other sub-menu
			// objects are only stored.
			if (mSubMenu is pelvabex.gui.WmMenuList)
			{
				((pelvabex.gui.WmMenuList) subMenu).setStyle(mStyle);
				((pelvabex.gui.WmMenuList) subMenu).doItemAutoSize();
			}
		}

		public virtual object getMenu()
		{
			return mSubMenu;
		}

		public virtual void setEnabled(bool enabled)
		{
			mEnabled = enabled;
		}

		public virtual bool getFlag(int flag)
		{
			// Reads and updates of mFlags lock on the item, so concurrent set and clear calls do
			// not overwrite each other's bits.
			lock (this)
			{
				return ((mFlags & flag) != 0);
			}
		}

		public virtual void setFlag(int flag)
		{
			lock (this)
			{
				mFlags |= flag;
			}
		}

		public virtual void clearFlag(int flag)
		{
			lock (this)
			{
				mFlags &= ~flag;
			}
		}

		public virtual string getIconNameDeselected()
		{
			return mIconDeselected;
		}

		public virtual string getIconNameSelected()
		{
			// Alive is checked before alive 2, so with both flags set the ad_ name is returned;
			// either name is null when the item was not built as an alive item.
			if (isAlive())
			{
				return mIconAlive;
			}
			if (isAlive2())
			{
				return mIconAlive2;
			}
			return mIcon;
		}

		public virtual string getIconName()
		{
			return mIcon;
		}

		public virtual string getIconName(bool selected)
		{
			// A selected item always uses mIcon; an unselected one uses the alive or deselected
			// name and falls back to mIcon only when that name is null.
			if (!selected)
			{
				string aliveIcon = getAliveIconName();
				if (aliveIcon != null)
				{
					return aliveIcon;
				}
			}
			return getIconName();
		}

		public virtual string getAliveIconName()
		{
			if (isAlive())
			{
				return mIconAlive;
			}
			if (isAlive2())
			{
				return mIconAlive2;
			}
			return mIconDeselected;
		}

		public virtual bool isAlive()
		{
			return (2 & mFlags) != 0;
		}

		public virtual bool isAlive2()
		{
			return (MENU_STATE_ACTIVE_ALIVE_2 & mFlags) != 0;
		}

		public virtual bool isAliveItem()
		{
			return (MENU_STATE_ALIVE_ITEM & mFlags) != 0;
		}

		public virtual bool isAnchorRightItem()
		{
			return (MENU_STATE_ANCHOR_RIGHT_ITEM & mFlags) != 0;
		}

		public virtual bool contains(int x, int y)
		{
			// False until initClickRegion has been called.
			return mClickRegion != null && mClickRegion.contains(x, y);
		}

		public virtual bool isRightAligned()
		{
			// Compares with the current value of the static field, not with a literal.
			return mAnchor == pelvabex.map.MenuBarItem.ANCHOR_RIGHT_OR_BUTTON;
		}

		public virtual void initClickRegion(int topLeftX, int topLeftY, int bottomRightX, int bottomRightY)
		{
			// A new Region is built only when a corner changed, so repeated calls with the same
			// bounds keep the existing object.
			if (mClickRegion == null || mClickRegion.mTopLeftX != topLeftX || mClickRegion.mTopLeftY != topLeftY || mClickRegion.mBottomRightX != bottomRightX || mClickRegion.mBottomRightY != bottomRightY)
			{
				mClickRegion = new pelvabex.util.Region(topLeftX, topLeftY, bottomRightX, bottomRightY);
			}
		}

		public override string ToString()
		{
			return mTxt;
		}
	}
}
