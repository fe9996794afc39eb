/*
 * Draws a map scale bar with a distance label and, on touch devices, two icons at its ends.
 * initSize derives the box size, position and font from the layout, then requestUpdateScaleOverlay
 * turns the current projection and zoom into a rounded distance, its pixel length and a label. It
 * also publishes the distance per pixel in MapComponentAdapter.mDistProPx. draw hands the box to a
 * BufferedDrawer whose callback, ScaleBufferedDrawer, calls drawInternal, and each update resets
 * that buffer so the next draw repaints.
 */
using pelvabex.location;
using java.lang;
using pelvabex.util;
using pelvabex.io;
using pelvabex.gui;
using javax.microedition.lcdui;

namespace pelvabex.map {

	public class ScaleOverlay:ObjectJava,Component
    {
        public Font mFont;
        public Image mBgDrawer;
        public bool mIs3D;
        public Coordinate mRefCoordinate;
        public MapProjectionBase mProjection;
        public MapDescriptorBase mDesc;
        public float mScale;
        public int mWidthPixel;
        public int mWidthReal;
        public bool mChangeSize;
        public int mMaxWidth;
        public string mEinheit;
        public string mText;
        public Image img1;
        public Image img2;
        public int mHeight;
        public int mWidth;
        public int mX;
        public int mY;
        /// <summary>
        /// mXOff is the box width in pixels and mYOff the base of its height.
        /// </summary>
        public int mXOff;
        public int mYOff;
        public bool mEnabled;
        public BufferedDrawer bufferedDrawer;
        private void initMembers()
        {
            mFont = GuiMaster.FONT_SMALL_BOLD;
            mScale = 1;
            mChangeSize = true;
            bufferedDrawer = new ScaleBufferedDrawer(false, this);
        }
        
        public virtual void setEnabled(bool en)
        {
            mEnabled = en;
        }
        
        public virtual bool isEnabled()
        {
            return mEnabled;
        }
        
        public ScaleOverlay(ICanvasLayer parent)
        {
            initMembers();
            if (GuiMaster.TOUCH_SUPPORT)
            {
                img1 = Icons.getIcon("lupe1.png");
                img2 = Icons.getIcon("lupe2.png");
            }
            initSize(parent.getWidth(), parent.getHeight());
        }
        
        public virtual void update()
        {
        }
        
        /// <summary>
        /// Example: a 480 by 320 layout gives mMaxWidth 320 and, on touch, mXOff 320/5*2 = 128, so
        /// mX = 240 - 64 = 176, which centres the box. mY is set to 0 so draw places the box again.
        /// </summary>
        public virtual void initSize(int width, int height)
        {
            
            mHeight = height;
            mWidth = width;

            mMaxWidth = (mWidth > mHeight) ? mHeight : mWidth;
            
            
            mX = GuiMaster.TOUCH_SUPPORT ? (mMaxWidth / 4 - mMaxWidth / 5) : (mMaxWidth / 4 - mMaxWidth / 6);
            mY = 0;
            
            
            mXOff = GuiMaster.TOUCH_SUPPORT ? (mMaxWidth / 5 * 2) : (mMaxWidth / 6 * 2);
            mYOff = 0;
            mChangeSize = true;
            
            int imgHeight = 0;
            if (img1 != null)
            {
                imgHeight = img1.getHeight();
                // The large font is chosen only if it is shorter than the icon and four of its
                // heights fit in the box width. Otherwise medium is used if it is shorter than the
                // icon, else small. The height base is the taller of icon and font.
                if (GuiMaster.FONT_LARGE_BOLD.getHeight() < imgHeight && (GuiMaster.FONT_LARGE_BOLD.getHeight() * 4 < mXOff))
                {
                    // normal hohe Aufloesung
                    mFont = GuiMaster.FONT_LARGE_BOLD;
                }
                else if (GuiMaster.FONT_MEDIUM_BOLD.getHeight() < imgHeight)
                {
                    mFont = GuiMaster.FONT_MEDIUM_BOLD;
                }
                else
                {
                    mFont = GuiMaster.FONT_SMALL_BOLD;
                }
                mYOff = (img1.getHeight() > mFont.getHeight()) ? img1.getHeight() : mFont.getHeight();
            }
            else
            {
                mFont = GuiMaster.FONT_MEDIUM_BOLD;
                mYOff = mFont.getHeight();
            }
            
            // On touch devices the box is widened so a five-letter label and both icons fit.
            int neededWidth = mFont.stringWidth("OOOOo") + imgHeight * 2;
            if (GuiMaster.TOUCH_SUPPORT && mXOff < neededWidth)
            {
                mXOff = neededWidth;
            }
            mX = mWidth / 2 - mXOff / 2;
            
            try
            {
                // mChangeSize is true here, so the scale is recomputed for the new size even with
                // the same map and zoom. Failures are only printed.
                requestUpdateScaleOverlay(mDesc, mScale, null);
            }
            catch (System.Exception e)
            {
            	System.ExceptionEx.printStackTrace(e);
            }
        }
        
