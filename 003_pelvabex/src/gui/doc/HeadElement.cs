/*
 * Draws a document page header: a grey band with an icon, the title and paging arrows at the
 * right, and at the bottom a Back link box, a page counter and a square marked with an X. The
 * constructor measures sizes once from the fonts and images. draw records where it painted the
 * arrows (mX_Down, mX_Up) and sets mDirection, and containsButton reads mDirection to tell which
 * arrow a tap hit.
 */
using java.io;
using java.lang;


using onyx.microedition.lcdui;


namespace pelvabex.gui.doc
{
	public class HeadElement : Element
	{
		private const int LEFT_TOP = 5;

		public string mTitle,mPage ;
		public javax.microedition.lcdui.Image mImage;
		public javax.microedition.lcdui.Image mPointerImage;

		public LinkElement mReturnLink;

		public bool mDirection;
		public int mPageMode,mPageCount;

		/// <summary>
		/// mHH is the band height, mOff the title's vertical offset, mPH and mPW the page box size,
		/// mBW the Back box width, and mTW the title width.
		/// </summary>
		public int mH,mW,mOff,mHH,mPH,mPW,mBW,mTW;

		public int mX_Down,mY_Down,mX_Up,mY_Up;

		private void initMembers ()
		{
			mDirection = true;
		}

		public HeadElement (string title, javax.microedition.lcdui.Image image, int w, int h)
		{
			initMembers ();
			mTitle = title;
			mImage = image;
			int ih = mImage.getHeight ();
			int th = Page.mFontHL.getHeight ();
			mPointerImage = pelvabex.util.Icons.getIcon ("move.png");

			// Example: a 24 px icon with a 16 px font gives mHH 24 and mOff 4. Otherwise mOff
			// stays 0.
			if (ih > th) {
				mHH = ih;
				mOff = (mHH - th) / 2;
			} else
				mHH = th;
			
			mW = w;
			mH = h;
			setPageIdx (1, 1);

			mPH = GuiMaster.FONT_SMALL.getHeight ();
			// The extra mPH leaves room for the X square drawn at the right end of the page box.
			mPW = GuiMaster.FONT_SMALL.stringWidth ("Seite XX von XX ") + mPH;

			mBW = GuiMaster.FONT_SMALL.stringWidth (pelvabex.lang.StringTable.mBack) + mPH / 2;

			mTW = Page.mFontHL.stringWidth (title);
		}

		public virtual void setPageMode (int m)
		{
			mPageMode = m;
		}

		/// <summary>
		/// A count above 1 makes draw show the page box and pushes the Back box to its left.
		/// </summary>
		public virtual void setPageIdx (int idx, int count)
		{
			mPage = "Seite " + idx + " von " + count + "";
			mPageCount = count;
		}

		public override bool hasFocusEvents ()
		{
			return true;
		}

		/// <summary>
		/// The hit area is the top-left square of twice the pointer image width; with a 16 px
		/// image, x and y must both be below 32.
		/// </summary>
		public virtual bool containsFireButton (int x, int y)
		{
			int size = mPointerImage.getWidth ();
			if (size * 2 > x && size * 2 > y)
				return true;

			return false;
		}

		public virtual bool containsBackButton (int x, int y)
		{
			int size = mPointerImage.getWidth ();
			if (mW - size < x && mH - size < y)
				return true;

			return false;
		}

		/// <summary>
		/// d picks an arrow relative to the current direction. Example with mW 240 and size 16: a
		/// resolved d of true accepts x above 224; false accepts x from 193 to 223. Both need y at
		/// most 32.
		/// </summary>
		public virtual bool containsButton (int x, int y, bool d)
		{
			int size = mPointerImage.getWidth ();
			d = d ? mDirection : !mDirection;
			if (d && mW - size < x && y <= size * 2 || !d && mW - size * 3 < x && x < mW - size && y <= size * 2)
				return true;

			return false;
		}

