using System;
using javax.microedition.lcdui;
using pelvabex.apps.common;
using pelvabex.util;

namespace pelvabex.gui
{
	/// <summary>
	/// The program's popup menu: a column of WmImageItems (icon and text) with one selected item,
	/// drawn over the screen as a sub-menu of a menu bar item or inside a WmList. The menus and
	/// plug-ins fill it (add, addMenuItem); an item added with a callback carries the context
	/// {callback, context}, and choosing it calls the callback with its context. A listener set
	/// with setItemSelectListener is asked first.
	/// Keys are the program's game actions: up 2 and down 3 move the selection, fire 1 chooses;
	/// keyAction gives -1 for keys it leaves to the bar (left 4, right 8), -2 for keys it used and
	/// the item's index when an item was chosen.
	/// </summary>
	public class WmMenuList : WmRenderObjectCollection, ISubMenuList, IMenu
	{
		public const int KEY_FIRE = 1;
		public const int KEY_UP = 2;
		public const int KEY_DOWN = 3;
		public const int KEY_USED = -2;

		public IWmItemSelectListener mItemSelectListener;
		public IMenuBarPane mMenuBar;
		public object mOwner;
		public int mSelectedIdx = -1;
		public int mPressedIdx = -1;
		public int mBorder = 2;
		public int mHeightTotal;
		public int mMaxWidth;
		public int mMaxImageSizeX;
		public bool mDontUseSmallFont;
		public bool mNoSelectedItem;
		public bool mSelectItemMode;
		public bool mVisible;
		public bool mShouldHide;
		public int mDragLastY = -1;

		public WmMenuList()
		{
		}

		/// <summary>
		/// owner: the object the menu belongs to.
		/// </summary>
		public WmMenuList(object owner)
		{
			mOwner = owner;
		}

		// ---- filling

		public virtual WmImageItem add(Image image, string text, object context)
		{
			WmImageItem item = new WmImageItem(image, text, context);
			add(item);
			return item;
		}

		/// <summary>
		/// Puts the item at that index counted from the bottom (0 = last, after the items already
		/// there); an item already in the menu moves there.
		/// </summary>
		public virtual void add(WmImageItem item, int index)
		{
			mChildren.removeElement(item);
			if (index < 0 || index > mChildren.size())
			{
				index = 0;
			}
			mChildren.insertElementAt(item, mChildren.size() - index);
			item.mParent = this;
			item.setStyle(mStyle);
		}

		public virtual void addMenuItem(WmImageItem item)
		{
			add(item);
		}

		public virtual object addMenuItem(string name, string icon_name, string description, IMenuCallback callback, object context)
		{
			WmImageItem item = new WmImageItem(icon_name == null ? null : Icons.getIcon(icon_name), name, new object[] { callback, context });
			item.mInfo = description;
			add(item);
			return item;
		}

		public virtual object addMenuItem(IAppCommand command)
		{
			try
			{
				Application.getInstance().getAppCommandManager().registerAppCommand(command);
			}
			catch (Exception ex)
			{
				Log.logErrorNoUi("#WmMenuList.registerAppCommand", ex);
			}
			HelpInfo info = command.getHelpInfo();
			return addMenuItem(info.getName(), info.getIconName(), info.getInfo(), AppCommand.MenuCallbackToCommand, command);
		}

		/// <summary>
		/// An item made from the help entry (its icon, name and app command) that calls the
		/// callback with the context.
		/// </summary>
		public virtual object addMenuItem(HelpInfo info, IMenuCallback callback, object context)
		{
			WmImageItem item = new WmImageItem(info);
			item.mContext = new object[] { callback, context };
			add(item);
			return item;
		}

		public virtual bool removeMenuItem(object item)
		{
			return remove(item);
		}

		public virtual void updateItems()
		{
			doItemAutoSize();
		}

		public override void removeAll()
		{
			base.removeAll();
			mSelectedIdx = -1;
			mPressedIdx = -1;
			mScrollPosY = 0;
		}

		public virtual void setItemSelectListener(IWmItemSelectListener listener)
		{
			mItemSelectListener = listener;
		}

		public virtual void setMenuBar(IMenuBarPane bar)
		{
			mMenuBar = bar;
		}

		// ---- items

		public virtual WmImageItem getItem(int idx)
		{
			return getChild(idx) as WmImageItem;
		}

		public virtual string getString(int idx)
		{
			WmImageItem item = getItem(idx);
			return item == null ? null : item.getText();
		}

		public virtual string getTxt()
		{
			return getString(mSelectedIdx);
		}

		/// <summary>
		/// The context the item was added with (for a callback item the context given with the
		/// callback).
		/// </summary>
		public virtual object getContext(int idx)
		{
			WmImageItem item = getItem(idx);
			if (item == null)
			{
				return null;
			}
			object[] pair = item.mContext as object[];
			if (pair != null && pair.Length == 2 && (pair[0] is IMenuCallback || pair[0] == null))
			{
				return pair[1];
			}
			return item.mContext;
		}