        /// <summary>
        /// Returns the largest power of ten not above the value, and 1 for values below 10.
        /// Example: 3456 divides to 345, 34, 3, then 0, giving 1000.
        /// </summary>
        public virtual int cardinalLog(double valE)
        {
            int log = 1;
            int val = (int) valE;
            while (true)
            {
                // Fall unterhalb 1m wird auf 1m eingestellt
                val /= 10;
                
                if (val < 1)
                {
                    break;
                }
                
                log *= 10;
            }
            
            return log;
        }
        
        public virtual void requestUpdateScaleOverlay(MapDescriptorBase desc, float scale, Coordinate ref2)
        {
            // The buffer is reset before any early return, so the overlay is repainted even when
            // the values stay the same.
            bufferedDrawer.reset();
            if (ref2 != null)
            {
                mRefCoordinate = ref2;
            }
            
            // A null descriptor reuses the last one; with none stored, nothing is computed.
            if (desc == null)
            {
                desc = mDesc;
                if (desc == null)
                {
                    return;
                }
            }
            
            int pre_scale = desc.getPreScale();
            if (desc is MapAtlas)
            {
                mIs3D = desc.is3dMap();
                MapAtlas atlas = (MapAtlas) desc;
                desc = atlas.getMapDescriptor();
                
                // For an atlas the zoom is multiplied by twice its pre-scale, or by 1 when the
                // pre-scale is below 1; e.g. pre-scale 2 and zoom 1.5 give 6. mIs3D is only
                // updated for atlases.
                pre_scale = (pre_scale >= 1) ? 2 * pre_scale : 1;
                scale *= pre_scale;
            }
            
            MapProjectionBase projection = ((MapDescriptor) desc).getDetail().mMapProjection;
           
            
            
            // mChangeSize is cleared only when drawInternal rebuilds its background image, so
            // until then every call recomputes.
            if (projection == mProjection && scale == mScale && !mChangeSize)
            {
                return;
            }
            
            if (projection != null)
            {
                if (mIs3D)
                {
                    // In 3D maps the label is just the integer zoom followed by m.
                    mEinheit = "m";
                    mText = string.Concat((int) scale, mEinheit);
                }
                else
                {
                    int maxwidth = mXOff;
                    mEinheit = "m";
                    
                    Coordinate c1 = null, c2 = null;

                    // The span measured is mXOff pixels from the reference point: leftwards if its
                    // x exceeds mXOff, else upwards if its y does. If neither holds, the span runs
                    // from the origin along the top edge.
                    if (mRefCoordinate != null)
                    {
                        c1 = mRefCoordinate;
                        int[] xypoint = projection.toXyPoint(mRefCoordinate);
                        int x;
                        if (xypoint[0] > maxwidth)
                        {
                            x = xypoint[0] - maxwidth;
                            c2 = projection.toCoordinate(x, xypoint[1]);
                        }
                        else if (xypoint[1] > maxwidth)
                        {
                            int y = xypoint[1] - maxwidth;
                            c2 = projection.toCoordinate(xypoint[0], y);
                        }
                    }
                    
                    if (c1 == null || c2 == null)
                    {
                        c1 = projection.toCoordinate(0, 0);
                        c2 = projection.toCoordinate(maxwidth, 0);
                    }

                    // Worked example at zoom 1: a span of 3456 over 128 pixels gives 27 per pixel.
                    // cardinalLog gives 1000, so the width rounds down to 3000 and the bar is 111
                    // pixels. Since 3000 reaches 1000, the label becomes 3km and the bar stays
                    // 3*1000/27 = 111 pixels.
                    double distE = c1.distance(c2);
                    MapComponentAdapter.mDistProPx = (float) distE / maxwidth;
                    
                    int log = cardinalLog(distE);
                    
                    mWidthReal = (int) (distE / log) * log;
                    mWidthPixel = (int) (mWidthReal / MapComponentAdapter.mDistProPx);
                    
                    // The width is divided by the zoom after the pixel length was taken from the
                    // unscaled value.
                    mWidthReal = (int) (mWidthReal / scale);
                    

                    if (mWidthReal >= 1000)
                    {
                        mWidthReal /= 1000;
                        mWidthPixel = (int) (mWidthReal * 1000 / MapComponentAdapter.mDistProPx * scale);
                        mEinheit = "km";
                    }
                    
                    mText = string.Concat(mWidthReal, mEinheit);

                }
                // Clearing the cached background makes drawInternal rebuild it on the non-alpha
                // path.
                mBgDrawer = null;
            }
            
            // The values are stored even when no projection was found, so a later call with the
            // same values returns early.
            mProjection = projection;
            mDesc = desc;
            mScale = scale;
        }
        
