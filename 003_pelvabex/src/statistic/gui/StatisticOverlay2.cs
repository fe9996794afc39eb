using System;
using System.Linq;

namespace pelvabex.statistic.gui
{
    using System;
    using Image = javax.microedition.lcdui.Image;
    using Graphics = javax.microedition.lcdui.Graphics;
    using ObjectJava = java.lang.ObjectJava;

    using CanvasLayer = pelvabex.gui.CanvasLayer;
    using Component = pelvabex.gui.Component;
    using Background = pelvabex.statistic.gui.renderitems.Background;
    using ControlButtons = pelvabex.statistic.gui.renderitems.ControlButtons;
    using StatisticValueImg = pelvabex.statistic.gui.renderitems.StatisticValueImg;
    using PageNumberDisplay = pelvabex.statistic.gui.renderitems.PageNumberDisplay;
    using IStatisticProvider = pelvabex.statistic.IStatisticProvider;
    using IStatisticListener = pelvabex.statistic.IStatisticListener;
    using IStatisticOverlay = pelvabex.statistic.gui.IStatisticOverlay;

    /// <summary>
    /// Base for the map's statistics overlay. It lays out its background, buttons, value pages and
    /// page dots from the canvas size, and registers itself with the shared statistic provider so
    /// that value changes repaint it.
    /// </summary>
    public abstract class StatisticOverlay2:java.lang.ObjectJava, pelvabex.gui.Component, pelvabex.statistic.gui.IStatisticOverlay, pelvabex.statistic.IStatisticListener
    {
        
        public const int BUTTON_IDX_PROPERTY = 1;
        public const int BUTTON_IDX_CONTROL = 2;
        
       /// <summary>
       /// Scale divisor for the cockpit size factors.
       /// </summary>
        public const int SCALE = 1000;

        /// <summary>
        /// Size of the cockpit if available space is very tiny.
        /// </summary>
        public const int COCKPIT_SIZE_TINY = 725;
        
        /// <summary>
        /// Size of the cockpit if available space is smaller.
        /// </summary>
        public const int COCKPIT_SIZE_SMALLER = 700;
        
        /// <summary>
        /// Size of the cockpit if available space is small.
        /// </summary>
        public const int COCKPIT_SIZE_SMALL = 675;
        
        /// <summary>
        /// Size of the cockpit if available space is normal.
        /// </summary>
        public const int COCKPIT_SIZE_NORMAL = 650;

        /// <summary>
        /// Value font size if available space is tiner.
        /// </summary>
        public const int FONT_SIZE_TINER = 7;

        /// <summary>
        /// Value font size if available space is tiny.
        /// </summary>
        public const int FONT_SIZE_TINY = 8;
        
        /// <summary>
        /// Value font size if available space is smaller.
        /// </summary>
        public const int FONT_SIZE_SMALLER = 11;
        
        /// <summary>
        /// Value font size if available space is small.
        /// </summary>
        public const int FONT_SIZE_SMALL = 12;
        
        /// <summary>
        /// Value font size if available space is normal.
        /// </summary>
        public const int FONT_SIZE_NORMAL = 16;
        
        /// <summary>
        /// Value font size if available space is high.
        /// </summary>
        public const int FONT_SIZE_HUGE = 18;
        
        /// <summary>
        /// Value font size if available space is higher.
        /// </summary>
        public const int FONT_SIZE_HUGER = 25;
        
        /// <summary>
        /// Value font size if available space is highest.
        /// </summary>
        public const int FONT_SIZE_HUGEST = 30;
        
        /// <summary>
        /// Default with.
        /// </summary>
        public const int DEFAULT_OFFSET = 50;

        /// <summary>
        /// The background.
        /// </summary>
        public Background mBackground;
        
        /// <summary>
        /// The statistic value image.
        /// </summary>
        public StatisticValueImg mStatisticItem;

        /// <summary>
        /// The control buttons.
        /// </summary>
        public ControlButtons mControlButtons;
        
        /// <summary>
        /// The page number display.
        /// </summary>
        public PageNumberDisplay mPageNumberDisp;
        
        /// <summary>
        /// The canvas layer.
        /// </summary>
        public CanvasLayer mCanvasLayer;

