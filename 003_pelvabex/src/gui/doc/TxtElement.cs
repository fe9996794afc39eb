/*
 * One laid-out run of text in one font and color. draw paints it at its page position plus the
 * caller's offset, and drawBg first fills a gray box behind it for highlighted link text.
 */
namespace pelvabex.gui.doc
{
	public class TxtElement : Element
	{
		public string mTxt;
		public javax.microedition.lcdui.Font mFont;
		public int mColor;
		public int mX;
		public int mY;
		public int mW;
		public int mH;
		
		public TxtElement(int x, int y, int w, int h, string txt, javax.microedition.lcdui.Font font, int color)
		{
			mFont = font;
			mTxt = txt;
			mColor = color;
			mX = x;
			mY = y;
			mW = w;
			mH = h;
			// Text in the medium underlined font is forced to color 255, whatever color was
			// passed.
			if ((object)mFont == (object)pelvabex.gui.GuiMaster.FONT_MEDIUM_UNDERLINED)
			{
				mColor = 255;
			}
		}
		
		public virtual void drawBg(int x, int y, javax.microedition.lcdui.Graphics g)
		{
			g.setColor(0xD0D0D0);
			g.fillRect(mX + x + 1, mY + y + 2, mW + 1, mH - 1);
			this.draw(x, y, g);
		}
		
		public override void draw(int x, int y, javax.microedition.lcdui.Graphics g)
		{
			g.setColor(mColor);
			g.setFont(mFont);
			// Drawn 2 pixels in from the element x.
			g.drawString(mTxt, mX + 2 + x, mY + y, javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT);
		}
		
		/// <summary>
		/// Compares fonts by reference only; text and position are ignored.
		/// </summary>
		public virtual bool Equals(TxtElement elm)
		{
			return elm != null && (object)mFont == (object)elm.mFont;
		}
		
		public override string ToString()
		{
			return mTxt;
		}
	}
}
