// Stands in for javax.microedition.lcdui.Graphics (Java ME): draws through System.Drawing into a Bitmap.
using System.Drawing;
using System.Drawing.Drawing2D;
using SD = System.Drawing;

namespace javax.microedition.lcdui
{
    public class Graphics
    {
        // The anchor bits of the platform the program was converted for (5 is LEFT | TOP,
        // 9 LEFT | BOTTOM, 48 HCENTER | VCENTER).
        public const int LEFT = 1;
        public const int RIGHT = 2;
        public const int TOP = 4;
        public const int BOTTOM = 8;
        public const int HCENTER = 16;
        public const int VCENTER = 32;
        public const int BASELINE = 64;
        public const int SOLID = 0;
        public const int DOTTED = 1;

        internal SD.Graphics mG;
        private readonly Bitmap mTarget;
        private int mTx, mTy;
        private int mClipX, mClipY, mClipW, mClipH; // absolute (untranslated) pixels
        private int mColor;
        private float mPenSize = 1f;
        private Font mFont;
        private SolidBrush mBrush;
        private Pen mPen;

        /// <summary>For subclasses that wrap another Graphics.</summary>
        protected Graphics()
        {
        }

        internal Graphics(Bitmap target)
        {
            mTarget = target;
            mG = SD.Graphics.FromImage(target);
            mG.SmoothingMode = SmoothingMode.None;
            mG.InterpolationMode = InterpolationMode.NearestNeighbor;
            mG.PixelOffsetMode = PixelOffsetMode.Half;
            mG.CompositingMode = CompositingMode.SourceOver;
            mClipW = target.Width;
            mClipH = target.Height;
            mFont = Font.getDefaultFont();
            setColor(0);
        }

        internal void dispose()
        {
            if (mG != null)
                mG.Dispose();
            mG = null;
        }

        // ---- state ----

        public virtual void setColor(int rgb)
        {
            mColor = rgb & 0xFFFFFF;
            SD.Color c = SD.Color.FromArgb(255, (mColor >> 16) & 0xFF, (mColor >> 8) & 0xFF, mColor & 0xFF);
            if (mBrush != null)
                mBrush.Dispose();
            if (mPen != null)
                mPen.Dispose();
            mBrush = new SolidBrush(c);
            mPen = new Pen(c, System.Math.Max(1f, mPenSize));
        }

        public virtual void setColor(int red, int green, int blue)
        {
            // Java ME throws IllegalArgumentException when a component is outside 0 to 255, but
            // this stub keeps only its low eight bits, so 256 becomes 0.
            setColor(((red & 0xFF) << 16) | ((green & 0xFF) << 8) | (blue & 0xFF));
        }

        /// <summary>Colour with alpha; a plain Graphics has no alpha and keeps the colour only.</summary>
        public virtual void setColor(int red, int green, int blue, int alpha)
        {
            setColor(red, green, blue);
        }

        public virtual int getColor()
        {
            return mColor;
        }

        public virtual void setFont(Font font)
        {
            mFont = font ?? Font.getDefaultFont();
        }

        public Font getFont()
        {
            return mFont;
        }

        public virtual void translate(int x, int y)
        {
            mTx += x;
            mTy += y;
        }

        public virtual int getTranslateX()
        {
            return mTx;
        }

        public virtual int getTranslateY()
        {
            return mTy;
        }

        public virtual int getClipX()
        {
            return mClipX - mTx;
        }

        public virtual int getClipY()
        {
            return mClipY - mTy;
        }

        public virtual int getClipWidth()
        {
            return mClipW;
        }

        public virtual int getClipHeight()
        {
            return mClipH;
        }

        public virtual void setClip(int x, int y, int width, int height)
        {
            mClipX = x + mTx;
            mClipY = y + mTy;
            mClipW = System.Math.Max(0, width);
            mClipH = System.Math.Max(0, height);
            applyClip();
        }

        private void applyClip()
        {
            if (mG != null)
                mG.SetClip(new Rectangle(mClipX, mClipY, mClipW, mClipH));
        }

        // ---- shapes ----

        public virtual void drawLine(int x1, int y1, int x2, int y2)
        {
            lineImpl(x1, y1, x2, y2);
        }

        private void lineImpl(int x1, int y1, int x2, int y2)
        {
            if (mG == null)
                return;
            x1 += mTx; y1 += mTy; x2 += mTx; y2 += mTy;
            if (x1 != x2 || y1 != y2)
                mG.DrawLine(mPen, x1, y1, x2, y2);
            // Java's lines include both end points.
            mG.FillRectangle(mBrush, x2, y2, 1, 1);
        }

