using System;
using pelvabex.apps.common;
using java.lang;
using pelvabex.gui;
using pelvabex.track;
using pelvabex.util;
using pelvabex.location;
using javax.microedition.lcdui;

namespace pelvabex.statistic.gui.renderitems
{
    using pelvabex.statistic.helper;

    /// <summary>
    /// This class is the graphical representation of all <code>StatisticValues</code>
    /// available.
    /// </summary>	

    public class StatisticValueImg : RenderItem
    {
        /// <summary>
        /// The constant value for the protrait mode.
        /// </summary>
        public const int PORTRAIT_VIEW = 4;

        /// <summary>
        /// The constant value for the landspace mode.
        /// </summary>
        public const int LANDSCAPE_VIEW = 3;

        /// <summary>
        /// The threshold as <code>int</code> value. This value is a necessary inaccuracy.
        /// </summary>
        public const int THRESHOLD = 60;

        /// <summary>
        /// This <code>CanvasLayer</code> is used to repaint the StatisticValueImg only.
        /// </summary>
        public CanvasLayer mCanvasLayer;

        /// <summary>
        /// This <code>Image</code> contains the graphic representation of the table.
        /// </summary>
        public Image mImage;

        /// <summary>
        /// Used to access the <code>StatisticValues</code>
        /// </summary>
        public IStatisticProvider mStatisticProvider;

        /// <summary>
        /// Contains the table in a collection of <code>StatisticValueSlot</code>
        /// </summary>
        public StatisticValueSlot[] mSlots;

        /// <summary>
        /// Holds the reference to the opened or finished <code>Track</code>.
        /// It can by <code>null</code> if there is no reference.
        /// </summary>
        public Track mOpenTrack;

        /// <summary>
        /// Holds the reference to the <code>TrackGraph</code>.
        /// </summary>
        public TrackGraph mGraph;

        /// <summary>
        /// This <code>PageObservable</code> Observes the current page and the
        /// maximum number of pages.
        /// </summary>
        public PageObservable mPageObservable;

        /// <summary>
        /// Contains the width of the table as <code>int</code> value.
        /// </summary>
        public int mTableWidth;

        /// <summary>
        /// Contains the position where the table begins (x-Axis).
        /// </summary>
        public int mTableBegin;

        /// <summary>
        /// Contains the position where the table ends (x-Axis).
        /// </summary>
        public int mTableEnd;

        /// <summary>
        /// Contains the number of <code>StatisticValues</code> in the
        /// current table.
        /// </summary>
        public int mNumberOfValues;

        /// <summary>
        /// Contains the marker for the pages, representing the x-Axix values for
        /// displaying.
        /// </summary>
        public int[] mPageMarker;

        /// <summary>
        /// Contains the current page as <code>int</code> value.
        /// </summary>
        public int mPageIdx;

        /// <summary>
        /// Contains the max amount of pages.
        /// </summary>
        public int mNumberOfPages;

        /// <summary>
        /// Contains the current view mode. This can be <code>Protait</code> or
        /// <code>Landspace</code>.
        /// </summary>
        public int mCurViewMode;

        /// <summary>
        /// Contains the fontsize in percent.
        /// </summary>
        public int mFontSize;

        /// <summary>
        /// Contains the x position where the image was pressed on a touchscreen phone.
        /// This value can be <code>undefined</code>.
        /// </summary>
        public int mPressedXAt;

        /// <summary>
        /// Contains the y position where the image was pressed on a touchscreen phone.
        /// This value can be <code>undefined</code>.
        /// </summary>
        public int mPressedYAt;

        /// <summary>
        /// Indicates if the name of the <code>StatisticValue</code> should be displayed
        /// total or nor fully.
        /// </summary>
        public bool mShortName;

        /// <summary>
        /// Indicates if a move animation is running.
        /// </summary>
        public bool mAnimation;

        /// <summary>
        /// Indicates if the image was actually pressed.
        /// </summary>
        public bool mHasPressedImage;

        /// <summary>
        /// Indicates if the image is pressed or dragged.
        /// </summary>
        public bool mIsHoldingImage;

        /// <summary>
        /// Indicates if something has changed and that the image must be repainted.
        /// </summary>
        public bool mChanged;

