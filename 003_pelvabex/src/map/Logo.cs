/*
 * Paints a full-area logo screen: a background colour, a centred icon, an optional caption and a
 * license line. It can instead pass painting to a nested ScaleAnimation that shows an image zoomed
 * by a two-finger gesture. setLogo, setEnabled and draw lock the Logo while they change or read
 * its icon. On release the animation snaps the gesture scale to a supplied scale list, writes the
 * chosen index into mMapIdx and eases to the target; when finished it disables the Logo and
 * returns the stored callback.
 */
using System;
using java.lang;
using javax.microedition.lcdui;
using pelvabex.lang;
using pelvabex.gui;
using pelvabex.util;
using pelvabex.apps.common;

namespace pelvabex.map
{
    public class Logo : java.lang.ObjectJava, Component
    {
        public Image mImage;
        public string mTxt;
        public string mImageDefaultName;
        public string mImageName;
        public bool mLargeFont;
        /// <summary>
        /// When true, draw paints the static logo even while an animation is active.
        /// </summary>
        public bool mUseMapInfo;
        public Runnable mCallBack;
        /// <summary>
        /// While true, draw delegates to mAnimation and setCallback holds the callback until
        /// release.
        /// </summary>
        public bool mHasAnimation;

        public ScaleAnimation mAnimation;
        /// <summary>
        /// Index into ScaleAnimation.mScales that pointerReleased both reads and rewrites; it can
        /// become -2 or -4.
        /// </summary>
        public int mMapIdx;
        /// <summary>
        /// Base scale multiplied into gesture scales; initMembers sets it to 1.
        /// </summary>
        public float mPreScale;
        public bool mEnabled;

        public int mHeight;
        public int mWidth;
        public int mBgColor;
        /// <summary>
        /// Finger spacing last forwarded to the animation; hasPointerDiv measures against it.
        /// </summary>
        public int mDiv;
        /// <summary>
        /// Passed to drawBitmap, where values above 1 enable centred scaling.
        /// </summary>
        public int mMapScale;

        /// <summary>
        /// Runs first in the constructor, so setLogo sees background 0xFFFFFF.
        /// </summary>
        void initMembers()
        {
            mLargeFont = true;
            mPreScale = 1;
            mBgColor = 0xFFFFFF;
            mMapScale = 1;
        }

        public Logo(string logo, string txt, int w, int h)
        {
            initMembers();

            // The default name must be set before setLogo, which at this point sees mTxt still
            // null and so loads the default icon.
            mImageDefaultName = logo == null ? "l_map.png" : logo;

            setLogo(null, txt, mBgColor);

            // initSize must come last because the animation's constructor reads mWidth and
            // mHeight.
            initSize(w, h);
        }

        public virtual bool hasScaleAnimation()
        {
            return mAnimation != null;
        }

        public virtual bool useMapAnchor()
        {
            return false;
        }

        public virtual void initAnimation()
        {
            // The offscreen image is sized to the logo and allocated only once.
            if (mAnimation != null && mAnimation.mImg == null)
            {
                mAnimation.mImg = GraphicsImage.createImage(mWidth, mHeight, false);
            }
        }

        public virtual void setLogo(string logo, string txt)
        {
            setLogo(logo, txt, 0xFFFFFF);
        }

        public virtual void setLogo(string logo, string txt, int bgColor)
        {
            lock (this)
            {
                // A null or changed name drops the cached image. The null-text test below reads
                // mTxt before it is replaced, so it checks the previous caption. Named icons are
                // loaded by setEnabled, not here.
                if (logo == null || !logo.Equals(mImageName))
                {
                    mImage = null;
                }

                if (mImage == null && logo == null && mTxt == null)
                {
                    mImage = Icons.getIcon(mImageDefaultName, false);
                }

                mBgColor = bgColor;
                mImageName = logo;
                mTxt = txt;

                if (mTxt != null)
                {
                    // The large font is used if the caption is narrower than
                    // max(MapComponentAdapter.mHeight, 200): a 150-pixel caption with mHeight 180
                    // fits under 200.
                    int minW = MapComponentAdapter.mHeight > 200 ? MapComponentAdapter.mHeight : 200;

                    mLargeFont = minW > GuiMaster.FONT_LARGE.stringWidth(mTxt);
                }
            }
        }

