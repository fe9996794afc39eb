/*
 * Shows a menu list sitting above a hand-drawn bottom bar whose two labels act as soft keys, and
 * routes key and pointer input to it. The first command from addCommand is bound to the left soft
 * key. Past two commands (past one in single-list mode), the overflow goes into a second
 * WmMenuList that the right soft key opens, and mCommandListActive then switches painting and
 * input to it. Both lists report to onItemSelected, which runs the chosen command on the
 * CommandListener. Showing can slide the list in by animating mOffsetY, which every paint adds to
 * its positions.
 */
using System;
using java.util;
using java.lang;
using pelvabex.util;
using pelvabex.lang;
using onyx.microedition.lcdui;
using pelvabex.apps.common;
using javax.microedition.lcdui;

namespace pelvabex.gui
{
	public class WmList : CanvasLayer, IWmItemSelectListener, Style
	{
		public WmMenuList mMenuList = new WmMenuList();
		public WmMenuList mCommandList;
		public bool mCommandListActive = false;
		public bool mAutoUpateState = true;
		public CommandListener mCommandListener;
		public Command mSelectCommand;
		public Vector mCommands = new Vector();
		public Font mFont = GuiMaster.FONT_LARGE;
		public Region mBottomBarLeftRegion = new Region();
		public Region mBottomBarRightRegion = new Region();
		/// <summary>
		/// Vertical shift added to every painted position; 0 means the list rests in place and
		/// larger values push it down off screen.
		/// </summary>
		public int mOffsetY = -50;
		public bool mScrollBarsRequired;
		public bool mUseAnimation = true;
		public bool mShowTextInInfopane;
		public bool mSingleCmdList;
		/// <summary>
		/// 0 or less means no item-count limit in doItemAutoSize.
		/// </summary>
		public int mMaxVisibleItemCount = 0;

		private void initMembers()
		{
		}

		public virtual void setShowTextInInfopane(bool f)
		{
			mShowTextInInfopane = f;
			mMenuList.mSelectItemMode = f;
		}

		/// <summary>
		/// The native layer is asked to animate first; the own slide-in runs only when the list was
		/// hidden before and the native layer declined.
		/// </summary>
		public override void showDisplayable()
		{
			bool wasVisible = isVisible();
			
			bool animationEnabled = false;
			
			if (mUseAnimation && (getNativeLayer() is Painter))
			{
				animationEnabled = ((Painter) getNativeLayer()).enableNativeMoveInOutAnimation(getPaintedHeight());
			}
			
			base.showDisplayable();
			
			mOffsetY = 0;

			if (!wasVisible && mUseAnimation && !animationEnabled)
			{
				showHideAnimate(true);
			}
		}

		public virtual void setFont(Font f)
		{
			mFont = f;
		}

		public virtual Font getFont()
		{
			return mFont;
		}

		public virtual void hide()
		{
			mMenuList.release();
			setTicker(null);

			base.hideDisplayable();
		}

		public virtual void release()
		{
			mMenuList.release();
		}

		/// <summary>
		/// Reserves a sixth of the width, at least 17 px: width 240 leaves mMaxWidth 200, width 60
		/// leaves 43.
		/// </summary>
		public virtual void updateMaxWidth()
		{
			int maxWidth = getWidth()/6;
			if (maxWidth < 17)
			{
				maxWidth = 17;
			}
			mMenuList.mMaxWidth = getWidth() - maxWidth;
		}


		public WmList(string name)
		{
			initMembers();
			updateMaxWidth();
			mMenuList.mDontUseSmallFont = true;
			mMenuList.setItemSelectListener(this);
			mMenuList.setStyle(this);
			// The border is a fiftieth of the larger screen side, e.g. 6 px for 320.
			mMenuList.setBorder(getHeight() > getWidth() ? (getHeight()/50) : (getWidth()/50));
		}

		public WmList() : this("")
		{
		}

		public WmList(string name, int mode) : this(name)
		{
		}

		public virtual void setFitPolicy(int val)
		{
		}

		public virtual void setFont(int idx, Font font)
		{
		}

		public virtual void setSelectedIndex(int idx, bool f)
		{
			mMenuList.setSelectedIndex(idx, f);
		}

		public virtual string getString(int idx)
		{
			return mMenuList.getString(idx);
		}

