using System;
using javax.microedition.lcdui;

namespace pelvabex.gui
{
	/// <summary>
	/// A bar of buttons (the hot menu) across the top or bottom of the screen. Closed, only its
	/// activation button shows in the corner; a tap there opens the bar. A tap on a button makes
	/// it the current one, its release selects it (onMenuItemSelected) unless it was a long press.
	/// </summary>
	public class MenuBar : java.lang.ObjectJava, Component
	{
		public static MenuBarAlignment TopAligned = new MenuBarAlignment("top");
		public static MenuBarAlignment BottomAligned = new MenuBarAlignment("bottom");

		public const string ACTIVATION_ICON = "hot_menu.png";
		public const int PADDING = 3;

		public IMenuBarItem[] mItems;
		public MenuBarAlignment mAlignment;
		public bool mEnabled;
		public int mCurIdx = -1;
		public int mScreenWidth, mScreenHeight;
		public int mX, mY, mWidth, mHeight;
		public pelvabex.util.Region mActivationRegion;

		public MenuBar(IMenuBarItem[] items, MenuBarAlignment alignment)
		{
			mItems = items;
			mAlignment = alignment;
		}

		public virtual void initSize()
		{
			initSize(GuiMaster.This.getWidth(), GuiMaster.This.getHeight());
		}

		/// <summary>
		/// Lays the enabled buttons out in a row: left-aligned ones from the left, right-aligned
		/// ones from the right edge; the bar is as high as its highest button plus padding.
		/// </summary>
		public virtual void initSize(int width, int height)
		{
			mScreenWidth = width;
			mScreenHeight = height;
			int h = 0;
			for (int i = 0; i < mItems.Length; i++)
			{
				if (mItems[i].isEnabled())
				{
					h = Math.Max(h, mItems[i].getHeight());
				}
			}
			mHeight = h + 2 * PADDING;
			mWidth = width;
			mX = 0;
			mY = mAlignment.mRootAlignment == BottomAligned ? height - mHeight - mAlignment.mOffset : mAlignment.mOffset;
			int left = PADDING;
			int right = width - PADDING;
			for (int i = 0; i < mItems.Length; i++)
			{
				IMenuBarItem item = mItems[i];
				if (!item.isEnabled())
				{
					continue;
				}
				int w = item.getWidth();
				int x;
				if (item.isRightAligned())
				{
					right -= w;
					x = right;
					right -= PADDING;
				}
				else
				{
					x = left;
					left += w + PADDING;
				}
				int y = mY + PADDING;
				item.setItemPos(x, y);
				item.initClickRegion(x, y, x + w, y + item.getHeight());
			}
			Image act = pelvabex.util.Icons.getIcon(ACTIVATION_ICON, false);
			int aw = act != null ? act.getWidth() : h;
			int ah = act != null ? act.getHeight() : h;
			int ay = mAlignment.mRootAlignment == BottomAligned ? height - ah - PADDING : mY + PADDING;
			mActivationRegion = new pelvabex.util.Region(width - aw - PADDING, ay, width - PADDING, ay + ah);
		}

		public virtual int getHeight()
		{
			return mHeight;
		}

		public virtual bool isEnabled()
		{
			return mEnabled;
		}

		/// <summary>
		/// Opens (true) or closes the bar; closing forgets the current button.
		/// </summary>
		public virtual void setEnabled(bool en)
		{
			mEnabled = en;
			if (!en)
			{
				mCurIdx = -1;
			}
		}

		public virtual IMenuBarItem getCurItem()
		{
			return mCurIdx >= 0 && mCurIdx < mItems.Length ? mItems[mCurIdx] : null;
		}

		/// <summary>
		/// The bar's area while it is open.
		/// </summary>
		public virtual bool contains(int x, int y)
		{
			return mEnabled && mX <= x && x <= mX + mWidth && mY <= y && y <= mY + mHeight;
		}

		public virtual bool containsHotMenuActivationButton(int x, int y)
		{
			return !mEnabled && mActivationRegion != null && mActivationRegion.contains(x, y);
		}

		/// <summary>
		/// Draws the open bar with its buttons, or the activation button; true when the bar is
		/// open.
		/// </summary>
		public virtual bool draw(Graphics g)
		{
			onyx.microedition.lcdui.IGraphicsEx gx = ((object) g) as onyx.microedition.lcdui.IGraphicsEx;
			if (!mEnabled)
			{
				Image act = pelvabex.util.Icons.getIcon(ACTIVATION_ICON, false);
				if (act != null && mActivationRegion != null)
				{
					g.drawImage(act, mActivationRegion.mTopLeftX, mActivationRegion.mTopLeftY, Graphics.TOP | Graphics.LEFT);
				}
				return false;
			}
			g.setColor(0xffffff);
			if (GuiMaster.ALPHA_SUPPORT)
			{
				GraphicsEx.setAlphaColor(g, unchecked((int) 0xc0ffffff));
			}
			g.fillRect(mX, mY, mWidth, mHeight);
			for (int i = 0; i < mItems.Length; i++)
			{
				if (mItems[i].isEnabled())
				{
					mItems[i].draw(i == mCurIdx, g, gx, 0, 0);
				}
			}
			return true;
		}

		public virtual int indexAt(int x, int y)
		{
			for (int i = 0; i < mItems.Length; i++)
			{
				if (mItems[i].isEnabled() && mItems[i].contains(x, y))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// A press on a button makes it current and tells it; true when a button was hit.
		/// </summary>
		public virtual bool pointerPressed(int x, int y)
		{
			if (!mEnabled)
			{
				return false;
			}
			int i = indexAt(x, y);
			if (i < 0)
			{
				return false;
			}
			mCurIdx = i;
			mItems[i].onPointerPressed(x, y);
			return true;
		}

		/// <summary>
		/// The release on the current button selects it, unless the button took it as the end of
		/// a long press. False when the release is outside the bar (the caller closes it then).
		/// </summary>
		public virtual bool pointerReleased(int x, int y)
		{
			IMenuBarItem cur = getCurItem();
			if (cur != null)
			{
				bool longPress = cur.onPointerReleased(x, y);
				if (!longPress && cur.contains(x, y))
				{
					onMenuItemSelected(cur);
				}
			}
			return contains(x, y);
		}

		public virtual bool pointerDragged(int x, int y)
		{
			return contains(x, y);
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

		/// <summary>
		/// Called with the selected button; subclasses act on it.
		/// </summary>
		public virtual int onMenuItemSelected(IMenuBarItem item)
		{
			return -1;
		}

		/// <summary>
		/// Keys: left (4) and right (8) move between the buttons, fire (1) selects the current
		/// one. Gives the selected button's result, -1 otherwise.
		/// </summary>
		public virtual int keyAction(int key, int key_code)
		{
			if (!mEnabled || mItems.Length == 0)
			{
				return -1;
			}
			int n = mItems.Length;
			switch (key)
			{
				case 4:
				case 8:
					int step = key == 4 ? -1 : 1;
					int i = mCurIdx < 0 ? 0 : mCurIdx;
					for (int k = 0; k < n; k++)
					{
						i = (i + step + n) % n;
						if (mItems[i].isEnabled())
						{
							break;
						}
					}
					mCurIdx = i;
					return -1;
				case 1:
					IMenuBarItem cur = getCurItem();
					return cur != null ? onMenuItemSelected(cur) : -1;
			}
			return -1;
		}

		public virtual string getTxt()
		{
			IMenuBarItem cur = getCurItem();
			return cur != null ? cur.getTxt() : null;
		}

		public virtual void update()
		{
		}
	}
}
