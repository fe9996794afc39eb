/*
 * Draws a translucent status panel at the top of a canvas layer, with two text slots, a GPS
 * quality icon and optional info and hot-menu icons. Callers pass text to setText, which resolves
 * changeable-slot rules and hands off to formatLines. formatLines wraps the text into lines and
 * stores them, with a font and pixel height, in the parallel arrays mSlotLines, mSlotLinesFont and
 * mSlotHeight. draw reads those arrays under the same lock. stateUpdated feeds location-provider
 * state into mLevel, mLocation and mCoordinate, which draw and drawLevel read. pointerPressed
 * hands taps on the panel to a callback registered through addButton.
 */
using System;
using pelvabex.gui;

namespace pelvabex.map
{

	public class InfoPane : java.lang.ObjectJava, pelvabex.gui.Component, pelvabex.apps.common.IinfoPane, pelvabex.util.IPropertyListener {
		
		/// <summary>
		/// Rough character budgets for one line in the small and medium fonts: pane width divided
		/// by the width of 'o', plus 2.
		/// </summary>
		public int mStrMaxLenS;
		public int mStrMaxLenM;
		public int mWS;
		public int mWM;
		
		public pelvabex.gui.TransparentRectangle mPanel;
		
		/// <summary>
		/// Reused as slot 0's array whenever slot 0 gets single-line text.
		/// </summary>
		public string[] mFirstLine; // Used for caching when slot0 has single line
		/// <summary>
		/// -1 means the provider is stopped or the satellite display is off; 0 means no usable fix;
		/// above 0 is the fix quality level.
		/// </summary>
		public int mLevel;
		public bool mPressed;
		public bool mHasButton;
		public bool mSatellite;
		public bool mRecording;
		/// <summary>
		/// Slot number that currently holds "changeable" text, or 0 for none.
		/// </summary>
		public int mChangeable;
		public pelvabex.location.ILocation mLocation;
		public pelvabex.location.Coordinate mCoordinate;
		public System.String[][] mSlotLines;
		public static javax.microedition.lcdui.Font FONT_SMALL = GuiMaster.FONT_SMALL;
		public static javax.microedition.lcdui.Font FONT_MEDIUM = GuiMaster.FONT_MEDIUM;
		public static javax.microedition.lcdui.Font FONT_LARGE = GuiMaster.FONT_LARGE;
		public javax.microedition.lcdui.Font[] mSlotLinesFont;
		public int[] mSlotHeight;
		public int mIconHeight;
		public bool mNetPosition;
		public const System.String PROPERTY_POSITION_ON_TOP = "pos_on_top";
		public bool mEnabled;
		/// <summary>
		/// mTxt and mSlotNr hold the last setText arguments so that a repeated call can return
		/// early.
		/// </summary>
		public string mTxt;
		public int mSlotNr;

		public pelvabex.gui.ICanvasLayer mParent;

		public javax.microedition.lcdui.Image mHotIcon;
		public bool mPosInfo;
		public int mHeight;
		public int mWidth;
		public int mX;
		public int mY;
		public int mXOff;
		public int mYOff;

		public pelvabex.apps.common.IMenuCallback mInfoCallback;
		public const System.String sat_level_1_rec = "sat_level_1_rec.png";
		public const System.String sat_level_2_rec = "sat_level_2_rec.png";
		public const System.String sat_level_3_rec = "sat_level_3_rec.png";
		public const System.String sat_level_4_rec = "sat_level_4_rec.png";
		public const System.String sat_level_0_rec = "sat_level_0_rec.png";
		public const System.String sat_level_1 = "sat_level_1.png";
		public const System.String sat_level_2 = "sat_level_2.png";
		public const System.String sat_level_3 = "sat_level_3.png";
		public const System.String sat_level_4 = "sat_level_4.png";
		public const System.String sat_level_0 = "sat_level_0.png";
		public const System.String map_level = "map_level.png";

		public const int MAX_LINES = 16;
		public System.String mGpsString;