        public virtual void fillRect(int x, int y, int width, int height)
        {
            if (mG == null || width <= 0 || height <= 0)
                return;
            mG.FillRectangle(mBrush, x + mTx, y + mTy, width, height);
        }

        public virtual void drawRect(int x, int y, int width, int height)
        {
            if (mG == null || width < 0 || height < 0)
                return;
            if (width == 0 || height == 0)
            {
                lineImpl(x, y, x + width, y + height);
                return;
            }
            mG.DrawRectangle(mPen, x + mTx, y + mTy, width, height);
        }

        public virtual void drawRoundRect(int x, int y, int width, int height, int arcWidth, int arcHeight)
        {
            if (mG == null || width <= 0 || height <= 0)
                return;
            using (GraphicsPath p = roundRect(x + mTx, y + mTy, width, height, arcWidth, arcHeight))
                mG.DrawPath(mPen, p);
        }

        public virtual void fillRoundRect(int x, int y, int width, int height, int arcWidth, int arcHeight)
        {
            if (mG == null || width <= 0 || height <= 0)
                return;
            using (GraphicsPath p = roundRect(x + mTx, y + mTy, width, height, arcWidth, arcHeight))
                mG.FillPath(mBrush, p);
        }

        private static GraphicsPath roundRect(int x, int y, int w, int h, int aw, int ah)
        {
            aw = System.Math.Min(System.Math.Abs(aw), w);
            ah = System.Math.Min(System.Math.Abs(ah), h);
            var p = new GraphicsPath();
            if (aw == 0 || ah == 0)
            {
                p.AddRectangle(new Rectangle(x, y, w, h));
                return p;
            }
            p.AddArc(x, y, aw, ah, 180, 90);
            p.AddArc(x + w - aw, y, aw, ah, 270, 90);
            p.AddArc(x + w - aw, y + h - ah, aw, ah, 0, 90);
            p.AddArc(x, y + h - ah, aw, ah, 90, 90);
            p.CloseFigure();
            return p;
        }

        // Java's angles run counter-clockwise from 3 o'clock, System.Drawing's clockwise.
        public virtual void drawArc(int x, int y, int width, int height, int startAngle, int arcAngle)
        {
            if (mG == null || width <= 0 || height <= 0 || arcAngle == 0)
                return;
            mG.DrawArc(mPen, x + mTx, y + mTy, width, height, -startAngle, -arcAngle);
        }

        public virtual void fillArc(int x, int y, int width, int height, int startAngle, int arcAngle)
        {
            if (mG == null || width <= 0 || height <= 0 || arcAngle == 0)
                return;
            if (arcAngle >= 360 || arcAngle <= -360)
                mG.FillEllipse(mBrush, x + mTx, y + mTy, width, height);
            else
                mG.FillPie(mBrush, x + mTx, y + mTy, width, height, -startAngle, -arcAngle);
        }

        public virtual void fillTriangle(int x1, int y1, int x2, int y2, int x3, int y3)
        {
            if (mG == null)
                return;
            mG.FillPolygon(mBrush, new[] { new Point(x1 + mTx, y1 + mTy), new Point(x2 + mTx, y2 + mTy), new Point(x3 + mTx, y3 + mTy) });
        }

        // ---- text ----

        public virtual void drawString(string str, int x, int y, int anchor)
        {
            // A null str is ignored here, whereas Java ME's drawString throws
            // NullPointerException.
            if (mG == null || str == null)
                return;
            if (anchor == 0)
                anchor = TOP | LEFT;
            int w = mFont.stringWidth(str);
            // Java ME throws IllegalArgumentException for an anchor that is illegal for text, such
            // as one holding VCENTER or two horizontal or two vertical bits, but this stub accepts
            // any anchor: HCENTER wins over RIGHT, BASELINE over BOTTOM over VCENTER, and anything
            // else is placed as LEFT and TOP.
            if ((anchor & HCENTER) != 0)
                x -= w / 2;
            else if ((anchor & RIGHT) != 0)
                x -= w;
            if ((anchor & BASELINE) != 0)
                y -= mFont.getBaselinePosition();
            else if ((anchor & BOTTOM) != 0)
                y -= mFont.getHeight();
            else if ((anchor & VCENTER) != 0)
                y -= mFont.getHeight() / 2;
            mG.DrawString(str, mFont.mFont, mBrush, x + mTx, y + mTy, Font.sFormat);
        }

        /// <summary>Text at a size and angle; a plain Graphics draws it unscaled and unturned.</summary>
        public virtual void drawString(string str, int size, int x, int y, int angle)
        {
            drawString(str, x, y, TOP | LEFT);
        }

