// Part of the Java ME user interface stand-in: a WinForms control that a Canvas or CustomItem paints into, passing on keys and mouse.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    internal abstract class PaintView : Control
    {
        protected const int PRESSED = 0, RELEASED = 1, MOVED = 2;

        private Bitmap mBuffer;
        private bool mMouseDown;
        private Keys mLastKey;
        private readonly Dictionary<Keys, int> mDown = new Dictionary<Keys, int>();

        protected PaintView()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque | ControlStyles.Selectable, true);
            TabStop = true;
        }

        protected abstract void paintTo(Graphics g, int w, int h);

        protected abstract void key(int kind, int code);

        protected abstract void pointer(int kind, int x, int y);

        protected virtual void resized()
        {
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int w = System.Math.Max(1, ClientSize.Width), h = System.Math.Max(1, ClientSize.Height);
            if (mBuffer == null || mBuffer.Width != w || mBuffer.Height != h)
            {
                if (mBuffer != null)
                    mBuffer.Dispose();
                mBuffer = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                using (System.Drawing.Graphics bg = System.Drawing.Graphics.FromImage(mBuffer))
                    bg.Clear(Color.White);
            }
            var g = new Graphics(mBuffer);
            Rectangle clip = Rectangle.Intersect(e.ClipRectangle, new Rectangle(0, 0, w, h));
            g.setClip(clip.X, clip.Y, clip.Width, clip.Height);
            DisplayWindow.safe(() => paintTo(g, w, h));
            g.dispose();
            e.Graphics.DrawImage(mBuffer, new Rectangle(0, 0, w, h), 0, 0, w, h, GraphicsUnit.Pixel);
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            DisplayWindow.safe(resized);
            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return true;
        }

        /// <summary>Key codes of keys that give no character: arrows -1..-4, Enter -5, F1/F2 soft keys -6/-7, Backspace/Delete -8.</summary>
        private static int specialKey(Keys k)
        {
            switch (k)
            {
                case Keys.Up: return -1;
                case Keys.Down: return -2;
                case Keys.Left: return -3;
                case Keys.Right: return -4;
                case Keys.Enter: return -5;
                case Keys.F1: return -6;
                case Keys.F2: return -7;
                case Keys.Back: case Keys.Delete: return -8;
                default: return 0;
            }
        }

        private void down(Keys k, int code)
        {
            bool repeat = mDown.ContainsKey(k);
            mDown[k] = code;
            DisplayWindow.safe(() => key(repeat ? MOVED : PRESSED, code));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int code = specialKey(e.KeyCode);
            if (code != 0)
            {
                down(e.KeyCode, code);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else
            {
                mLastKey = e.KeyCode;
            }
        }

        // Keys that give a character report that character's code (digits 48..57, '*' 42, '#' 35, letters...).
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar >= ' ')
            {
                down(mLastKey, e.KeyChar);
                e.Handled = true;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            int code;
            if (mDown.TryGetValue(e.KeyCode, out code))
            {
                mDown.Remove(e.KeyCode);
                DisplayWindow.safe(() => key(RELEASED, code));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            Focus();
            mMouseDown = true;
            DisplayWindow.safe(() => pointer(PRESSED, e.X, e.Y));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (mMouseDown)
                DisplayWindow.safe(() => pointer(MOVED, e.X, e.Y));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left || !mMouseDown)
                return;
            mMouseDown = false;
            DisplayWindow.safe(() => pointer(RELEASED, e.X, e.Y));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && mBuffer != null)
            {
                mBuffer.Dispose();
                mBuffer = null;
            }
            base.Dispose(disposing);
        }
    }
}