		private void initMembers() {
			mWS = FONT_SMALL.charWidth('o');
			mWM = FONT_MEDIUM.charWidth('o');
			mPanel = new pelvabex.gui.TransparentRectangle(false, GuiMaster.ALPHA_SUPPORT);
			mFirstLine = new System.String[1];
			mSlotLines = new System.String[2][];
			mSlotLinesFont = new javax.microedition.lcdui.Font[]
			{FONT_MEDIUM, FONT_MEDIUM};
			mSlotHeight = new int[2];
			mGpsString = pelvabex.lang.StringTable.mInfoNoSat;
		}


		public virtual void  setEnabled(bool en)
		{
			mEnabled = en;
			// Clearing mTxt makes the next setText with the same text run instead of returning
			// early.
			mTxt = null;
		}
		
		public virtual bool isEnabled()
		{
			return mEnabled;
		}
		
		public InfoPane(pelvabex.gui.ICanvasLayer parent)
		{
			initMembers();
			
			// Called before mParent is set; the width it stores feeds the character budgets
			// computed below.
			initSize(parent.getWidth(), parent.getHeight());
			mParent = parent;
			
			mStrMaxLenS = (mWidth / mWS) + 2;
			mStrMaxLenM = (mWidth / mWM) + 2;

			mLevel = -1;
			mIconHeight = pelvabex.util.Icons.getIcon(map_level).getHeight();
			mHotIcon = pelvabex.util.Icons.getIcon("hot_menu.png");
			mSlotHeight[0] = mIconHeight;
			
			try
			{
				// Registers the position-on-top property with default "false" and this pane as
				// listener, then reads its current value once. On failure the error is logged and
				// mPosInfo stays false.
				pelvabex.util.PropertyManagerMe.getInstance().setPropertyTypeInfo(InfoPane.PROPERTY_POSITION_ON_TOP, "false", new pelvabex.util.PropertyTypeInfo(256, 2, 2, pelvabex.lang.StringTable.mPropInfoPaneShowPosition, pelvabex.lang.StringTable.mPropInfoPaneShowPositionInfo, pelvabex.util.PropertyTypeInfo.NoValidator, this));
				propertyChanged(InfoPane.PROPERTY_POSITION_ON_TOP);
			}
			catch (System.Exception ex)
			{
				pelvabex.util.Log.logError("InfoPane init err", ex);
			}
			mPanel.setColor(unchecked((int) 0xC0E0E0E0));
		}

		public virtual void update() { }
		
		public virtual void  initSize(int width, int height)
		{
			mHeight = height;
			mWidth = width;
		}
		
		public virtual void  propertyChanged(System.String name)
		{
			mPosInfo = global::pelvabex.util.PropertyManagerMe.getInstance().getPropertyBool(InfoPane.PROPERTY_POSITION_ON_TOP);
		}
		
		public virtual bool useMapAnchor()
		{
			return false;
		}
		
		public virtual void  setText(System.String txt)
		{
			setText(txt, 0);
		}
		
		public virtual void  setText(System.String txt, int slot_nr)
		{
			setText(txt, slot_nr, true);
		}
		
		public virtual void  setText(System.String txt, int slot_nr, bool trySingleLine)
		{
			// Skips the call when both slot and text match the last call. String == compares by
			// value in C#.
			if (slot_nr == mSlotNr && txt == mTxt)
				return ;
			
			mSlotNr = slot_nr;
			mTxt = txt;
			
			// A negative slot number marks the text as changeable. Example: setText("abc", -1)
			// stores it in slot 1 and sets mChangeable to 1; later non-negative setText calls for
			// slot 1 are ignored until setText(null or "", -1) resets mChangeable to 0.
			if (slot_nr < 0)
			{
				// Changeable slot
				slot_nr = - 1 * slot_nr;
				
				if (txt == null || txt == "")
				{
					mChangeable = 0;
				}
				else
				{
					mChangeable = slot_nr;
				}
			}
			else if (mChangeable != 0)
			{
				// Do not change if current text is changeable
				if (mChangeable == slot_nr)
					return ;
			}
			
			// Folds the slot into the two-element arrays; for example, slot 3 becomes 1.
			slot_nr = slot_nr % mSlotLines.Length;
			
			try
			{
				// This exact text clears the slot instead of being shown.
				if ("ape@map 1.5.0" == txt)
				{
					mSlotLines[slot_nr] = null;
				}
				else
				{
					formatLines(txt, slot_nr, trySingleLine);
				}
			}
			catch (System.Exception ex)
			{
				// Formatting errors are printed and swallowed, and the repaint still happens.
				System.ExceptionEx.printStackTrace(ex);
			}
			mParent.repaint();
		}
		
