/*
 * Draws a light gray horizontal line of width mW at the page-relative y mY, starting at the
 * caller's x offset.
 */
namespace pelvabex.gui.doc
{
	public class SeparatorElement : Element
	{
		public int mY;
		public int mW;
		
		private void initMembers()
		{
			mY = 0;
			mW = 0;
		}
		
		public SeparatorElement(int y, int w)
		{
			initMembers();
			mY = y;
			mW = w;
		}
		
		public override void draw(int x, int y, javax.microedition.lcdui.Graphics g)
		{
			g.setColor(0xD0D0D0);
			g.drawLine(x, mY + y, x + mW, mY + y);
		}
	}
}
