/*
 * A custom item that draws a strip of tabs, with the selected tab raised and showing its text
 * beside a dot image. Tabs change through pointer taps on the outer thirds or through traversal
 * directions 4 and 8. Each change also schedules run through Executor. run then re-posts itself
 * with GuiMaster.callSerially and, on that second pass, reports the selected tab's id through
 * fireSelectedId. pointerPressed and run both lock GuiMaster.This.
 */
using System;
using javax.microedition.lcdui;
using pelvabex.util;
namespace pelvabex.gui
{
	public class TabItem:CustomItem, java.lang.Runnable
	{
		/// <summary>
		/// Static, so one failing invalidate call turns invalidation off for all tabs.
		/// </summary>
		public static bool mSupportInvalidate = true;
		public int mH;
		public int mW;
		public int mOffset;
		/// <summary>
		/// Slot index of the tab with the most characters; paint sizes the selected tab from its
		/// width.
		/// </summary>
		public int mMaxLengthTap;
		public int mTabCount;
		public int mCmdCount;
		public int mSelectedTab;
		public System.String[] mTabs;
		public int[] mIds;
		public Font mFont;
		public Item mItem;
		public bool runUI;
		public bool first;
		/// <summary>
		/// The height is the large font height plus 4, or h when h is not smaller than the large
		/// font height. size fixes the number of tab slots.
		/// </summary>
		public TabItem(int h, int w, int offset, int size):base((System.String) null)
		{
			initMembers();
			mItem = this;
			mH = GuiMaster.FONT_LARGE.getHeight();
			mH = mH > h?mH + 4:h;
			mW = w;
			mOffset = offset;
			mTabs = new System.String[size];
			mIds = new int[size];
		}
		
		public virtual void add(System.String str)
		{
			add(str, 0);
		}
		
		/// <summary>
		/// Slots are reused by modulo, so adding beyond the capacity overwrites the earliest slots.
		/// While the font is not yet small, it steps down from large to medium to small for text
		/// wider than two thirds of mW (160 px for mW 240), and mH follows the new font height.
		/// </summary>
		public virtual void add(System.String str, int id)
		{
			int i = mTabCount % mTabs.Length;
			mTabs[i] = str;
			mIds[i] = id;
			mTabCount++;
			if (mFont != GuiMaster.FONT_SMALL)
			{
				if (mFont == null)
				{
					mFont = mItem == this?GuiMaster.FONT_LARGE:GuiMaster.FONT_LARGE_UNDERLINED;
				}
				
				int sW = mFont.stringWidth(str);
				int maxWidth = (mW / 3) * 2;
				if (sW > maxWidth)
				{
					if (mFont == GuiMaster.FONT_LARGE)
					{
						mFont = mItem == this?GuiMaster.FONT_MEDIUM:GuiMaster.FONT_MEDIUM_UNDERLINED;
						sW = mFont.stringWidth(str);
					}
					if (sW > maxWidth && mFont == GuiMaster.FONT_MEDIUM)
					{
						mFont = mItem == this?GuiMaster.FONT_SMALL:GuiMaster.FONT_SMALL_UNDERLINED;
					}
					mH = mFont.getHeight() + 4;
				}
			}
			if (StringEx.Length(mTabs[mMaxLengthTap]) < StringEx.Length(str))
			{
				mMaxLengthTap = i;
			}
		}
		
		public virtual void initPreferredSize()
		{
			if (mItem.getPreferredHeight() != mH)
			{
				mItem.setPreferredSize(mW, mH);
			}
		}
		
		public virtual int size()
		{
			return mTabCount;
		}
		
		public virtual int cmdSize()
		{
			return mCmdCount;
		}
		
		/// <summary>
		/// Positive indexes wrap by the tab count, while zero and negatives clamp to 0. With 3
		/// tabs, moving right from 2 gives 0, but moving left from 0 stays at 0.
		/// </summary>
		public virtual int setSelectedTab(int index)
		{
			if (index > 0)
			{
				mSelectedTab = index % mTabCount;
			}
			else
			{
				mSelectedTab = 0;
			}
			if (mItem == this)
			{
				if (mSupportInvalidate)
				{
					try
					{
						invalidate();
					}
					catch (System.Exception e)
					{
						mSupportInvalidate = false;
					}
				}
				repaint();
			}
			else
			{
				if (mItem is StringItem)
				{
					StringItem item = (StringItem) mItem;
					item.setFont(mFont);
					item.setText((System.String) mTabs[mSelectedTab]);
				}
			}
			return mSelectedTab;
		}
		