        /// <summary>
        /// The statistic provider.
        /// </summary>
        public IStatisticProvider mStatisticProvider;
        
        /// <summary>
        /// The timer.
        /// </summary>
        public java.util.Timer mTimer;
        public long mHoldTime;

        public int mOverlayOffset;
        public bool mEnabled;
        public int mWidth;
        public int mHeight;
        
        public static int INTERRUPT = 1000;

        /// <summary>
        /// Handles the selection of a control button.
        /// </summary>
        public abstract int onMenuItemSelected(int _idx);
        
        /// Initialize members.
        private void initMembers(){
            mBackground = null;
            mStatisticItem = null;
            mControlButtons = null;
            mPageNumberDisp = null;
            mCanvasLayer = null;
            mStatisticProvider= null;
            mTimer = null;
            mHoldTime = 0;
            mOverlayOffset = 0;
            mEnabled = false;
        }
        
        /// <summary>
        /// Initializes the statstic overlay.
        /// @param _layer The canvas layer.
        /// </summary>
        public StatisticOverlay2(CanvasLayer _layer) {
            initMembers();
            mStatisticProvider = StatisticProvider.getInstance();
            // Registers itself as a listener from within the constructor, so notifications can
            // arrive before a subclass finishes constructing.
            mStatisticProvider.addListener(this);
            mCanvasLayer = _layer;
            mBackground = new Background();
            mControlButtons = new ControlButtons();
            mStatisticItem = new StatisticValueImg(mCanvasLayer);
            mPageNumberDisp = new PageNumberDisplay(mCanvasLayer);
            mOverlayOffset = StatisticOverlay2.DEFAULT_OFFSET;
            // mWidth and mHeight are still 0 here, so the early-return guard in initSize cannot
            // skip this first layout.
            initSize(_layer.getWidth(), _layer.getHeight());
        }

        /// <summary>
        /// Generic update function (unused).
        /// </summary>
        public virtual void update() {
        }

        /// <summary>
        /// Draws the overlay.
        /// </summary>
        public virtual bool draw(Graphics g)
        {
            if (mEnabled) {
                mBackground.draw(g);
                mControlButtons.draw(g);
                mStatisticItem.draw(g);
                mPageNumberDisp.draw(g);
            }
            return mEnabled;
        }
        
        /// Process the overlay drawing.
        public virtual void process()
        {
            if (!mEnabled) {
                return;
            }
            // Pages only auto-advance when swapping is enabled and the user is neither holding nor
            // mid-animation.
            if (!mStatisticItem.isHolding() && StatisticGeneralSettings.getInstance().mSwapping && 
                    !mStatisticItem.isAnimated()) {
                mStatisticItem.swap();
            }
        }
        
        
        /// <summary>
        /// Returns whether the given point is located on the overlay (background).
        /// </summary>
        /// <param name="_x">The x-coordinate of the given point.</param>
        /// <param name="_y">The x-coordinate of the given point.</param>
        /// <returns>True if lays on the background.</returns>
        public virtual bool contains(int _x, int _y)
        {
            return mEnabled && mBackground.contains((int)_x, (int)_y);
        }
        