		public virtual bool hasText(int slot_nr)
		{
			// No modulo here, so slot_nr must be 0 or 1.
			return mSlotLines[slot_nr] != null;
		}
		
		public virtual System.String[] getText(int slot_nr)
		{
			return mSlotLines[slot_nr];
		}
		
		public virtual void  setText(object txtObj, pelvabex.util.Format format)
		{
			if (format != null)
			{
				setText(txtObj, format, 0);
			}
		}
		
		public virtual void  setText(object txtObj, pelvabex.util.Format format, int slot_nr)
		{
			if (format != null)
			{
				// The format turns the object into text, which then follows the usual slot rules.
				// The repaint below runs even when format is null.
				setText(format.parseObject(txtObj), slot_nr);
			}
			mParent.repaint();
		}
		
		public virtual int[] setLocation(pelvabex.location.Coordinate point)
		{
			mCoordinate = point;
			// Only stores the coordinate; the return value is always null.
			return null;
		}
		
		public virtual void  addButton(pelvabex.apps.common.IMenuCallback callback)
		{
			// A second callback is ignored until removeButton runs.
			if (!mHasButton)
			{
				mHasButton = true;
				mInfoCallback = callback;
				mParent.repaint();
			}
		}
		
		public virtual void  removeButton()
		{
			if (mHasButton)
			{
				mHasButton = false;
				mInfoCallback = null;
				mParent.repaint();
			}
		}
		
		public virtual bool removeAllButtons()
		{
			// Clears only the flag and leaves mInfoCallback in place; pointerPressed checks
			// mHasButton first, so the callback is not invoked.
			mHasButton = false;
			mParent.repaint();
			return true;
		}


		public virtual pelvabex.location.ILocation getSatelliteLocation()
		{
			return mLocation;
		}
		
		public virtual void  setSatelliteEnabled(bool en)
		{
			mSatellite = en;
			if (en)
			{
				pelvabex.location.LocationProvider.fireLocation();
			}
		}
		
		public virtual bool isSatelliteEnabled()
		{
			return mSatellite;
		}
		
		public virtual void  setRecordingEnabled(bool en)
		{
			mRecording = en;
		}
		
		public virtual bool contains(int x, int y)
		{
			// The hit area is a square at the origin with a side of 1.5 times slot 0's height; for
			// a height of 20 it covers 0..30 on both axes.
			int iconsize = mSlotHeight[0];
			iconsize = iconsize + iconsize / 2;
			if (0 <= x && x <= iconsize && 0 <= y && y <= iconsize)
				return true;
			return false;
		}
		
		public virtual bool stateUpdated(pelvabex.location.LocationProvider provider, int state, pelvabex.location.ILocation gps_information)
		{
			if (provider != null)
			{
				mGpsString = provider.getSearchGpsString();
			}
			
			// State 1 with a valid location updates the level. Network positions always count as
			// level 0, and mLocation keeps the fix only when the level is above 0.
			if (gps_information != null && (state == 1))
			{
				pelvabex.location.Coordinate new_c = gps_information.getLocation();
				if (new_c.isValid())
				{
					int new_level = mNetPosition ? 0 : gps_information.getQualityLevel();
					bool level_changed = (mLevel != new_level);
					
					mLevel = new_level;
					mLocation = (mLevel > 0) ? gps_information : null;
					// The coordinate is replaced only after setLocation has given it a first
					// value, and only while both the satellite display and position info are on.
					if (mSatellite && mPosInfo && mCoordinate != null && !mCoordinate.Equals(new_c))
					{
						mCoordinate = new_c;
						mParent.repaint();
					}
					
					// Reports whether the level changed, so callers can tell when a redraw is
					// needed.
					return level_changed;
				}
			}
			
			mLocation = null;
			// Any other state clears the fix and always reports a change.
			mLevel = pelvabex.location.LocationProvider.isStoppedState(state) ? - 1 : 0;
			return true;
		}
		