		/// <summary>
		/// A non-null ticker replaces the ticker with a centered ProgressAnimation whose line is a
		/// third of the width, capped at 200 px; null stops it.
		/// </summary>
		public virtual void setTicker(Ticker ticker)
		{
			if (ticker != null)
			{
				int linelenght = getWidth()/3;
				if (linelenght > 200)
				{
					linelenght = 200;
				}
				setAnimation(new ProgressAnimation(getWidth()/2, getHeight()/2, linelenght, false));
			}
			else
			{
				stopAnimation();
			}
		}

		/// <summary>
		/// Returns the new item count. To add many items with one resize, call
		/// setAutoUpdateState(false) first and setAutoUpdateState(true) after.
		/// </summary>
		public virtual int append(string name, Image image)
		{
			mMenuList.add(image, name, null);
			if (mAutoUpateState)
			{
				updateMenuInternals();
			}
			return mMenuList.size();
		}

		public virtual int size()
		{
			return mMenuList.size();
		}

		public virtual void remove(int idx)
		{
			mMenuList.remove(mMenuList.getChild(idx));
		}

		public virtual void removeAll()
		{
			mMenuList.removeAll();
		}

		public virtual void deleteAll()
		{
			removeAll();
		}

		/// <summary>
		/// In normal mode the overflow list mirrors mCommands from index 1, and in single-list mode
		/// from index 0. When the list is first created, the earlier command that starts it is
		/// added before the new one, unless it is the same object.
		/// </summary>
		public virtual void addCommand(Command cmd)
		{
			mCommands.addElement(cmd);

			int cmdCount = mCommands.size();

			if (cmdCount > 2 || (cmdCount > 1 && mSingleCmdList))
			{
				if (mCommandList == null)
				{
					mCommandList = new WmMenuList();
					mCommandList.setStyle(this);
					mCommandList.setBorder(getHeight() > getWidth() ? (getHeight()/50) : (getWidth()/50));
					mCommandList.setItemSelectListener(this);

					Command firstCmd;
					if (mSingleCmdList)
					{
						firstCmd = (Command) mCommands.elementAt(0);
					}
					else
					{
						firstCmd = (Command) mCommands.elementAt(1);
					}

					if (firstCmd != cmd)
					{
						if (firstCmd is ImageCommand)
						{
							mCommandList.add(((ImageCommand) firstCmd).mImage, firstCmd.getLabel(), null);
						}
						else
						{
							mCommandList.add((Image) null, firstCmd.getLabel(), null);
						}
					}
				}


				if (cmd is ImageCommand)
				{
					mCommandList.add(((ImageCommand) cmd).mImage, cmd.getLabel(), null);
				}
				else
				{
					mCommandList.add((Image) null, cmd.getLabel(), null);
				}
				mCommandList.doItemAutoSize();
			}
		}

		public virtual void setSelectCommand(Command cmd)
		{
			mSelectCommand = cmd;
		}

		public virtual void setCommandListener(CommandListener cmdl)
		{
			mCommandListener = cmdl;
		}

		public virtual int getSelectedIndex()
		{
			return mMenuList.getSelectedIndex();
		}

		public virtual void setSelectedIndex(int idx)
		{
			mMenuList.setSelectedIndex(idx, true);
		}

		public virtual void setAutoUpdateState(bool f)
		{
			mAutoUpateState = f;
			if (mAutoUpateState)
			{
				updateMenuInternals();
			}
		}

		/// <summary>
		/// Counts up to the smallest n with itemh*n &gt;= mh, then subtracts one: mh 100 and itemh
		/// 30 give 3, while mh 90 gives 2. mh at or below 0 gives -1, which doItemAutoSize treats
		/// as no limit.
		/// </summary>
		public virtual void setMaxItemsHeight(int mh)
		{
			int itemh = WmImageItem.getMinItemHeight();
			if (itemh != 0)
			{
				mMaxVisibleItemCount = 0;
				while (mh > (itemh*mMaxVisibleItemCount))
				{
					mMaxVisibleItemCount++;
				}
				mMaxVisibleItemCount = mMaxVisibleItemCount - 1;
			}
		}

		/// <summary>
		/// The default limit is the screen height minus the bottom bar and 30 px. An item-count
		/// limit only applies when its height (first item's height times the count) is positive and
		/// smaller.
		/// </summary>
		public virtual int doItemAutoSize()
		{
			mMenuList.doItemAutoSize();
			int maxHeight = getHeight() - getBottomBarHeight() - 30;
			if (mMaxVisibleItemCount > 0)
			{
				//lets do him smaller :)))
				int otherH = mMenuList.getItemHeight(0)*mMaxVisibleItemCount;
				if ((otherH > 0) && (otherH < maxHeight))
				{
					maxHeight = otherH;
				}
			}
			mMenuList.setMaxHeight(maxHeight);
			return maxHeight;
		}