        private void initMembers()
        {
            mCanvasLayer = null;
            mImage = null;
            mStatisticProvider = null;
            mSlots = null;
            mOpenTrack = null;
            mGraph = null;
            mPageObservable = null;
            mTableWidth = 0;
            mTableBegin = 0;
            mTableEnd = 0;
            mNumberOfValues = 0;
            mPageMarker = null;
            mPageIdx = 0;
            mNumberOfPages = 0;
            // Mode 1 is the landscape layout: two rows, four values per page, plus the graph. Any
            // other value gives the portrait layout of three columns.
            mCurViewMode = 1;
            mFontSize = 0;
            mPressedXAt = 0;
            mPressedYAt = 0;
            mShortName = false;
            mAnimation = false;
            mHasPressedImage = false;
            mIsHoldingImage = false;
            mChanged = true;
        }

        /// <summary>
        /// Default <code>StatisticValueImg</code> constructor.
        /// </summary>
        /// <param name="_layer">
        /// The associated <code>CanvasLayer</code>.</param>
       public StatisticValueImg(CanvasLayer _layer)
        {
            initMembers();
            mCanvasLayer = _layer;
            mStatisticProvider = StatisticProvider.getInstance();
            mPageObservable = new PageObservable();
        }

        /// <summary>
        /// Sets the image (and the whole table) to enabled or disable.
        /// If disabled the image will bound no longer and the memory used will be release.
        /// </summary>
        /// <param name="_enable">
        /// The value to enabled or disable.</param>
        public override void setEnabled(bool _enable)
        {
            base.setEnabled(_enable);
            if (mImage != null)
            {
                // Dropping the image makes draw() rebuild it at the current table width.
                mImage = null;
            }
        }

        /// <summary>
        /// Draws the image graphically on the screen.
        /// </summary>
        /// <param name="_g">
        /// The associated <code>Graphics</code> object as a contions.
        /// </param>
        public override void draw(Graphics _g)
        {
            if (mImage == null)
            {
                try
                {
                    // The offscreen image holds the whole table, which is wider than the screen.
                    // Only the current page's window is copied to the canvas.
                    mImage = Image.createImage(mTableWidth, mFrame.mHeight);
                }
                catch (System.Exception)
                {
                    ;
                }
                // A freshly created image is blank, so it must be fully painted.
                mChanged = true;

            }
            if (mChanged)
            {
                mChanged = false;
                Graphics g = mImage.getGraphics();

                // draw bg
                g.setColor(mBG_Colour);
                g.fillRect(0, 0, mTableWidth, mFrame.mHeight);


                Position p = null;
                // In this layout the slots are shifted right by the graph width, because the graph
                // occupies the first page after mTableBegin.
                if (mCurViewMode == 1)
                {
                    int selectedValue = 0; // to jump to the selected value
                    int graph_width = 0;
                    if (mGraph != null)
                    {
                        Coordinate position = Application.getInstance().getMap().getLocation();
                        if ((position != null) && (mOpenTrack != null))
                        {
                            // The graph cursor is set to the distance along the opened track for
                            // the current map location. It is 0 when there is no location or no
                            // track.
                            mGraph.setPos((float) mOpenTrack.mTrackStatistic
                                .getTrackLength(position));
                        }
                        else
                        {
                            mGraph.setPos(0);
                        }
                        mGraph.draw(mTableBegin, LANDSCAPE_VIEW, g);
                        graph_width = mGraph.getWidth();
                    }
                    // draw the slots
                    for (int i = 0; i < mNumberOfValues; i++)
                    {
                        if (mSlots[i] != null)
                        {
                            p = mSlots[i].getImagePosition();
                            mSlots[i].draw(mShortName, mFontSize, p.mStart_XPosition + graph_width, p.mStart_YPosition, g);
                            selectedValue++;
                        }
                    }

                    g.setColor(COLOUR_GRAY);
                    g.drawLine(mTableBegin + graph_width, mFrame.mHeight / 2, (mTableEnd) + graph_width, mFrame.mHeight / 2);
                    // Slots fill columns of two (top, then bottom), so each even index starts a
                    // column and gets one divider.
                    for (int i = 0; i < mNumberOfValues; i += 2)
                    {
                        if (mSlots[i] != null)
                        {
                            p = mSlots[i].getImagePosition();
                            g.drawLine(p.mStart_XPosition + graph_width, 0, p.mStart_XPosition + graph_width, mFrame.mHeight);
                        }
                    }
                    g.drawLine(mTableEnd + graph_width, 0, mTableEnd + graph_width, mFrame.mHeight);
                }
                else // portait mode
                {
                    for (int i = 0; i < mNumberOfValues; i++)
                    {
                        if (mSlots[i] != null)
                        {
                            p = mSlots[i].getImagePosition();
                            if (mSlots[i] != null)
                            {
                                mSlots[i].draw(mShortName, mFontSize, p.mStart_XPosition, p.mStart_YPosition, g);
                            }
                        }
                    }
                    g.setColor(COLOUR_GRAY);
                    for (int i = 0; i < mNumberOfValues; i++)
                    {
                        p = mSlots[i].getImagePosition();
                        g.drawLine(p.mStart_XPosition, 0, p.mStart_XPosition, mFrame.mHeight);
                    }
                    g.drawLine(mTableEnd, 0, mTableEnd, mFrame.mHeight);
                }
            }
            // copy image region, to the canvas...
            _g.drawRegion(mImage, mPageMarker[mPageIdx], 0, mFrame.mWidth, mFrame.mHeight, 4, mFrame.mStart_XPosition, mFrame.mStart_YPosition, Graphics.TOP | Graphics.LEFT);
        }

