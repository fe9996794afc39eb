namespace pelvabex.map
{
	/// <summary>
	/// MenuBarPane inside of MenuBarContainer, containes a set of MenuBarItems.
	/// </summary>
	/// <seealso cref= MenuBarContainer </seealso>
	/// <seealso cref= MenuBarItem </seealso>
	public abstract class MenuBarPane : java.@lang.ObjectJava, pelvabex.gui.Component, pelvabex.gui.Style, pelvabex.gui.IMenuBarPane
	{
		/// <summary>
		/// Item id of the Item whose icon is pressed next
		/// </summary>
		public const int NEXT_ID = 1000000;

		/// <summary>
		/// Return code for menu events which are already processed
		/// </summary>
		public const int MENU_EVENT_PROCESSED = 999999999;

		/// <summary>
		/// true if item is visible or will be showing in the next moment by
		/// animation; false if item is over mWidth
		/// </summary>
		public bool mIsNewVisible;
		/// <summary>
		/// Item to change to Submenu or back to MenuBarMenu depending on
		/// mNextPane flag
		/// </summary>
		public MenuBarItem mNextBackItem;
		/// <summary>
		/// Menu index of selected item
		/// </summary>
		public int mCurIdx;
		/// <summary>
		/// Dimension, Postition X
		/// </summary>
		public int mX;
		/// <summary>
		/// Dimension, Position Y
		/// </summary>
		public int mY;

		/// <summary>
		/// Menu Item height seting, gets calculated depending on IconHeight.
		/// </summary>
		public int mH;
		/// <summary>
		/// Menu Item width setting, gets calculated depending on IconHeight.
		/// </summary>
		public int mW;
		/// <summary>
		/// Panel color used to draw the MenuPane background, first color
		/// </summary>
		public int[] mPanel;

		/// <summary>
		/// Font used for measuring the MenuBarTextButtons
		/// </summary>
		public javax.microedition.lcdui.Font mFont;

		/// <summary>
		/// Array of available MenuBarItems
		/// </summary>
		public MenuBarItem[] mItems;

		/// <summary>
		/// Items per Page, depending on width
		/// </summary>
		public int mMaxItems;

		/// <summary>
		/// Currently submenu shown 
		/// </summary>
		public pelvabex.gui.ISubMenuList mPreviousSubMenu;

		/// <summary>
		/// Set to navigate to next pane / back to previous pane.
		/// </summary>
		public bool mNextPane;

		/// <summary>
		/// If set render only one Icon, the next to navigate
		/// </summary>
		public bool mShowOptions;


		/// <summary>
		/// Enabled or disabled?
		/// </summary>
		public bool mEnabled;

		/// <summary>
		/// state to show all menu items
		/// </summary>
		public bool mIsNew;

		/// <summary>
		/// total height of pane
		/// </summary>
		public int mHeight;
		/// <summary>
		/// total width of pane
		/// </summary>
		public int mWidth;

		/// <summary>
		/// Current move animation shift for all items
		/// </summary>
		public int mScrollPosX;
		/// <summary>
		/// Current vertical move animation shift for all items
		/// </summary>
		public int mScrollPosY;

		/// <summary>
		/// Horizontal position of the first item
		/// </summary>
		public int mXOffset;

		/// <summary>
		/// True while animation is in execution
		/// </summary>
		public bool mInAnimation;


		/// <summary>
		/// X position where the pointer was pressed, 0 if not pressed
		/// </summary>
		public int mPointerPressedX;

		/// <summary>
		/// State of the flag true if there exist navigation buttons prev and
		/// next
		/// </summary>
		public bool mHasNextItems;

		/// <summary>
		/// Function called when some menu item cames to selected. 
		/// </summary>
		/// <param name="item">
		///            Identifies item that is selected and user has the right to
		///            use it. </param>
		/// <returns> Returns the this item or the id of the new on depending on
		/// the navigation direction  </returns>
		public abstract int onMenuItemSelected(MenuBarItem item);

		/// <summary>
		/// The next/back navigation item is created for every pane; it is compared by reference in
		/// next(), previous() and the pointer handlers.
		/// </summary>
		private void initMembers()
		{
			 mNextBackItem = new MenuBarItem(NEXT_ID, "next.png", pelvabex.lang.StringTable.mMapCanvas_MapReticle, 33, true);
			 mFont = pelvabex.gui.GuiMaster.FONT_LARGE;
		}


		/// <summary>
		/// Constructor sets height of MenuBarPane, also creates array of items
		/// and sets the panel  (Color used to draw the MenuPane background).
		/// </summary>
		/// <param name="items">
		///            Array of all items </param>
		/// <param name="w">
		///            Width of the MenuBarPane Background </param>
		/// <param name="h">
		///            Height of the MenuBarPane Background </param>
		public MenuBarPane(MenuBarItem[] items, int w, int h)
		{
			// Must run before setMenuItems, because hasMaxItems and the item loops depend on
			// mNextBackItem and mFont being set.
			initMembers();

			mHeight = h;
			mWidth = w;

			// mWidth has to be assigned before this call, since the number of items per page is
			// derived from it.
			setMenuItems(items);
			// Two rows of mWidth pixels; drawBg passes mWidth as the scan length when it blits
			// this buffer.
			mPanel = new int[mWidth * 2];
			for (int i = 0; i < mPanel.Length; ++i)
			{
				mPanel[i] = -1059004192;
			}
		}


		/// <summary>
		/// Recalculates item positions and redraws
		/// </summary>
		public virtual void updateItemPositions()
		{
			draw(null);
		}
		/// <summary>
		/// Returns the height of Menu or 0 if no items available
		/// </summary>
		/// <returns> the height of Menu or 0 if no items available </returns>
		public virtual int getHeight()
		{
			// Only the first item's icon decides the height, so all icons are assumed to share one
			// height.
			if ((mItems != null) && (mItems.Length > 0))
			{
				MenuBarItem item = mItems[0];
				javax.microedition.lcdui.Image img = pelvabex.util.Icons.getIcon(item.getIconName());
				if (img != null)
				{
					// Three pixels are added to the icon height, e.g. a 32 pixel icon gives a 35
					// pixel bar.
					return img.getHeight() + 3;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns the y value from where on the pane should be drawn
		/// </summary>
		/// <returns> y value from where on the pane should be drawn </returns>
		public virtual int getPositionY()
		{
			return mHeight - getHeight();
		}

		/// <summary>
		/// Function to set the state to show all menu items
		/// </summary>
		/// <param name="b">
		///            new state to show all menu items </param>
		public virtual void showOptions(bool b)
		{
			// Opening the options view always resets to the first page and the first item.
			if (b)
			{
				mNextPane = false;
				mCurIdx = 0;
				mScrollPosX = 0;
        // An offset of 0 keeps the index but still clears the old submenu flag and shows or hides
        // the submenu of the new item.
        incrementCurIdx(0); // set the submenu properly!!!
			}
			mShowOptions = b;
		}

		/// <summary>
		/// Sets the current view to first pane
		/// </summary>
		public virtual void setFirstPane()
		{
			mNextPane = false;
			mCurIdx = 0;
			mScrollPosX = 0;
      // Same reset as showOptions(true), but without changing mShowOptions.
      incrementCurIdx(0); // set the submenu properly!!!
		}


		/// <summary>
		/// Function to set the font for the menu items (only for text buttons)
		/// </summary>
		/// <param name="f">
		///            new font </param>
		public virtual void setFont(javax.microedition.lcdui.Font f)
		{
			mFont = f;
			//#-- only used for menu items of type MenuBarTextButton

			if (mItems != null)
			{
				for (int i = 0; i < mItems.Length; ++i)
				{
         // Every item is cast to ISubMenuList, so getMenu must return either null or an
         // ISubMenuList.
         pelvabex.gui.ISubMenuList subMenuList = (pelvabex.gui.ISubMenuList)mItems[i].getMenu();
					if ((subMenuList != null) && subMenuList.hasFont())
					{
            subMenuList.doItemAutoSize();
					}
				}
			}
		}

		/// <summary>
		/// Function to retrieve the font obj of the menu pane
		/// </summary>
		/// <returns> font obj </returns>
		public virtual javax.microedition.lcdui.Font getFont()
		{
			return mFont;
		}

		/// <summary>
		/// Function to check if the given key is the soft key reserved for Menu
		/// Invocation.
		/// </summary>
		/// <param name="keyCode">
		///            The current key code from the platform. </param>
		/// <returns> true if arg corresponds to the Menu Invocation key.
		/// returns false for everything else. </returns>
		public static bool isMenuKey(int keyCode)
		{
		if ((keyCode == pelvabex.gui.ICanvasLayerImpl.SOFT1) || (keyCode == pelvabex.gui.ICanvasLayerImpl.SOFT2))
		{
        return true;
		}
		return false;
		}


		/// <summary>
		/// Checks whether sub menu is enabled
		/// </summary>
		/// <returns> True if submenu is shown and MenuBarItem is not new </returns>
		public virtual bool isSubMenuVisible()
		{
			// Reads mItems[mCurIdx] without any bounds check, so mItems must be non-empty and
			// mCurIdx valid.
			pelvabex.gui.ISubMenuList submenu = (pelvabex.gui.ISubMenuList)mItems[mCurIdx].mSubMenu;
			// A submenu counts as visible only once the bar is no longer in its "new" state,
			// unless the options view is showing.
			if (!mIsNewVisible || mShowOptions)
			{
        if(submenu != null)
        {
          // Flag 4 and flag 8 both count as "submenu open" throughout this class.
          return(mItems[mCurIdx].getFlag(4) || mItems[mCurIdx].getFlag(8));
        }
			}
			return false;
		}

		/// <summary>
		/// Searches and returns the MenuBarItem with specified Id
		/// </summary>
		/// <param name="id"> ItemId of requested MenuBarItem
		/// </param>
		/// <returns> MenuBarItem or null if id was not found </returns>
		public virtual MenuBarItem getItem(int id)
		{
			for (int i = 0;i < mItems.Length;++i)
			{
				if (mItems[i].mId == id)
				{
					return mItems[i];
				}
			}

			return null;
		}
		/// <summary>
		/// Checks wether the given number of items fits to the pane or not.
		/// </summary>
		/// <param name="max">
		///            maximum number of items that will have to be show at the
		///            same time </param>
		/// <returns> true if the maximum number of items fits to the pane </returns>
		public virtual bool hasMaxItems(int max)
		{
			// Uses the icon height plus 2 as the slot width, e.g. 240 / (32 + 2) = 7 slots.
			return (mWidth / (pelvabex.util.Icons.getIcon(mNextBackItem.getIconName()).getHeight() + 2)) >= max;
		}

		/// <summary>
		/// Set new ItemArray for the MenuPane. </summary>
		/// <param name="items">
		///            array of the MenuBarItems </param>
		public virtual void setMenuItems(MenuBarItem[] items)
		{
			if (items == null)
			{
				setMenuItems(items, 0);
				return;
			}
			setMenuItems(items, items.Length);
		}

		/// <summary>
		/// Set new ItemArray for the MenuPane. </summary>
		/// <param name="items">
		///            array of the MenuBarItems </param>
		/// <param name="num_items">
		///            position of last item + 1 in terms of items.length </param>
		public virtual void setMenuItems(MenuBarItem[] items, int num_items)
		{
			mXOffset = 0;
			mMaxItems = 0;

			if ((items != null) && (items.Length > 0))
			{
				//#--if there are no icons, we have to set mW and mH!!!
				mH = pelvabex.util.Icons.getIcon(items[0].mIcon).getHeight();
                mW = pelvabex.util.Icons.getIcon(items[0].mIcon).getWidth();
				// Each slot is the icon width plus 2 pixels of spacing.
				mMaxItems = mWidth / (mW + 2);

				//#-- initialize for alpha menu
				bool alpha = (mMaxItems >= num_items) && pelvabex.gui.GuiMaster.ALPHA_SUPPORT;
				// If everything fits on one page and alpha drawing is available, the row is
				// centred and no paging takes place.
				if (alpha)
				{
					// Example: mWidth 240, 5 items of width 32 give (240 - 160 - 10) / 2 = 35 as
					// the left offset.
					mXOffset = (mWidth - (num_items * mW) - (num_items * 2)) / 2;
					mMaxItems = items.Length;
				}
				else if ((mMaxItems * (mW + 2) + mW/3*2) > (mWidth - 4))
				{
					--mMaxItems;
				}

				// Items are rebound only when a new array is set; passing the same array again
				// skips the rebinding.
				if (mItems != items)
				{
					for (int i = 0; i < items.Length; ++i)
					{
						MenuBarItem item = items[i];
						item.mStyle = this;
						if (item.mSubMenu != null)
						{
							// The cast requires each mSubMenu to be an ISubMenuList.
							item.setMenu((pelvabex.gui.ISubMenuList)item.mSubMenu);
						}
					}
				}
			}

			mItems = items;

			if (mItems != null)
			{
				// Draws with a null Graphics, which computes positions and click regions without
				// painting anything.
				updateItemPositions();
			}
		}

		/// <summary>
		/// Function to set the maximum number of item to draw per pane, it might
		/// rearrange next/previous buttons
		/// </summary>
		/// <param name="maxItems">
		///            new number of items </param>
		public virtual void setPanelSize(int maxItems)
		{
			// Zero or negative values are ignored, so the previous page size is kept.
			if (maxItems > 0)
			{
				mMaxItems = maxItems;
			}
		}

		//#-- used to init click regions
		/// <summary>
		/// </summary>
		/// <param name="item">
		///            update click region of this item </param>
		/// <param name="topLeftX">
		///            x position of item </param>
		/// <param name="topLeftY">
		///            y position of item </param>
		/// <param name="bottomRightX">
		///            x position of item </param>
		/// <param name="bottomRightY">
		///            y position of item </param>
		public virtual void initClickRegion(MenuBarItem item, int topLeftX, int topLeftY, int bottomRightX, int bottomRightY)
		{
			// The region is replaced only when its bounds change, so repeated redraws do not
			// allocate a new object.
			if ((item.mClickRegion == null) || (item.mClickRegion.mTopLeftX != topLeftX) || (item.mClickRegion.mTopLeftY != topLeftY) || (item.mClickRegion.mBottomRightX != bottomRightX) || (item.mClickRegion.mBottomRightY != bottomRightY))
			{
				item.mClickRegion = new pelvabex.util.Region(topLeftX, topLeftY, bottomRightX, bottomRightY);
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="g">
		///            render into this graphic context </param>
		public virtual void drawBg(javax.microedition.lcdui.Graphics g)
		{
			mY = mHeight - mH;

			mX = mXOffset;
			// The baseline lift depends on whether alpha drawing is supported.
			int base_line = (pelvabex.gui.GuiMaster.ALPHA_SUPPORT) ? 3 : 5;
			int width = mWidth - 2 * mX;

			if (pelvabex.gui.GuiMaster.ALPHA_SUPPORT)
			{
				pelvabex.gui.GraphicsEx.setAlphaColor(g, -1059004192);
				// A paged bar uses square corners; a bar that fits on one page gets rounded
				// corners.
				if (mMaxItems < mItems.Length)
				{
					g.fillRect(mX, mY - base_line, width, mH);
				}
				else
				{
					// The corner radius is 1/50 of the width with a minimum of 10, e.g. 240 gives
					// 10 and 800 gives 16.
					int round_shape = mWidth / 50;
					if (round_shape < 10)
					{
						round_shape = 10;
					}
					g.fillRoundRect(mX, mY - base_line, width, mH, round_shape, round_shape);
				}
			}
			else
			{
				// The buffer is rebuilt whenever the width has changed since it was made, for
				// example after initSize.
				if (mPanel.Length != mWidth * 2)
				{
					mPanel = new int[mWidth * 2];
					for (int i = 0; i < mPanel.Length; ++i)
					{
						mPanel[i] = -1059004192;
					}
				}
				// Paints in 2 pixel strips, each inset by 3 pixels on both sides.
				for (int i = 0; i < mH; i += 2)
				{
					g.drawRGB(mPanel, 0, mWidth, mX + 3, mY + i - 2, mWidth - 6, 2, true);
				}
			}
		}


		/// <summary>
		/// </summary>
		/// <param name="g">
		///            render into this graphic context </param>
		/// <returns> true if succesfull; false ohterwise </returns>
		public virtual bool draw(javax.microedition.lcdui.Graphics g)
		{
			// Passing a null g only updates positions and click regions.
			mY = mHeight - mH;

			mX = mXOffset;

			int x = mX;
			int width = mWidth - mXOffset;
			// While animating, the animation paints the background itself.
			if (!mInAnimation && (g != null))
			{
				drawBg(g);
			}

			int img_pos_x = 0;
			int img_pos_y = 0;
			int img_pos_w = 0;
			int num_item_rendered = mItems.Length;
			// The options view draws only the first item, which forces the selection onto it.
			if (mShowOptions)
			{
				mCurIdx = 0;
				num_item_rendered = 1;
			}

			for (int item_cur_idx = 0; item_cur_idx < num_item_rendered; item_cur_idx++)
			{
				MenuBarItem item = mItems[item_cur_idx];
				// Flag 3 marks a visible item; hidden items lose their click region.
				if (item.getFlag(3))
				{
					javax.microedition.lcdui.Image img = null;

					//No submenu selection shown while animation
					bool selected = ((item_cur_idx == mCurIdx) && (mHasNextItems || (!mIsNewVisible)));
					// Right-anchored items are placed from the right edge leftwards; width shrinks
					// after each one.
					if (item.isAnchorRightItem())
					{
						if (item.isAliveItem())
						{
							//#-- draw red spot
							img = pelvabex.util.Icons.getIcon(selected ? item.getIconName() : item.getIconNameDeselected());
							if (g != null)
							{
								g.drawImage(img, width - 4, selected ? mHeight - 6 : mHeight - 2, javax.microedition.lcdui.Graphics.BOTTOM | javax.microedition.lcdui.Graphics.RIGHT);
							}

							initClickRegion(item, width - 3 - img.getWidth(), mHeight - 6 - img.getHeight(), width, mHeight);
						}
						else
						{
							img = pelvabex.util.Icons.getIcon(item.getIconName());
							if (mInAnimation)
							{
								// no red border in strange animated cases
								selected = false;
							}
							else
							{
								initClickRegion(item, width - 10 - img.getWidth(), mHeight - 6 - img.getHeight(), width, mHeight);

							}
							// On the second page, the next/back icon is drawn mirrored (transform
							// 5) so that it points back.
							if (mNextPane)
							{
								if (g != null)
								{
									g.drawRegion(img, 0, 0, img.getWidth(), img.getHeight(), 5, width - 4, selected ? mHeight - 6 : mHeight - 2, javax.microedition.lcdui.Graphics.BOTTOM | javax.microedition.lcdui.Graphics.RIGHT);
								}
							}
							else
							{
								if (g != null)
								{
									g.drawImage(img, width - 4, selected ? mHeight - 6 : mHeight - 2, javax.microedition.lcdui.Graphics.BOTTOM | javax.microedition.lcdui.Graphics.RIGHT);
								}
							}
						}
						mW = img.getWidth();
						img_pos_x = width - 3;
						img_pos_w = mW;
						img_pos_y = mHeight - 3 - img.getHeight();
						width -= (mW + 1);
					}
					else
					{
						img = pelvabex.util.Icons.getIcon(item.getIconName());

						// Index mMaxItems begins the second page, so x starts again from the left
						// offset.
						if (item_cur_idx == mMaxItems)
						{
							x = mX;
						}
						if (mInAnimation)
						{
							//#-- draw shifted
							if (item_cur_idx < mMaxItems)
							{
								if (mNextPane)
								{
									if (g != null)
									{
										g.drawImage(img, x + 3 + mScrollPosX + mWidth, mHeight - 2, javax.microedition.lcdui.Graphics.BOTTOM | javax.microedition.lcdui.Graphics.LEFT);
									}
								}
								else
								{
									if (g != null)
									{
										g.drawImage(img, x + 3 + mScrollPosX, mHeight - 2, javax.microedition.lcdui.Graphics.BOTTOM | javax.microedition.lcdui.Graphics.LEFT);
									}
								}
							}
							else
							{
								if (mNextPane)
								{
									if (g != null)
									{
										g.drawImage(img, x + 3 + mScrollPosX, mHeight - 2, javax.microedition.lcdui.Graphics.BOTTOM | javax.microedition.lcdui.Graphics.LEFT);
									}
								}
								else
								{
									if (g != null)
									{
										g.drawImage(img, x + 3 + mScrollPosX - mWidth, mHeight - 2, javax.microedition.lcdui.Graphics.BOTTOM | javax.microedition.lcdui.Graphics.LEFT);
									}
								}
							}
						}
						else
						{
							// When not animating, only the items of the current page are drawn and
							// get click regions.
							if (mNextPane)
							{
								if (item_cur_idx >= mMaxItems)
								{
									if (g != null)
									{
										pelvabex.gui.GraphicsImage.drawImageEx(g, img, x + 3 + mScrollPosX - mWidth, selected ? mHeight - 6 : mHeight - 2, 9, selected);
									}
									initClickRegion(item, x + 3, mHeight - 6 - img.getHeight(), x + 3 + img.getWidth(), mHeight);
								}
							}
							else
							{
								if (item_cur_idx < mMaxItems)
								{
									//#-- drawImage
									if (g != null)
									{
										pelvabex.gui.GraphicsImage.drawImageEx(g, img, x + 3 + mScrollPosX, selected ? mHeight - 6 : mHeight - 2, 9, selected);
									}

									initClickRegion(item, x + 3, mHeight - 6 - img.getHeight(), x + 3 + img.getWidth(), mHeight);
								}
							}
						}

						mW = img.getWidth();
						img_pos_x = x + 3;
						img_pos_w = mW;
						// mW is used here as the height, which again assumes square icons.
						img_pos_y = mHeight - 3 - mW;
						item.mPosX = img_pos_x;
						item.mWidth = mW;
						x += (mW + 1);
					}

					if (selected && !mInAnimation)
					{
						pelvabex.gui.ISubMenuList submenu = (pelvabex.gui.ISubMenuList)mItems[item_cur_idx].mSubMenu;
						if (submenu != null)
						{
							if (mItems[item_cur_idx].getFlag(4) || mItems[item_cur_idx].getFlag(8))
							{
                // The border is 1/50 of the larger screen side, e.g. 480x800 gives 16.
                int border = (mWidth > mHeight) ? (mWidth / 50) : (mHeight / 50);
								// If the submenu would run past the right edge, it is aligned to
								// the item's right edge, or to 0 if it is too wide for that.
								if (mWidth < (img_pos_x + submenu.getMaximalRequiredWidth()))
								{
									if (((img_pos_w) + img_pos_x) >= submenu.getWidth())
									{
										img_pos_x = (img_pos_x + (img_pos_w)) - submenu.getWidth();
									}
									else
									{
										img_pos_x = 0;
									}
								} //else use correct position

								img_pos_x = (img_pos_x < border) ? border : img_pos_x;

								submenu.setBorder(border);
								// The submenu may use at most 7/8 of the space above the item.
								submenu.setMaxHeight(img_pos_y - (img_pos_y / 8));

								// The submenu sits above the icon with a gap equal to the border.
								int img_pos_yShift = img_pos_y - submenu.getHeight() - border;

								item.mPosX = img_pos_x;
								item.mWidth = mW;

								if (g != null)
								{
									submenu.draw(img_pos_x, img_pos_yShift, g);
								}
							}
							else
							{
								// A selected item whose submenu is not open releases that submenu.
								submenu.release();
							}
						}
					}
				}
				else
				{
					item.mClickRegion = null;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns whether the pane is enabled
		/// </summary>
		/// <returns> true if the pane is enabled </returns>
		public virtual bool isEnabled()
		{
			return mEnabled;
		}

		/// <summary>
		/// Function which turns the pane into enable / disabled mode
		/// </summary>
		/// <param name="en">
		///            next mode </param>
		public virtual void setEnabled(bool en)
		{
			if (en)
			{
				onChangeCurrentIndex();
			}
			else
			{
				if (mPreviousSubMenu != null)
				{
				mPreviousSubMenu.hideMenu();
				mPreviousSubMenu = null;
				}
			}
		// Any drag in progress is dropped whenever the enabled state changes.
		mPointerPressedX = 0;
		// this prevents the menu from having to send its icons to the back before the item can be selected
		if( !mEnabled && en != false)
		{
			mIsNewVisible = true;
		}
		else
		{
			mIsNewVisible = false;
		}

		setEnabledInternal(en);
		 }

		/// <summary>
		/// actually sets the enabled state
		/// </summary>
		/// <param name="en"> </param>
		public virtual void setEnabledInternal(bool en)
		{
			// Setting enabled again, or disabling, ends the "new" state.
			if (mEnabled || !en)
			{
				mIsNewVisible = false;
			}
			mEnabled = en;

			//#Clears all Flags that remains state changes in Non-Enabled mode
			if (!en)
			{
				// Disabling releases every submenu so that no open state carries over into
				// disabled mode.
				for (int item_cur_idx = 0; item_cur_idx < mItems.Length; item_cur_idx++)
				{
          pelvabex.gui.ISubMenuList submenu = (pelvabex.gui.ISubMenuList)mItems[item_cur_idx].mSubMenu;
					if (submenu != null)
					{
					submenu.release();
					}
				}
			}
		}

		/// <summary>
		/// Function that takes the previous view, like function keys.
		/// </summary>
		/// <returns> id of the receiving underflyned item </returns>
		public virtual int previous()
		{
			incrementCurIdx(-1);
			// The next/back item is skipped by key navigation, so one step moves past it.
			if (mNextBackItem == mItems[mCurIdx])
			{
				incrementCurIdx(-1);
			}
			return mItems[mCurIdx].mId;
		}

		/// <summary>
		/// Function that takes the next view, like function keys.
		/// </summary>
		/// <returns> id of the receiving overflyned item </returns>
		public virtual int next()
		{
			incrementCurIdx(1);
			if (mNextBackItem == mItems[mCurIdx])
			{
				incrementCurIdx(1);
			}
			return mItems[mCurIdx].mId;
		}

		/// <summary>
		/// Returns the id of the current selected menu item
		/// </summary>
		/// <returns> id of the current selected menu item </returns>
		public virtual int current()
		{
			return mItems[mCurIdx].mId;
		}

		/// <summary>
		/// Returns the item of the current selected menu item
		/// </summary>
		/// <returns> the current item </returns>
		public virtual MenuBarItem currentItem()
		{
			return mItems[mCurIdx];
		}

		/// <summary>
		/// Function called after key action to emulate functionkeys or App
		/// keyboard
		/// </summary>
		/// <param name="key">
		///            overlayed key </param>
		/// <param name="key_code">
		///            key code </param>
		/// <returns> id of selected action to invoke (does not include FLAG
		/// altering operations), -1 of no action </returns>
		public virtual int keyAction(int key, int key_code)
		{
			// The options view always acts on the first item.
			if (mShowOptions)
			{
				mCurIdx = 0;
			}

			//#-- Forward Events to submenu if it is enabled
			pelvabex.gui.ISubMenuList submenu = (pelvabex.gui.ISubMenuList)mItems[mCurIdx].mSubMenu;
      bool submenu_active = mItems[mCurIdx].getFlag(4) || mItems[mCurIdx].getFlag(8);

			// A soft key closes an open submenu and always returns 1, before the submenu is given
			// the key.
			if (isMenuKey(key_code))
			{
				if (submenu_active)
				{
					mItems[mCurIdx].clearFlag(4);
				}
				return 1;
			}

			// An open submenu gets the key first; a result other than -1 ends handling here.
			if (submenu != null)
			{
				if (submenu_active)
				{
					int ret = submenu.keyAction(key);
					if (-1 != ret)
					{
					return ret;
					}
				}
			}

			mIsNewVisible = false;

			switch (key)
			{
			// Key 4 moves left; key 8 moves right; key 2 opens the submenu; key 1 selects the
			// item.
			case 4:
				if (submenu_active)
				{
					mItems[mCurIdx].clearFlag(4);
				}
				if (mNextPane)
				{
					previous();

					// Moving left past the start of the second page slides back to the first page.
					if (mCurIdx < mMaxItems)
					{
						moveBack();
					}
				}
				else
				{
					// On the first item of the first page, moving left jumps to the second page
					// and selects its last item.
					if (hasNextItems() && (mCurIdx == 0))
					{
						moveNext();
						previous();
						return -1;
					}

					// Snaps the selection back onto the last visible item of the first page if it
					// lies beyond it.
					for (int i = mMaxItems - 1;i > 0 && i < mItems.Length;--i)
					{
						MenuBarItem item = mItems[i];
						if (!item.getFlag(3))
						{
							continue;
						}
						if (mCurIdx <= i)
						{
							break;
						}
						else
						{
							mCurIdx = i;
							incrementCurIdx(0);
							return -1;
						}
					}
					previous();
				}
				break;
			case 8:
				if (submenu_active)
				{
					mItems[mCurIdx].clearFlag(4);
				}
				if (mNextPane)
				{
					// Moving right from the back item continues from the first index of the second
					// page.
					if (mItems[mCurIdx] == mNextBackItem)
					{
						mCurIdx = mMaxItems - 1;
					}

					//#-- Loop menu
					for (int i = mCurIdx + 1;i < mItems.Length;++i)
					{
						MenuBarItem item = mItems[i];
						if (!item.getFlag(3))
						{
							continue;
						}
						// Reaching the last visible item wraps around to the first page.
						if (i != mItems.Length - 1)
						{
							break;
						}
						else
						{
							mCurIdx = 0;
							incrementCurIdx(0);
							moveBack();
							return -1;
						}
					}
					next();
				}
				else
				{
					//#-- Loop menu
					if (hasNextItems())
					{
						for (int i = mCurIdx + 1;i < mItems.Length;++i)
						{
							MenuBarItem item = mItems[i];
							if (!item.getFlag(3))
							{
								continue;
							}
							// Moving right onto the first index of the second page slides over to
							// it.
							if (i != mMaxItems)
							{
								break;
							}
							else
							{
								mCurIdx = i;
								incrementCurIdx(0);
								moveNext();
								return -1;
							}
						}
					}
					next();
				}
				break;
			case 2:
				if (submenu != null)
				{
					mItems[mCurIdx].setFlag(4);
				}
				break;
			case 1:
				if (submenu_active)
				{
					mItems[mCurIdx].clearFlag(4);
				}
				pelvabex.gui.GuiMaster.getInstance().mLayerCanvas.repaint();
				if (!submenu_active)
				{
					// With no submenu open, the result of the subclass is returned; otherwise the
					// current id is returned.
					return onMenuItemSelected(mItems[mCurIdx]);
				}
				else
				{
					return current();
				}
			}
			return -1;
		}
		/// <returns> the txt </returns>
		public virtual string getTxt()
		{
			return mItems[mCurIdx].mTxt;
		}

		/// <summary>
		/// Called if active menu item was changed so trigger appropriate changes
		/// The member mCurIdx needs to point to the currently active menu item.
		/// </summary>
		public virtual void onChangeCurrentIndex()
		{
			MenuBarItem item = mItems[mCurIdx];
      pelvabex.gui.ISubMenuList submenu = (pelvabex.gui.ISubMenuList)item.mSubMenu;
      if (submenu != null)
      {
        // The new submenu takes over from the previous one, positioned over the item's horizontal
        // span.
        submenu.showMenu(mPreviousSubMenu, getPositionY(), item.mPosX, item.mPosX + item.mWidth);
        mPreviousSubMenu = submenu;
      }
      else if(mPreviousSubMenu != null)
      {
				mPreviousSubMenu.hideMenu();
        mPreviousSubMenu = null;
      }
		}

		/// <summary>
		/// </summary>
		/// <returns> true if there are more items for this bar to the right </returns>
		public virtual bool hasNextItems()
		{
			// The next/back item does not count as a further item.
			for (int item_cur_idx = mMaxItems; item_cur_idx < mItems.Length; item_cur_idx++)
			{
				MenuBarItem item = mItems[item_cur_idx];
				if ((item != mNextBackItem) && item.getFlag(3))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Function to increment the current index by i and take care about
		/// animation if necessary
		/// </summary>
		/// <param name="offset">
		///            position counter offset </param>
		public virtual void incrementCurIdx(int offset)
		{
			if (mShowOptions)
			{
				offset = 0;
			}
			int size = mItems.Length;

			// The flag of the old item is cleared before the move, so a submenu never stays open
			// on an item that is no longer selected.
			mItems[mCurIdx].clearFlag(4);
			mCurIdx += offset;
			//#-- handle wraps
			if ((offset > 0) && (mCurIdx >= size))
			{
				mCurIdx = 0;
			}
			if ((offset < 0) && (mCurIdx < 0))
			{
				mCurIdx = size - 1;
			}
			int old_idx = mCurIdx;

			//#-- walk to next (or previous) item if this item is currently hidden; do not
			//#-- iterate into infinity, therefore observe the number of required steps
			if (offset > 0)
			{
				for (int i = 0; (i <= size) && ! mItems[mCurIdx].getFlag(3); ++i)
				{
					mCurIdx = (old_idx + i) % size;
				}
			}
			else if (offset < 0)
			{
				for (int i = size; (i > 0) && ! mItems[mCurIdx].getFlag(3); --i)
				{
					// old_idx + i is never negative here, so % size stays within range.
					mCurIdx = (old_idx + i) % size;
				}
			}

			onChangeCurrentIndex();
		}

		/// <summary>
		/// Touch Event handlers
		/// </summary>
		/// <param name="x1">
		///            x1 coordinate </param>
		/// <param name="y1">
		///            y1 coordiante </param>
		/// <param name="x2">
		///            x2 coordinate </param>
		/// <param name="y2">
		///            y2 coordiante  </param>
		public virtual void pointerPressed(int x1, int y1, int x2, int y2)
		{
		}

		/// <summary>
		/// </summary>
		/// <param name="x1">
		///            x1 coordinate </param>
		/// <param name="y1">
		///            y1 coordiante </param>
		/// <param name="x2">
		///            x2 coordinate </param>
		/// <param name="y2">
		///            y2 coordiante  </param>
		public virtual void pointerReleased(int x1, int y1, int x2, int y2)
		{
		}

		/// <summary>
		/// </summary>
		/// <param name="x1">
		///            x1 coordinate </param>
		/// <param name="y1">
		///            y1 coordiante </param>
		/// <param name="x2">
		///            x2 coordinate </param>
		/// <param name="y2">
		///            y2 coordiante </param>
		public virtual void pointerDragged(int x1, int y1, int x2, int y2)
		{
		}

		/// <summary>
		/// </summary>
		public virtual void update()
		{
		}

		/// <summary>
		/// Function takes over the new width and height of the screen.
		/// Recalculates all size dependent parameters.
		/// </summary>
		/// <param name="width">
		///            new width </param>
		/// <param name="height">
		///            new height </param>
		public virtual void initSize(int width, int height)
		{
			mWidth = width;
			mHeight = height;

			// The selection is reset because positions computed for the old size are no longer
			// valid.
			mCurIdx = 0;
			setMenuItems(mItems);
		}

		/// <summary>
		/// mouse up on touch screen
		/// </summary>
		/// <param name="x"> x-coord of mouse </param>
		/// <param name="y"> y-coord of mouse </param>
		/// <returns> true if parent handler (ie menu list) should be hidden </returns>
		public virtual bool pointerReleased(int x, int y)
		{
			pelvabex.gui.ISubMenuList submenu = (pelvabex.gui.ISubMenuList)mItems[mCurIdx].mSubMenu;

			mPointerPressedX = 0;

			pelvabex.gui.LayerCanvas layercanvas = pelvabex.gui.GuiMaster.getInstance().mLayerCanvas;
			if (layercanvas != null)
			{
				pelvabex.gui.Animation a = (pelvabex.gui.Animation)layercanvas.getCurrentAnimation();
				if (a != null)
				{
					// A release during a drag finishes the slide to whichever page is nearer and
					// consumes the event.
					if (a is MenuBarPane.MoveAnimation && a.isAlive())
					{
						MenuBarPane.MoveAnimation anim = (MenuBarPane.MoveAnimation)a;
						if (mNextPane)
						{
							anim.stopSmooth(-mWidth);
						}
						else
						{
							anim.stopSmooth(mWidth);
						}
						return false;
					}
				}
			}

      if(isSubMenuVisible() && submenu.pointerReleased(x, y))
      {
         	return submenu.shouldHideMenu();
      }

			MenuBarItem item = mItems[mCurIdx];
			if (item.mClickRegion != null)
			{
				// The click region is shifted down by its own height, so a tap just above the icon
				// on the current item opens its submenu.
				if (item.mClickRegion.contains(x, y + item.mClickRegion.getHeight()) && submenu != null)
				{
					mItems[mCurIdx].setFlag(4);
				}
			}
		return false;
		}

		/// <summary>
		/// Function to determ whether or not a menu item has been touched
		/// </summary>
		/// <param name="x"> x-coord with pointer </param>
		/// <param name="y"> y-coord with pointer </param>
		/// <returns> true if pointer event was handled by menubarpane </returns>
		public virtual bool contains(int x, int y)
		{
      if (mX <= x && x <= mX + mWidth && mY <= y && y <= mY + mH)
			{
        return true;
			}
			return false;
		}

		/// <summary>
		///  Determines whether submenu is avaliable and visible
		/// </summary>
		public virtual bool isSubMenuActive()
		{
			if(!mEnabled)
				return false;
			return (mItems[mCurIdx].mSubMenu != null) &&
				(mItems[mCurIdx].getFlag(4) || mItems[mCurIdx].getFlag(8));
		}

		/// <summary>
		/// </summary>
		/// <param name="x"> x-coord with pointer </param>
		/// <param name="y"> y-coord with pointer </param>
		/// <returns> true if pointer event was handled by menubarpane </returns>
		public virtual bool pointerDragged(int x, int y)
		{
			if (mPointerPressedX != 0)
			{
          pelvabex.gui.ISubMenuList submenu = (pelvabex.gui.ISubMenuList)mItems[mCurIdx].mSubMenu;

				// A positive value means a drag to the left.
				int xOffset = mPointerPressedX - x;

				// An open submenu takes the drag, before any paging is considered.
				if (!mIsNewVisible && submenu != null && (mItems[mCurIdx].getFlag(4) || mItems[mCurIdx].getFlag(8)))
				{
					return submenu.pointerDragged(x, y);
				}
				if (mHasNextItems)
				{
					// A drag of 10 pixels or less is treated as a tap, not a swipe.
					if (xOffset > 10 || xOffset < -10)
					{
						if (mMaxItems < mItems.Length)
						{
							pelvabex.gui.LayerCanvas layercanvas = pelvabex.gui.GuiMaster.getInstance().mLayerCanvas;
							if (layercanvas != null)
							{
								pelvabex.gui.Animation a = (pelvabex.gui.Animation)layercanvas.getCurrentAnimation();
								if (a == null || !a.isAlive())
								{
									mIsNewVisible = true;
									// Mode 3 keeps the animation alive with no end, so that the
									// finger drives it.
									a = new MenuBarPane.MoveAnimation(this, mX + 3, mY - 7, mWidth - 9, mH + 4, 10000, 3);
									setAnimation(a);
								}
								if (a is MenuBarPane.MoveAnimation && a.isAlive())
								{
									MenuBarPane.MoveAnimation anim = (MenuBarPane.MoveAnimation)a;
									anim.animate(x);
								}
							}
							return true;
						}
					}
				}
			}

			return contains(x, y);
		}


		/// <summary>
		/// </summary>
		/// <param name="x"> x-coord with pointer </param>
		/// <param name="y"> y-coord with pointer </param>
		/// <returns> true if pointer event was handled by menubarpane </returns>
		public virtual bool pointerPressed(int x, int y)
		{
			//#-- reset the current submenu state
			pelvabex.gui.ISubMenuList submenu = (pelvabex.gui.ISubMenuList)mItems[mCurIdx].mSubMenu;
			// Cached on each press, since pointerDragged checks it for every move.
			mHasNextItems = hasNextItems();
			// The x of the press is used as the origin of a drag; a value of 0 means no press.
			mPointerPressedX = x;

			if (isSubMenuVisible() && submenu.pointerPressed(x, y))
			{
				return submenu.shouldHideMenu();
			}

			bool ret = true;

			bool inAnimationSection = false;
			int n = (mShowOptions) ? 1 : mItems.Length;
			for (int i = 0; i < n; i++)
			{
				MenuBarItem item = mItems[i];
				if ((item.mClickRegion != null))
				{
					if (item.mClickRegion.contains(x, y))
					{
           mIsNewVisible = false;
						ret = false;
						// The next/back item changes page only if there are more items than fit on
						// one page.
						if (item == mNextBackItem)
						{
							mCurIdx = i;
							incrementCurIdx(0);

							if (hasNextItems() && (mMaxItems < n -1))
							{
								mIsNewVisible = true;
								if (mNextPane)
								{
									moveBack();
								}
								else
								{
									moveNext();
								}
								inAnimationSection = true;
							}
							break;
						}
						if ((mNextPane && i >= mMaxItems) || (!mNextPane && i < mMaxItems))
						{
							// A second tap on the selected item triggers it, unless its submenu is
							// held open by flag 8.
							if (mCurIdx == i)
							{
								if (!item.getFlag(8))
								{
           onMenuItemSelected(item);
                ret = true;
								}
							}
							else
							{
								mCurIdx = i;
								incrementCurIdx(0);
							}
							inAnimationSection = true;
							break;
						}
					}
						if ((mNextPane && i >= mMaxItems) || (!mNextPane && i < mMaxItems))
						{
					// A tap just above the selected item is taken as a tap on that item.
					if(mCurIdx == i && item.mClickRegion.contains(x, y + item.mClickRegion.getHeight()))
					{
						inAnimationSection = true;
						break;
					}
						}
				}
			}

			// A tap outside any item stops a running slide at once.
			if (!inAnimationSection)
			{
				pelvabex.gui.LayerCanvas layercanvas = pelvabex.gui.GuiMaster.getInstance().mLayerCanvas;
				if (layercanvas != null)
				{
					pelvabex.gui.Animation a = (pelvabex.gui.Animation)layercanvas.getCurrentAnimation();
					if (a is MenuBarPane.MoveAnimation && a.isAlive())
					{
						MenuBarPane.MoveAnimation anim = (MenuBarPane.MoveAnimation)a;
						anim.stop();
					}
				}
			}
			else
			{
				//#--red spot click sound
				pelvabex.gui.GraphicsEx.click();
			}

			return ret;
		}

		/// <summary>
		/// Set the flag bitwise or
		/// </summary>
		/// <param name="item_id">
		///            item ID - NOT the menu array index!! </param>
		/// <param name="flag">
		///            enable this flag </param>
		public virtual void setFlag(int item_id, int flag)
		{
			// The flag changes lock on the pane, because they may come from another thread.
			lock (this)
			{
        MenuBarItem item = itemid2item(item_id);
				if (item != null)
				{
        	item.setFlag(flag);
				}
			}
		}

		/// <summary>
		/// Clear the flag using bitwise and 
		/// </summary>
		/// <param name="item_id">
		///            item ID - NOT the menu array index!! </param>
		/// <param name="flag">
		///            clear this flag </param>
		public virtual void clearFlag(int item_id, int flag)
		{
			lock (this)
			{
				MenuBarItem item = itemid2item(item_id);
				if (item != null)
				{
					item.clearFlag(flag);
					//#-- inform if an visibility relevant flag was cleared
					if ((flag & 1)!=0 || (flag & 2)!=0)
					{
						//#-- if the current item is no longer visible, reset the selection to the first item
						if (item == mItems[mCurIdx])
						{
							mCurIdx = 0; // reset the selection
							onChangeCurrentIndex();
						}
					}
				}
			}
		}

		/// <summary>
		/// Function to set another submenu than those registered with
		/// addMenuItem resp. defined within the MenuBarItem
		/// </summary>
		/// <param name="item_id">
		///            item ID - NOT the menu array index!! </param>
		/// <param name="sub_menu">
		///            new submenu </param>
		public virtual void setMenu(int item_id, pelvabex.gui.ISubMenuList sub_menu)
		{
			int item_idx = itemid2itemidx(item_id);
			if (item_idx >= 0)
			{
				mItems[item_idx].setMenu(sub_menu);
				// sub_menu must not be null when the id is found.
				sub_menu.setMenuBar(this);
			}
		}

		/// <summary>
		/// Converts an menu item ID into an array index
		/// </summary>
		/// <param name="id">
		///            item ID </param>
		/// <returns> array index </returns>
		public virtual int itemid2itemidx(int id)
		{
			for (int i = 0; i < mItems.Length; ++i)
			{
				if (mItems[i].mId == id)
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Converts an menu item ID into the menu item
		/// </summary>
		/// <param name="id">
		///            item ID </param>
		/// <returns> menu item or null if not found </returns>
		public virtual MenuBarItem itemid2item(int id)
		{
			int idx = itemid2itemidx(id);
			if (idx < 0)
			{
				return null;
			}
			return mItems[idx];
		}

		/// <summary>
		/// Sets the current menu item to the item with the given ID
		/// </summary>
		/// <param name="item_id">
		///            item ID </param>
		public virtual void setCurrentItem(int item_id)
		{
			int item_idx = itemid2itemidx(item_id);
			if (item_idx >= 0)
			{
				mCurIdx = item_idx;
				onChangeCurrentIndex();
			}
		}

		public override string ToString()
		{
			return "MenuPane";
		}
		/// <summary>
		/// Returns true if the menu wants to adjust itself to the map
		/// </summary>
		/// <returns> State true if the menubar wants to adjust itself to the map </returns>
		public virtual bool useMapAnchor()
		{
			return false;
		}

		public virtual void setAnimation(pelvabex.gui.Animation a)
		{
			pelvabex.gui.GuiMaster.getInstance().mLayerCanvas.setAnimation(a);
		}

		public virtual void moveNext()
		{
			setAnimation(createAnimation(mWidth));
		}

		public virtual void moveBack()
		{
			setAnimation(createAnimation(-mWidth));
		}

		/// <summary>
		/// Creates the animation which moves the items to the given end position
		/// </summary>
		/// <param name="end_pos"> end position of the scroll shift </param>
		/// <returns> the move animation </returns>
		public virtual pelvabex.gui.Animation createAnimation(int end_pos)
		{
			pelvabex.gui.AnimationValueTranslator translator = new pelvabex.gui.AnimationValueTranslator(0, end_pos);
			// The duration equals the distance, e.g. a 240 pixel width gives 240.
			int duration = System.MathJava.abs(end_pos);
			pelvabex.gui.GuiMaster.getInstance().mLayerCanvas.repaint();
			return new MenuBarPane.MoveAnimation(this, mX + 3, mY - 7, mWidth - 9, mH + 4, duration, 2, translator);
		}

		public class MoveAnimation : pelvabex.gui.Animation
		{
			private void initMembers()
			{
				mNeedBg = true;
			}

      public MenuBarPane This;

			public MoveAnimation(MenuBarPane c, int x, int y, int width, int height, int duration, int mode) : this(c, x, y, width, height, duration, mode, null)
			{
			}
			public long mDrawTimeLast;

			public int mXDarwLast;

			public pelvabex.gui.AnimationValueTranslator mValueTranslator;
      public bool mNeedBg;

			/// <summary>
			/// Uses 15 or 30 depending on phone flag 16.
			/// </summary>
			public MoveAnimation(MenuBarPane c, int x, int y, int width, int height, int duration, int mode, pelvabex.gui.AnimationValueTranslator translator) : base(x, y, width, height, pelvabex.apps.common.PhoneInfo.getPhone().IsFlagSet(16) ? 15 : 30, duration, mode, true)
			{
			initMembers();
			mValueTranslator = translator;
			This = c;
			mHasFg = false;
			}

			public override void draw(javax.microedition.lcdui.Graphics g)
			{
				if (mNeedBg)
				{
					base.draw(g);
				}
				else
				{
					This.drawBg(g);
				}

				if (mValueTranslator != null)
				{
					double cos = this.getProgressCos();
					// Maps progress through a cosine curve onto the scroll shift for an eased
					// slide.
					This.mScrollPosX = mValueTranslator.getValue(cos);
				}

				This.draw(g);
			}



			public override void paint(javax.microedition.lcdui.Graphics g)
			{
        if(mNeedBg && g != null)
				{
            This.drawBg(g);
				}
				// The pane is enabled again once the animation paints, after being disabled by
				// initBgImage.
				This.setEnabledInternal(true);
			}

			public override javax.microedition.lcdui.Graphics initBg()
			{
				mNeedBg = !pelvabex.gui.GuiMaster.getInstance().mLayerCanvas.hasBg();
				// Set here so that draw skips its own background while the animation runs.
				This.mInAnimation = true;
				return base.initBg();
			}

			public override javax.microedition.lcdui.Graphics initBgImage()
			{
				javax.microedition.lcdui.Graphics g = base.initBgImage();
				This.setEnabledInternal(false);
				return g;
			}

			public override javax.microedition.lcdui.Graphics initBgImage(int width, int height)
			{
				javax.microedition.lcdui.Graphics g = base.initBgImage(width, height);
				This.setEnabledInternal(false);
				return g;
			}

			public override bool needBg()
			{
				return mNeedBg;
			}

			public override java.lang.Runnable release()
			{
				java.lang.Runnable runnable = base.release();
				This.mInAnimation = false;
				// Settles on the nearer page; if the slide passed the midpoint in the other
				// direction, the page flips.
				if (This.mScrollPosX <= 0 && !This.mNextPane)
				{
					This.mScrollPosX = 0;
				}
				else if (This.mScrollPosX >= 0 && This.mNextPane)
				{
					This.mScrollPosX = This.mWidth;
				}
				else
				{
					This.mNextPane = !This.mNextPane;
					if (This.mNextPane)
					{
						This.mScrollPosX = This.mWidth;
					}
					else
					{
						This.mScrollPosX = 0;
					}
				}
				return runnable;
			}

			public override bool hasFrame()
			{
				// Mode 3 never finishes by itself; only stop or stopSmooth end it.
				if (mDurationMode == 3)
				{
					base.hasFrame();
					mAlive = true;
					mOnce = false;
					return true;
				}
				else
				{
					return base.hasFrame();
				}
			}

			public virtual void animate(int x)
			{
				long now = pelvabex.gui.Animation.time();
				This.mScrollPosX = x - This.mPointerPressedX;
				int dx = x - mXDarwLast;
				// Redraws only after 30 ms, or after more than 6 pixels of movement since the last
				// redraw.
				if (now - mDrawTimeLast > 30 || dx * dx > 6 * 6)
				{
					mDrawTimeLast = now;
					mXDarwLast = x;
					run();
				}
			}

			public virtual void stop()
			{
				mDurationMode = 2;
				mStopRendering = true;
				run();
			}

			public virtual void stopSmooth(int end_pos)
			{
				int beginning = This.mScrollPosX;
            // When dragged back towards the current page, the slide returns to 0 instead of
            // changing page.
            if ((This.mScrollPosX < 0 && !This.mNextPane) || (This.mScrollPosX > 0 && This.mNextPane))
				{
					end_pos = 0;
					beginning = This.mScrollPosX;
				}
				mValueTranslator = new pelvabex.gui.AnimationValueTranslator(beginning, end_pos);
				// The duration is the remaining distance, e.g. from 100 to 240 gives 140.
				int minimalKeyFrame = System.MathJava.abs(end_pos - beginning);
				this.setDuration(minimalKeyFrame, 2);
				run();
			}
		}
	}

}