		/// <summary>
		/// Every slot is checked and the last match wins; unused slots hold id 0, so id 0 can match
		/// them.
		/// </summary>
		public virtual void setSelectedTabId(int id)
		{
			for (int i = 0; i < mIds.Length; i++)
			{
				if (mIds[i] == id)
				{
					setSelectedTab(i);
				}
			}
		}
		
		public virtual int getSelectedTab()
		{
			return mSelectedTab;
		}
		
		public virtual void fireSelectedId(int id)
		{
			// do nothing here!
		}
		
		private void initMembers()
		{
			runUI = false;
			first = true;
		}
		
		/// <summary>
		/// Two passes: the first call arms runUI and re-queues itself through callSerially, and the
		/// second clears runUI and fires the selected tab's id.
		/// </summary>
		public virtual void  run()
		{
			GuiMaster master = GuiMaster.This;
			lock (master)
			{
				if (runUI)
				{
					runUI = false;
					if (mSelectedTab < this.mIds.Length)
					{
						fireSelectedId(mIds[mSelectedTab]);
					}
				}
				else
				{
					runUI = true;
					GuiMaster.callSerially(this);
				}
			}
		}
		
		override public void keyPressed(int keyCode)
		{
		}
		
		/// <summary>
		/// Taps right of two thirds of the width move forward and taps left of one third move back;
		/// the middle third does nothing. With mW 240 these limits are x &gt; 160 and x &lt; 80.
		/// </summary>
		override public void pointerPressed(int x, int y)
		{
			GuiMaster master = GuiMaster.This;
			lock (master)
			{
				if (x > (mW / 3) * 2)
				{
					setSelectedTab(mSelectedTab = mSelectedTab + 1);
					Executor.exec(this, 0, 1000);
				}
				else if (x < (mW / 3))
				{
					setSelectedTab(mSelectedTab = mSelectedTab - 1);
					Executor.exec(this, 0, 1000);
				}
			}
		}
		
		override public void traverseOut()
		{
			first = true;
		}
		
		/// <summary>
		/// The first traversal into the item only takes focus without changing the tab; traverseOut
		/// re-arms this. Direction 4 moves back and 8 moves forward, and other directions let focus
		/// leave.
		/// </summary>
		override public bool traverse(int dir, int viewportWidth, int viewportHeight, int[] visRect_inout)
		{
			if (first)
			{
				first = false;
				return true;
			}
			if (dir == 4 || dir == 8)
			{
				if (dir == 4)
				{
					setSelectedTab(mSelectedTab = mSelectedTab - 1);
				}
				else if (dir == 8)
				{
					setSelectedTab(mSelectedTab = mSelectedTab + 1);
				}
				Executor.exec(this, 0, 1000);
				return true;
			}
			return false;
		}
		
		override public int getMinContentHeight()
		{
			return mH;
		}
		
		override public int getMinContentWidth()
		{
			return mW;
		}
		
		override public int getPrefContentHeight(int width)
		{
			return getMinContentHeight();
		}
		
		override public int getPrefContentWidth(int height)
		{
			return getMinContentWidth();
		}
		
		override public void  setItemCommandListener(javax.microedition.lcdui.ItemCommandListener l)
		{
			if (mItem == this)
			{
				base.setItemCommandListener(l);
			}
			else
			{
				mItem.setItemCommandListener(l);
			}
		}
		
		/// <summary>
		/// Counts every added command, whichever item receives it.
		/// </summary>
		override public void  addCommand(javax.microedition.lcdui.Command cmd)
		{
			if (mItem == this)
			{
				base.addCommand(cmd);
			}
			else
			{
				mItem.addCommand(cmd);
			}
			mCmdCount++;
		}
		