        /// <summary>
        /// Inits the statistic overlay size.
        /// </summary>
        /// <param name="width">The new width of the overlay.</param>
        /// <param name="height">The new height of the overlay.</param>
        public virtual void initSize(int width, int height)
        {
            // Repeated calls with an unchanged size are skipped, so the layout runs only on a real
            // resize.
            if (mWidth == width && mHeight == height) {
                return;
            }

            mWidth = width;
            mHeight = height;
            int pMode = 0;
            bool hasShortEntries = false;
            int fontSize = 0;
            mStatisticItem.mChanged = true;
            
            // set mode: 1 = vertical cockpit, 2 = horizontal cockpit
						if (width < height) {
                pMode = 1;
            } 
						else {
                pMode = 2;
            }

            // set parameter
            int ofsMul = 0;

						if (pMode == 1) {

                // Wider screens get larger fonts. Below the narrowest threshold, short entry names
                // are used so the values still fit.
                if (width > 450) {
                    fontSize = FONT_SIZE_NORMAL;
                    ofsMul = COCKPIT_SIZE_TINY;
                    hasShortEntries = false;
                }
                else if (width > 350) {
                    fontSize = FONT_SIZE_NORMAL;
                    ofsMul = COCKPIT_SIZE_SMALL;
                    hasShortEntries = false;
                }
                else if (width > 250) {
                    fontSize = FONT_SIZE_SMALLER;
                    ofsMul = COCKPIT_SIZE_SMALL;
                    hasShortEntries = false;
                }
                else {
                    fontSize = FONT_SIZE_TINY;
                    ofsMul = COCKPIT_SIZE_NORMAL;
                    hasShortEntries = true;
                }

            }
						else {
                if (width >= 800) {
                    fontSize = FONT_SIZE_NORMAL;
                    ofsMul = COCKPIT_SIZE_SMALLER;
                    hasShortEntries = false;
                }
                else if (width >= 600){
                    fontSize = FONT_SIZE_SMALL;
                    ofsMul = COCKPIT_SIZE_SMALL;
                    hasShortEntries = false;
                }
                else if (width >= 400) {
                    fontSize = FONT_SIZE_SMALLER;
                    ofsMul = COCKPIT_SIZE_NORMAL;
                    hasShortEntries = false;
                }
                else {
                    fontSize = FONT_SIZE_TINY;
                    ofsMul = COCKPIT_SIZE_NORMAL;
                    hasShortEntries = true;
                }
            }

            // set all sizes
            mBackground.setFrame(0,
                    (height * ofsMul) / SCALE,
                    width,
                    height);
            mBackground.setButtonSize(pelvabex.util.Icons.getIcon("statistic_start.png").getWidth());
            mBackground.setMoveable(false);
            mBackground.setBGColour(unchecked((int)0xC0E0E0E0));
            
            // Child frames are derived from the background's positions, so the background frame
            // must be set first.
            mControlButtons.setFrame(mBackground.getControlFramePosition());
            mControlButtons.setStartButton(pelvabex.util.Icons.getIcon("statistic_start.png"));
            mControlButtons.setStopButton(pelvabex.util.Icons.getIcon("statistic_stop.png"));
            mControlButtons.setPropertyButton(pelvabex.util.Icons.getIcon("statistic_prop.png"));
            mControlButtons.setMoveable(false);
            
            mStatisticItem.setFrame(mBackground.getStatisticImageFramePosition());
            mStatisticItem.setViewMode(pMode);
            mStatisticItem.setBGColour(0xffffff);
            mStatisticItem.setMoveable(true);
            mStatisticItem.setShortName(hasShortEntries);
            mStatisticItem.setFontSize(fontSize);
            mStatisticItem.registerObserver(mPageNumberDisp);
            
            mPageNumberDisp.setFrame(mBackground.getPageNumberFramePosition());
            mPageNumberDisp.setMoveable(false);
            mPageNumberDisp.setActivePageColor(0x454545);
            mPageNumberDisp.setInactivePageColor(0xFFFFFF);
        }

        /// <summary>
        /// Gets the watch text.
        /// <returns>The current module text.</returns>
        /// Unused
        /// </summary>
        public virtual String getTxt()
        {
            return "StatisticOverlay";
        }
        
        /// <summary>
        /// Pointer pressed.
        /// @param x1
        /// @param y1
        /// @param x2
        /// @param y2
        /// unused 
        /// </summary>
        public virtual void pointerPressed(int x1, int y1, int x2, int y2)
        {
        }
        
        /// <summary>
        /// Pointer dragged.
        /// @param x1
        /// @param y1
        /// @param x2
        /// @param y2
        /// unused 
        /// </summary>
        public virtual void pointerDragged(int x1, int y1, int x2,int y2)
        {
        }
        
        /// <summary>
        /// Pointer released.
        /// @param x1
        /// @param y1
        /// @param x2
        /// @param y2
        /// unused 
        /// </summary>
        public virtual void pointerReleased(int x1, int y1, int x2,int y2)
        {
        }

        /// <summary>
        /// Key pressed.
        /// @param key
        /// @param key_code
        /// @return Always 0 (unused).
        /// </summary>
        public virtual int keyAction(int key, int key_code)
        {
            return 0;
        }
        