        public virtual void setCallback(Runnable c)
        {
            // With an animation the callback waits for ScaleAnimation.release to return it;
            // otherwise it goes straight to Executor.exec.
            if (mHasAnimation)
            {
                mCallBack = c;
            }
            else
            {
                Executor.exec(c, 0, 700);
            }
        }

        public virtual bool draw(Graphics g)
        {
            lock (this)
            {
                // While animating and not in map-info mode, the animation paints everything and
                // draw returns false; the static path returns true.
                if (mHasAnimation && !mUseMapInfo && mAnimation != null)
                {
                    mAnimation.draw(g);

                    return false;
                }
                int x = mWidth / 2;
                int y = mHeight / 2;
                // Text sits 16 pixels below centre, or 16 pixels below the icon's bottom edge when
                // an icon is drawn.
                int yTxt = 16 + y;
                Font f = g.getFont();

                g.setColor(mBgColor);
                g.fillRect(0, 0, mWidth, mHeight);

                if (mImage != null)
                {
                    g.drawImage(mImage, x, y, Graphics.HCENTER | Graphics.VCENTER);
                    yTxt = y + mImage.getHeight() / 2 + 16;
                }

                if (mTxt != null)
                {
                    if (mLargeFont)
                    {
                        g.setFont(GuiMaster.FONT_LARGE);
                    }
                    else
                    {
                        g.setFont(GuiMaster.FONT_SMALL);
                    }
                    g.setColor(0x0064CA);
                    g.drawString(mTxt, x, yTxt, Graphics.TOP | Graphics.HCENTER);
                }

                // A nonzero background adds a bold license line one font height plus 4 pixels
                // below the caption's top. The string chosen depends on
                // Application.mHasCommercialLicenses.
                if (mBgColor != 0)
                {
                    if (mLargeFont)
                    {
                        g.setFont(GuiMaster.FONT_LARGE_BOLD);
                        yTxt += GuiMaster.FONT_LARGE_BOLD.getHeight() + 4;
                    }
                    else
                    {
                        g.setFont(GuiMaster.FONT_SMALL_BOLD);
                        yTxt += GuiMaster.FONT_SMALL_BOLD.getHeight() + 4;
                    }

                    if (Application.mHasCommercialLicenses)
                    {
                        g.drawString(StringTable.mLicenseV, x, yTxt, Graphics.TOP | Graphics.HCENTER);
                    }
                    else
                    {
                        g.drawString(StringTable.mLicenseS, x, yTxt, Graphics.TOP | Graphics.HCENTER);
                    }
                }
                // Restores the caller's font.
                g.setFont(f);
                return true;
            }
        }

        public virtual int keyAction(int key, int key_code)
        {
            // Key 1 or either soft key returns 0; every other key returns -1.
            if (key == 1 || key_code == ICanvasLayerImpl.SOFT1 || key_code == ICanvasLayerImpl.SOFT2)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }

        public virtual string getTxt()
        {
            return "Logo";
        }

        public virtual void update()
        {
            //logo should not update
        }

        public virtual bool isEnabled()
        {
            return mEnabled;
        }

        public virtual void setEnabled(bool en)
        {
            lock (this)
            {
                mEnabled = en;
                // Without touch support, enabling loads the named or default icon and disabling
                // drops it. With touch support, an icon is loaded with getIcon's second argument
                // true, only if none is held, and is never dropped here.
                if (!GuiMaster.TOUCH_SUPPORT)
                {
                    if (en)
                    {
                        if (mImageName == null)
                        {
                            mImage = Icons.getIcon(mImageDefaultName, false);
                        }
                        else
                        {
                            mImage = Icons.getIcon(mImageName, false);
                        }
                    }
                    else
                    {
                        mImage = null;
                    }
                }
                else if (GuiMaster.TOUCH_SUPPORT && mImage == null)
                {
                    if (mImageName == null)
                    {
                        mImage = Icons.getIcon(mImageDefaultName, true);
                    }
                    else
                    {
                        mImage = Icons.getIcon(mImageName, true);
                    }
                }
            }
        }