		public virtual void  drawLevel(javax.microedition.lcdui.Graphics g, int l)
		{
			javax.microedition.lcdui.Image img = null;
			// With the satellite display off the map icon is shown whatever the level.
			if (!mSatellite)
				l = - 1;
			if (mRecording)
			{
				if (l >= 0)
				{
					switch (l)
					{
						
						case 1: 
							img = pelvabex.util.Icons.getIcon(InfoPane.sat_level_1_rec); break;
						
						case 2: 
							img = pelvabex.util.Icons.getIcon(InfoPane.sat_level_2_rec); break;
						
						case 3: 
							img = pelvabex.util.Icons.getIcon(InfoPane.sat_level_3_rec); break;
						
						case 4: 
							img = pelvabex.util.Icons.getIcon(InfoPane.sat_level_4_rec); break;
						
						// Level 0 and any level above 4 fall back to the level-0 icon.
						default: 
							img = pelvabex.util.Icons.getIcon(InfoPane.sat_level_0_rec); break;
						
					}
				}
				else
				{
					img = pelvabex.util.Icons.getIcon(InfoPane.map_level);
				}
			}
			else
			{
				if (l >= 0)
				{
					switch (l)
					{
						
						case 1: 
							img = pelvabex.util.Icons.getIcon(InfoPane.sat_level_1); break;
						
						case 2: 
							img = pelvabex.util.Icons.getIcon(InfoPane.sat_level_2); break;
						
						case 3: 
							img = pelvabex.util.Icons.getIcon(InfoPane.sat_level_3); break;
						
						case 4: 
							img = pelvabex.util.Icons.getIcon(InfoPane.sat_level_4); break;
						
						default: 
							img = pelvabex.util.Icons.getIcon(InfoPane.sat_level_0); break;
						
					}
				}
				else
				{
					img = pelvabex.util.Icons.getIcon(InfoPane.map_level);
				}
			}
			
			if (img != null)
			{
				// Drawn at x 3 and centred on half of slot 0's height plus 4, the same line the
				// hot icon uses.
				g.drawImage(img, 3, (mSlotHeight[0] / 2 + 4), javax.microedition.lcdui.Graphics.LEFT | javax.microedition.lcdui.Graphics.VCENTER);
			}
		}

		public virtual bool isMapCanvasActive()
		{
			return (GuiMaster.This != null && GuiMaster.This.mLayerCanvas != null && pelvabex.apps.common.Application.getInstance() != null);
		}