		public virtual int getSelectedIndex()
		{
			return mSelectedIdx;
		}

		/// <summary>
		/// Selects the item; show scrolls it into view. In select-item mode the listener hears of
		/// the new selection (not executed).
		/// </summary>
		public virtual void setSelectedIndex(int idx, bool show)
		{
			WmRenderObject item = getChild(idx);
			if (item == null)
			{
				return;
			}
			bool changed = idx != mSelectedIdx;
			mSelectedIdx = idx;
			setActionComp(item);
			if (show)
			{
				int maxH = getHeight();
				if (item.mY + mScrollPosY < 0)
				{
					mScrollPosY = -item.mY + mBorder;
				}
				else if (maxH > 0 && item.mY + item.mHeight + mScrollPosY > maxH)
				{
					mScrollPosY = maxH - item.mY - item.mHeight - mBorder;
				}
			}
			if (changed && mSelectItemMode)
			{
				onItemSelected(false, item, idx);
			}
		}

		/// <summary>
		/// Enabling the menu selects its first item.
		/// </summary>
		public override void initIdx(int idx)
		{
			if (size() > 0)
			{
				setSelectedIndex(idx < 0 ? 0 : idx, true);
			}
		}

		/// <summary>
		/// An item was selected (executed false) or chosen (executed true). The listener decides
		/// when there is one; otherwise a chosen callback item calls its callback. True when the
		/// menu is done.
		/// </summary>
		public virtual bool onItemSelected(bool executed, object selected_item, int selected_item_idx)
		{
			if (mItemSelectListener != null)
			{
				return mItemSelectListener.onItemSelected(executed, selected_item, selected_item_idx);
			}
			if (!executed)
			{
				return false;
			}
			WmImageItem item = selected_item as WmImageItem;
			object[] pair = item == null ? null : item.mContext as object[];
			if (pair != null && pair.Length == 2 && pair[0] is IMenuCallback)
			{
				((IMenuCallback) pair[0]).onMenuItemSelected(pair[1]);
			}
			return true;
		}

		public virtual int execute(int idx)
		{
			WmRenderObject item = getChild(idx);
			if (item == null)
			{
				return -1;
			}
			setSelectedIndex(idx, false);
			mShouldHide = onItemSelected(true, item, idx);
			return idx;
		}

		// ---- layout

		public virtual int getBorder()
		{
			return mBorder;
		}

		public virtual void setBorder(int border)
		{
			mBorder = border;
		}

		public virtual bool hasFont()
		{
			return mStyle != null && mStyle.getFont() != null;
		}

		/// <summary>
		/// Sizes the items to one width (the widest text, within mMaxWidth when set; longer texts
		/// are cut with "...") and stacks them from the top.
		/// </summary>
		public virtual void doItemAutoSize()
		{
			int n = mChildren.size();
			int maxImg = 0, maxTxt = 0, txtH = 0, maxImgH = 0;
			for (int i = 0; i < n; i++)
			{
				WmImageItem item = mChildren.elementAt(i) as WmImageItem;
				if (item == null)
				{
					continue;
				}
				if (mStyle != null && mStyle.getFont() != null)
				{
					item.mFont = mStyle.getFont();
				}
				Font f = item.getFont(true);
				if (item.mImage != null)
				{
					maxImg = Math.Max(maxImg, item.mImage.getWidth());
					maxImgH = Math.Max(maxImgH, item.mImage.getHeight());
				}
				if (item.mText != null)
				{
					maxTxt = Math.Max(maxTxt, f.stringWidth(item.mText) + 5);
				}
				txtH = Math.Max(txtH, f.getHeight());
			}
			mMaxImageSizeX = maxImg;
			bool oversized = false;
			if (mMaxWidth > 0 && maxImg + WmImageItem.IMAGE_TEXT_DISTANCE + maxTxt + 2 * mBorder > mMaxWidth)
			{
				maxTxt = Math.Max(0, mMaxWidth - maxImg - WmImageItem.IMAGE_TEXT_DISTANCE - 2 * mBorder);
				oversized = true;
			}
			int y = mBorder;
			int w = 0;
			int gap = WmImageItem.getMinItemDistanceY();
			for (int i = 0; i < n; i++)
			{
				WmImageItem item = mChildren.elementAt(i) as WmImageItem;
				if (item == null)
				{
					continue;
				}
				item.mTextToDraw = null;
				item.mInitText = item.mText;
				item.initSize(maxTxt, txtH, maxImg + 4, item.mImage != null ? Math.Max(maxImgH, item.mImage.getHeight()) : maxImgH, oversized);
				w = Math.Max(w, item.mWidth);
			}
			for (int i = 0; i < n; i++)
			{
				WmRenderObject item = (WmRenderObject) mChildren.elementAt(i);
				if (item == null || !item.isEnabled())
				{
					continue;
				}
				item.mWidth = w;
				item.mX = mBorder;
				item.mY = y;
				y += item.mHeight + gap;
			}
			mWidth = w + 2 * mBorder;
			mHeightTotal = y - gap + mBorder;
			mHeight = mHeightTotal;
			if (mSelectedIdx >= size())
			{
				mSelectedIdx = size() - 1;
			}
		}

