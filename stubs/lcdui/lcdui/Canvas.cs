// Stands in for javax.microedition.lcdui.Canvas (Java ME): paints through System.Drawing into the window and gets its key and mouse events.
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    public abstract class Canvas : Displayable
    {
        public const int UP = 1;
        public const int DOWN = 6;
        public const int LEFT = 2;
        public const int RIGHT = 5;
        public const int FIRE = 8;
        public const int GAME_A = 9;
        public const int GAME_B = 10;
        public const int GAME_C = 11;
        public const int GAME_D = 12;
        public const int KEY_NUM0 = 48;
        public const int KEY_NUM1 = 49;
        public const int KEY_NUM2 = 50;
        public const int KEY_NUM3 = 51;
        public const int KEY_NUM4 = 52;
        public const int KEY_NUM5 = 53;
        public const int KEY_NUM6 = 54;
        public const int KEY_NUM7 = 55;
        public const int KEY_NUM8 = 56;
        public const int KEY_NUM9 = 57;
        public const int KEY_STAR = 42;
        public const int KEY_POUND = 35;

        private int mW = -1, mH = -1;

        protected Canvas()
            : base(null)
        {
        }

        public abstract void paint(Graphics g);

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

        public virtual void pointerDragged(int x, int y)
        {
        }

        public virtual void pointerReleased(int x, int y)
        {
        }

        public virtual void showNotify()
        {
        }

        public virtual void hideNotify()
        {
        }

        public void repaint()
        {
            Control v = mView;
            if (v != null)
                DisplayWindow.post(() => v.Invalidate());
        }

        public void repaint(int x, int y, int width, int height)
        {
            Control v = mView;
            if (v != null)
                DisplayWindow.post(() => v.Invalidate(new System.Drawing.Rectangle(x, y, width, height)));
        }

        /// <summary>Paints what repaint asked for now, and returns when it is done.</summary>
        public void serviceRepaints()
        {
            Control v = mView;
            if (v != null)
                DisplayWindow.invoke(() => v.Update());
        }

        /// <summary>The window shows no title bar or soft keys in the canvas area, so there is nothing to hide.</summary>
        public virtual void setFullScreenMode(bool mode)
        {
        }

        public bool hasPointerEvents()
        {
            return true;
        }

        public bool hasPointerMotionEvents()
        {
            return true;
        }

        public bool hasRepeatEvents()
        {
            return true;
        }

        /// <summary>Arrow keys (-1..-4) and Enter (-5) as on most phones, and the keypad digits 2/4/6/8/5, 7/9/*/#.</summary>
        public virtual int getGameAction(int keyCode)
        {
            // MIDP throws IllegalArgumentException for a key code that is not valid; this stub
            // never throws and returns 0, the no-game-action value, for every code it does not
            // map.
            switch (keyCode)
            {
                case -1: case KEY_NUM2: return UP;
                case -2: case KEY_NUM8: return DOWN;
                case -3: case KEY_NUM4: return LEFT;
                case -4: case KEY_NUM6: return RIGHT;
                case -5: case KEY_NUM5: return FIRE;
                case KEY_NUM7: return GAME_A;
                case KEY_NUM9: return GAME_B;
                case KEY_STAR: return GAME_C;
                case KEY_POUND: return GAME_D;
                default: return 0;
            }
        }

        public virtual int getKeyCode(int gameAction)
        {
            switch (gameAction)
            {
                case UP: return -1;
                case DOWN: return -2;
                case LEFT: return -3;
                case RIGHT: return -4;
                case FIRE: return -5;
                case GAME_A: return KEY_NUM7;
                case GAME_B: return KEY_NUM9;
                case GAME_C: return KEY_STAR;
                case GAME_D: return KEY_POUND;
                default: throw new java.lang.IllegalArgumentException("bad game action " + gameAction);
            }
        }

        public virtual string getKeyName(int keyCode)
        {
            switch (keyCode)
            {
                case -1: return "Up";
                case -2: return "Down";
                case -3: return "Left";
                case -4: return "Right";
                case -5: return "Select";
                case -6: return "Soft1";
                case -7: return "Soft2";
                case -8: return "Clear";
                default:
                    if (keyCode > 0)
                        return ((char)keyCode).ToString();
                    throw new java.lang.IllegalArgumentException("bad key code " + keyCode);
            }
        }

        internal override Control createView()
        {
            return new CanvasView(this);
        }

        internal override void attached()
        {
            reportSize();
            showNotify();
            mView.Invalidate();
        }

        internal override void detached()
        {
            hideNotify();
        }

        /// <summary>Tells sizeChanged when the view's size differs from the one last told (UI thread).</summary>
        internal void reportSize()
        {
            Control v = mView;
            if (v == null)
                return;
            int w = v.ClientSize.Width, h = v.ClientSize.Height;
            if (w <= 0 || h <= 0 || (w == mW && h == mH))
                return;
            mW = w;
            mH = h;
            DisplayWindow.sWidth = w;
            DisplayWindow.sHeight = h;
            sizeChanged(w, h);
        }

        private sealed class CanvasView : PaintView
        {
            private readonly Canvas mCanvas;

            internal CanvasView(Canvas canvas)
            {
                mCanvas = canvas;
            }

            protected override void paintTo(Graphics g, int w, int h)
            {
                mCanvas.paint(g);
            }

            protected override void resized()
            {
                if (mCanvas.mView == this)
                    mCanvas.reportSize();
            }

            protected override void key(int kind, int code)
            {
                if (kind == PRESSED) mCanvas.keyPressed(code);
                else if (kind == RELEASED) mCanvas.keyReleased(code);
                else mCanvas.keyRepeated(code);
            }

            protected override void pointer(int kind, int x, int y)
            {
                if (kind == PRESSED) mCanvas.pointerPressed(x, y);
                else if (kind == RELEASED) mCanvas.pointerReleased(x, y);
                else mCanvas.pointerDragged(x, y);
            }
        }
    }
}
