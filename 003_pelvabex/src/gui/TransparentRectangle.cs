/*
 * Draws a filled rectangle that looks translucent on devices with differing graphics support. draw
 * takes one of three paths: a direct alpha fill when mHasAlpha is set, alpha blits from a cached
 * pixel buffer when the static mUseTransparency switch is on, or a plain opaque fill otherwise.
 * The buffer mRgbaData and the edge images mTopImg and mBottomImg are refilled only when the width
 * or colour changes, so repeated draws of the same rectangle reuse them.
 */
namespace pelvabex.gui
{

    using pelvabex.apps.common;
    using Graphics = global::javax.microedition.lcdui.Graphics;
    using Image = global::javax.microedition.lcdui.Image;

    public class TransparentRectangle : global::java.lang.ObjectJava
    {

        /// <summary>
        /// Switch shared by all instances; consulted only when an instance lacks mHasAlpha.
        /// </summary>
        public static void setUseTransparency(bool f)
        {
            TransparentRectangle.mUseTransparency = f;
        }

        private new void initMembers()
        {
            // Default colour; its top byte feeds the alpha used by the blit paths.
            this.mColor = unchecked((int)(0xD0FFFFFF));
        }

        /// <summary>
        /// Both edges are inclusive: a rectangle at x 0 with width 10 accepts x from 0 to 10.
        /// </summary>
        public virtual bool contains(int x, int y)
        {
            if (this.mX <= x && x <= this.mX + this.mWidth && this.mY <= y && y <= this.mY + this.mHeight)
            {
                return true;
            }

            return false;
        }

        public TransparentRectangle(bool useFillRect)
        {
            this.initMembers();
            this.mUseFillRect = useFillRect;
        }

        public TransparentRectangle(bool useFillRect, bool hasAlpha)
        {
            this.initMembers();
            this.mUseFillRect = useFillRect;
            this.mHasAlpha = hasAlpha;
        }

        /// <summary>
        /// Turns on the direct alpha fill when the current phone reports flag 64.
        /// </summary>
        public TransparentRectangle(int x, int y, int width, int height, bool useFillRect) : this(useFillRect)
        {
            if (pelvabex.apps.common.PhoneInfo.getPhone().IsFlagSet(64))
            {
                this.mHasAlpha = true;
            }

            this.mX = x;
            this.mY = y;
            this.mWidth = width;
            this.mHeight = height;
        }

        public virtual void setColor(int c)
        {
            this.mColor = c;
        }

        /// <summary>
        /// Fills a strip of width by BLOCK_HEIGHT pixels with one colour. The buffer is reallocated
        /// when the width changes, and the fill is skipped when the first pixel already holds the
        /// colour. A width of 0 returns after allocating an empty buffer, without touching index 0.
        /// </summary>
        public virtual void requestUpdate(int color, int width, int height)
        {
            if (this.mRgbaData == null || this.mRgbaData.Length != width * TransparentRectangle.BLOCK_HEIGHT)
            {
                this.mRgbaData = new int[width * TransparentRectangle.BLOCK_HEIGHT];
            }

            if (width == 0 || color == this.mRgbaData[0])
            {
                return;
            }

            for (int i = 0; i < this.mRgbaData.Length; i++)
            {
                this.mRgbaData[i] = color;
            }
        }

        public virtual void requestBorderImages(int color, int width, int height)
        {
            // The caller's height is replaced: the images always have 2 x BLOCK_HEIGHT rows, which
            // is 16 with the default block height.
            height = TransparentRectangle.BLOCK_HEIGHT * 2;
            if (this.mRgbaData == null || this.mRgbaData.Length != width * height)
            {
                this.mRgbaData = new int[width * height];
            }

            // Same first-pixel test as requestUpdate; on a match, the images from the previous
            // call are kept.
            if (color == this.mRgbaData[0])
            {
                return;
            }

            for (int y = 0; y < TransparentRectangle.BLOCK_HEIGHT; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    this.mRgbaData[x + width * y] = color;
                }
            }

            // addB is one eighth of the alpha still missing from a full top byte, and row i of the
            // lower half adds i times it, masked to the top byte. With the default colour
            // 0xD0FFFFFF, addB is 0x05E00000, and the eight rows gain 0x00, 0x05, 0x0B up to 0x29,
            // ending at 0xF9.
            int addB = System.SystemJava.BitShiftRight(unchecked((int)0xFF000000) - (color & unchecked((int)0xFF000000)), 3);
            for (int y = TransparentRectangle.BLOCK_HEIGHT, i = 0; y < height; y++, i++)
            {
                int colMix = color + (unchecked((int)0xFF000000) & addB * i);
                for (int x = 0; x < width; x++)
                {
                    this.mRgbaData[x + width * y] = colMix;
                }
            }