        public override System.String ToString()
        {
            return "Logo";
        }

        public virtual void setMapInfo(bool info)
        {
            mUseMapInfo = info;
        }

        public virtual void setEnabledAnimation(bool en)
        {
            if (mAnimation != null)
            {
                // The animation's background image is cleared before the switch; setEnabled then
                // loads or drops the icon to match.
                mAnimation.mBgImage = null;
            }

            mHasAnimation = en;
            setEnabled(en);
        } 

        public virtual void setAnimation(Animation a)
        {
        }  

        public virtual void setMapScale(int mapScale)
        {
            mMapScale = mapScale;
        }

        public virtual void setAnimation(Image img, float from, float to)
        {
            lock (this)
            {
                // Does nothing when initSize created no animation. Otherwise it marks the
                // animation active, leaves map-info mode and sets up a stepped zoom from 'from' to
                // 'to'.
                if (mAnimation != null)
                {
                    mHasAnimation = true;
                    mUseMapInfo = false;
                    mAnimation.init(img, from, to);
                    setAnimation(mAnimation);
                }
            }
        }

        public virtual void setAnimation(Image img, float[] sc)
        {
            lock (this)
            {
                // Same as above, but sets up the gesture-driven mode with a list of snap scales.
                if (mAnimation != null)
                {
                    mHasAnimation = true;
                    mUseMapInfo = false;
                    mAnimation.init(img, sc);
                    setAnimation(mAnimation);
                }
            }
        }

        public virtual void initSize(int width, int height)
        {
            mHeight = height;
            mWidth = width;

            // The animation exists only when phone flag 128 is set; every Logo method that uses it
            // checks for null first.
            if (PhoneInfo.getPhone().IsFlagSet(128))
            {
                mAnimation = new ScaleAnimation(this, null);
            }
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
            return false;
        }

        public virtual bool hasPointerDiv(int x1, int y1, int x2, int y2)
        {
            // Drags pass only when the spacing differs from the last forwarded one by more than
            // 100: with mDiv 150, a spacing of 220 (70 off) is ignored and 260 (110 off) passes.
            int dis = MathUtil.calcDis(x1, y1, x2, y2) - mDiv;

            return dis > 100 || dis < -100;
        }

        public virtual void pointerPressed(int x1, int y1, int x2, int y2)
        {
            if (mAnimation != null)
            {
                mAnimation.pointerPressed(x1, y1, x2, y2);
            }
        }

        public virtual void pointerReleased(int x1, int y1, int x2, int y2)
        {
            if (mAnimation != null)
            {
                mAnimation.pointerReleased(x1, y1, x2, y2);
            }
        }

        public virtual void pointerDragged(int x1, int y1, int x2, int y2)
        {
            if (mAnimation != null && hasPointerDiv(x1, y1, x2, y2))
            {
                mAnimation.pointerDragged(x1, y1, x2, y2);
                // mDiv is not reset on press, so the first drag of a gesture is compared with the
                // last spacing forwarded in the previous one.
                mDiv = MathUtil.calcDis(x1, y1, x2, y2);
            }
        }  

        /// <summary>
        /// Draws the Logo's image scaled about its centre, over a grey grid or a background image.
        /// init with from/to steps the scale in STEPS equal increments, one per drawn frame. init
        /// with a scale list sets duration mode 3, in which draw leaves the scale to pointer
        /// events.
        /// </summary>
        public class ScaleAnimation : Animation
        {
            public const int STEPS = 5;

            public Logo mC;
            public float mScale;
            public float[] mScales;
            public float mScaleTo;
            public float mStep;

            public Image mImg;
            public Image mImgBg;
            public int mCount;
            public bool mUp;
            public bool mPointerPressed;

            public ScaleAnimation(Logo c, Image bg)
                : base(0, 0, c.mWidth, c.mHeight, 70, STEPS, 1, true)
            {
                mHasFg = false;
                mImgBg = bg;
                mC = c;
                mForceFullRepaint = true;
            }