		public virtual bool draw(javax.microedition.lcdui.Graphics g)
		{
			lock (this)
			{
				System.String txt = mSlotLines[0] == null?null:mSlotLines[0][0];
				int w = mWidth;
				int aH = mSlotHeight[0];
				int aHalf = (aH / 2 + 4);
				
				// Single-slot layout. Slot 0 shows, in order of precedence, its text, then the
				// coordinate when position info is on, then the GPS status text at level 0, and
				// otherwise the logo icon.
				if (mSlotLines[1] == null)
				{
					// Only first line
					mPanel.draw(g, 3, 3, w - 6, aH + 3);
					
					javax.microedition.lcdui.Font f = mSlotLinesFont[0];
					g.setColor(pelvabex.gui.GuiMaster.MENU_COLOR);
					g.setFont(f);
					
					if (txt != null)
					{
						g.drawString(txt, (w / 2), 7, javax.microedition.lcdui.Graphics.HCENTER | javax.microedition.lcdui.Graphics.TOP);
					}
					else if (mPosInfo && mCoordinate != null)
					{
						g.setFont(FONT_SMALL);
						if (GuiMaster.TOUCH_SUPPORT)
						{
							// Touch devices centre the coordinate; others right-align it, leaving
							// the left side for the level icon.
							g.drawString(mCoordinate.toStringWithAlt(), (w / 2), 7, javax.microedition.lcdui.Graphics.HCENTER | javax.microedition.lcdui.Graphics.TOP);
						}
						else
						{
							g.drawString(mCoordinate.toStringWithAlt(), (w - 4), 7, javax.microedition.lcdui.Graphics.RIGHT | javax.microedition.lcdui.Graphics.TOP);
						}
					}
					else if (mLevel == 0)
					{
						//// draw center text using only one line
						g.drawString(mGpsString, (w / 2), 7, javax.microedition.lcdui.Graphics.HCENTER | javax.microedition.lcdui.Graphics.TOP);
					}
					else
					{
						g.drawImage(pelvabex.util.Icons.getIcon("apemap.png"), (w / 2), aHalf, javax.microedition.lcdui.Graphics.HCENTER | javax.microedition.lcdui.Graphics.VCENTER);
					}
					
					drawLevel(g, mLevel);
					
					aH = mHotIcon.getHeight() + 1;
				}
				else
				{
					aH = 0;
					for (int i = 0; i < mSlotLines.Length; i++)
					{
						aH = aH + mSlotHeight[i];
					}
					
					// Adds one sixth of the content height as padding. Example: slot heights 20
					// and 30 give aH 50 and aAdd 8, a panel 58 high, and two separator lines at y
					// 60 and 61.
					int aAdd = aH / 6;
					if (mSlotLines[1] != null && mSlotLines[1][0] != null)
					{
						mPanel.draw(g, 3, 3, w - 6, aH + aAdd);
						g.setColor(pelvabex.gui.GuiMaster.MENU_COLOR_BRIGHT);
						g.drawLine(6, aH + aAdd + 3, w - 9, aH + aAdd + 3);
						g.setColor(pelvabex.gui.GuiMaster.MENU_COLOR);
						g.drawLine(6, aH + aAdd + 2, w - 9, aH + aAdd + 2);
					}
					else
					{
						mPanel.draw(g, 3, 3, w - 6, aH + 3);
					}
					
					if (mHasButton)
					{
						g.drawImage(pelvabex.util.Icons.getIcon("info.png"), (w - 6), aH + aAdd + 6 - aHalf, javax.microedition.lcdui.Graphics.RIGHT | javax.microedition.lcdui.Graphics.VCENTER);
					}
					
					aH = 0;
					for (int i = 0; i < mSlotLines.Length; i++)
					{
						if (mSlotLines[i] != null)
						{
							for (int n = 0; n < mSlotLines[i].Length; n++)
							{
								txt = mSlotLines[i][n];
								// Line arrays are sized by estimate and can end in nulls, so the
								// first null ends that slot's lines.
								if (txt == null)
									break;

								javax.microedition.lcdui.Font f = mSlotLinesFont[i];
								g.setColor(pelvabex.gui.GuiMaster.MENU_COLOR);
								g.setFont(f);

								// Slot 0 lines are centred and each moves aH by the whole slot-0
								// height; slot 1 lines are left-aligned and move by their font
								// height.
								if (i == 0)
								{
									if (txt != null)
									{
										g.drawString(txt.Trim(), (w / 2), 7 + aH, javax.microedition.lcdui.Graphics.HCENTER | javax.microedition.lcdui.Graphics.TOP);
									}
									aH += mSlotHeight[i];
								}
								else
								{
									g.drawString(txt.Trim(), 7, 7 + aH, javax.microedition.lcdui.Graphics.LEFT | javax.microedition.lcdui.Graphics.TOP);
									aH += f.getHeight();
								}
							}
						}
						else if (i == 0)
						{
							if (mPosInfo && mCoordinate != null)
							{
								g.setFont(FONT_SMALL);
								if (GuiMaster.TOUCH_SUPPORT)
								{
									g.drawString(mCoordinate.toStringWithAlt(), (w / 2), 7, javax.microedition.lcdui.Graphics.HCENTER | javax.microedition.lcdui.Graphics.TOP);
								}
								else
								{
									g.drawString(mCoordinate.toStringWithAlt(), (w - 4), 7, javax.microedition.lcdui.Graphics.RIGHT | javax.microedition.lcdui.Graphics.TOP);
								}
							}
							else if (mLevel == 0)
							{ //// draw GPS status text center using only one line
								g.setFont(mSlotLinesFont[0]); //small or medium
								g.drawString(mGpsString, (w / 2), 7, javax.microedition.lcdui.Graphics.HCENTER | javax.microedition.lcdui.Graphics.TOP);
							}
							else
							{ //// draw apemap logo
								g.drawImage(pelvabex.util.Icons.getIcon("apemap.png"), (w / 2), aHalf, javax.microedition.lcdui.Graphics.HCENTER | javax.microedition.lcdui.Graphics.VCENTER);
							}
							
							aH += mSlotHeight[i];
						}
					}
					
					drawLevel(g, mLevel);
					
					aH += 4;
				}
				aH += 7; // Add space after panel for hot menu
				if (GuiMaster.TOUCH_SUPPORT)
				{
					g.drawImage(mHotIcon, (w - 6), aHalf, javax.microedition.lcdui.Graphics.RIGHT | javax.microedition.lcdui.Graphics.VCENTER);
				}
				return true;
			}
		}