            // The band keeps the colour's own alpha at its outer rows and grows more opaque toward
            // the solid middle fill drawn by draw.
            this.mTopImg = global::javax.microedition.lcdui.Image.createRGBImage(this.mRgbaData, width, height, true);
            // Transform 5 is the half turn (Sprite.TRANS_ROT180 of this platform). The bottom image
            // is the top image turned, so the fade runs the opposite way.
            this.mBottomImg = global::javax.microedition.lcdui.Image.createImage(this.mTopImg, 0, 0, width, height, 5);
        }

        public virtual void draw(global::javax.microedition.lcdui.Graphics gr)
        {
            this.draw(gr, this.mX, this.mY, this.mWidth, this.mHeight);
        }

        public virtual void draw(global::javax.microedition.lcdui.Graphics gr, int x, int y, int width, int height)
        {
            int oldColor = gr.getColor();
            if (this.mHasAlpha)
            {
                global::pelvabex.gui.GraphicsEx.setAlphaColor(gr, this.mColor);
                gr.fillRect(x, y, width, height);
            }
            else if (global::pelvabex.gui.TransparentRectangle.mUseTransparency)
            {
                // Colour without its top byte, for the opaque fills below.
                gr.setColor(this.mColor & unchecked((int)0x00FFFFFF));
                // A rectangle that starts above y 0 is clipped there and drawn as a plain opaque
                // fill without blending; nothing is drawn if it lies wholly above.
                if (y < 0)
                {
                    height += y;
                    y = 0;
                    if (height > 0)
                    {
                        gr.setColor(this.mColor & unchecked((int)0x00FFFFFF));
                        gr.fillRect(x, y, width, height);
                    }

                    return;
                }

                // Number of whole BLOCK_HEIGHT strips; leftover rows are drawn separately below.
                int cnt = height / global::pelvabex.gui.TransparentRectangle.BLOCK_HEIGHT;

                // The edge-image path needs more than 4 strips, so at least 40 rows with the
                // default block height. It draws 16 rows of top image, an opaque middle of height
                // - 32 rows, and 16 rows of bottom image.
                if (this.mUseFillRect && cnt > 4)
                {
                    this.requestBorderImages(this.mColor, width, height);
                    gr.drawImage(this.mTopImg, x, y, Graphics.TOP | Graphics.LEFT);

                    gr.fillRect(x, y + global::pelvabex.gui.TransparentRectangle.BLOCK_HEIGHT * 2, width, height - global::pelvabex.gui.TransparentRectangle.BLOCK_HEIGHT * 4);
                    gr.drawImage(this.mBottomImg, x, y + height - global::pelvabex.gui.TransparentRectangle.BLOCK_HEIGHT * 2, Graphics.TOP | Graphics.LEFT);
                }
                else
                {
                    // The strip colour is mColor ANDed with a fixed mask, and the strip is blitted
                    // once per block with alpha on; height 20 gives full strips at y and y+8 plus
                    // a 4-row remainder at y+16.
                    this.requestUpdate(-1056964609 & this.mColor, width, height);
                    int i = 0;
                    for (; i < cnt; i++)
                    {
                        gr.drawRGB(this.mRgbaData, 0, width, x, y + global::pelvabex.gui.TransparentRectangle.BLOCK_HEIGHT * i, width, global::pelvabex.gui.TransparentRectangle.BLOCK_HEIGHT, true);
                    }

                    cnt = height % global::pelvabex.gui.TransparentRectangle.BLOCK_HEIGHT;
                    if (cnt != 0)
                    {
                        gr.drawRGB(this.mRgbaData, 0, width, x, y + global::pelvabex.gui.TransparentRectangle.BLOCK_HEIGHT * i, width, cnt, true);
                    }
                }
            }
            else
            {
                // Drops the buffer so the next blended draw rebuilds it.
                this.mRgbaData = null;
                gr.setColor(this.mColor & 0x00FFFFFF);
                gr.fillRect(x, y, width, height);
            }

            gr.setColor(oldColor);
        }

        public static bool mUseTransparency = true;

        /// <summary>
        /// Rows per strip; every size in the blit paths derives from it.
        /// </summary>
        public static int BLOCK_HEIGHT = 8;

        /// <summary>
        /// Shared by requestUpdate and requestBorderImages; its first pixel serves as the cache
        /// test for both.
        /// </summary>
        public int[] mRgbaData;

        public int mX;

        public int mY;

        public int mWidth;

        public int mHeight;

        public global::javax.microedition.lcdui.Image mTopImg;

        public global::javax.microedition.lcdui.Image mBottomImg;

        public bool mUseFillRect;

        public bool mHasAlpha;

        public int mColor;
    }
}