        /// <summary>
        /// Pointer pressed.
        /// @param x The x-coordinate of the point at which the component is first touched.
        /// @param y The y-coordinate of the point at which the component is first touched.
        /// @return True if the event was handled.
        /// </summary>
        public virtual bool pointerPressed(int x, int y)
        {
            if(this.mStatisticItem.pointerPressed(x, y)){
                return true;
            }
            if(this.mControlButtons.pointerPressed(x, y)){
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Pointer dragged.
        /// @param x The x-coordinate of the point to which the component is dragged.
        /// @param y The y-coordinate of the point to which the component is dragged.
        /// @return True if the event was handled.
        /// </summary>
        public virtual bool pointerDragged(int x, int y)
        {
            if(this.mStatisticItem.pointerDragged(x, y)){
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Pointer released. Handles the event release of the control buttons.
        /// @param x The x-coordinate of the point at which the component is released with mouse button.
        /// @param y The y-coordinate of the point at which the component is released with mouse button.
        /// @return True if a control button was released.
        /// </summary>
        public virtual bool pointerReleased(int x, int y)
        {
            // Marked changed before the button check, so a release anywhere on the overlay forces
            // a value redraw.
            this.mStatisticItem.mChanged = true;
            this.mStatisticItem.pointerReleased(x, y);
            if(this.mControlButtons.pointerReleased(x, y)){
                this.onMenuItemSelected(this.mControlButtons.getButtonIdx());
            }else{
                return false;
            }
            this.mCanvasLayer.repaint();
            return true;
        }

        /// Returns whether the overlay is enabled.
        /// @return True if enabled, otherwise false.
        public virtual bool isEnabled() {
            return mEnabled;
        }
        
        /// Set the overlay enabled/disabled.
        /// @param _en True if enabled.
        public virtual void setEnabled(bool _en) {
            mEnabled = _en;
            mStatisticItem.mChanged = true;
            mBackground.setEnabled(_en);
            mControlButtons.setEnabled(_en);
            mStatisticItem.setEnabled(_en);
        }

        /// <summary>
        /// Set the overlay offset.
        /// @param _offset_y The new offset.
        /// </summary>
        public virtual void setOffset(int _offset_y)
        {
            // The offset is negated and grows by 15, for example 50 becomes -65. The child frames
            // are re-read afterwards because they depend on the background.
            this.mBackground.setMenuButtonSize((_offset_y + 15) * -1);
            this.mControlButtons.setFrame(this.mBackground.getControlFramePosition());
            this.mStatisticItem.setFrame(this.mBackground.getStatisticImageFramePosition());
            this.mPageNumberDisp.setFrame(this.mBackground.getPageNumberFramePosition());
        }
        //-------------------------------------------------------------------------
        
        /// <summary>
        /// Response to a change in the number of statistic entries to be shown.
        /// </summary>
        public virtual void valueChange(){
            this.mStatisticItem.mChanged = true;
            this.mStatisticItem.createTable();
        }

        /// <summary>
        /// Response to a repaint request from the view.
        /// </summary>
        public virtual void valuePaint(){
            this.mStatisticItem.mChanged = true;
            this.mStatisticItem.repaint();
        }
        
        /// <summary>
        /// Statistic value change event; reason 0 requests a repaint.
        /// </summary>
        public virtual void notifyStatisticValueChange(int reason) {
            if (reason == 0 && isEnabled()) {
                this.mStatisticItem.mChanged = true;
                this.mStatisticItem.repaint();
				
                // calculate hold time
                long time = System.SystemJava.currentTimeMillis();
                long slideTime = StatisticGeneralSettings.getInstance().mSlideTime;

                // Auto-swap is throttled: process() runs at most once per slide time, counting
                // from the previous swap. A slide time of 0 or less disables it.
                if(slideTime > 0 && (mHoldTime + slideTime) < time){
                    mHoldTime = time;
                    process();
                }
            }
		}
        
        /// <summary>
        /// Returns the statistic provider.
        /// </summary>
        /// <returns>The statistic provider.</returns>
        public virtual IStatisticProvider getProvider() {
            return this.mStatisticProvider;
        }
    }
}
