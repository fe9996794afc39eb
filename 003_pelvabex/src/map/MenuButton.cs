/*
 * Draws the menu.png icon near the bottom of the parent layer and hit-tests taps against the area
 * it covers. The icon is drawn partly transparent when the graphics object supports alpha. Its
 * screen bounds are worked out on the first enabled draw after construction or a size change, and
 * contains relies on them. The pointer and key handlers do nothing.
 */
namespace pelvabex.map
{
    using Vector = java.util.Vector;
    using Icons = pelvabex.util.Icons;
    using Defines = pelvabex.util.Defines;
    using IGraphicsEx = onyx.microedition.lcdui.IGraphicsEx;
    
    public class MenuButton:java.lang.ObjectJava, pelvabex.gui.Component
	{
        private void  initMembers()
		{
            mChangeSize = true;
        }
		public virtual void  setEnabled(bool en)
		{
            mEnabled = en;
		}
		public virtual bool  isEnabled()
		{
			return mEnabled;
		}
		public virtual bool  contains(int x, int y)
		{
			// Hit area is the cached icon box widened by 6 pixels, but it runs down to the full
			// layer height; e.g. mX 30, mXOff 40, mY 268, mHeight 320 accepts x 24..76, y
			// 262..320.
			if ((mX - 6 <= x) && (x <= mX + mXOff + 6) && (mY - 6 <= y) && (y <= mHeight))
			{
				return true;
			}
			return false;
		}
		
		public MenuButton(pelvabex.gui.ICanvasLayer parent)
		{
            initMembers();
            // Starting size comes from the parent; initSize can replace it later.
            mHeight = parent.getHeight();
            mWidth = parent.getWidth();
            update();
        }
		public virtual void  update()
		{
			mEnabled = true;
		}
		public virtual void  initSize(int width, int height)
		{
            mHeight = height;
            mWidth = width;
            // Forces draw to recompute mX, mY, mXOff and mYOff from the new height.
            mChangeSize = true;
		}
		public virtual bool  draw(javax.microedition.lcdui.Graphics g)
		{
			// A disabled button draws nothing and returns false.
			if (!mEnabled)
				return false;
			javax.microedition.lcdui.Image im = pelvabex.util.Icons.getIcon("menu.png");
			bool left = false;
			int leftX = 9;
			int rightX = 9;
			if (left)
			{
				leftX = 24;
				rightX = mWidth / 2;
			}
			// Bounds are computed once per size change, e.g. height 320 and a 40-pixel icon give
			// mY = 320 - 40 - 12 = 268, and mX is 30 since left is false.
			if (mChangeSize)
			{
                mChangeSize = false;
                int him = im.getHeight();
                int wim = im.getWidth();
                mX = left ? rightX - wim / 2 : 30;
                mY = mHeight - him - 12;
                mXOff = wim;
                mYOff = him;
            }
            // Alpha 208 of 255 makes the icon slightly see-through; resetting to 255 keeps later
            // drawing opaque.
            if (g is onyx.microedition.lcdui.IGraphicsEx)
            {
                ((onyx.microedition.lcdui.IGraphicsEx) g).setAlpha(208);
                g.drawImage(im, rightX, mHeight - 1, leftX);
                ((onyx.microedition.lcdui.IGraphicsEx) g).setAlpha(255);
            }
            else
  			    g.drawImage(im, rightX, mHeight - 1, leftX);
			return true;
		}
		public virtual bool  pointerPressed(int x, int y)
		{
			// Press, release and drag always return false.
			return false;
		}
		public virtual bool  pointerReleased(int x, int y)
		{
			return false;
		}
		public virtual bool  pointerDragged(int x, int y)
		{
			return false;
		}
		public virtual void pointerPressed(int x1, int y1, int x2, int y2)
		{
		}
		public virtual void pointerReleased(int x1, int y1, int x2, int y2)
		{
		}
		public virtual void pointerDragged(int x1, int y1, int x2, int y2)
		{
		}
		public virtual int keyAction(int key, int key_code)
		{
			return 0;
		}
		public virtual string getTxt()
		{
			return ToString();
		}
		
        public int mX, mY;
        public int mXOff, mYOff;
        public bool mEnabled;
        public bool mChangeSize;
        public int mHeight, mWidth;
    }
}
