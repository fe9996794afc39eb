/*
 * Shows a menu entry as an icon followed by a line of text, and works out its size from the icon,
 * the text and a configured minimum height. Both constructors set the image, using dot.png when
 * none is given, and the text. initSize then fixes the width, the height and the vertical offsets
 * that drawInternal uses later, and may build a shortened text ending in an ellipsis. draw hands
 * the item's bounds to ItemBufferedDrawer, which calls back into drawInternal to paint the
 * background, icon and text. The minimum height is read from a MIDlet property on first use and
 * cached in a static field. When a HelpInfo is given, a hidden ItemAppCommand is built and
 * registered; executing it selects the item in its parent WmMenuList.
 */
using System;

using java.util;
using javax.microedition.lcdui;
using java.lang;

using pelvabex.util;
using pelvabex.apps.common;
using pelvabex.lang;

namespace pelvabex.gui {
	public class WmImageItem : WmRenderObject {

		public static int TEXT_COLOR = GuiMaster.MENU_COLOR;
			
		public Image	mImage;
		public String mText;
		public String mInfo;
		public String mTextToDraw;
		public String mInitText;
		public object mContext;
		public int mTextWidth;
		public int mTextInitWidth;
		public int mTxtOffsetY;
		public int mImgOffsetY;
		public const int IMAGE_TEXT_DISTANCE = 2;

		public const int BACKGROUND_COLOR = unchecked((int) 0xE0FFFFFF);
		/// <summary>
		/// Shared by every item: the first initSize call creates it at that item's size, and drawBg
		/// then draws it at each item's own size.
		/// </summary>
		public static  TransparentRectangle mBackground;

		public BufferedDrawer bufferedDrawer;


		private void initMembers() {
			// -1 marks the text offset and the initial text width as not yet computed; setText
			// resets the width to -1 again.
			mTextInitWidth = -1;
			mTxtOffsetY = -1;
			mImgOffsetY = 0;
			bufferedDrawer = new ItemBufferedDrawer(true, this);
		}



		






		// <PROPERTIES>
		public static int mMinItemHeight = -100;
		/// <summary>
		/// -100 means the value is not loaded yet, so after this call the next getMinItemHeight
		/// reads the property again.
		/// </summary>
		public static void initStatic() {
			mMinItemHeight = -100;
			
		}
		
		public const String PROPERTY_MIN_ITEM_HEIGHT = "min item height";
		// </PROPERTIES>

		

		public HelpInfo mHelpInfo;
		

		/// <summary>
		/// The help info is stored first because getAppCommand only builds a command while
		/// mHelpInfo is set; a null command is not registered.
		/// </summary>
		public virtual void assignHelpInfoAndRegisterAppCommand(HelpInfo helpInfo) {
			mHelpInfo = helpInfo;	
			IAppCommand cmd = getAppCommand();
			if (cmd != null) {
				Application.getInstance().getAppCommandManager().registerAppCommand(cmd);
			}
		}

		public IAppCommand mAppCommand;
		
		public virtual IAppCommand getAppCommand() {
			// Builds the command at most once and caches it, and returns null while no help info
			// is assigned.
			if (mAppCommand == null && mHelpInfo != null) {
				mAppCommand = new ItemAppCommand(mHelpInfo, AppCommandVisibility.Hidden, mParent, this);
			}
			return mAppCommand;
		}
		

		

	
		
		

		public static int getMinItemHeight() {
			// On the first call the MIDlet property MinItemHeight is given to the property manager
			// along with its type info, and the resulting integer is cached. Any exception caches
			// 0, so later calls do not try again.
			if (mMinItemHeight == -100) {
				try {
					String sValue = Application.getInstance().getMidletProperty("MinItemHeight");
					pelvabex.util.PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_MIN_ITEM_HEIGHT, sValue, new pelvabex.util.PropertyTypeInfo(256, 3, 170, pelvabex.lang.StringTable.mPropMinItemHeight, pelvabex.lang.StringTable.mPropMinItemHeightInfo) );
					mMinItemHeight = pelvabex.util.PropertyManagerMe.getInstance().getPropertyInt(PROPERTY_MIN_ITEM_HEIGHT);
				}
				
				catch (System.Exception) {
					mMinItemHeight = 0;
				}
			}
			return mMinItemHeight;
		}

		public static int getMinItemDistanceY() {
			// Items get one pixel of vertical spacing only when the minimum height is at least 10,
			// the same threshold imageOnlyIfLargeIcons uses.
			if (WmImageItem.getMinItemHeight() >= 10) {
				return 1;
			}
			else {
				return 0;
			}				
					
		}

		

		public static Image imageOnlyIfLargeIcons(string icon_name) {
			// Callers get an icon only when items are at least 10 pixels high; otherwise they get
			// null.
			if (WmImageItem.getMinItemHeight() < 10) {
				return null;
			}
			Image img = Icons.getIcon(icon_name);
			return img;
		}