            public virtual void init(Image i, float[] sc)
            {
                // Duration mode 3 makes draw skip stepping; the scale restarts from the Logo's
                // mPreScale.
                setDuration(10000, 3);
                mImg = i;
                mCount = 0;
                mScale = mC.mPreScale;
                mScaleTo = mC.mPreScale;
                mScales = sc;
            }

            public virtual void init(Image i, float from, float to)
            {
                setDuration(STEPS, 1);

                // A null image keeps the current one; pointerReleased depends on this.
                if (i != null)
                {
                    mImg = i;
                }

                mScale = from;
                mScaleTo = to;

                mUp = to > from;
                // From 1 to 2 gives mStep 0.2 and mUp true, so five frames reach 1.2, 1.4, 1.6,
                // 1.8, 2.0 (float rounding aside) and later frames stay at 2.0.
                mStep = mUp ? (to - from) / STEPS : (from - to) / STEPS;

                mCount = 0;
            }

            public override Graphics initBgImage()
            {
                return null;
            }

            public override Graphics initBgImage(int width, int height)
            {
                return null;
            }

            public override Image getBgImage()
            {
                return mImg;
            }

            public override void draw(Graphics g)
            {
                if (mImgBg == null)
                {
                    g.setColor(unchecked((int)0xFFDDDDDD));
                    g.fillRect(0, 0, mC.mWidth, mC.mHeight);

                    g.setColor(unchecked((int)0xFFB0B0B0));
                    // Grid spacing is the larger side divided by 25: 240x320 gives 12, and lines
                    // stop before 320 - 6 = 314 and 240 - 6 = 234.
                    int dis = mC.mHeight > mC.mWidth ? mC.mHeight / 25 : mC.mWidth / 25;

                    int total = mC.mHeight - dis / 2;
                    for (int i = 0; i < total; i += dis)
                    {
                        g.drawLine(0, i, mC.mWidth, i);
                    }
                    total = mC.mWidth - dis / 2;
                    for (int i = 0; i < total; i += dis)
                    {
                        g.drawLine(i, 0, i, mC.mHeight);
                    }
                }
                else
                {
                    g.drawImage(mImgBg, 0, 0, Graphics.TOP | Graphics.LEFT);
                }

                if (3 != mDurationMode)
                {
                    // mCount limits stepping to STEPS frames.
                    if (mCount++ < STEPS)
                    {
                        mScale = mUp ? mScale + mStep : mScale - mStep;
                    }
                }

                if (mImg != null && mScale != 0)
                {
                    // Scales the logo box about its centre: width 240 at scale 0.5 gives w 120 and
                    // x 60, and drawBitmap receives the right edge 180 in its w parameter.
                    int w = (int)(mC.mWidth * mScale);
                    int h = (int)(mC.mHeight * mScale);
                    int x = (mC.mWidth - w) / 2;
                    int y = (mC.mHeight - h) / 2;

                    drawBitmap(g, mImg, x, y, w + x, h + y, mC.mMapScale);
                }
            }

            public virtual void drawBitmap(Graphics g, Image i, int x, int y, int w, int h, int s)
            {
                object graphicsObj = g;
                // Only Graphics implementing IGraphicsEx can draw scaled; any other Graphics draws
                // nothing here.
                if (graphicsObj is onyx.microedition.lcdui.IGraphicsEx)
                {
                    onyx.microedition.lcdui.IGraphicsEx graphics = (onyx.microedition.lcdui.IGraphicsEx)graphicsObj;
                    if (s > 1)
                    {
                        graphics.setScaleCentered(s);
                    }
                    graphics.drawImageScaled(i, x, y, w, h, false);
                }
            }

            public override Runnable release()
            {
                // Stops the animation, disables the Logo and returns the callback saved by
                // setCallback for the caller to run.
                mRepaintCounter = 0;
                mAlive = false;
                mC.mEnabled = false;
                return mC.mCallBack;
            }