        public virtual void drawString(string str, int size, int x, int y, int angle, int anchor)
        {
            drawString(str, x, y, anchor);
        }

        // ---- images ----

        public virtual void drawImage(Image img, int x, int y, int anchor)
        {
            if (img == null)
                throw new java.lang.NullPointerException();
            if (mG == null)
                return;
            int w = img.getWidth(), h = img.getHeight();
            anchorBox(ref x, ref y, w, h, anchor);
            lock (img)
                mG.DrawImage(img.mBitmap, new Rectangle(x + mTx, y + mTy, w, h), 0, 0, w, h, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Java ME throws IllegalArgumentException for an image anchor holding BASELINE or
        /// conflicting bits, but this stub never throws, places a BASELINE anchor as if it were
        /// TOP, and lets HCENTER win over RIGHT and VCENTER over BOTTOM.
        /// </summary>
        private static void anchorBox(ref int x, ref int y, int w, int h, int anchor)
        {
            if ((anchor & HCENTER) != 0)
                x -= w / 2;
            else if ((anchor & RIGHT) != 0)
                x -= w;
            if ((anchor & VCENTER) != 0)
                y -= h / 2;
            else if ((anchor & BOTTOM) != 0)
                y -= h;
        }

        public virtual void drawRegion(Image src, int x_src, int y_src, int width, int height, int transform, int x_dest, int y_dest, int anchor)
        {
            if (src == null)
                throw new java.lang.NullPointerException();
            // Java ME throws IllegalArgumentException when src is the image this Graphics draws
            // into, but this stub makes no such check.
            if (mG == null || width <= 0 || height <= 0)
                return;
            using (Bitmap region = src.region(x_src, y_src, width, height, transform))
            {
                int w = region.Width, h = region.Height;
                anchorBox(ref x_dest, ref y_dest, w, h, anchor);
                mG.DrawImage(region, new Rectangle(x_dest + mTx, y_dest + mTy, w, h), 0, 0, w, h, GraphicsUnit.Pixel);
            }
        }

        public virtual void drawRGB(int[] rgbData, int offset, int scanlength, int x, int y, int width, int height, bool processAlpha)
        {
            if (rgbData == null)
                throw new java.lang.NullPointerException();
            if (mG == null || width <= 0 || height <= 0)
                return;
            using (Bitmap bmp = Image.bitmapFromRgb(rgbData, offset, scanlength, width, height, processAlpha))
                mG.DrawImage(bmp, new Rectangle(x + mTx, y + mTy, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
        }

        /// <summary>Draws the image stretched to w x h (no filtering on a plain Graphics).</summary>
        public virtual void drawImageScaled(Image img, int x, int y, int w, int h, bool filter)
        {
            if (mG == null || img == null || w <= 0 || h <= 0)
                return;
            lock (img)
                mG.DrawImage(img.mBitmap, new Rectangle(x + mTx, y + mTy, w, h), 0, 0, img.getWidth(), img.getHeight(), GraphicsUnit.Pixel);
        }

        // ---- the extended calls that subclasses override; a plain Graphics has none of these features ----

        public virtual bool hasAlphaSupport()
        {
            return false;
        }

        public virtual void setAlpha(int alpha)
        {
        }

        public virtual void setFilterBitmap(bool f)
        {
        }

        public virtual void saveState()
        {
        }

        public virtual void restoreState()
        {
        }

        public virtual void setScaleCentered(float scale)
        {
        }

        public virtual void setScaleNormal(float scale)
        {
        }

        public virtual void setRotationCentered(float rotationDegrees)
        {
        }

        public virtual void setScalingCenter(int x, int y)
        {
        }

        public virtual void clearScalingCenter()
        {
        }

        /// <summary>Sets the width of lines and returns the one before.</summary>
        public virtual int setPenSize(int penSize)
        {
            return (int)setPenSize((float)penSize);
        }

        public virtual float setPenSize(float penSize)
        {
            float old = mPenSize;
            mPenSize = penSize;
            setColor(mColor);
            return old;
        }

        public virtual float getPenSize()
        {
            return mPenSize;
        }

        /// <summary>A plain Graphics does not scale.</summary>
        public virtual void disableScalingOnce()
        {
        }

        // Path mode: a line from the start point through every point moved to.
        private int mPathX, mPathY;

        public virtual void startPathMode(int x, int y)
        {
            mPathX = x;
            mPathY = y;
        }

        public virtual void movePath(int x, int y)
        {
            drawLine(mPathX, mPathY, x, y);
            mPathX = x;
            mPathY = y;
        }

        public virtual void endPathMode()
        {
        }
    }
}