		 public WmImageItem(HelpInfo helpInfo) : this(
				Icons.getIcon(helpInfo.getIconName()),  helpInfo.getName(), null) {
			// A failure while registering the command is logged, and the item is still created.
			try {				 					
				assignHelpInfoAndRegisterAppCommand(helpInfo);

			} catch (System.Exception e) {
				Log.logErrorNoUi("#assignHelpInfoAndRegisterAppCommand", e);
			}
		}
		

		public WmImageItem(Image image, String text, object context) {
			initMembers();
			
			
			mContext = context;

			this.mImage = image;
			mText = text;
			
			
			mFont = GuiMaster.FONT_LARGE;
			// initSize reads this image's height without a null check.
			if (mImage == null) {
				mImage = Icons.getIcon("dot.png");
			}
		}

		
		public virtual void initSize(int txtWidth, int txtHeight, int imgWidth, int imgHeight, bool checkOversized) {
			int minItemHeight = getMinItemHeight();
			// The height starts at the image height, is raised to the minimum item height and then
			// to the text height if that is taller. Example: image 16, minimum 24 and text 12 give
			// a height of 24 and a text offset of (24-12)/2 = 6.
			this.mHeight = imgHeight ; 
			this.mWidth = imgWidth + IMAGE_TEXT_DISTANCE;
			
			if (mHeight < minItemHeight) {
				mHeight = minItemHeight;
			}
			
			if (mText != null) {
				

				if (txtHeight > mHeight) {  // zu hohe Schrift ist da
					mTxtOffsetY = 0;
					mHeight = txtHeight;
				}
				
				else {
					mTxtOffsetY = (mHeight - txtHeight) / 2;
				}

				if (checkOversized) {
					// The text is measured with the selected font, so it also fits when
					// highlighted.
					int txtWidthPx = getFont(true).stringWidth(mText);
					// The text is cut from the end until the prefix plus "..." fits in txtWidth.
					// Example: txtWidth 60 and an ellipsis 9 px wide keep the longest prefix of at
					// most 51 px. The loop keeps at most length-3 characters and at least one; if
					// no prefix fits, mTextToDraw becomes empty.
					if (txtWidth < txtWidthPx) {	// Textbreite überprüfen, ob der Text zu breit ist		
					
						string strText = "";
						int ellipsisSize = getFont(true).stringWidth("...");
					
						string textToDisplay = mText;
						int textIndex = StringEx.Length(mText);
						for (int i = textIndex - 3; i > 0; i--) {
							string tmpText = StringEx.substring(textToDisplay, 0, i);
							int textSize = getFont(true).stringWidth(tmpText);
							if (textSize + ellipsisSize <= txtWidth) {
								strText = tmpText + "...";
								break;
							}
						}
						mTextToDraw = strText;
					}
				} 
					

				mTextWidth = txtWidth;
				this.mWidth += this.mTextWidth;
			
			}
			// Centres the image in the final height, e.g. height 24 and image 16 give an offset of
			// 4.
			mImgOffsetY = (this.mHeight - this.mImage.getHeight()) / 2 ;	
			
			if (mBackground == null) mBackground = new TransparentRectangle(0,0,this.mWidth,this.mHeight, true);
			
		}

		
		public virtual void setContext(object ctx) {
			// Only an object array context is changed: its second slot is replaced, so such a
			// context needs at least two elements.
			if (mContext != null && mContext is object[]) {
				object[] arr = (object[]) mContext;
				arr[1] = ctx;
			}
		}


		public virtual String getText() {
			return mText;
		}


		public virtual void setText(String text) {
			if (text != null) {
				mText 	= text;
				// The width is recomputed only when no initial text is set or the new text is
				// longer. The old text width is subtracted first, so mWidth stays the image part
				// plus the new text width.
				if (mInitText == null || StringEx.Length(mInitText) < StringEx.Length(text)) {
					mWidth -= mTextWidth;
					mTextWidth 	= getFont(true).stringWidth(mText) + 5;	// 5px = etwas Platz rechts neben dem Text
					mWidth += mTextWidth;

					mTextInitWidth = -1;  // re-initialize initialText.
				}
			}
			// Cleared even for null text, so a shortened text from initSize is dropped.
			mTextToDraw = null;
		}


		public virtual void setImage(Image img) {
			this.mImage = img;
			if (mImage == null) {
				mImage = Icons.getIcon("dot.png");
			}
		}

		public virtual void drawBg(bool selected, int x, int y, Graphics g) {
		
			if (selected) {
			
				// The corner size grows with the height: 7 + height/10, e.g. 9 for a 24 px item.
				int r = mHeight / 10;

				g.setColor(unchecked((int) 0xE0BFD8FA));
				g.fillRoundRect(x, y, mWidth-1, mHeight-1, 7+r, 7+r);
				g.setColor(0xbed7f9);
				g.drawRect(x, y, this.mWidth-1, this.mHeight -1);

			} else {
				mBackground.draw(g, x, y, mWidth, mHeight);
			}
		}

		