        /// <summary>
        /// Hit test over the middle half of the width, from mY to the bottom. It returns 1 for the
        /// left part, -1 for the right part and 0 outside. Example: width 480 spans 120 to 360, so
        /// x 200 returns 1 and x 300 returns -1.
        /// </summary>
        public virtual int contains(int x, int y)
        {
            int width = mWidth / 4;
            
            if (width <= x && x <= mWidth - width && mY <= y && y <= mHeight)
            {
                
                if (x <= mWidth / 2)
                {
                    return 1;
                }
                else
                {
                    return - 1;
                }
            }
            return 0;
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
        
        public virtual bool pointerPressed(int x, int y)
        {
            return false;
        } 
        
        public virtual bool pointerReleased(int x, int y)
        {
            return false;
        }
        
        public virtual bool pointerDragged(int x, int y)
        {
            // Claims drags inside the left half of mMaxWidth between mY and the bottom.
            return 0 <= x && x <= mMaxWidth / 2 && mY <= y && y <= mHeight;
        }
        
        public virtual bool draw(Graphics g)
        {
            // mY is 0 after each initSize, so the box is placed mYOff plus 11 pixels above the
            // bottom on the next draw.
            if (mY == 0)
            {
                mY = mHeight - mYOff - 11;
            }
            
            int w = mXOff;
            // An even mYOff adds 1 and an odd one adds 6, plus 10 for the bar below; e.g. 20 gives
            // 31 and 21 gives 37.
            int h = (mYOff % 2 == 0 ? mYOff + 1 : mYOff + 6) + 10;
            
            // on TS mX is to small
            // but if mX is correct then image is buggy
            bufferedDrawer.draw(false, g, mX, mY, w, h);
            return true;
        }
        
        public virtual bool drawInternal(int x, int y, Graphics g)
        {
            
            if (mProjection == null)
            {
                return true;
            }
            

            g.setColor(GuiMaster.MENU_COLOR);
            g.setFont(mFont);
            
            // h is made odd so h2 sits in its middle; e.g. mYOff 20 gives h 21 and h2 10. The
            // background starts h2 pixels in from the left.
            int h = (mYOff % 2 == 0 ? mYOff + 1 : mYOff);
            int w = mXOff;
            int h2 = h / 2;
            // With alpha support the translucent background is filled directly. Otherwise an image
            // of it is built once and kept until mBgDrawer is cleared or the size changes.
            if (GuiMaster.ALPHA_SUPPORT)
            {
                GraphicsEx.setAlphaColor(g, unchecked((int)0xC0E0E0E0));
                g.fillRect(x + h2, y + 1, w - h, h - 3);
            }
            else if (mBgDrawer == null || mChangeSize)
            {
                mChangeSize = false;
                GraphicsImage gr2 = new GraphicsImage(w, h);
                gr2.initAlpha();
                gr2.setAlphaColor(unchecked((int)0xC0E0E0E0));
                gr2.fillRect(0, 0, w - h, h);
                
                mBgDrawer = gr2.createImage();
            }
            
            if (mBgDrawer != null)
            {
                g.drawImage(mBgDrawer, x + h2, y, Graphics.TOP | Graphics.LEFT);
            }
            
            if (GuiMaster.TOUCH_SUPPORT)
            {
                GraphicsEx.setAlphaColor(g, 0);
                g.drawImage(img1, x, y, Graphics.TOP | Graphics.LEFT);
                g.drawImage(img2, x + w - h, y, Graphics.TOP | Graphics.LEFT);
            }

            // A bar under 10 pixels is drawn a quarter of mMaxWidth long instead. It sits below
            // the background, centred in the box, as four segments alternating menu colour and
            // white. E.g. a bar of 111 gives segments of 27 and an outline 108 wide, with the
            // label centred above it.
            int breite = (mWidthPixel < 10) ? (mMaxWidth / 4) : mWidthPixel;
            int yf = y + h;
            int xf = x + ((w - breite) / 2);
            
            w = breite / 4;
            g.setColor(GuiMaster.MENU_COLOR);
            g.fillRect(xf, yf, w, 6);
            g.setColor(0xffffff);
            g.fillRect(xf + w, yf, w, 6);
            g.setColor(GuiMaster.MENU_COLOR);
            g.fillRect(xf + w * 2, yf, w, 6);
            g.setColor(0xffffff);
            g.fillRect(xf + w * 3, yf, w, 6);
            
            g.setColor(GuiMaster.MENU_COLOR);
            g.drawRect(xf, yf, w * 4, 6);
            g.drawString(mText, xf + breite / 2, yf, Graphics.BOTTOM | Graphics.HCENTER);
            
            
            return true;
        }
        
        public virtual int keyAction(int key, int key_code)
        {
            return - 1;
        }
        
        public virtual string getTxt()
        {
            return null;
        }
        
        public virtual bool useMapAnchor()
        {
            return false;
        }

        public class ScaleBufferedDrawer : BufferedDrawer
        {
            private ScaleOverlay mOwner;
           
            public ScaleBufferedDrawer(bool p0, ScaleOverlay owner)
                    : base(p0)
            {
                this.mOwner = owner;
            }

            /// <summary>
            /// Ignores the selected flag and forwards the position to drawInternal.
            /// </summary>
            public override void draw(int x, int y, bool selected, Graphics graphics)
            {
                mOwner.drawInternal(x, y, graphics);
            }
        }
        
    }
    
}