		public override void draw (int x, int y, javax.microedition.lcdui.Graphics g)
		{
			int sizeX = mPointerImage.getWidth ();
			int sizeY = sizeX;

			// Reset on every draw, so they stay -1 when mPageMode is 0.
			mX_Down = mX_Up = -1;
			g.setColor (0xd0d0d0);
			g.fillRect (x, y, mW, mHH);
			g.setColor (0x90ff);
			g.setFont (Page.mFontHL);
			int imgX = sizeX;
			if (mImage != null)
				imgX = mImage.getWidth ();
			
			// Space left after the title, arrows and icon, capped at 4. Example: mW 240, mTW 200,
			// mode 3, sizeX 16, icon 24 gives -16, so only the first half of the title is drawn,
			// followed by "...".
			int xOffTex = mW - mTW - (mPageMode == 3 ? sizeX * 2 : sizeX) - mImage.getWidth ();
			if (xOffTex > 4)
				xOffTex = 4; //max is 4

			if (mImage != null)
				g.drawImage (mImage, x, y, LEFT_TOP); //draw icon

			if (xOffTex < 0)
				g.drawString (mTitle.substring (0, mTitle.Length / 2) + "...", x + imgX + 4, y + mOff, LEFT_TOP);
			else
				g.drawString (mTitle, x + xOffTex + imgX, y + mOff, LEFT_TOP); // draw text

			// From here on x is the element's right edge.
			x += mW;
			if (mPageMode > 0) {
				mX_Down = x - sizeX + 2;
				mY_Down = y;
				// Mode 1 draws one plain arrow, mode 2 one transformed arrow, and any other
				// positive mode both arrows, in an order set by mDirection.
				if (mPageMode == 1) {
					g.drawImage (mPointerImage, mX_Down, mY_Down, LEFT_TOP);
					mDirection = true;
				} else if (mPageMode == 2) {
					g.drawRegion (mPointerImage, 0, 0, sizeX, sizeY, 5, mX_Down, mY_Down, LEFT_TOP);
					mDirection = false;
				} else {
					if (mDirection) {
						g.drawImage (mPointerImage, mX_Down, mY_Down, LEFT_TOP);
						mX_Up = x - sizeX * 2 + 4;
						mY_Up = y;
						g.drawRegion (mPointerImage, 0, 0, sizeX, sizeY, 5, mX_Up, mY_Up, LEFT_TOP);
					} else {
						g.drawRegion (mPointerImage, 0, 0, sizeX, sizeY, 5, mX_Down, mY_Down, LEFT_TOP);
						mX_Up = x - sizeX * 2 + 4;
						mY_Up = y;
						g.drawImage (mPointerImage, mX_Up, mY_Up, LEFT_TOP);
					}
				}
			}

			// The bottom edge uses mH, the full element height, not the band height mHH.
			y += mH; //bottom
			g.setColor (0xd0d0d0);
			if (mReturnLink != null && mReturnLink.hasFocusEvents ()) {
				// With several pages, the Back box sits just left of the page box; otherwise it is
				// placed at (x - mBW) / 2. Example: x 240 and mBW 40 give 100.
				int sw = mPageCount > 1 ? x - mPW - mBW : (x - mBW) / 2;

				int sy = y - mPH;
				if (mReturnLink.hasFocus ()) {
					g.fillRect (sw, sy, mBW, mPH);
				} else {
					g.setColor (0xffffff);
					g.fillRect (sw, sy, mBW, mPH);
					g.setColor (0xd0d0d0);

					g.drawLine (sw, sy, x - mBW, y - mPH);
					g.drawLine (sw, sy, x - mPW - mBW, y);
				}
				g.setColor (255);
				g.setFont (GuiMaster.FONT_SMALL_UNDERLINED);
				g.drawString (pelvabex.lang.StringTable.mBack, sw + 3, sy + 1, LEFT_TOP);
			}

			
			if (mPageCount > 1) {
				g.setColor (0xffffff);
				g.fillRect (x - mPW, y - mPH, mPW, mPH);

				g.setColor (0xd0d0d0);
				g.drawLine (x - mPW, y - mPH, x, y - mPH);
				g.drawLine (x - mPW, y - mPH, x - mPW, y);


				g.setColor (0x909090);
				g.setFont (GuiMaster.FONT_SMALL);
				g.drawString (mPage, x - mPW + 2, y - mPH + 1, LEFT_TOP);

			} else {
				g.setColor (0x909090);
			}
			// The square is filled in every case, grey on one page and on several, and the white X
			// is drawn over it.
			g.fillRect (x - mPH, y - mPH, mPH, mPH);
			


			g.setColor (0xffffff);
		

			GraphicsEx.drawLine (g, x, y - mPH, x - mPH, y, 3);
			GraphicsEx.drawLine (g, x - mPH, y - mPH, x, y, 3);
		}
		

		public override string ToString ()
		{
			return mTitle;
		}
	}

}