		/// <summary>
		/// When selected, each of the three standard fonts maps to its bold item variant; any other
		/// font, or any font when not selected, is returned unchanged.
		/// </summary>
		public virtual Font getFont(bool selected) {
			if (selected == true) {
				if (mFont == GuiMaster.FONT_SMALL) {
					return GuiMaster.FONT_ITEM_SMALL_BOLD;
				} else if (mFont == GuiMaster.FONT_MEDIUM) {
					return GuiMaster.FONT_ITEM_MEDIUM_BOLD;
				} else if (mFont == GuiMaster.FONT_LARGE) {
					return GuiMaster.FONT_ITEM_LARGE_BOLD;
				}
			}
			return mFont;
		}
		
		public virtual void setFont(bool selected, Graphics g) {
			Style style = getStyle();
			// Takes the style's font when it differs, then recomputes the text width from
			// mInitText and the height and text offset the same way initSize does.
			if (style != null && style.getFont() != mFont) {
				mFont = style.getFont();
				mWidth -= mTextWidth;
				mTextWidth 	= getFont(true).stringWidth(mInitText) + 5; // 5px = etwas Platz rechts neben dem Text
				mWidth += mTextWidth;
				
				int fontHeight = mFont.getHeight();
				if (fontHeight > mHeight) {  // zu hohe Schrift ist da
					mTxtOffsetY = 0;
					mHeight = fontHeight;
				} else {
					mTxtOffsetY = (mHeight - fontHeight) / 2;
				}

			}
			g.setFont(getFont(selected));
		}


		public override void draw(int x, int y, Graphics g) {
			mLastDrawX = x;
			mLastDrawY = y;
			// The item is drawn unselected while the parent menu list has no selected item.
			bool selected = isActionComponent();
			if (mParent is pelvabex.gui.WmMenuList) {
				WmMenuList parent = (WmMenuList) mParent;
				if (parent.mNoSelectedItem) {
					selected = false;
				}
			}
			// Painting goes through the buffered drawer, with the position offset by the item's
			// own coordinates.
			this.bufferedDrawer.drawChecked(mText, selected, g, mX + x, mY + y, mWidth, mHeight);
		}

		/// <summary>
		/// Executing it selects the item in whatever menu list currently holds it, and it returns
		/// null.
		/// </summary>
		public class ItemAppCommand : AppCommand {
			private WmRenderObjectCollection mParentCollection;
			private WmImageItem mItem;

			public ItemAppCommand(HelpInfo helpInfo, AppCommandVisibility visibility, WmRenderObjectCollection parentCollection, WmImageItem item) : base(helpInfo, visibility) {
				this.mParentCollection = parentCollection;
				this.mItem = item;
			}

			public override object execute(IAppCommand cmd) {
				// The item's menu as it is now: the command is made before the item is added to it.
				if (mItem.mParent is WmMenuList) {
					WmMenuList menuList = (WmMenuList) mItem.mParent;
					menuList.onItemSelected(true, mItem, 0);
				}
				return null;
			}

		}

		/// <summary>
		/// Lets BufferedDrawer paint the item: its draw callback forwards to drawInternal.
		/// </summary>
		public class ItemBufferedDrawer : BufferedDrawer {
			private WmImageItem mItem;

			public ItemBufferedDrawer(bool buffered, WmImageItem item) : base(buffered) {
				this.mItem = item;
			}

			public override void draw(int x, int y, bool selected, Graphics graphics) {
				mItem.drawInternal(selected, x, y, graphics);
			}

		}

		public virtual void drawInternal(bool selected, int x, int y, Graphics g) {

			// Any exception is printed and swallowed, so a drawing failure does not reach the
			// caller.
			try {
				g.setFont(getFont(selected));
				drawBg(selected, x, y, g);
				g.setColor(TEXT_COLOR);

				x = x+4; // 4px-Abstand vom linken Seitenrand

				int imageWidth = 0;

				if (mParent is pelvabex.gui.WmMenuList) {
					// Inside a menu list the list's widest image width is used, so icons are
					// centred in one column and all texts start at the same x. Example: column 24
					// and icon 16 give an extra offset of 4.
					imageWidth = ((WmMenuList) mParent).mMaxImageSizeX;
			
				}

				if (mImage != null) {

					int additionalOffset = 0;
			
					if (imageWidth == 0) {
						imageWidth = mImage.getWidth();
					}
					else {
						additionalOffset += (imageWidth - mImage.getWidth()) / 2;
					}
					g.drawImage(mImage, x + additionalOffset, y + mImgOffsetY, Graphics.TOP | Graphics.LEFT);

				}

				// The shortened text from initSize is used when present.
				String textToDraw = (mTextToDraw != null) ? mTextToDraw : mText;
				// The text is centred vertically on the middle of the item.
				g.drawString(textToDraw, x + imageWidth + IMAGE_TEXT_DISTANCE, y + mHeight / 2, Graphics.VCENTER | Graphics.LEFT);
			
			} catch(System.Exception e) {
				ExceptionEx.printStackTrace(e);
			}
		
		}
		
	
		public override int keyAction(int key) {
			return 0;
		}

		
		public override String ToString() {
			return mText;
		}

		/// <summary>
		/// Two items are equal when their texts are equal.
		/// </summary>
		public override bool Equals(object o) {
			WmImageItem item = (WmImageItem) o;
			return mText.Equals(item.mText);
		}
	}
}