		/// <summary>
		/// Nothing is drawn without tabs. The layout uses mTabCount+1 slots of width w, and the
		/// selected tab spans the longest text plus dot plus w. Example: width 240 with
		/// max_text_width 100 and 3 tabs gives w = 35 and a 135-px selected tab.
		/// </summary>
		override public void  paint(javax.microedition.lcdui.Graphics g, int width, int height)
		{
			if (mTabCount == 0)
			{
				return ;
			}
			if (mW != width)
			{
				mW = width;
			}
			
			Image mDotImage = Icons.getIcon("dot.png");
			
			Font origFont = g.getFont();
			
			g.setFont(mFont);
			
			int tDotWidth = 0;
			int max_text_width = g.getFont().stringWidth(mTabs[mMaxLengthTap]) + mDotImage.getWidth();
			int text_height = g.getFont().getHeight();
			int textColor = GuiMaster.This.mDefaultDisplay.mDisplay.getColor(1); // TEXT-COLOR
			int panelColor = GuiMaster.This.mDefaultDisplay.mDisplay.getColor(2);
			// When text and panel colors match, the graphics color is tried; if that matches too,
			// white on black is used so text stays visible.
			if (panelColor == textColor)
			{
				textColor = g.getColor();
				if (textColor == panelColor)
				{
					textColor = 0xFFFFFF;
					panelColor = 0x000000;
				}
			}
			g.setColor(panelColor);
			g.fillRoundRect(0, 0, width, height, 9, 9);
			g.fillRect(0, 10, width, height - 10);
			
			g.setColor(textColor);
			
			int tabs = mTabCount + 1;
			int bottom = height - mOffset * 2;
			int top = mOffset;
			int left = mOffset;
			int w = (width - max_text_width) / tabs;
			for (int i = 0; i < tabs; i++)
			{
				// Tabs left of the selection are drawn 3 px lower than the selected one, with a
				// rounded left edge and a top line.
				if (i < mSelectedTab)
				{
					// no-selected left
					g.drawArc(left, 3 + top, 9, 9, 90, 90);
					g.drawLine(left, 3 + top + 5, left, bottom);
					
					g.drawLine(left + 5, 3 + top, left + w - 1 - ((i == mSelectedTab - 1)?tDotWidth:0), 3 + top);
					
					// finish here
					left += w;
				}
				else if (i == mSelectedTab)
				{
					// selected
					int w_sel = max_text_width + ((tDotWidth == 0)?w:0);
					left += 1;
					
					g.drawImage(mDotImage, left + 3, (mH - mDotImage.getHeight()) / 2, Graphics.TOP | Graphics.LEFT);
					g.drawLine(left, top + 5, left, bottom);
					
					g.drawLine(0, bottom, left, bottom);
					
					g.drawArc(left, top, 9, 9, 90, 90);
					g.drawLine(left + 5, top, left + w_sel - 5, top);
					g.drawString(mTabs[i], left + mDotImage.getWidth() + 4, (mH - text_height) / 2, Graphics.TOP | Graphics.LEFT);
					left += w_sel;
					g.drawArc(left - 9, top, 9, 9, 0, 90);
					g.drawLine(left, top + 5, left, bottom);
					g.drawLine(left, bottom, width - 2, bottom);
				}
				else
				{
					// no-selected right
					if (mTabCount - 1 > mSelectedTab)
					{
						if (i == mSelectedTab + 1)
						{
							if (i < tabs)
							{
								g.drawLine(left + 2 + ((i == mSelectedTab + 1)?tDotWidth:0), 3 + top, left + w - 5, 3 + top);
							}
						}
						else
						{
							g.drawArc(left - 9, top + 3, 9, 9, 0, 90);
							g.drawLine(left, 3 + top + 5, left, bottom);
							if (i < tabs - 1)
							{
								g.drawLine(left + 1 + ((i == mSelectedTab + 1)?tDotWidth:0), 3 + top, left + w - 5, 3 + top);
							}
						}
					}
					// finish here
					left += w;
				}
			}

			// Restores the caller's font after drawing with the tab font.
			g.setFont(origFont);
		}
		
	}
}