		/// <summary>
		/// mScrollBarsRequired makes the width recalculation happen once, the first time the
		/// content outgrows the allowed height.
		/// </summary>
		public virtual void updateMenuInternals()
		{
			int maxHeight = doItemAutoSize();

			if (!mScrollBarsRequired && mMenuList.getHeightTotal() > maxHeight)
			{
				updateMaxWidth();
				mMenuList.doItemAutoSize();
				mScrollBarsRequired = true;
			}
		}

		public virtual void paintClientArea(Graphics g)
		{
			int H = getHeight();

			// With mOffsetY 0 the list ends just above the bottom bar: H 320 and painted height
			// 200 put it at 119, drawn from 113 after the 6 px border.
			int yPosition = mOffsetY + H - getPaintedHeight() - 1;
			int border = H/50;

			mMenuList.draw(border, yPosition - border, g);
		}

		public override void paint(Graphics g)
		{
			try
			{
				if (mCommandListActive)
				{
					int height = getHeight();
					int border = height/50;
					int yPosition = height - getBottomBarHeight() - mCommandList.getHeight() - border;
					mCommandList.draw(border, yPosition, g);
				}
				else
				{
					paintClientArea(g);
				}

				//
				// manual paint of the bottom bar
				//
				string text1 = null;
				string text2 = null;
				int size = mCommands.size();
				// Single-list mode with several commands shows only the right "more" label, since
				// the right key opens every command.
				if (mSingleCmdList && size > 1)
				{
					text2 = StringTable.mMore;
				}
				else
				{
					if (mCommands.size() > 0)
					{
						text1 = ((Command) mCommands.elementAt(0)).getLabel();
					}

					if (mCommands.size() == 2)
					{
						text2 = ((Command) mCommands.elementAt(1)).getLabel();
					}
					else if (mCommands.size() == 1 && mSelectCommand != null)
					{
						text2 = mSelectCommand.getLabel();
					}
					else if (mCommands.size() > 2)
					{
						text2 = StringTable.mMore;
					}
				}

				drawBottomBar(g, text1, text2, getWidth() - 10);
			}
			catch (System.Exception ex)
			{
				Log.logErrorNoUi("WMList", ex);
			}
		}

		/// <summary>
		/// The drawn box is 10 px taller than the font, leaving a 5 px margin inside this height.
		/// </summary>
		public static int getBottomBarHeight()
		{
			int height = GuiMaster.FONT_MEDIUM_BOLD.getHeight() + 15;
			return height;
		}

		public virtual void drawBottomBar(Graphics g, string text1, string text2, int width2)
		{
			int height = getBottomBarHeight();
			int innerHeight = GuiMaster.FONT_MEDIUM_BOLD.getHeight() + 10;

			g.setColor(0xffffff);
			int xPos = 5;
			int yPos = mOffsetY + getHeight() - height;

			// The white set above is the fallback when alpha drawing is unsupported.
			if (GuiMaster.ALPHA_SUPPORT)
			{
				// unchecked is needed because the constant is larger than int.MaxValue.
				GraphicsEx.setAlphaColor(g, unchecked((int) 0xc1dce6e0));
			}
			g.fillRoundRect(xPos, yPos, width2, innerHeight, 10, 10);
			g.setColor(0xe0e0e0);
			g.drawRoundRect(xPos, yPos, width2, innerHeight, 10, 10);
			g.setColor(GuiMaster.MENU_COLOR);

			g.setFont(GuiMaster.FONT_MEDIUM_BOLD);

			if (text1 != null)
			{
				// The left label is drawn from its left edge and the right one ends at its right edge.
				g.drawString(text1, xPos + 10, yPos + 7, Graphics.TOP | Graphics.LEFT);
			}

			if (text2 != null)
			{
				g.drawString(text2, xPos + width2 - 10, yPos + 7, Graphics.TOP | Graphics.RIGHT);
			}

			// Each half of the bar becomes a touch region for its soft key, refreshed on every
			// paint so taps match the last drawn position.
			mBottomBarLeftRegion.updateRegionWidth(xPos, yPos, width2/2, height);
			mBottomBarRightRegion.updateRegionWidth(xPos + width2/2, yPos, width2/2, height);
		}

