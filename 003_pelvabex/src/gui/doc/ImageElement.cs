/*
 * Holds one image at a page-relative position and draws it shifted by the caller's offset,
 * anchored at its top-left corner.
 */
namespace pelvabex.gui.doc
{
	public class ImageElement : Element
	{
		public javax.microedition.lcdui.Image mImage;
		/// <summary>
		/// Set for images placed inline in a text line; Page checks it before stacking a left or
		/// right floating image.
		/// </summary>
		public bool mTxt;
		public int mX;
		public int mY;
		
		private void initMembers()
		{
			mX = 0;
			mY = 0;
		}
		
		public ImageElement(int x, int y, javax.microedition.lcdui.Image image) : this(x, y, image, false)
		{
		}
		
		public ImageElement(int x, int y, javax.microedition.lcdui.Image image, bool txt)
		{
			initMembers();
			mImage = image;
			mX = x;
			mY = y;
			mTxt = txt;
		}
		
		public override void draw(int x, int y, javax.microedition.lcdui.Graphics g)
		{
			g.drawImage(mImage, mX + x, mY + y, javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT);
		}
	}
}