		public virtual int keyAction(int key, int key_code)
		{
			return 0;
		}

		public virtual System.String getTxt() { return null; }

		/// <summary>
		/// Holds the same lock as draw, so a frame never sees a slot's lines, font and height half
		/// updated.
		/// </summary>
		public virtual void formatLines(System.String txt, int slot_nr, bool trySingleLine)
		{
			lock (this)
			{
				int wFree;
				int aLineCount;
				
				if (txt != null)
				{
					wFree = 0; //Width of free space on line
					aLineCount = 0; //Number of lines used
					int tlen = txt.Length;
					// Single-line mode is kept only when the text is shorter than the small-font
					// budget.
					trySingleLine = trySingleLine ? tlen < mStrMaxLenS : false;
					
					if (trySingleLine)
					{
						string[] st_l = (slot_nr == 0) ? mFirstLine : new string[1];
						st_l[0] = txt.Replace('_', ' ');
						mSlotLines[slot_nr] = st_l;

						// Example with width 240, small 'o' 6 px and medium 8 px: the budgets are
						// 42 and 32, so 30 characters use the medium font and 35 use the small
						// one. Slot 0 stays small if it is already small.
						if(tlen <= mStrMaxLenM)
						{
							if (slot_nr != 0 || mSlotLinesFont[slot_nr] != FONT_SMALL)
							{
								mSlotLinesFont[slot_nr] = FONT_MEDIUM;
							}
							mSlotHeight[slot_nr] = mSlotLinesFont[slot_nr].getHeight();
						}
						else if(tlen <= mStrMaxLenS)
						{
							mSlotLinesFont[slot_nr] = FONT_SMALL;
							mSlotHeight[slot_nr] = FONT_SMALL.getHeight();
						}
						else
						{
							mSlotLines[slot_nr] = null;
							mSlotHeight[slot_nr] = 0;
						}
						return;
					}
					
					int aH = 0;
					int aLine = 0;
					
					// Text longer than about six medium lines switches to the small font. Example:
					// 250 characters with budgets 32 and 42 gives 250/32 = 7, so the small font
					// and an initial array of 250/42 + 1 = 6 lines.
					if (tlen / mStrMaxLenM > 6)
					{
						mSlotLinesFont[slot_nr] = FONT_SMALL;
						mSlotLines[slot_nr] = new System.String[tlen / mStrMaxLenS + 1];
						aH = FONT_SMALL.getHeight();
					}
					else
					{
						mSlotLinesFont[slot_nr] = FONT_MEDIUM;
						mSlotLines[slot_nr] = new System.String[tlen / mStrMaxLenM + 1];
						aH = FONT_MEDIUM.getHeight();
					}
					
					// Splits on spaces, hyphens, commas and newlines; measuring is done per token
					// in pixels.
					pelvabex.util.StringTokenizer st = new pelvabex.util.StringTokenizer(txt.Trim(), " -,\n", true);
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					mSlotHeight[slot_nr] = 0;
					tlen = 0;
					wFree = mWidth - MAX_LINES; //Account for borders etc.
					while (st.hasMoreTokens())
					{
						System.String token = st.nextToken();
						int aNew = mSlotLinesFont[slot_nr].stringWidth(token);
						tlen += aNew;
						// When adding a token would exceed the free width, the buffered line is
						// flushed and the token starts the next one. A token wider than the whole
						// line still gets a line of its own.
						if (tlen > wFree)
						{
							if (aLine >= mSlotLines[slot_nr].Length)
								System.Array.Resize(ref mSlotLines[slot_nr], aLine + 1);
							mSlotLines[slot_nr][aLine] = sb.ToString().Replace('_', ' ');
							mSlotHeight[slot_nr] += aH;
							sb = new System.Text.StringBuilder();
							tlen = aNew;
							aLine++;
						}
						sb.Append(token);
					}
					
					if (sb.Length > 0)
					{
						if (aLine >= mSlotLines[slot_nr].Length)
							System.Array.Resize(ref mSlotLines[slot_nr], aLine + 1);
						mSlotLines[slot_nr][aLine] = sb.ToString().Replace('_', ' ');
						mSlotHeight[slot_nr] += aH;
					}
				}
				else
				{
					mSlotLines[slot_nr] = null;
					mSlotHeight[slot_nr] = 0;
				}
				
				// Only the multi-line and null paths reach this, because the single-line branch
				// returns early.
				if (mIconHeight > mSlotHeight[0])
				{ //Make sure first line high enough
					mSlotHeight[0] = mIconHeight;
				}
			}
		}
		