		public virtual int getWidth()
		{
			return mWidth;
		}

		public virtual int getMaximalRequiredWidth()
		{
			return mWidth;
		}

		public virtual int getHeightTotal()
		{
			return mHeightTotal;
		}

		public virtual int getItemHeight(int idx)
		{
			WmRenderObject item = getChild(idx);
			return item == null ? 0 : item.mHeight;
		}

		public override void draw(int x, int y, Graphics g)
		{
			if (!isEnabled())
			{
				return;
			}
			int h = getHeight();
			g.setColor(0xffffff);
			if (GuiMaster.ALPHA_SUPPORT)
			{
				GraphicsEx.setAlphaColor(g, unchecked((int) 0xc0ffffff));
			}
			g.fillRect(x + mX, y + mY, mWidth, h);
			g.setColor(0xe0e0e0);
			g.drawRect(x + mX, y + mY, mWidth, h);
			base.draw(x, y, g);
		}

		// ---- sub-menu of a menu bar

		public virtual void showMenu(ISubMenuList previous, int yposbar, int xpos1, int xpos2)
		{
			if (previous != null && previous != this)
			{
				previous.hideMenu();
			}
			mVisible = true;
			mShouldHide = false;
		}

		public virtual void hideMenu()
		{
			mVisible = false;
			release();
		}

		/// <summary>
		/// Drops a pending press (called each time the bar draws without the menu open).
		/// </summary>
		public virtual void release()
		{
			mPressedIdx = -1;
			mDragLastY = -1;
		}

		/// <summary>
		/// True once an item was chosen by pointer and the menu should close.
		/// </summary>
		public virtual bool shouldHideMenu()
		{
			return mShouldHide;
		}

		// ---- input

		public override int keyAction(int key)
		{
			int n = size();
			switch (key)
			{
				case KEY_UP:
					if (n > 0)
					{
						setSelectedIndex(mSelectedIdx <= 0 ? n - 1 : mSelectedIdx - 1, true);
					}
					return KEY_USED;
				case KEY_DOWN:
					if (n > 0)
					{
						setSelectedIndex(mSelectedIdx < 0 || mSelectedIdx >= n - 1 ? 0 : mSelectedIdx + 1, true);
					}
					return KEY_USED;
				case KEY_FIRE:
					return mSelectedIdx >= 0 ? execute(mSelectedIdx) : KEY_USED;
			}
			return -1;
		}

		public virtual int indexAt(int x, int y)
		{
			int n = size();
			for (int i = 0; i < n; i++)
			{
				WmRenderObject item = getChild(i);
				if (item != null && item.contains(x, y))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// A press inside the menu selects the item under it; false outside the menu.
		/// </summary>
		public override bool pointerPressed(int x, int y)
		{
			if (!isEnabled() || !containsDraw(x, y))
			{
				return false;
			}
			mDragLastY = y;
			mPressedIdx = indexAt(x, y);
			if (mPressedIdx >= 0)
			{
				setSelectedIndex(mPressedIdx, false);
			}
			return true;
		}

		/// <summary>
		/// A release on the item that was pressed chooses it; false outside the menu.
		/// </summary>
		public virtual bool pointerReleased(int x, int y)
		{
			if (!isEnabled() || !containsDraw(x, y))
			{
				release();
				return false;
			}
			int idx = indexAt(x, y);
			if (idx >= 0 && idx == mPressedIdx)
			{
				execute(idx);
			}
			release();
			return true;
		}

		public virtual void pointerReleased(int x, int y, float speedX, float speedY)
		{
			pointerReleased(x, y);
		}

		/// <summary>
		/// Dragging scrolls a menu that is higher than its space; a drag ends the press.
		/// </summary>
		public virtual bool pointerDragged(int x, int y)
		{
			if (!isEnabled() || mDragLastY < 0)
			{
				return false;
			}
			int dy = y - mDragLastY;
			if (Math.Abs(dy) > 3)
			{
				mPressedIdx = -1;
			}
			int maxH = getHeight();
			if (mHeightTotal > maxH && maxH > 0)
			{
				mScrollPosY = Math.Min(0, Math.Max(maxH - mHeightTotal, mScrollPosY + dy));
				mDragLastY = y;
				return true;
			}
			return containsDraw(x, y);
		}
	}
}