            public override void pointerPressed(int x1, int y1, int x2, int y2)
            {
                mPointerPressed = true;

                int divX = x1 - x2;
                int divY = y1 - y2;

                // The squared finger spacing at press time becomes the baseline that
                // pointerDragged divides by.
                mScaleTo = divX * divX + divY * divY;
                mScale = mC.mPreScale;

                mUp = false;
            }

            public override void pointerDragged(int x1, int y1, int x2, int y2)
            {
                int divX = x1 - x2;
                int divY = y1 - y2;
                int dis = divX * divX + divY * divY;

                // Scale follows the ratio of squared spacings, damped to 70 percent plus 0.3. The
                // same spacing gives 1.0; twice the spacing (ratio 4) gives 3.1. The result is
                // then multiplied by mPreScale.
                mScale = dis / mScaleTo * 0.7f + 0.3f;
                mScale *= mC.mPreScale;

                run();
            }

            public override void pointerReleased(int x1, int y1, int x2, int y2)
            {
                // Snapping needs a canvas, a press seen by this animation, a scale list and an
                // mMapIdx inside that list; mPointerPressed is cleared afterwards in every case.
                if (mCanvas != null && mPointerPressed && mScales != null && mC.mMapIdx < mScales.Length && mC.mMapIdx >= 0)
                {
                    float div;
                    float best = 1000;
                    // start expresses the gesture scale against the current list entry; the second
                    // pass uses it to pick the new index.
                    float start = mScale * mScales[mC.mMapIdx];
                    int idx = 0;

                    // First pass: the list entry nearest the gesture scale becomes the target.
                    // With mScales {1, 2, 4} and mScale 2.6 the differences are 1.6, 0.6 and 1.4,
                    // so the target is 2.
                    for (int i = 0; i < mScales.Length; i++)
                    {
                        div = System.MathJava.abs(mScales[i] - mScale);

                        if (div < best)
                        {
                            best = div;
                            idx = i;
                        }
                    }

                    mScaleTo = mScales[idx];
                    // If the nearest entry is the last one and more than 1 away, the entry before
                    // it is used instead, when there is one.
                    if (idx == mScales.Length - 1 && best > 1 && idx > 0)
                    {
                        mScaleTo = mScales[--idx];
                    }

                    // At the first entry, two and four times its value are also candidate targets.
                    if (idx == 0)
                    {
                        div = System.MathJava.abs((mScales[0] * 2) - mScale);
                        if (div < best)
                        {
                            best = div;
                            mScaleTo = (mScales[0] * 2);
                        }
                        div = System.MathJava.abs((mScales[0] * 4) - mScale);
                        if (div < best)
                        {
                            best = div;
                            mScaleTo = (mScales[0] * 4);
                        }
                    }

                    // Second pass: the same search for start picks the new map index. In the
                    // example with mMapIdx 1, start is 5.2; the nearest is index 2, off by 1.2, so
                    // the index steps back to 1.
                    best = 1000;
                    for (int i = 0; i < mScales.Length; i++)
                    {
                        div = System.MathJava.abs(mScales[i] - start);

                        if (div < best)
                        {
                            best = div;
                            idx = i;
                        }
                    }

                    if (idx == mScales.Length - 1 && best > 1)
                    {
                        idx--;
                    }

                    if (idx == 0)
                    {
                        div = System.MathJava.abs((mScales[0] * 2) - start);
                        if (div < best)
                        {
                            best = div;
                            // -2 and -4 stand for double and quadruple the first entry; a negative
                            // mMapIdx fails the range check above on later releases.
                            idx = -2;
                        }
                        div = System.MathJava.abs((mScales[0] * 4) - start);
                        if (div < best)
                        {
                            best = div;
                            idx = -4;
                        }
                    }

                    mC.mMapIdx = idx;

                    // Switches to the stepped mode from the current gesture scale to the snapped
                    // target, keeping the image, then hands this animation to the canvas.
                    init(null, mScale, mScaleTo);

                    mCanvas.setAnimation(this);
                    run();
                }
                mPointerPressed = false;
            }
        }//class
    }//class

}//package