		public override System.String ToString()
		{
			return "infoPane";
		}

		public virtual void pointerPressed(int x1, int y1, int x2, int y2) { }

		public virtual void pointerReleased(int x1, int y1, int x2, int y2) { }

		public virtual void pointerDragged(int x1, int y1, int x2, int y2) { }

		public virtual bool pointerPressed(int x, int y)
		{
			// Acts only when a button is registered, the map canvas is active and slot 1 has text.
			if (mHasButton && this.isMapCanvasActive() && mSlotLines[1] != null && mSlotLines[1][0] != null)
			{
				// iconpos is 1.5 times slot 0's height. hidepos is half of slot 0's height plus
				// the sum of all slot heights, which roughly marks the panel's bottom.
				int iconpos = mSlotHeight[0];
				int hidepos = iconpos/2;
				iconpos += hidepos;
				
				for (int i = 0; i < mSlotLines.Length; i++)
				{
					hidepos += mSlotHeight[i];
				}
				
				// Excludes the top-left icon square and the matching strip on the right. Example:
				// slot heights 20 and 40 give iconpos 30 and hidepos 70; with width 240 a tap at
				// (100, 50) fires the callback, while (10, 10) returns false.
				if (0 < x && x < mWidth && iconpos < y || iconpos < x && x < mWidth - iconpos && 0 < y)
				{
					// Check if icon or outside infoPane is pressed
					if (y < hidepos)
					{
						if (mInfoCallback != null)
						{
							mInfoCallback.onMenuItemSelected(null);
							GraphicsEx.click();
						}
						// The tap counts as handled even when no callback is set.
						return true;
					}
				}
			}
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
	}
}
