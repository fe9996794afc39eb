// Stands in for javax.microedition.lcdui.CustomItem (Java ME): an Item the program paints itself, in a Form.
using System.Drawing;
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    /// <summary>
    /// Leaves painting, sizing and input to the subclass. createBody sizes the view from the
    /// preferred and minimum content sizes, keeps it within the given width and at least 1 pixel,
    /// and keeps it for repaint. The view passes paint, resize, key and pointer events to the
    /// matching overridable methods.
    /// </summary>
    public abstract class CustomItem : Item
    {
        public const int TRAVERSE_HORIZONTAL = 1;
        public const int TRAVERSE_VERTICAL = 2;
        public const int KEY_PRESS = 4;
        public const int KEY_RELEASE = 8;
        public const int KEY_REPEAT = 0x10;
        public const int POINTER_PRESS = 0x20;
        public const int POINTER_RELEASE = 0x40;
        public const int POINTER_DRAG = 0x80;
        public const int NONE = 0;

        private Control mBody;

        protected CustomItem(string label)
            : base(label)
        {
        }

        public abstract int getMinContentWidth();

        public abstract int getMinContentHeight();

        public abstract int getPrefContentWidth(int height);

        public abstract int getPrefContentHeight(int width);

        public abstract void paint(Graphics g, int w, int h);

        public virtual void keyPressed(int keyCode)
        {
        }

        public virtual void keyReleased(int keyCode)
        {
        }

        public virtual void keyRepeated(int keyCode)
        {
        }

        public virtual void pointerPressed(int x, int y)
        {
        }

        public virtual void pointerReleased(int x, int y)
        {
        }

        public virtual void pointerDragged(int x, int y)
        {
        }

        public virtual void sizeChanged(int w, int h)
        {
        }

        public virtual void showNotify()
        {
        }

        public virtual void hideNotify()
        {
        }

        /// <summary>There is no traversal inside the item: false leaves the focus to the form.</summary>
        public virtual bool traverse(int dir, int viewportWidth, int viewportHeight, int[] visRect_inout)
        {
            return false;
        }

        public virtual void traverseOut()
        {
        }

        /// <summary>
        /// The game actions come from a fixed table here, with 0 for any other key code, where Java
        /// ME leaves the mapping to the device.
        /// </summary>
        public int getGameAction(int keyCode)
        {
            switch (keyCode)
            {
                case -1: case Canvas.KEY_NUM2: return Canvas.UP;
                case -2: case Canvas.KEY_NUM8: return Canvas.DOWN;
                case -3: case Canvas.KEY_NUM4: return Canvas.LEFT;
                case -4: case Canvas.KEY_NUM6: return Canvas.RIGHT;
                case -5: case Canvas.KEY_NUM5: return Canvas.FIRE;
                default: return 0;
            }
        }

        public void repaint()
        {
            Control b = mBody;
            if (b != null)
                DisplayWindow.post(() => b.Invalidate());
        }

        public void repaint(int x, int y, int w, int h)
        {
            Control b = mBody;
            if (b != null)
                DisplayWindow.post(() => b.Invalidate(new Rectangle(x, y, w, h)));
        }

        /// <summary>The item's size may have changed: the form lays it out again.</summary>
        public void invalidate()
        {
            changed();
        }

        internal override int contentHeight(int width)
        {
            return getPrefContentHeight(width);
        }

        internal override Control createBody(int width)
        {
            int w = mPrefW >= 0 ? mPrefW : getPrefContentWidth(-1);
            w = System.Math.Max(1, System.Math.Min(width, System.Math.Max(w, getMinContentWidth())));
            int h = mPrefH >= 0 ? mPrefH : getPrefContentHeight(w);
            h = System.Math.Max(1, System.Math.Max(h, getMinContentHeight()));
            var v = new ItemView(this);
            v.Size = new Size(w, h);
            mBody = v;
            return v;
        }

        private sealed class ItemView : PaintView
        {
            private readonly CustomItem mItem;

            internal ItemView(CustomItem item)
            {
                mItem = item;
            }

            protected override void paintTo(Graphics g, int w, int h)
            {
                mItem.paint(g, w, h);
            }

            protected override void resized()
            {
                mItem.sizeChanged(ClientSize.Width, ClientSize.Height);
            }

            protected override void key(int kind, int code)
            {
                if (kind == PRESSED) mItem.keyPressed(code);
                else if (kind == RELEASED) mItem.keyReleased(code);
                else mItem.keyRepeated(code);
            }

            protected override void pointer(int kind, int x, int y)
            {
                if (kind == PRESSED) mItem.pointerPressed(x, y);
                else if (kind == RELEASED) mItem.pointerReleased(x, y);
                else mItem.pointerDragged(x, y);
            }
        }
    }
}