        /// <summary>
        /// Swapes the image to the next page.
        /// </summary>
        public virtual void swap()
        {
            bool selfrepaint = false;
            // With one page there is nothing to swap to, and no repaint is triggered.
            if (mNumberOfPages <= 1)
            {
                selfrepaint = false;
                mPageIdx = 0;
            }
            else
            {
                mChanged = true;
                selfrepaint = true;
                // Wraps to the first page after the last marker.
                mPageIdx = (mPageIdx >= mPageMarker.Length - 1) ? 0 : ++mPageIdx;
            }
            if ((selfrepaint) && (mCanvasLayer != null))
            {
                // Observers are notified and the repaint is issued only when a canvas layer is
                // set.
                notifyPageObserver(true);
                repaint();
            }
        }

        /// <summary>
        /// Repaints the image only.
        /// </summary>
        public virtual void repaint()
        {
            if (mFrame != null)
            {
                mCanvasLayer.repaint(mFrame.mStart_XPosition, mFrame.mStart_YPosition, mFrame.mWidth, mFrame.mHeight);
            }
        }

        /// <summary>
        /// Creates the table of <code>StatisticValues</code>.
        /// </summary>
        public virtual void createTable()
        {
            // The old image has the old table width. It is dropped so that draw() recreates it.
            if (mImage != null)
            {
                mImage = null;
            }

            object[] values;
            values = mStatisticProvider.getStatistcValues(1);
            mNumberOfValues = values.Length;
            int nrPerPage = 0;

            Position slotPos = new Position();
            if (mCurViewMode == 1)
            {
                // Landscape page: 2x2 slots, each half the frame wide and half the frame high.
                nrPerPage = 4;
                slotPos.setPosition(0, 0, mFrame.mWidth / 2, mFrame.mHeight / 2);
            }
            else
            {
                // Portrait page: three full-height columns, each a third of the frame wide.
                nrPerPage = 3;
                slotPos.setPosition(0, 0, mFrame.mWidth / 3, mFrame.mHeight);
            }

            int restWidth = 0;
            if (mNumberOfValues % nrPerPage == 0)
            {
                // divides to zero without rest...
                mNumberOfPages = mNumberOfValues / nrPerPage;
            }
            else
            {
                mNumberOfPages = mNumberOfValues / nrPerPage + 1;
                if (mCurViewMode == 1)
                {
                    // LANDSCAPE_VIEW - 1 is 2 here. A leftover of one or two values fills a single
                    // column and leaves half a frame empty at the end; a leftover of three fills
                    // both columns.
                    restWidth = (mNumberOfValues % nrPerPage) <= (LANDSCAPE_VIEW - 1) ? mFrame.mWidth / 2 : 0;
                }
                else
                {
                    // Empty part of the last portrait page, in thirds of the frame. One leftover
                    // value leaves two thirds empty.
                    restWidth = mFrame.mWidth * (nrPerPage - (mNumberOfValues % nrPerPage)) / nrPerPage;
                }
            }

            // Layout is one frame of margin before the pages (mTableBegin), then the pages, then
            // one frame after. Example: landscape, frame 320 wide, 10 values gives 3 pages and
            // restWidth 160. The width is (3 + 2) * 320 = 1600, begin is 320, and end is 1600 -
            // 320 - 160 = 1120, which is 320 plus five columns of 160.
            mTableWidth = ((mNumberOfPages + 2) * (mFrame.mWidth));
            mTableBegin = mFrame.mWidth;
            mTableEnd = mTableWidth - mFrame.mWidth - restWidth;

            setGraph(); // graph for landspace mode only
            // With no values and no graph the page count would be 0. Forcing one page keeps
            // mPageMarker non-empty for draw().
            if (mNumberOfPages == 0 && mGraph == null)
            {
                mNumberOfPages = 1;
            }
            else if (mGraph != null)
            {
                // The graph takes one extra page and one extra frame of image width.
                mNumberOfPages++;
                mTableWidth += mFrame.mWidth;
            }

            // create Slots
            mSlots = StatisticValueSlotFactory.getInstance().createSlots(mSlots, values, slotPos);

            // The markers are set after the slots, so the first table gets one for every page.
            setPageMarker();
            notifyPageObserver(false);

            // set image positions
            if (mCurViewMode == 1)
            {
                // Starts half a frame before mTableBegin because every even index adds half a
                // frame. Column k then starts at mTableBegin + k * width / 2.
                int x = mTableBegin - (mFrame.mWidth / 2);
                int y = 0;
                for (int i = 0; i < mNumberOfValues; i++)
                {
                    if ((i % 2) == 0)
                    {
                        x += (mFrame.mWidth / 2);
                        y = 0;
                    }
                    else
                    {
                        y = mFrame.mHeight / 2;
                    }
                    if (mSlots[i] != null)
                    {
                        mSlots[i].setImagePosition(x, y, mFrame.mWidth / 2, mFrame.mHeight / 2);
                    }
                }
            }
            else
            {
                int x = mTableBegin;

                for (int i = 0; i < mNumberOfValues; i++)
                {
                    if (mSlots[i] != null)
                    {
                        mSlots[i].setImagePosition(x, 0, mFrame.mWidth / 3, mFrame.mHeight);
                    }
                    // mTableBegin equals the frame width, so each step is a third of a frame,
                    // matching the slot width.
                    x = x + (mTableBegin / 3);// we have 3 slots to spread
                }
            }
        }

