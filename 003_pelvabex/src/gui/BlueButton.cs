/*
 * Abstract push button drawn as a two-tone rounded rectangle with a centred label; subclasses
 * supply only onButtonClicked. A click needs a press inside the rectangle, which sets mPressed and
 * shifts the drawing, followed by a release inside it. The release always clears mPressed. Most
 * other Component calls are no-ops.
 */
using javax.microedition.lcdui;

namespace pelvabex.gui
{
    public abstract class BlueButton : java.lang.ObjectJava, Component
    {
        public int mPosX;
        public int mPosY;
        public int mWidth;
        public int mHeight;
        public string mLabel;
        public bool mPressed;
        public bool mEnabled = true;

        public BlueButton(string label, int x, int y, int width, int height)
        {
            mPosX = x;
            mPosY = y;
            mWidth = width;
            mHeight = height;
            mLabel = label;
        }

        public virtual bool isWithinRect(int x, int y)
        {
            // Both edges are inclusive: with mPosX 10 and mWidth 50, x from 10 through 60 hits, so
            // the hit area is one pixel wider and taller than the given size.
            return mPosX <= x && x <= mPosX + mWidth && mPosY <= y && y <= mPosY + mHeight;
        }

        public static void drawBlueButtonBackground(Graphics gr, int x, int y, int width, int height)
        {
            int c1 = 0x376c9d;
            int c2 = 0x2d5982;
            // r is both the corner radius and an overlap. For height 40, r is 10, the upper part
            // spans y to y+30 and the lower part y+20 to y+40. The fillRect over y+20 to y+30
            // squares off the lower part's rounded top corners, so only the outer corners stay
            // rounded.
            int r = height / 4;

            gr.setColor(c1);
            gr.fillRoundRect(x, y, width, height / 2 + r, r, r);
            gr.setColor(c2);
            gr.fillRoundRect(x, y + height / 2, width, height / 2, r, r);
            gr.fillRect(x, y + height / 2, width, r);
        }

        public static void drawBlueButton(Graphics g, int x, int y, int width, int height, string label)
        {
            drawBlueButtonBackground(g, x, y, width, height);
            g.setColor(0xffffff);
            g.setFont(GuiMaster.FONT_MEDIUM);
            // Centres the text vertically: height 40 with a 16 pixel font gives dy 12.
            int dy = (height - GuiMaster.FONT_MEDIUM.getHeight()) / 2;
            g.drawString(label, x + width / 2, y + dy, Graphics.TOP | Graphics.HCENTER);
        }

        // implements Component
        public virtual bool draw(Graphics g)
        {
            // While held, the button is drawn 3 pixels right and down as press feedback; the hit
            // rectangle itself does not move.
            if (mPressed)
            {
                drawBlueButton(g, mPosX + 3, mPosY + 3, mWidth, mHeight, mLabel);
            }
            else
            {
                drawBlueButton(g, mPosX, mPosY, mWidth, mHeight, mLabel);
            }
            return true;
        }

        // implements Component
        public virtual void initSize(int width, int height)
        {
        }

        // implements Component
        public virtual bool pointerPressed(int x, int y)
        {
            if (isWithinRect(x, y))
            {
                GraphicsEx.click();
                mPressed = true;
                return true;
            }
            return false;
        }

        // implements Component
        public virtual bool pointerReleased(int x, int y)
        {
            bool action = false;
            // Requiring mPressed means a press that started elsewhere and slides onto the button
            // does not fire onButtonClicked.
            if (isWithinRect(x, y) && mPressed)
            {
                GraphicsEx.click();
                onButtonClicked();
                action = true;
            }
            // Cleared on every release, inside or outside, so a press dragged off the button and
            // released there cancels the click.
            mPressed = false;
            return action;
        }

        // implements Component
        public virtual void setEnabled(bool en)
        {
            mEnabled = en;
        }

        // implements Component
        public virtual bool isEnabled()
        {
            return mEnabled;
        }

        // implements Component
        public virtual int keyAction(int key, int key_code)
        {
            return -1;
        }

        // implements Component
        public virtual string getTxt()
        {
            return null;
        }

        // implements Component
        public virtual void update()
        {
        }

        // implements Component
        public virtual bool pointerDragged(int x, int y)
        {
            return false;
        }

        // implements Component
        public virtual void pointerPressed(int x1, int y1, int x2, int y2)
        {
        }

        // implements Component
        public virtual void pointerReleased(int x1, int y1, int x2, int y2)
        {
        }

        // implements Component
        public virtual void pointerDragged(int x1, int y1, int x2, int y2)
        {
        }

        public static Font getFont()
        {
            return GuiMaster.FONT_MEDIUM;
        }

        public abstract void onButtonClicked();
    }
}