		public virtual bool onItemSelected(bool executed, object selected_item, int selected_item_idx)
		{
			if (executed)
			{
				if (mCommandListActive)
				{
					mCommandListActive = false;
					if (mSingleCmdList)
					{
						executeCommand(mCommandList.getSelectedIndex());
					}
					else
					{
						// Outside single-list mode, overflow list entry i is command i + 1,
						// matching how addCommand filled it.
						executeCommand(mCommandList.getSelectedIndex() + 1);
					}
				}
				else
				{
					executeCommand(mSelectCommand);
				}

				// Returning true tells the menu list the selection was acted on.
				return true; //exit
			}
			else
			{
				// A non-executed call is only a selection change, which can echo the item's text
				// to the info pane.
				if (!mCommandListActive && mShowTextInInfopane)
				{
					Application.getInstance().getInfoPane().setText(getString(selected_item_idx), 1);
				}
			}

			return false;
		}

		public virtual void executeCommand(Command cmd)
		{
			// Without a listener nothing happens, not even the click.
			if (mCommandListener != null)
			{
				GraphicsEx.click();
				mCommandListener.commandAction(cmd, null);
			}
		}

		/// <summary>
		/// Returns false when there is no command at nr, which keyPressed uses to fall back to list
		/// navigation.
		/// </summary>
		public virtual bool executeCommand(int nr)
		{
			if (mCommands.size() <= nr)
			{
				return false;
			}
			executeCommand((Command) mCommands.elementAt(nr));
			return true;
		}

		public override bool pointerPressed(int x, int y)
		{
			if (mCommandListActive)
			{
				mCommandList.pointerPressed(x, y);
			}
			else
			{
				// A press outside the list and both bar halves dismisses the list.
				if (!mMenuList.pointerPressed(x, y) && !mBottomBarLeftRegion.contains(x, y) &&
				    !mBottomBarRightRegion.contains(x, y))
				{
					hide();
					return true;
				}
			}
			repaint();
			return true;
		}

		/// <summary>
		/// Gesture and two-point events are swallowed so they never reach layers underneath.
		/// </summary>
		public override bool pointerGesture(int gesture)
		{
			return true;
		}

		public override bool pointerPressed(int x1, int y1, int x2, int y2)
		{
			return true;
		}

		public override bool pointerReleased(int x1, int y1, int x2, int y2)
		{
			return true;
		}

		public override bool pointerDragged(int x1, int y1, int x2, int y2)
		{
			return true;
		}

		public override bool pointerDragged(int x, int y)
		{
			if (mCommandListActive)
			{
				mCommandList.pointerDragged(x, y);
				repaint();
			}
			else if (mMenuList.pointerDragged(x, y))
			{
				repaint();
			}

			return true;
		}

		public override bool pointerReleased(int x, int y)
		{
			if (mCommandListActive)
			{
				// A release the command list does not handle closes it.
				if (!mCommandList.pointerReleased(x, y))
				{
					mCommandListActive = false;
				}
			}
			else if (mBottomBarLeftRegion.contains(x, y))
			{
				// Bar taps are replayed as soft keys so touch and keys share keyPressed's logic.
				keyPressed(ICanvasLayerImpl.SOFT1);
			}
			else if (mBottomBarRightRegion.contains(x, y))
			{
				keyPressed(ICanvasLayerImpl.SOFT2);
			}
			else
			{
				mMenuList.pointerReleased(x, y, pointerXSpeed(), pointerYSpeed());
			}
			repaint();
			return true;
		}

		public override bool keyPressed(int k)
		{
			//
			// handle command actions first if in list mode
			//
			if (mCommandListActive)
			{
				// While the command list is open, either soft key closes it without running
				// anything; other keys become game actions for it.
				if (k == ICanvasLayerImpl.SOFT1 || k == ICanvasLayerImpl.SOFT2)
				{
					mCommandListActive = false;
				}
				else
				{
					mCommandList.keyAction(getGameAction(k));
				}

				repaint();
				return true;
			}

			//
			// handle first normal softkey behaviour
			//
			if (k == ICanvasLayerImpl.SOFT1 || (mCommands.size() == 1 && mSelectCommand == null && k == ICanvasLayerImpl.SOFT2))
			{
				executeCommand(0);
			}

			//
			// there are more commands or user wants to enter to it
			//
			if (k == ICanvasLayerImpl.SOFT2)
			{
				if (mCommandList != null)
				{
					mCommandListActive = true;
				}
				else if (mCommands.size() == 1 && mSelectCommand != null)
				{
					executeCommand(mSelectCommand);
				}
				else
				{
					// With exactly two commands this runs the second; with one command and no
					// select command it fails and 1 is passed to the list instead.
					if (!executeCommand(1))
					{
						mMenuList.keyAction(1);
					}
				}
			}
			else
			{
				int actionIdx = getGameAction(k);

				mMenuList.keyAction(actionIdx);
			}
			repaint();
			return true;
		}