        /// <summary>
        /// Detects the pressed points for a drag gesture.
        /// </summary>
        ///	<param name="x">
        /// The x position of the pressed pointer.
        /// </param>
        /// <param name="y">
        /// The y position of the pressed pointer.
        /// </param>
        /// <returns> true, if the positions contained into the image</returns>
        public override bool pointerPressed(int x, int y)
        {
            // Only the vertical range is checked, so a press anywhere across the screen width
            // counts.
            if ((mFrame.mStart_YPosition <= y) && (y <= mFrame.mEnd_YPosition))
            {
                mPressedXAt = x;
                mPressedYAt = y;
                mHasPressedImage = true;
                mIsHoldingImage = true;
                return true;
            }
            mHasPressedImage = false;
            mIsHoldingImage = false;
            return false;
        }

        /// <summary>
        /// Detects the drag gesture above the image.
        /// </summary>
        /// <param name="x">
        /// The x position of the dragged pointer.
        /// </param>
        /// <param name="y">
        /// The y position of the dragged pointer.
        /// </param>
        /// <returns> true, if there is a gesture above the image</returns>
        public override bool pointerDragged(int x, int y)
        {
            int currentSelect = x - mPressedXAt;
            // The squared horizontal move is compared against 60, i.e. about 7.7 px. A move of 8
            // px (64) starts a drag; 7 px (49) does not.
            if ((currentSelect * currentSelect) > THRESHOLD)
            {
                mIsHoldingImage = false;
                if (mHasPressedImage)
                {
                    Animation a = (Animation)GuiMaster.getInstance()
                                .mLayerCanvas.getCurrentAnimation();

                    // A new MoveAnimation starts only when none is alive, so repeated drag events
                    // reuse the running one.
                    if (a == null || !a.isAlive())
                    {
                        mAnimation = true;
                        // Duration mode 3 keeps the animation alive (see MoveAnimation.hasFrame)
                        // until stopSmooth calls setDuration with mode 2.
                        a = new MoveAnimation(this, mFrame.mStart_XPosition, mFrame.mStart_YPosition, mFrame.mWidth, mFrame.mHeight, 10000, 3, mFrame, this);
                        GuiMaster.getInstance().mLayerCanvas.setAnimation(a);
                    }
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Detects the end of a pointer action (x, y) koordinates.
        /// </summary>
        /// <param name="x">
        /// The x position of the released pointer.
        /// </param>
        /// <param name="y">
        /// The y Position of the released pointer.
        /// </param>
        /// <returns> false, if an error has occured.</returns>
        public override bool pointerReleased(int x, int y)
        {
            // only set false a click an press until release is a click...
            mIsHoldingImage = false;
            // no drag, pageselection is made in animation...
            return false;
        }

        /// <summary>
        /// Sets the viewmode.
        /// </summary>
        /// <param name="_mode">
        /// the viewmode as <code>int</code> value.
        /// </param>
        public virtual void setViewMode(int _mode)
        {
            if (mCurViewMode != _mode)
            {
                mCurViewMode = _mode;
                createTable();
            }
        }

        /// <summary>
        /// Sets the shortname mode to enabled or disabled.
        /// </summary>
        /// <param name="_enable">
        /// </param>
        public virtual void setShortName(bool _enable)
        {
            mShortName = _enable;
        }

        /// <summary>
        /// Sets the fontsize of the labels, names and headlines.
        /// The fontsize is a percentage value.
        /// </summary>
        /// <param name="_size">
        /// the size as percentage.
        /// </param>
        public virtual void setFontSize(int _size)
        {
            mFontSize = _size;
        }

        /// <summary>
        /// Returns the currently pressed <code>StatisticValue</code>.
        /// </summary>
        /// <returns> a StatisticValue, or null if there is none.
        /// </returns>
        public virtual AStatisticValue getPressedValue()
        {
            if (mIsHoldingImage)
            {
                int resValue = -1;
                for (int i = 0; i < mNumberOfValues; i++)
                {
                    // The press x is turned into table-image coordinates by adding the current
                    // page marker, and y is made relative to the frame top.
                    if (mSlots[i].contains(mPageMarker[mPageIdx] + mPressedXAt, mPressedYAt - mFrame.mStart_YPosition))
                    {
                        resValue = i;
                        break;
                    }
                }
                if ((resValue >= mNumberOfValues) || (resValue == -1))
                {
                    return null;
                }
                else
                {
                    return mSlots[resValue].getStatisticValue();
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the max amount of pages.
        /// </summary>
        /// <returns> the amount of pages.</returns>
        public virtual int getNumberOfPages()
        {
            return mNumberOfPages;
        }

        /// <summary>
        /// Registers the given observer to the <code>PageObservable</code>.
        /// </summary> 
        /// <param name="_observer">the observer to register</param>
        public virtual void registerObserver(Observer _observer)
        {
            mPageObservable.addObserver(_observer);
        }

        /// <summary>
        /// Unregisters the given observer to the <code>PageObservable</code>.
        /// </summary> 
        /// <param name="_observer">the observer to unregister</param>
        public virtual void unregisterObserver(Observer _observer)
        {
            mPageObservable.deleteObserver(_observer);
        }

        /// <summary>
        /// Detects an running animation.
        /// </summary>
        /// <returns> true, if there is want animation.</returns>
        public virtual bool isAnimated()
        {
            return mAnimation;
        }

        /// <summary>
        /// Detects a pressed or dragged gesture.
        /// </summary>
        /// <returns> true, if the touchscreen is pressed or dragged.</returns>
        public virtual bool isHolding()
        {
            return mIsHoldingImage;
        }

        /// <summary>
        /// Used to initialize some components - normaly every time when the 
        /// applicaton is first used.
        /// </summary>
        public override void init()
        {
            if (mFrame != null)
            {
                createTable();
            }
        }

        /// <summary>
        /// Sets the marker for every page. 
        /// </summary>
        public virtual void setPageMarker()
        {
            mPageIdx = 0;// go to page 0
            if (mSlots != null)
            {
                // One marker per page: the x position in the table image where that page's window
                // starts.
                mPageMarker = new int[mNumberOfPages];
                mPageMarker[0] = mTableBegin;
                for (int i = 1; i < mPageMarker.Length; i++)
                {
                    mPageMarker[i] = mPageMarker[i - 1] + mFrame.mWidth;

                    // A 10 px tolerance decides whether a page's window runs past mTableEnd.
                    if (((mPageMarker[i] + mFrame.mWidth) >= (mTableEnd + 10)))
                    {// this is the last page see if it fits in...
                        if (mPageMarker[i] < (mTableEnd - 10))
                        {
                            // Pulls the last page back so its window ends exactly at mTableEnd.
                            // Example: begin 320, end 1120, width 320 gives markers 320 and 640.
                            // The next, 960, would overrun, so it becomes 640 + (1120 - 960) = 800
                            // and shows 800..1120.
                            mPageMarker[i] = mPageMarker[i - 1] + (mTableEnd - mPageMarker[i]);
                        }
                        else
                        {
                            // Reached when the page would start at or past the table end. With a
                            // graph it starts at mTableEnd; without one the marker is 0.
                            if (mGraph != null)
                            {
                                mPageMarker[i] = mTableEnd;
                            }
                            else
                            {
                                mPageMarker[i] = 0;
                            }
                        }
                    }
                }
            }
            else
            {
                mPageMarker = new int[1];
                mPageMarker[0] = mTableBegin;
            }
        }

        /// <summary>
        /// Sets the graph only when an <code>Track</code> is opened.
        /// </summary>
        public virtual void setGraph()
        {
            mOpenTrack = Application.getInstance().getTrack().getOpenedTrackApp();
            // The graph is built only for an opened track that has points, altitude data and an
            // altitude range.
            if (mOpenTrack != null
                    && mOpenTrack.getTrackPointCount() > 0
                    && mOpenTrack.containsAltitudeInfo()
                    && mOpenTrack.hasAltRange())
            {
                mGraph = new TrackGraph(mOpenTrack, mFrame.mStart_XPosition, mFrame.mStart_YPosition, mFrame.mWidth, mFrame.mHeight - 30, 0, null);
                // The table becomes one page wider, so the image must be rebuilt.
                mImage = null;// force repaint
            }
            else
            {
                if (mGraph != null)
                {
                    mGraph = null;
                    mImage = null;// force repaint
                }
            }
        }

        /// <summary>
        /// Repaints the <code>Page Observers</code> with the actual value.
        /// </summary> 
        /// <param name="_selfrepaint">If <code>true</code> the image repaints also.</param>
        public virtual void notifyPageObserver(bool _selfrepaint)
        {
            int rePaintDigit = _selfrepaint ? 1 : 0;
            // Observers receive {1-based page, page count, 1 if the receiver should repaint, else
            // 0}.
            int[] values = new int[] {
				mPageIdx + 1,
				mNumberOfPages,
				rePaintDigit
			};

            // java.util.Observable.notifyObservers does nothing unless setChanged was called
            // first.
            mPageObservable.callChanged();
            mPageObservable.notifyObservers(values);
        }

        /// <summary>
        /// This <code>Observable</code> holds the actual values for the multiple
        /// pages of this <code>StatisticValueImg</code>.
        /// </summary>
        public class PageObservable : Observable
        {

            /// <summary>
            /// Calls the <code>setChanged</code> method from the super class.
            /// </summary>
            public virtual void callChanged()
            {
                // setChanged is protected in Observable; this wrapper lets the outer class call
                // it.
                setChanged();
            }
        }

        /// <summary>
        /// This animation moves the image.
        /// </summary>
        public class MoveAnimation : Animation
        {
            private pelvabex.statistic.helper.Position mFrame;
            private StatisticValueImg outerInstance;

            /// <summary>
            /// Holds the current scroll position.
            /// </summary>
            public int mScrollPosX;

            /// <summary>
            /// Holds the time of the last drawing.
            /// </summary>
            public long mLastTime;

            /// <summary>
            /// Holds the curent time.
            /// </summary>
            public long mCurrTime;

            /// <summary>
            /// Holds the x position of the last drawing.
            /// </summary>
            public int mXDrawLast;

            /// <summary>
            /// Indicates that the animation must stop at once regardless of the active state.
            /// </summary>
            public bool mStopAnimation;

            /// <summary>
            /// To translate the animation values.
            /// </summary>
            public AnimationValueTranslator mValueTranslator;

            /// <summary>
            /// Holds  the reference for the <code>StatisticValueImg</code> to be accessible
            /// for the inner classes.
            /// </summary>
            public StatisticValueImg This;

            private void initMembers()
            {
                mScrollPosX = 0;
                mLastTime = 0;
                mCurrTime = 0;
                mXDrawLast = -1;
                mStopAnimation = false;
                mValueTranslator = null;
                This = null;
            }

            /// <summary>
            /// Default Animation constructor.
            /// </summary>
            /// <param name="_image"> 
            /// the <code>StatisticValueImg</code> to animate.
            /// </param>
            /// <param name="_x">
            /// the x axix start value.
            /// </param>
            /// <param name="_y">
            /// the y axix start value.
            /// </param>
            /// <param name="_width">
            /// the width of the animation region.
            /// </param>
            /// <param name="_height">
            /// the height of the animation region.
            /// </param>
            /// <param name="_duration">
            /// the duration of the animation.
            /// </param>
            /// <param name="_mode">
            /// the mode, is one of the constants from <code>Animation</code>.
            /// </param>
            public MoveAnimation(StatisticValueImg _image, int _x, int _y, int _width, int _height, int _duration, int _mode, pelvabex.statistic.helper.Position mFrame, StatisticValueImg outerInstance)
                : base(_x, _y, _width, _height, PhoneInfo.getPhone().IsFlagSet(16) ? 15 : 30, _duration, _mode, true)
            {
                initMembers();
                this.mFrame = mFrame;
                // In the only shown construction, _image and outerInstance are the
                // same StatisticValueImg.
                this.outerInstance = outerInstance;
                This = _image;
                mHasFg = false;
                mDragEnabled = true;
                mStopAnimation = false;

            }

            /// <summary>
            /// Detects a configured frame for the moving animation.
            /// If no special frame is configured, <code>true</code> is
            /// returned and this animation will be executed. Otherwise,
            /// <code>false</code> is returned and the animation is quit.
            /// </summary>
            /// <returns> whether a frame for this animation exists or
            /// not
            /// 
            /// </returns>
            public override bool hasFrame()
            {
                // In duration mode 3 the animation marks itself alive and not one-shot on every
                // frame, so it keeps running while the finger is down.
                if (mDurationMode == 3)
                {
                    base.hasFrame();
                    mAlive = true;
                    mOnce = false;
                    return true;
                }
                else
                {
                    return base.hasFrame();
                }
            }

            /// <summary>
            /// Determines if a background is needed .
            /// </summary>
            /// <returns> whether a background image is needed for
            /// this animation or not
            /// 
            /// </returns>
            public override bool needBg()
            {
                return false;
            }

            /// <summary>
            /// Draws the image during the animation.
            /// </summary>
            /// <param name="_g">
            /// The <code>Graphics</code></param> object.
            public override void draw(Graphics _g)
            {
                if (mValueTranslator != null)
                {
                    double progCos = getProgressCos();
                    mScrollPosX = mValueTranslator.getValue(progCos);
                }
                // Subtracting the scroll offset makes the content follow the finger. A drag to the
                // right (positive offset) reveals the area to the left of the current page.
                _g.drawRegion(This.mImage, outerInstance.mPageMarker[outerInstance.mPageIdx] - mScrollPosX, 0, This.mFrame.mWidth, mFrame.mHeight, 4, This.mFrame.mStart_XPosition, This.mFrame.mStart_YPosition, Graphics.TOP | Graphics.LEFT);
            }

            /// <summary>
            /// Re implemnts the original method <code>release</code> to 
            /// reset actual settings of the <code>StatisticValueImg</code>
            /// </summary>
            public override Runnable release()
            {
                Runnable runn = base.release();

                // The page change is committed by drag direction, within bounds: a negative offset
                // goes to the next page, a positive one to the previous page, and 0 keeps the
                // current page.
                if (mScrollPosX < 0 && (This.mPageIdx < (This.mNumberOfPages - 1)))
                {
                    outerInstance.mPageIdx++;
                    outerInstance.notifyPageObserver(false);
                }
                else if (mScrollPosX > 0 && (This.mPageIdx > 0))
                {
                    outerInstance.mPageIdx--;
                    outerInstance.notifyPageObserver(false);
                }

                // Cleared so that the outer isAnimated() reports false once the animation is
                // released.
                This.mAnimation = false;
                return runn;
            }

            /// <summary>
            /// Animates the image to the actual position.
            /// This position is relative to actual dragged position. 
            /// </summary>
            /// <param name="_x">The dragged position</param>
            public virtual void animate(int _x)
            {
                mCurrTime = Animation.time();
                // The scroll offset is the finger's displacement from the original press point.
                mScrollPosX = (_x - This.mPressedXAt);
                // xMove is compared squared, so 36 means more than 6 px. A redraw also happens
                // after more than 30 units of Animation.time(). mXDrawLast starts at -1, so the
                // first move normally redraws.
                int xMove = _x - mXDrawLast;
                // if more time has passed and the user moved by three pixels only or
                // if the user moved a significant amount, draw the cover.
                if (((mCurrTime - mLastTime) > 30) || ((xMove * xMove) > 36))
                {
                    mLastTime = mCurrTime;
                    mXDrawLast = _x;
                    run();
                }
            }

            /// <summary>
            /// Stops the animation smooth.
            /// </summary>
            public virtual void stopSmooth()
            {
                int firstScroll = mScrollPosX;
                int stopScrollPos = 0;
                int slotPos = 0;

                // The target scroll is one frame width toward the next page, or less on a partial
                // last page so that it stops at mTableEnd.
                if (mScrollPosX < 0 && (This.mPageIdx < (This.mNumberOfPages - 1)))
                {
                    // scrolling next page
                    stopScrollPos -= This.mFrame.mWidth;
                    // x position, in the table image, of the page being entered.
                    slotPos = This.mTableBegin + ((This.mPageIdx + 1) * This.mFrame.mWidth);
                    if (((slotPos + This.mFrame.mWidth) >= (This.mTableEnd + 10)))
                    {// this is the last page, see if it fits in...
                        if (slotPos < (outerInstance.mTableEnd - 10))
                        {
                            stopScrollPos = 0;
                            stopScrollPos -= This.mTableEnd - slotPos;
                        }
                    }
                }
                else if (mScrollPosX > 0 && (This.mPageIdx > 0))
                {
                    // scrolling previous page
                    stopScrollPos += This.mFrame.mWidth;
                    slotPos = (This.mPageIdx + 1) * This.mFrame.mWidth;
                    if (((slotPos + This.mFrame.mWidth) >= (This.mTableEnd + 10)))
                    {// this is the first page, see if it fits in...
                        if (slotPos < (outerInstance.mTableEnd - 10))
                        {
                            stopScrollPos = 0;
                            stopScrollPos += This.mTableEnd - slotPos;
                        }
                    }
                }
                // Eases from the released offset to the target. When neither branch applies the
                // target stays 0, so the table snaps back to the current page.
                mValueTranslator = new AnimationValueTranslator(firstScroll, stopScrollPos);
                // The duration equals the distance in pixels. Released at -100 with a target of
                // -320, it lasts 220.
                int duration = MathJava.abs(stopScrollPos - firstScroll);
                setDuration(duration, 2);
                run();
            }

            /// <summary>
            /// Detects a pressed gesture
            /// </summary>
            public override void pointerPressed(int x, int y)
            {
                // nothing todo
            }

            /// <summary>
            /// Detects the dragged gesture.
            /// </summary>
            /// <param name="_x">
            /// the current x position of the pointer.
            /// </param>
            /// <param name="_y">
            /// the current y position of the pointer.
            /// </param>
            public override void pointerDragged(int _x, int _y)
            {
                // Leaving the frame vertically ends the drag once. mStopAnimation keeps later drag
                // events from restarting the snap or moving the image.
                if ((mFrame.mStart_YPosition > _y) || (_y > mFrame.mEnd_YPosition))
                {
                    if (!mStopAnimation)
                    {
                        This.mHasPressedImage = false;
                        mStopAnimation = true;
                        stopSmooth();
                    }
                }
                else
                {
                    if(!mStopAnimation)
                        animate(_x);
                }
            }

            /// <summary>
            /// Detects the released gesture.
            /// </summary>
            /// <param name="x">the current x position of the release point.</param>
            /// <param name="y">the current y position of the release point.</param>
            public override void pointerReleased(int x, int y)
            {
                // Releasing the finger snaps the table to the target page.
                stopSmooth();
            }
        }
    }
}