		public virtual int getPaintedHeight()
		{
			return mMenuList.getHeight() + getBottomBarHeight();
		}

		/// <summary>
		/// Showing starts mOffsetY at the painted height and moves it to 0; hiding moves it from
		/// its current value to the painted height. The duration is twice the distance in ms, so
		/// 200 px takes 400 ms with 15 ms between frames. The animated area begins at screen height
		/// minus painted height minus two borders, e.g. 320 - 200 - 12 = 108.
		/// </summary>
		public virtual void showHideAnimate(bool show)
		{
			WmList me = this;
			int toY = getPaintedHeight();
			int to_y = 0;

			if (show)
			{
				mOffsetY = toY;
			}
			else
			{
				to_y = toY;
			}

			int from_y = mOffsetY;

			AnimationValueTranslator value_translator = new AnimationValueTranslator(from_y, to_y);
			int diff = MathJava.abs(from_y - to_y);
			int steps = diff*2;

			WmList me2 = this;

			int rect_height = getHeight();
			int content_height = rect_height - toY - mMenuList.getBorder()*2;
			rect_height = rect_height - content_height;

			bool needBg = !GuiMaster.getInstance().mLayerCanvas.hasBg();

			Animation anim = new Animation__1(0, content_height, getWidth(),
				GuiMaster.getInstance().getHeight() - content_height, 15, steps, Animation.MODE_DURATION_MILLISECONDS, true, value_translator, needBg, me2, me);
			anim.mHasFg = false;

			GuiMaster.getInstance().mLayerCanvas.setAnimation(anim);
		}

		public static WmList create(string title, bool animated, int maxItems, bool showTextInInfoPane)
		{
			WmList l = new WmList(title);
			l.mMaxVisibleItemCount = maxItems;
			l.mUseAnimation = animated;
			l.setShowTextInInfopane(showTextInInfoPane);
			return l;
		}

		public override string ToString()
		{
			return "WmList" ;
		}

		/// <summary>
		/// Each frame optionally redraws the saved background, maps the cosine-eased progress to an
		/// offset, stores it in the list's mOffsetY and repaints the list. The easing runs 0, 0.5
		/// and 1 at the start, middle and end. After time runs out, hasFrame grants one more frame
		/// where progress is exactly 1, so the list stops on its target.
		/// </summary>
		public class Animation__1 : Animation
		{
			private AnimationValueTranslator value_translator;
			private bool value_needBg;
			private WmList This;
			private WmList outerInstance;
			
			public Animation__1(int p0, int p1, int p2, int p3, int p4, AnimationValueTranslator value_translator, bool value_needBg, WmList This, WmList outerInstance) : base(p0, p1, p2, p3, p4)
			{
				this.value_translator = value_translator;
				this.value_needBg = value_needBg;
				this.This = This;
				this.outerInstance = outerInstance;
			}
			
			public Animation__1(int p0, int p1, int p2, int p3, int p4, int p5, int p6, bool p7, AnimationValueTranslator value_translator, bool value_needBg, WmList This, WmList outerInstance) : base(p0, p1, p2, p3, p4, p5, p6, p7)
			{
				this.value_translator = value_translator;
				this.value_needBg = value_needBg;
				this.This = This;
				this.outerInstance = outerInstance;
			}
			
			public Animation__1(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, bool p8, AnimationValueTranslator value_translator, bool value_needBg, WmList This, WmList outerInstance) : base(p0, p1, p2, p3, p4, p5, p6, p7, p8)
			{
				this.value_translator = value_translator;
				this.value_needBg = value_needBg;
				this.This = This;
				this.outerInstance = outerInstance;
			}
			
			public  virtual bool needBg(Graphics g)
			{
				return value_needBg;
			}
			public override void draw(Graphics g)
			{
				Animation__1 me = this;
				if (value_needBg)
				{
					base.draw(g);
				}

				
				double prog = me.getProgressCos();

				
				outerInstance.mOffsetY = value_translator.getValue(prog);
				
				This.paint(g);
			}
		}
	}
}
