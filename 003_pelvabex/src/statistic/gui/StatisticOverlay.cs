using System;
using java;
using System.Threading;
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.track;
using pelvabex.apps.common;
using pelvabex.util;
using pelvabex.location;
using pelvabex.map;
using java.util;

namespace pelvabex.statistic.gui
{
    /**
	 * The StatisticOverlay implements logic to draw the information about the given
	 * TrackStatistic at the visiable map screen. Besides there are buttons to start
	 * or to stop counting and to open the properties.
	 */
    public abstract class StatisticOverlay : java.lang.ObjectJava, Component, IStatisticOverlay
    {
        /// <summary>
        /// Divisor for per-mille factors; for example, mOverlayStartY is height * 750 / 1000, so an
        /// 800 px high screen starts the overlay at y 600.
        /// </summary>
        public const int SCALE = 1000;

        /// <summary>
        /// Used twice: as a per-mille factor for the inner rectangle's side margin (width * 20 /
        /// 1000) and as the stored value mOuterRect[7].
        /// </summary>
        public const int OUTER_BAR = 20;
        /// <summary>
        /// setOffset adds this to the y it receives to form mMenuOffset.
        /// </summary>
        public const int MENU_BAR = 15;//BEWARE OF SETOFFSET !!!!
        /// <summary>
        /// Compared with the squared horizontal drag distance in pointerDragged, so for whole
        /// pixels a drag must move at least 7 px (49 &gt; 40, 36 is not).
        /// </summary>
        public const int THRESHOLD = 40;

        /// <summary>
        /// Plain 0xRRGGBB colours used for the strip background and its grid lines.
        /// </summary>
        public const int COLOUR_BLACK = 0x000000;
        public const int COLOUR_WHITE = 0xffffff;
        public const int COLOUR_GRAY = 0xd1d1d1;

        /// <summary>
        /// Per-mille fractions of the screen height at which the overlay's top edge sits; initSize
        /// picks one per screen width and stores the result in mOverlayStartY.
        /// </summary>
        public const int COCKPIT_SIZE_TINER = 765;
        public const int COCKPIT_SIZE_TINY = 750;
        public const int COCKPIT_SIZE_SMALLER = 725;
        public const int COCKPIT_SIZE_SMALL = 700;
        public const int COCKPIT_SIZE_NORMAL = 650;

        /// <summary>
        /// Font sizes that initSize assigns to mFontSize and mValueFontSize; FONT_SIZE_HUGEST is
        /// also taken off the graph height in setGraph.
        /// </summary>
        public const int FONT_SIZE_TINER = 7;
        public const int FONT_SIZE_TINY = 8;
        public const int FONT_SIZE_SMALLER = 10;
        public const int FONT_SIZE_SMALL = 12;
        public const int FONT_SIZE_NORMAL = 15;

        public const int FONT_SIZE_HUGE = 18;
        public const int FONT_SIZE_HUGER = 25;
        public const int FONT_SIZE_HUGEST = 30;

        /// <summary>
        /// Extra vertical offsets for landscape; setViewMode adds mLandscapeOffset to mMenuOffset,
        /// and initSize assigns the same numbers as literals.
        /// </summary>
        public const int LANDSCAPE_OFFSET_TINY = 5;
        public const int LANDSCAPE_OFFSET_SMALL = 7;
        public const int LANDSCAPE_OFFSET_NORMAL = 8;
        public const int LANDSCAPE_OFFSET_HUGE = 10;

        /// <summary>
        /// Name alignment offsets; mAlignXName is added to the name x positions in mString, and
        /// mAlignYName is taken off the portrait bottom positions.
        /// </summary>
        public const int ALIGN_X_NAME_TINY = 5;
        public const int ALIGN_X_NAME_SMALLER = 7;
        public const int ALIGN_X_NAME_SMALL = 10;
        public const int ALIGN_X_NAME_NORMAL = 15;
        public const int ALIGN_Y_NAME_TINY = 5;
        public const int ALIGN_Y_NAME_SMALL = 7;
        public const int ALIGN_Y_NAME_NORMAL = 10;

        //dimension info
        public int mHight, mWidth;
        /// <summary>
        /// mOuterRect holds {left, top, width, height down to the screen bottom, x where the button
        /// strip begins, lowered top of the left part, x where the slope begins, OUTER_BAR, y just
        /// under the buttons}; mInnerRect holds {x, y, width, height, right x, bottom y} of the
        /// table area.
        /// </summary>
        public int[] mOuterRect, mInnerRect;
        /// <summary>
        /// mTableLineHor is the horizontal divider at half the inner height, and it is only built
        /// in portrait. mTableLineVer is the vertical divider at the screen centre. pointerPressed
        /// uses [1] and [0] of these to pick a portrait cell.
        /// </summary>
        public int[] mTableLineHor, mTableLineVer;
        /// <summary>
        /// x,y pairs per menu item at indices 2i and 2i+1; drawItems draws the start/stop image at
        /// pair 0 and the properties image at pair 1.
        /// </summary>
        public int[] mIcon;
        /// <summary>
        /// x at the last press; pointerDragged and MoveAnimation measure the drag distance from it.
        /// </summary>
        public int mDraggedX;
        /// <summary>
        /// Layout offsets relative to a page's left edge inside the strip; the layout of the slots
        /// differs by orientation, see createPotraitTable and createLandscapeTable.
        /// </summary>
        public int[] mString;
        /// <summary>
        /// Overlay top before mOffset is subtracted; the create methods use mOverlayStartY -
        /// mOffset as the actual top.
        /// </summary>
        public int mOverlayStartY;

        //values
        public int mCurIdx;
        /// <summary>
        /// mCurIdx is the pressed menu item and mInfoCurIdx is the pressed cell (0..3 portrait,
        /// 0..2 landscape); -1 means none for both.
        /// </summary>
        public int mInfoCurIdx;
        /// <summary>
        /// Counts of values in the provider, of menu items and of pages including any graph page.
        /// </summary>
        public int mNumberOfValues, mNumberOfItems, mNumberOfPages;
        /// <summary>
        /// mMenuOffset comes from setOffset, or defaults to 80 in initSize; setViewMode derives
        /// mOffset from it, adding mLandscapeOffset in landscape.
        /// </summary>
        public int mOffset, mMenuOffset;
        public int mPage_Width, mPage_Height;
        /// <summary>
        /// mImage_Width is the full strip width; mTable_End is the strip x where the last table
        /// page ends, which is where the graph page is drawn.
        /// </summary>
        public int mImage_Width, mTable_Start, mTable_End;
        public int mStatValue_Width;
        /// <summary>
        /// Half and third measures of a page; the half values are zero in landscape and the third
        /// values are zero in portrait.
        /// </summary>
        public int mPage_Width_Half, mPage_Height_Half, mPage_Width_Drittle, mPage_Width_TwoDrittle;
        /// <summary>
        /// mViewMode is set to 1 or 2 by initSize and compared with the PhoneOrientation view-mode
        /// constants; it is -1 until initSize runs.
        /// </summary>
        public int mFontSize, mValueFontSize, mLandscapeOffset, mAlignXName, mAlignYName, mViewMode;
        /// <summary>
        /// mStatisticValueIdx[page][cell] is an index into mStatisticValues or -1 for an empty
        /// cell; mStatisticPageIdx[page] is {start x, end x} of that page in the strip.
        /// </summary>
        public int[][] mStatisticValueIdx, mStatisticPageIdx;
        /// <summary>
        /// One-based page number; code indexes the tables with mCurrentPage - 1.
        /// </summary>
        public int mCurrentPage;
        /// <summary>
        /// Milliseconds added up by process since the last automatic page change.
        /// </summary>
        public long mThreadClock;
        /// <summary>
        /// Time of a press inside a table cell, used for the 800 ms long press; 0 means no press is
        /// pending.
        /// </summary>
        public long mHoldTime;

        //booleans
        public bool mEnabled, mThreadLoop, mHasPressedImage;
        /// <summary>
        /// mWaiting is set by stop and cleared by start; mAnimation is true while a MoveAnimation
        /// runs and blocks automatic page changes.
        /// </summary>
        public bool mWaiting, mAnimation, mShortNameEnabled;

        //objects
        public MenuBarItem[] mItems;
        public IStatisticProvider mStatisticProvider;
        /// <summary>
        /// Values fetched from the provider in setTables; they are cast to AStatisticValue wherever
        /// they are read.
        /// </summary>
        public object[] mStatisticValues;
        public AStatisticValue mCalorien;
        public Track mOpenTrack;
        public CanvasLayer mCanvasLayer;
        /// <summary>
        /// Altitude graph; it is non-null only in portrait with a suitable open track, and then it
        /// occupies the last page.
        /// </summary>
        public TrackGraph mGraph;

        /// <summary>
        /// The off-screen strip holding all pages; setting it to null forces draw to build it again
        /// at the current size.
        /// </summary>
        public Image mStatisticImage;
        public Image mPropertyImage;
        public Image mStartImage;
        public Image mStopImage;

        /// <summary>
        /// Timer created by start and cancelled by stop.
        /// </summary>
        public java.util.Timer mTimer;

        /// <summary>
        /// Called by pointerReleased with the pressed item; its return value is not used there.
        /// </summary>
        public abstract int onMenuItemSelected(MenuBarItem item);

        /// <summary>
        /// Resets every field; mCurrentPage starts at 1 because pages are one-based, and mViewMode
        /// starts at -1 until initSize decides the orientation.
        /// </summary>
        private void initMembers()
        {
            this.mHight = 0;
            this.mWidth = 0;
            this.mOuterRect = null;
            this.mInnerRect = null;
            this.mTableLineHor = null;
            this.mTableLineVer = null;
            this.mIcon = null;
            this.mString = null;
            this.mOverlayStartY = 0;
            this.mCurIdx = -1;
            this.mInfoCurIdx = -1;
            this.mNumberOfValues = 0;
            this.mNumberOfItems = 0;
            this.mNumberOfPages = 0;
            this.mOffset = 0;
            this.mMenuOffset = 0;
            this.mPage_Width = 0;
            this.mPage_Height = 0;
            this.mImage_Width = 0;
            this.mTable_Start = 0;
            this.mTable_End = 0;
            this.mStatValue_Width = 0;
            this.mPage_Width_Half = 0;
            this.mPage_Height_Half = 0;
            this.mPage_Width_Drittle = 0;
            this.mPage_Width_TwoDrittle = 0;
            this.mFontSize = 0;
            this.mValueFontSize = 0;
            this.mLandscapeOffset = 0;
            this.mAlignXName = 0;
            this.mAlignYName = 0;
            this.mViewMode = -1;
            this.mStatisticValueIdx = null;
            this.mStatisticPageIdx = null;
            this.mCurrentPage = 1;
            this.mThreadClock = 0;
            this.mHoldTime = 0;
            this.mEnabled = false;
            this.mThreadLoop = false;
            this.mHasPressedImage = false;
            this.mWaiting = false;
            this.mAnimation = false;
            this.mShortNameEnabled = false;
            this.mItems = null;
            this.mStatisticProvider = null;
            this.mStatisticValues = null;
            this.mCalorien = null;
            this.mOpenTrack = null;
            this.mCanvasLayer = null;
            this.mGraph = null;
            this.mStatisticImage = null;
            this.mPropertyImage = null;
            this.mStartImage = null;
            this.mStopImage = null;
        }

        /**
		 * The constructor of the StatisticOverlay.
		 */
        public StatisticOverlay(MenuBarItem[] _buttons, CanvasLayer _layer)
        {
            // Must run before the assignments below, since it resets the same fields to their
            // defaults.
            initMembers();
            this.mItems = _buttons;
            // _buttons must not be null because its Length is read at once.
            this.mNumberOfItems = _buttons.Length;

            // The provider is a shared instance; draw, drawItems and setTables all query it.
            this.mStatisticProvider = StatisticProvider.getInstance();
            this.mCanvasLayer = _layer;

            // Loads the start, stop and properties icons; drawItems needs all three.
            if (mPropertyImage == null)
            {
                mPropertyImage = Icons.getIcon("e_prop.png");
                mStartImage = Icons.getIcon("statistic_start.png");
                mStopImage = Icons.getIcon("statistic_stop.png");
            }

            this.mThreadLoop = true;
        }

        /// <summary>
        /// Static and so shared by every overlay; the create methods overwrite it with the first
        /// item's icon height + 5, so a 40 px icon gives 45.
        /// </summary>
        public static int HIGHT_PLUS = 55;
        public static long SECOND = 1000;
        /// <summary>
        /// Cells per page; setViewMode sets it to 4 in portrait and 3 in landscape, and because it
        /// is static every instance sees the latest value.
        /// </summary>
        public static int MAXCELL = 4;
        /// <summary>
        /// Timer period in milliseconds, and also the amount process adds to mThreadClock per tick.
        /// </summary>
        public static long INTERRUPT = 1000; //milliseconds

        /**
		 * This method returns the reference of the IStatisticProvider.
		 */
        public virtual IStatisticProvider getProvider()
        {
            return this.mStatisticProvider;
        }

        /**
		 * This method initializes the size of the StatisticOverlay with the given parameters.
		 */
        public virtual void initSize(int _width, int _hight)
        {
            // Works out the orientation and sizes, then builds the geometry and tables; width and
            // height are screen pixels.
            mHight = _hight;
            mWidth = _width;

            // Strictly taller than wide is mode 1; a square screen counts as mode 2, which also
            // drops the graph because the graph lives only in portrait.
            if (mHight > mWidth)
                mViewMode = 1;
            else
            {
                mViewMode = 2;
                if (mGraph != null)
                    mGraph = null;
            }

            // Despite its name, fontsize receives a COCKPIT_SIZE per-mille factor for the overlay
            // top. For example, a portrait width of 400 takes the > 350 branch: font 15, value
            // font 25 and factor 700.
            int fontsize = 0;
            if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_PORTRAIT)
            {
                // Portrait thresholds use strict >, while the landscape thresholds below use >=.
                if (_width > 450)
                {
                    this.mFontSize = 15;
                    this.mValueFontSize = FONT_SIZE_HUGEST;
                    this.mAlignXName = ALIGN_X_NAME_TINY;
                    this.mAlignYName = ALIGN_Y_NAME_NORMAL;
                    fontsize = COCKPIT_SIZE_TINY;
                    mShortNameEnabled = false;
                }
                else if (_width > 350)
                {
                    this.mFontSize = 15;
                    this.mValueFontSize = FONT_SIZE_HUGER;
                    this.mAlignXName = ALIGN_X_NAME_TINY;
                    this.mAlignYName = ALIGN_Y_NAME_NORMAL;
                    fontsize = COCKPIT_SIZE_SMALL;
                    mShortNameEnabled = false;
                }
                else if (_width > 250)
                {
                    this.mFontSize = 10;
                    this.mValueFontSize = FONT_SIZE_HUGE;
                    this.mAlignXName = ALIGN_X_NAME_TINY;
                    this.mAlignYName = ALIGN_Y_NAME_SMALL;
                    fontsize = COCKPIT_SIZE_SMALL;
                    mShortNameEnabled = false;
                }
                else
                {
                    this.mFontSize = 8;
                    this.mValueFontSize = FONT_SIZE_NORMAL;
                    this.mAlignXName = ALIGN_X_NAME_SMALL;
                    this.mAlignYName = ALIGN_Y_NAME_TINY;
                    fontsize = COCKPIT_SIZE_NORMAL;
                    // Only the narrowest portrait and landscape branches set mShortNameEnabled.
                    mShortNameEnabled = true;
                }
                mLandscapeOffset = 0;
            }
            else
            {
                // A landscape width of 800 or more gets value font 25, landscape offset 10 and
                // factor 750.
                if (_width >= 800)
                {
                    this.mFontSize = 15;
                    this.mValueFontSize = FONT_SIZE_HUGER;
                    this.mLandscapeOffset = 10;
                    this.mAlignXName = 0;
                    this.mAlignYName = 0;
                    fontsize = COCKPIT_SIZE_TINY;
                    mShortNameEnabled = false;
                }
                else if (_width >= 600)
                {
                    this.mFontSize = FONT_SIZE_SMALL;
                    this.mValueFontSize = FONT_SIZE_HUGE;
                    this.mLandscapeOffset = 8;
                    this.mAlignXName = 0;
                    this.mAlignYName = 0;
                    fontsize = COCKPIT_SIZE_TINY;
                    mShortNameEnabled = false;
                }
                else if (_width >= 400)
                {
                    this.mFontSize = 10;
                    this.mValueFontSize = FONT_SIZE_HUGE;
                    this.mLandscapeOffset = 7;
                    this.mAlignXName = 5;
                    this.mAlignYName = 0;
                    fontsize = COCKPIT_SIZE_SMALLER;
                    mShortNameEnabled = false;
                }
                else
                {
                    this.mFontSize = 8;
                    this.mValueFontSize = FONT_SIZE_SMALL;
                    this.mLandscapeOffset = 5;
                    this.mAlignXName = 15;
                    this.mAlignYName = 0;
                    fontsize = COCKPIT_SIZE_NORMAL;
                    mShortNameEnabled = true;
                }
            }
            // Drops the strip so the next draw creates it at the new size.
            mStatisticImage = null;
            this.mOverlayStartY = (this.mHight * fontsize) / SCALE;

            // With a zero or negative size the layout is skipped and the overlay stays disabled,
            // so contains reports false.
            if (this.mWidth <= 0 || this.mHight <= 0)
            {
                this.mEnabled = false;
                return;
            }

            // The 80 px default applies only when setOffset has not yet set an offset.
            if (mMenuOffset == 0)
                mMenuOffset = 80;

            // The order matters: setViewMode builds mInnerRect and the page sizes, setGraph reads
            // mInnerRect for the graph bounds, and setTables needs both the page width and mGraph
            // to count and place the pages.
            setViewMode();
            if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_PORTRAIT)
                setGraph();
            setTables();
        }

        /**
		 * This methods draws the StatisticOverlay at the Graphics or Bind it to the StatisticImage.
		 */
        public virtual bool draw(Graphics _g)
        {
            // Paints the background and buttons first, then copies the current page window over
            // the inner rectangle; returns true in every case.
            drawBG(_g);
            this.drawItems(_g);
            // The whole strip is rebuilt when it does not exist or the provider reports a new
            // value; otherwise only the graph page is refreshed, and only while it is the page on
            // show.
            if (this.mStatisticImage == null || mStatisticProvider.hasNewValue())
                drawImage(_g, 0);
            else if (mGraph != null && mCurrentPage == mNumberOfPages)
                this.drawGraph(null);

            // The source x is the current page's end minus one page width. For full pages this
            // equals the page start. For a shortened last page the window reaches back: with width
            // 400 and a last page ending at 1000 instead of 1200, x is 600, so the window shows
            // the right half of the previous page and then the last page.
            _g.drawRegion(mStatisticImage, mStatisticPageIdx[mCurrentPage - 1][1] - mPage_Width, 0, mPage_Width, mPage_Height, Sprite.TRANS_NONE, mInnerRect[0], mInnerRect[1], Graphics.TOP | Graphics.LEFT);

            return true;
        }

        /**
		 * This methods draws the Background and the overlaying buttons.
		 */
        public virtual void drawBG(Graphics _g)
        {
            // 0xC0 in the top byte makes the grey fill partly transparent over the map.
            GraphicsEx.setAlphaColor(_g, unchecked((int)0xC0E0E0E0));
            // The left part starts at the lowered top mOuterRect[5] and the right part at
            // mOuterRect[1] under the buttons; the triangle fills the slope between ([6],[5]) and
            // ([4],[1]).
            _g.fillRect(mOuterRect[0], mOuterRect[5], mOuterRect[4], mOuterRect[3]);
            _g.fillRect(mOuterRect[4], mOuterRect[1], mWidth - mOuterRect[4], mOuterRect[3]);
            _g.fillTriangle(mOuterRect[6], mOuterRect[5], mOuterRect[4], mOuterRect[5], mOuterRect[4], mOuterRect[1]);
        }

        public virtual void drawGraph(Graphics _g)
        {
            // A null Graphics means draw into the strip, which is how draw refreshes only the
            // graph page.
            if (_g == null)
            {
                _g = mStatisticImage.getGraphics();
                if (_g == null)
                    return;
            }

            // The marker position is the distance along the open track to the current map
            // location, or 0 when there is no location or no open track.
            Coordinate coord = Application.getInstance().getMap().getLocation();
            if (coord != null && mOpenTrack != null)
                mGraph.setPos((float)mOpenTrack.mTrackStatistic.getTrackLength(coord));
            else
                mGraph.setPos(0);

            // Clears one page width starting at mTable_End, which is where the graph page lies in
            // the strip.
            _g.setColor(COLOUR_WHITE);
            _g.fillRect(mTable_End, 0, mPage_Width, mPage_Height);

            mGraph.draw(mTable_End, 3, _g); //3 for line width of position
        }

        public virtual void drawItems(Graphics _g)
        {
            // Shows the stop icon while the provider is counting and the start icon otherwise;
            // mIcon must hold at least two x,y pairs.
            if (mStatisticProvider.isStarted())
                _g.drawImage(mStopImage, mIcon[0], mIcon[1], Graphics.TOP | Graphics.LEFT);
            else
                _g.drawImage(mStartImage, mIcon[0], mIcon[1], Graphics.TOP | Graphics.LEFT);

            _g.drawImage(mPropertyImage, mIcon[2], mIcon[3], Graphics.TOP | Graphics.LEFT);
        }

        public virtual void drawImage(Graphics _g, int _offset)
        {
            // The strip is created once at mImage_Width by mPage_Height and reused until something
            // sets it to null.
            if (mStatisticImage == null)
            {
                mStatisticImage = Image.createImage(this.mImage_Width, this.mPage_Height);
            }
            Graphics image_g = mStatisticImage.getGraphics();

            image_g.setColor(COLOUR_WHITE);
            image_g.fillRect(0, 0, mImage_Width, mPage_Height);
            image_g.setColor(COLOUR_GRAY);

            // In portrait a horizontal divider at half height runs across all table pages, from
            // the first page start (x = mPage_Width) to mTable_End.
            if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_PORTRAIT)
                image_g.drawLine(mPage_Width, mPage_Height_Half, mTable_End, mPage_Height_Half);

            image_g.drawLine(mPage_Width, 0, mPage_Width, mPage_Height);

            Image img = null;
            AStatisticValue val = null;
            // Table pages get grid lines and cells; the graph page, which is the last page when
            // mGraph exists, is drawn by drawGraph instead.
            for (int page = 0; page < mNumberOfPages; page++)
            {
                if (mGraph == null || (mGraph != null && page < mNumberOfPages - 1))
                {
                    image_g.setColor(COLOUR_GRAY);
                    if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_PORTRAIT)
                    {
                        image_g.drawLine(mStatisticPageIdx[page][0] + mPage_Width_Half, 0, mStatisticPageIdx[page][0] + mPage_Width_Half, mPage_Height);
                        // The right border is drawn only when the page has its full width; a last
                        // page shortened by half gets no border.
                        if ((mStatisticPageIdx[page][0] + mPage_Width) <= mStatisticPageIdx[page][1])
                            image_g.drawLine(mStatisticPageIdx[page][0] + mPage_Width, 0, mStatisticPageIdx[page][0] + mPage_Width, mPage_Height);
                    }
                    else
                    {
                        /*if the page is not the last draw normal*/
                        if (page != mNumberOfPages - 1)
                        {
                            image_g.drawLine(mPage_Width_Drittle + mStatisticPageIdx[page][0], 0, mPage_Width_Drittle + mStatisticPageIdx[page][0], mPage_Height);
                            image_g.drawLine((mPage_Width_Drittle + mPage_Width_Drittle) + mStatisticPageIdx[page][0], 0, (mPage_Width_Drittle + mPage_Width_Drittle) + mStatisticPageIdx[page][0], mPage_Height);
                            image_g.drawLine(mPage_Width + mStatisticPageIdx[page][0], 0, mPage_Width + mStatisticPageIdx[page][0], mPage_Height);
                        }
                        else
                        {
                            // The remainder gives the number of used columns on the last landscape
                            // page: 1 draws one divider, 2 draws two, and 0 (a full page) draws
                            // all three lines.
                            int lastcol = mNumberOfValues % (MAXCELL);
                            image_g.drawLine(mPage_Width_Drittle + mStatisticPageIdx[page][0], 0, mPage_Width_Drittle + mStatisticPageIdx[page][0], mPage_Height);
                            if (lastcol == 2)
                                image_g.drawLine((mPage_Width_Drittle + mPage_Width_Drittle) + mStatisticPageIdx[page][0], 0, (mPage_Width_Drittle + mPage_Width_Drittle) + mStatisticPageIdx[page][0], mPage_Height);
                            else if (lastcol == 0)
                            {
                                image_g.drawLine((mPage_Width_Drittle + mPage_Width_Drittle) + mStatisticPageIdx[page][0], 0, (mPage_Width_Drittle + mPage_Width_Drittle) + mStatisticPageIdx[page][0], mPage_Height);
                                image_g.drawLine(mPage_Width + mStatisticPageIdx[page][0], 0, mPage_Width + mStatisticPageIdx[page][0], mPage_Height);
                            }
                        }
                    }

                    image_g.setColor(GuiMaster.MENU_COLOR);
                    // Cells with index -1 are skipped. In portrait, cells 0 and 1 form the left
                    // column (top, bottom) and cells 2 and 3 the right column, which is the same
                    // order pointerPressed uses.
                    for (int i = 0; i < MAXCELL; i++)
                    {
                        if (mStatisticValueIdx[page][i] != -1)
                        {
                            val = (AStatisticValue)mStatisticValues[mStatisticValueIdx[page][i]];
                            img = val.getImage();
                            if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_PORTRAIT)
                            {
                                if (i < 2)
                                {
                                    if (i == 0)
                                        image_g.drawImage(img, mString[8] + mStatisticPageIdx[page][0], mString[10], Graphics.TOP | Graphics.LEFT);
                                    else
                                        image_g.drawImage(img, mString[8] + mStatisticPageIdx[page][0], mString[11], Graphics.TOP | Graphics.LEFT);
                                }
                                else
                                {
                                    if (i == 2)
                                        image_g.drawImage(img, mString[9] + mStatisticPageIdx[page][0], mString[10], Graphics.TOP | Graphics.LEFT);
                                    else
                                        image_g.drawImage(img, mString[9] + mStatisticPageIdx[page][0], mString[11], Graphics.TOP | Graphics.LEFT);
                                }
                            }
                            else
                                image_g.drawImage(img, mString[6 + i] + mStatisticPageIdx[page][0], mString[9], Graphics.TOP | Graphics.LEFT);

                            image_g.setFont(GuiMaster.FONT_LARGE_BOLD);
                            // Value text goes at mString[2i], mString[2i+1]; these pairs are the
                            // cell origins set up by the create methods.
                            image_g.drawString(val.getFromatedValue(), mString[i * 2] + mStatisticPageIdx[page][0], mString[i * 2 + 1], Graphics.TOP | Graphics.LEFT);
                        }
                    }
                }
                else
                    drawGraph(image_g);
            }
        }

        /**
		 * @return returns always 0
		 */
        public virtual int keyAction(int key, int key_code)
        {
            return 0;
        }

        /**
		 * @return returns always null
		 */
        public virtual String getTxt()
        {
            return null;
        }

        /**
		 * empty method
		 */
        public virtual void update()
        {
            return;
        }

        public virtual void valueChange()
        {
            // Drops the strip and rebuilds the tables from the provider's current value list; this
            // also resets mCurrentPage to 1.
            this.mStatisticImage = null;
            setTables();
        }

        /**
		 * This method checks whether pressed point is inside the the Overlay or not.
		 * If it is inside the overlay we can check if the some buttons are pressed or not
		 * besides it tooks care of the rolling table.
		 */
        public virtual bool pointerPressed(int x, int y)
        {
            // Remembers x so that a later drag can measure its distance.
            this.mDraggedX = x;
            // At or above the inner top is the button area. A press exactly on mInnerRect[1] lands
            // here, so the next branch's >= never matches equality.
            if (y <= mInnerRect[1])
            {
                MenuBarItem item = null;
                for (int i = 0; i < mItems.Length; i++)
                {
                    item = mItems[i];
                    // The first enabled item whose click region contains the point wins; the
                    // action fires later in pointerReleased.
                    if (item.mEnabled && item.mClickRegion != null && item.mClickRegion.contains(x, y))
                    {
                        this.mCurIdx = i;
                        GraphicsEx.click();
                        return true;
                    }
                }
                mCurIdx = -1;
                return false;
            }
            else if (y >= mInnerRect[1] && y < mInnerRect[5])
            {
                // Marks the press as inside the table, which pointerDragged needs before it will
                // start a scroll animation.
                this.mHasPressedImage = true;
                // Cells are resolved only on table pages; on the graph page no cell is chosen and
                // the press returns false.
                if (mGraph == null || (mGraph != null && mCurrentPage != mNumberOfPages))
                {
                    if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_PORTRAIT)
                    {
                        if (x <= mTableLineVer[0])
                        {
                            if (y <= mTableLineHor[1])
                                this.mInfoCurIdx = 0;
                            else
                                this.mInfoCurIdx = 1;
                        }
                        else
                        {
                            if (y <= mTableLineHor[1])
                                this.mInfoCurIdx = 2;
                            else
                                this.mInfoCurIdx = 3;
                        }
                    }
                    else
                    {
                        // Landscape columns are chosen by comparing x with one and two thirds of
                        // the page width.
                        if (x <= mPage_Width_Drittle)
                            mInfoCurIdx = 0;
                        else if (x <= mPage_Width_TwoDrittle)
                            mInfoCurIdx = 1;
                        else
                            mInfoCurIdx = 2;
                    }
                    // Starts the long-press clock that process checks against 800 ms.
                    mHoldTime = System.SystemJava.currentTimeMillis();
                    return true;
                }
                else
                {
                    mInfoCurIdx = -1;
                    mHoldTime = 0;
                    return false;
                }
            }
            else
            {
                // A press below the table clears all press state.
                this.mCurIdx = -1;
                this.mInfoCurIdx = -1;
                mHoldTime = 0;
                return false;
            }
        }

        /**
		 * This method checks whether the needed buttons are released or not.
		 */
        public virtual bool pointerReleased(int _x, int _y)
        {
            // Clears any pending long press so process does not show info after the finger is
            // lifted.
            this.mHasPressedImage = false;
            if (mInfoCurIdx != -1)
            {
                mInfoCurIdx = -1;
                mHoldTime = 0;
            }
            if (this.mCurIdx != -1)
            {
                // The pressed button fires on release without the release point being checked
                // against its region.
                this.onMenuItemSelected(this.mItems[this.mCurIdx]);
                this.mCurIdx = -1;
                return true;
            }
            return false;
        }

        /**
		 * This methods handles the Slide image Animation
		 * until it is released.
		 */
        public virtual bool pointerDragged(int _x, int _y)
        {
            // The alias is passed to MoveAnimation as its outer instance, so both of the
            // animation's overlay references point to this overlay.
            StatisticOverlay This = this;

            int dragged = _x - mDraggedX;
            // Squared distance, so a drag in either direction counts; small jitter below the
            // threshold is ignored.
            if ((dragged * dragged) > THRESHOLD)
            {
                // Any real drag cancels a pending long press.
                if (mInfoCurIdx != -1)
                {
                    mInfoCurIdx = -1;
                    mHoldTime = 0;
                }

                if (mHasPressedImage)
                {
                    Animation anim = (Animation)GuiMaster.getInstance().mLayerCanvas.getCurrentAnimation();
                    // A new animation is started only when the canvas has none that is alive;
                    // later drag events go to the running animation.
                    if (anim == null || !anim.isAlive())
                    {
                        // Blocks automatic page changes in process until MoveAnimation.release
                        // clears the flag.
                        this.mAnimation = true;
                        anim = new StatisticOverlay.MoveAnimation(this, mInnerRect[0], mInnerRect[1], mInnerRect[2], mInnerRect[3], 10000, Animation.DURATION_ALWAYS, This);
                        GuiMaster.getInstance().mLayerCanvas.getTopLayer().setAnimation(anim);
                    }
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// The two-point pointer variants do nothing.
        /// </summary>
        public virtual void pointerPressed(int x1, int y1, int x2, int y2)
        {
        }

        public virtual void pointerReleased(int x1, int y1, int x2, int y2)
        {
        }

        public virtual void pointerDragged(int x1, int y1, int x2, int y2)
        {
        }

        /**
		 * This method sets the offset where the StatisticOverlay should start drawing.
		 */
        public virtual void setOffset(int y)
        {
            // Only the geometry is rebuilt here; the page tables and strip keep their values until
            // setTables or valueChange runs.
            mMenuOffset = y + MENU_BAR;
            setViewMode();
        }

        /**
		 * This method enables the StatisticOverlay to draw itself if it's true.
		 * @param _en true will enable the StatisticOverlay false will disable.
		 */
        public virtual void setEnabled(bool _en)
        {
            this.mEnabled = _en;
        }

        /**
		 * @return returns whether the StatisticOverlay is enabled or not.
		 */
        public virtual bool isEnabled()
        {
            return this.mEnabled;
        }

        /**
		 * This methods stops rolling table thread.
		 */
        public virtual void stop()
        {
            // With mWaiting set, process never changes the page; cancelling and clearing the timer
            // lets start create a new one.
            this.mWaiting = true;
            if (this.mTimer != null)
            {
                this.mTimer.cancel();
                this.mTimer = null;
            }
        }

        /**
		 * This methods starts the rolling table thread.
		 */
        public virtual void start()
        {
            StatisticOverlay This = this;
            // Refreshes the graph to match the current orientation before rebuilding the tables,
            // since setTables counts the graph page.
            if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_PORTRAIT)
                setGraph();
            else if (mGraph != null)
            {
                mGraph = null;
                mStatisticImage = null;
            }
            // Rebuilding the tables also puts mCurrentPage back to 1.
            setTables();

            try
            {
                this.mWaiting = false;
                Log.println("sss");
                this.mTimer = new java.util.Timer();
                java.util.TimerTask task = new StatisticOverlay.TimerTask__1(This);
                // Runs process at once and then every INTERRUPT ms on the timer's thread; any
                // exception while scheduling is only logged.
                this.mTimer.schedule(task, 0, INTERRUPT);
            }
            catch (System.Exception e77)
            {
                Log.logErrorNoUi(this.getClass().getName() + "12: " + System.ExceptionEx.getMessage(e77));
            }
        }

        public virtual bool contains(int _x, int _y)
        {
            // A disabled overlay never claims a point.
            if (!this.isEnabled())
                return false;
            // Left of the slope the panel begins at the lowered top [5], and right of it at [1];
            // either way the point must lie above the inner bottom.
            if (((_y > this.mOuterRect[5] && _x < this.mOuterRect[6]) || (_y > this.mOuterRect[1] && _x >= this.mOuterRect[6])) && _y < mInnerRect[5])
                return true;
            else
                return false;
        }

        /**
		 * This is de thread process of the StatisticOverlay. It constantly checks whether 
		 * the mInfo is pressed or not or if the needed time is reached to call AlertBox or
		 * start rolling the table.
		 */
        public virtual void process()
        {
            // Called on each timer tick; it either shows info for a long-held cell or counts time
            // toward an automatic page change.
            bool swap = false;
            bool draw = false;
            long holdtime = 800;
            int idx = -1;

            // Fires once a cell has been held for more than 800 ms.
            if (mHoldTime != 0 && mInfoCurIdx != -1 && mHoldTime < System.SystemJava.currentTimeMillis() - holdtime)
            {
                // On a full table page the pressed cell maps straight to the current page's value.
                if ((mGraph == null && mCurrentPage < mNumberOfPages) || (mGraph != null && mCurrentPage < mNumberOfPages - 1))
                {
                    idx = mStatisticValueIdx[mCurrentPage - 1][mInfoCurIdx];
                }
                else if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_PORTRAIT)
                {
                    // On a portrait last page: if it is wider than half a page, it is full width;
                    // otherwise the window shows the previous page's right column on the left. So
                    // the right column (2, 3) maps to this page's cells 0 and 1, and the left
                    // column to the previous page's cells 2 and 3. With 6 values, pressing
                    // top-left gives value 2.
                    if ((mStatisticPageIdx[mCurrentPage - 1][1] - mStatisticPageIdx[mCurrentPage - 1][0]) > mPage_Width_Half)
                        idx = mStatisticValueIdx[mCurrentPage - 1][mInfoCurIdx];
                    else
                    {
                        if (mInfoCurIdx > 1)
                            idx = mStatisticValueIdx[mCurrentPage - 1][mInfoCurIdx - 2];
                        else
                            idx = mStatisticValueIdx[mCurrentPage - 2][mInfoCurIdx + 2];
                    }
                }
                else
                {
                    // On a landscape last page the visible width decides the mapping. At about one
                    // third, the window shows [prev 1, prev 2, last 0]; at about two thirds, [prev
                    // 2, last 0, last 1]; 50 px of slack covers the rounding of thirds.
                    int curPage = mStatisticPageIdx[mCurrentPage - 1][1] - mStatisticPageIdx[mCurrentPage - 1][0];
                    if (curPage < (mPage_Width_Drittle + 50))
                    {
                        // The mCurrentPage > 1 guards stop the code from reading page -1; idx then
                        // stays -1 and no alert appears.
                        if (mInfoCurIdx == 2)
                            idx = mStatisticValueIdx[mCurrentPage - 1][0];
                        else if (mInfoCurIdx == 1 && mCurrentPage > 1)
                            idx = mStatisticValueIdx[mCurrentPage - 2][2];
                        else if (mCurrentPage > 1)
                            idx = mStatisticValueIdx[mCurrentPage - 2][1];
                    }
                    else if (curPage < (mPage_Width - 50))
                    {
                        if (mInfoCurIdx == 2)
                            idx = mStatisticValueIdx[mCurrentPage - 1][1];
                        else if (mInfoCurIdx == 1)
                            idx = mStatisticValueIdx[mCurrentPage - 1][0];
                        else if (mCurrentPage > 1)
                            idx = mStatisticValueIdx[mCurrentPage - 2][2];
                    }
                    else
                        idx = mStatisticValueIdx[mCurrentPage - 1][mInfoCurIdx];
                }
                // idx stays -1 when no value maps to the cell, and then no info box is shown.
                if (idx != -1)
                {
                    AlertBox.showInfo2(((AStatisticValue)mStatisticValues[idx]).getName(), ((AStatisticValue)mStatisticValues[idx]).getDescription());
                }
                mHoldTime = 0;
                mInfoCurIdx = -1;
            }
            else if (!mHasPressedImage && StatisticGeneralSettings.getInstance().mSwapping)
            {
                mThreadClock += INTERRUPT;
            }
            else
            {
                mThreadClock = 0;
            }

            // Each tick adds INTERRUPT ms, so a mSlideTime of 5000 changes the page on every fifth
            // tick.
            if (mThreadClock >= StatisticGeneralSettings.getInstance().mSlideTime)
            {
                draw = true;
                mThreadClock = 0;
            }


            // Returns unless a change is due or mWaiting is set; even then, nothing changes while
            // waiting.
            if (!draw && !mWaiting)
                return;
            draw = false;

            if (!mWaiting && !mAnimation && StatisticGeneralSettings.getInstance().mSwapping)
            {
                // Advances the page and wraps from the last page back to 1; a single page never
                // changes.
                if (mNumberOfPages <= 1)
                    swap = false;
                else if (mCurrentPage < mNumberOfPages)
                {
                    mCurrentPage++;
                    swap = true;
                }
                else
                {
                    mCurrentPage = 1;
                    swap = true;
                }
                if (swap && mCanvasLayer != null)
                {
                    // Only requests a repaint of the panel area; the new page appears when the
                    // canvas calls draw.
                    mCanvasLayer.repaint(mInnerRect[0], mOuterRect[1], mInnerRect[2], mOuterRect[3]);
                    swap = false;
                }
            }
        }

        /**
		 * This method sets the needed info about the mStatisticValues like
		 * the amount of pages, the indexes of the values.
		 */
        public virtual void setTables()
        {
            /*get the right AStatisticValue*/
            mStatisticValues = mStatisticProvider.getStatistcValues(1);
            mNumberOfValues = mStatisticValues.Length;

            /*calculate the amount of pages needed*/
            int lastcol = mNumberOfValues % (MAXCELL);
            if (lastcol == 0)
                mNumberOfPages = mNumberOfValues / MAXCELL;
            else
                mNumberOfPages = (mNumberOfValues / MAXCELL) + 1;
            if (mNumberOfPages == 0 && mGraph == null)
                mNumberOfPages = 1;
            else if (mGraph != null)
                mNumberOfPages++;

            /*setting the index of the values in each page and the length of the column*/
            this.mStatisticValueIdx = System.SystemJava.ArrayInit<int>(mNumberOfPages, MAXCELL);
            this.mStatisticPageIdx = System.SystemJava.ArrayInit<int>(mNumberOfPages, 2);
            for (int page = 0; page < mNumberOfPages; page++)
            {
                if (mGraph == null || (mGraph != null && page < mNumberOfPages - 1))
                {
                    for (int i = 0; i < MAXCELL; i++)
                    {
                        // Values fill the cells in order, so page index 1, cell 2 holds value 6;
                        // cells past the last value get -1.
                        if ((page * MAXCELL) + i < mNumberOfValues)
                            mStatisticValueIdx[page][i] = (page * MAXCELL) + i;
                        else
                            mStatisticValueIdx[page][i] = -1;
                    }
                }
                // Page p spans [W(p+1), W(p+2)], which leaves one empty page width before the
                // first page.
                mStatisticPageIdx[page][0] = mPage_Width * (page + 1);
                mStatisticPageIdx[page][1] = mPage_Width * (page + 2);
            }
            mCurrentPage = 1;

            /*set Width of the whole images*/
            mImage_Width = (mNumberOfPages + 2) * mPage_Width;

            /*set Endpoint of Table*/

            //Beware of Setting strange values to the last page column!!!
            if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_PORTRAIT)
            {
                // A portrait last page that uses only its left column (1 or 2 values) is shortened
                // by half a page, but only when there is more than one table page. With a graph,
                // the graph page is moved to start where the shortened table ends.
                if (lastcol != 0 && lastcol <= (MAXCELL / 2))
                {
                    if (mGraph == null && mNumberOfPages > 1)
                        mStatisticPageIdx[mNumberOfPages - 1][1] -= mPage_Width_Half;
                    else if (mGraph != null && mNumberOfPages > 2)
                    {
                        mStatisticPageIdx[mNumberOfPages - 2][1] -= mPage_Width_Half;
                        mStatisticPageIdx[mNumberOfPages - 1][0] = mStatisticPageIdx[mNumberOfPages - 2][1];
                        mStatisticPageIdx[mNumberOfPages - 1][1] = mStatisticPageIdx[mNumberOfPages - 1][0] + mPage_Width;
                    }
                }
                // mTable_End marks where the table ends; with a graph it is the end of the page
                // before the graph, or the graph page's start when that is the only page.
                if (mGraph == null)
                    mTable_End = mStatisticPageIdx[mNumberOfPages - 1][1];
                else
                {
                    if (mNumberOfPages > 1)
                        mTable_End = mStatisticPageIdx[mNumberOfPages - 2][1];
                    else
                        mTable_End = mStatisticPageIdx[mNumberOfPages - 1][0];
                }
            }
            else if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_LANDSCAPE)
            {
                // Landscape trims one third per empty cell: 4 values with 3 cells leave a
                // remainder of 1, so the end moves back two thirds. A single page is trimmed too.
                if (lastcol != 0)
                    mStatisticPageIdx[mNumberOfPages - 1][1] -= mPage_Width_Drittle * ((MAXCELL) - lastcol);

                mTable_End = mStatisticPageIdx[mNumberOfPages - 1][1];
            }
            else
                mTable_End = mStatisticPageIdx[mNumberOfPages - 1][1];
        }

        /**
		 * This method sets the screen dimensions depending on the screen orientation. 
		 */
        public virtual void setViewMode()
        {
            // MAXCELL must be set here before setTables runs, because setTables reads it to count
            // and fill the pages.
            if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_PORTRAIT)
            {
                MAXCELL = 4;
                mOffset = mMenuOffset;
                createPotraitTable();
                return;
            }
            else if (mViewMode == (int)PhoneOrientation.STATISTIC_VIEW_MODE_LANDSCAPE)
            {
                MAXCELL = 3;
                mOffset = mMenuOffset + mLandscapeOffset;
                createLandscapeTable();
                return;
            }
            else
            {
                // An unknown mode is logged and forced to portrait so that the tables still get
                // built.
                Log.logErrorNoUi(this.getClass().getName() + "55: Orientation unknown! == " + mViewMode);
                mViewMode = (int)PhoneOrientation.STATISTIC_VIEW_MODE_PORTRAIT;
                MAXCELL = 4;
                createPotraitTable();
            }
        }

        public virtual void setGraph()
        {
            this.mOpenTrack = Application.getInstance().getTrack().getOpenedTrackApp();
            // A graph is built only when the open track has points, altitude info and an altitude
            // range; its height leaves 30 px (FONT_SIZE_HUGEST) free at the bottom.
            if (mOpenTrack != null && mOpenTrack.getTrackPointCount() > 0 && mOpenTrack.containsAltitudeInfo() && mOpenTrack.hasAltRange())
            {
                this.mGraph = new TrackGraph(mOpenTrack, mInnerRect[0], mInnerRect[1], mInnerRect[2], mInnerRect[3] - FONT_SIZE_HUGEST, 0, null);
                // The strip must be rebuilt to make room for the graph page; setGraph's callers
                // then run setTables, which counts that page.
                mStatisticImage = null;
            }
            else
            {
                // The strip is cleared only when an existing graph is removed; without a graph
                // before, it stays as it is.
                if (mGraph != null)
                {
                    this.mGraph = null;
                    this.mStatisticImage = null;
                }
            }
        }

        /**
		 * This method calculated the position of the buttons, of the InnerRect and the OuterRect
		 * of the StatisticOverlay. Besides it is eoncalculating the Blackarea places above the 
		 * buttons and the Info-button. Lastly it is calculating the Icon positions
		 */
        public virtual void createPotraitTable()
        {
            // At least one menu item is required, because icon, the last item's image, is read
            // after the loop.
            MenuBarItem item = null;
            Image icon = null;
            int width = 0;
            int sum_button_width = mWidth;
            int y = mOverlayStartY - mOffset + 1;

            this.mIcon = new int[mNumberOfItems * 2];
            for (int i = 0; i < mNumberOfItems; i++)
            {
                item = mItems[i];
                icon = Icons.getIcon(item.getIconName());
                // Icons are placed right to left. The first item sits at width - iconW/2 -
                // HIGHT_PLUS, and each later item moves 1.5 times its own width further left. For
                // 480 px and 40 px icons: HIGHT_PLUS 45, item 0 at 415, item 1 at 355.
                if (i == 0)
                {
                    HIGHT_PLUS = icon.getHeight() + 5; //for Statistic Button 
                    width = HIGHT_PLUS;
                    sum_button_width -= icon.getWidth() / 2;
                    mIcon[i * 2] = sum_button_width - HIGHT_PLUS;
                }
                else
                {
                    width += (int)(icon.getWidth() * 1.5);
                    mIcon[i * 2] = sum_button_width - width;
                }
                mIcon[i * 2 + 1] = y;
                initIcon(item, mIcon[i * 2], mIcon[i * 2 + 1]);
            }

            this.mOuterRect = new int[9];
            mOuterRect[0] = 0;
            mOuterRect[1] = mOverlayStartY - mOffset;
            mOuterRect[2] = mWidth;
            mOuterRect[3] = mHight - mOuterRect[1];
            // With those numbers, [4] is 480 - 105 - 20 = 355, [5] is top + 27 (60% of 45) and [6]
            // is 355 - 29, so the left part is lower and joined to the button strip by a 29 px
            // slope.
            mOuterRect[4] = mWidth - width - icon.getWidth() / 2;
            mOuterRect[5] = mOuterRect[1] + (HIGHT_PLUS * 600) / SCALE;
            mOuterRect[6] = mOuterRect[4] - (HIGHT_PLUS * 666) / SCALE;
            mOuterRect[7] = OUTER_BAR;
            mOuterRect[8] = mOuterRect[1] + HIGHT_PLUS - 3;

            this.mInnerRect = new int[6];
            // The side margin is 2% of the width, 9 px at 480; the table starts HIGHT_PLUS below
            // the overlay top and ends mOffset above the screen bottom.
            mInnerRect[0] = (mWidth * OUTER_BAR) / SCALE;
            mInnerRect[1] = mOuterRect[1] + HIGHT_PLUS;
            mInnerRect[2] = mWidth - mInnerRect[0] - mInnerRect[0];
            mInnerRect[3] = mHight - mInnerRect[1] - mOffset;
            mInnerRect[4] = mInnerRect[0] + mInnerRect[2];
            mInnerRect[5] = mInnerRect[1] + mInnerRect[3];

            this.mTableLineHor = new int[4];
            mTableLineHor[0] = mInnerRect[0];
            mTableLineHor[1] = mInnerRect[1] + mInnerRect[3] / 2;
            mTableLineHor[2] = mWidth - mInnerRect[0];
            mTableLineHor[3] = mTableLineHor[1];

            this.mTableLineVer = new int[4];
            mTableLineVer[0] = mWidth / 2;
            mTableLineVer[1] = mInnerRect[1];
            mTableLineVer[2] = mTableLineVer[0];
            mTableLineVer[3] = mTableLineVer[1] + mInnerRect[3];

            this.mPage_Height = mInnerRect[3];
            this.mPage_Width = mInnerRect[2];
            this.mPage_Width_Half = mPage_Width / 2;
            this.mPage_Height_Half = mPage_Height / 2;
            this.mPage_Width_Drittle = 0;
            this.mPage_Width_TwoDrittle = 0;

            this.mString = new int[17];
            // Cell origins: values start a sixth of the page width in, with the top row at y 0 and
            // the bottom row at half height; the right column adds half a page.
            mString[0] = mPage_Width_Half / 3; //Bezugspunkt fürs zentrieren: Oberer linker Wert
            mString[1] = 0; //Bezugspunkt fürs zentrieren: Oberer linker Wert
            mString[2] = mString[0];
            mString[3] = mString[1] + mPage_Height_Half;
            mString[4] = mString[0] + mPage_Width_Half;
            mString[5] = mString[1];
            mString[6] = mString[4];
            mString[7] = mString[3];
            // Slots [8] and [9] hold the left and right column icon x; [10] and [11] centre an
            // icon of the last menu item's height vertically in each half-row.
            mString[8] = ALIGN_X_NAME_TINY;
            mString[9] = mString[8] + mPage_Width_Half;
            mString[10] = (mPage_Height_Half - icon.getHeight()) / 2;
            mString[11] = mString[10] + mPage_Height_Half;
            // Slots [12]-[15] hold name offsets built from mAlignXName and mAlignYName.
            mString[12] = (mPage_Width_Half / 4) + mAlignXName;
            mString[13] = mString[12] + mPage_Width_Half;
            mString[14] = mPage_Height_Half - mAlignYName;
            mString[15] = mPage_Height - mAlignYName;
        }

        /// <summary>
        /// Same button and outer rectangle layout as the portrait version, but landscape uses three
        /// columns over the full height.
        /// </summary>
        public virtual void createLandscapeTable()
        {
            MenuBarItem item = null;
            Image icon = null;
            int width = 0;
            int sum_button_width = mWidth;
            int y = mOverlayStartY - mOffset + 1;

            this.mIcon = new int[mNumberOfItems * 2];
            for (int i = 0; i < mNumberOfItems; i++)
            {
                item = mItems[i];
                icon = Icons.getIcon(item.getIconName());
                if (i == 0)
                {
                    HIGHT_PLUS = icon.getHeight() + 5; //for Statistic Button 
                    width = HIGHT_PLUS;
                    sum_button_width -= icon.getWidth() / 2;
                    mIcon[i * 2] = sum_button_width - HIGHT_PLUS;
                }
                else
                {
                    width += (int)(icon.getWidth() * 1.5);
                    mIcon[i * 2] = sum_button_width - width;
                }
                mIcon[i * 2 + 1] = y;
                initIcon(item, mIcon[i * 2], mIcon[i * 2 + 1]);
            }

            this.mOuterRect = new int[9];
            mOuterRect[0] = 0;
            mOuterRect[1] = mOverlayStartY - mOffset;
            mOuterRect[2] = mWidth;
            mOuterRect[3] = mHight - mOuterRect[1];
            mOuterRect[4] = mWidth - width - icon.getWidth() / 2;
            mOuterRect[5] = mOuterRect[1] + (HIGHT_PLUS * 600) / SCALE;
            mOuterRect[6] = mOuterRect[4] - (HIGHT_PLUS * 666) / SCALE;
            mOuterRect[7] = OUTER_BAR;
            mOuterRect[8] = mOuterRect[1] + HIGHT_PLUS - 3;

            this.mInnerRect = new int[6];
            mInnerRect[0] = (mWidth * OUTER_BAR) / SCALE;
            mInnerRect[1] = mOuterRect[1] + HIGHT_PLUS;
            mInnerRect[2] = mWidth - mInnerRect[0] - mInnerRect[0];
            // Here the height is reduced by mMenuOffset rather than mOffset, so mLandscapeOffset
            // moves only the top edge.
            mInnerRect[3] = mHight - mInnerRect[1] - mMenuOffset;
            mInnerRect[4] = mInnerRect[0] + mInnerRect[2];
            mInnerRect[5] = mInnerRect[1] + mInnerRect[3];

            this.mTableLineVer = new int[4];
            mTableLineVer[0] = mWidth / 2;
            mTableLineVer[1] = mInnerRect[1];
            mTableLineVer[2] = mTableLineVer[0];
            mTableLineVer[3] = mTableLineVer[1] + mInnerRect[3];

            this.mPage_Height = mInnerRect[3];
            this.mPage_Width = mInnerRect[2];
            this.mPage_Height_Half = 0;
            this.mPage_Width_Half = 0;
            // In landscape the page width is split into thirds; the half measures stay zero.
            this.mPage_Width_Drittle = mPage_Width / 3;
            this.mPage_Width_TwoDrittle = (mPage_Width * 2) / 3;

            this.mString = new int[14];
            // Values sit half a third into each column; icons sit at 5% of a third into each
            // column, centred over the full height.
            mString[0] = mPage_Width_Drittle / 2;//Bezugspunkt fürs zentrieren: Oberer linker Wert
            mString[1] = 0;
            mString[2] = mString[0] + mPage_Width_Drittle;
            mString[3] = mString[1];
            mString[4] = mString[0] + mPage_Width_TwoDrittle;
            mString[5] = mString[1];
            mString[6] = (mPage_Width_Drittle * 50) / SCALE;
            mString[7] = mString[6] + mPage_Width_Drittle;
            mString[8] = mString[7] + mPage_Width_Drittle;
            mString[9] = (mPage_Height - icon.getHeight()) / 2;
            // Slots [10]-[12] hold name x positions per column, and [13] sits at 90% of the page
            // height.
            mString[10] = (mPage_Width_Drittle / 4) + mAlignXName;
            mString[11] = mString[10] + mPage_Width_Drittle;
            mString[12] = mString[11] + mPage_Width_Drittle;
            mString[13] = mPage_Height - ((mPage_Height * 100) / SCALE);
        }

        /**
		 * This method intitializes the buttons position.
		 */
        public virtual void initIcon(MenuBarItem _item, int _x, int _y)
        {
            // The click region covers the icon's bounds at the given position; pointerPressed
            // hit-tests only enabled items with a region.
            _item.setEnabled(true);
            _item.initClickRegion(_x, _y, _x + Icons.getIcon(_item.getIconName()).getWidth(), _y + Icons.getIcon(_item.getIconName()).getHeight());
        }

        public override String ToString()
        {
            return "Statistic";
        }

        /// <summary>
        /// Scrolls the strip under the finger while dragging, then snaps to a page and commits the
        /// page change on release.
        /// </summary>
        public class MoveAnimation : Animation
        {
            /// <summary>
            /// Set from the constructor's last argument; pointerDragged passes the same overlay for
            /// both references.
            /// </summary>
            private StatisticOverlay outerInstance;

            public int mScrollPosX;
            public long mLastTime;
            public long mCurrTime;
            public int mXDrawLast;
            public bool mStopAnimation;
            public StatisticOverlay This;
            /// <summary>
            /// Null while dragging; stopSmooth sets it to animate from the release position to the
            /// snap target.
            /// </summary>
            public AnimationValueTranslator mValueTranslator;


            private void initMembers()
            {
                mScrollPosX = 0;
                mLastTime = 0;
                mCurrTime = 0;
                mXDrawLast = -1;
                mStopAnimation = false;
                This = null;
            }

            public MoveAnimation(StatisticOverlay _overlay, int _x, int _y, int _width, int _height, int _duration, int _mode, StatisticOverlay outerInstance)
                : base(_x, _y, _width, _height, PhoneInfo.getPhone().IsFlagSet(PhoneInfo.TS500_BLOCKDRAW) ? 15 : 30, _duration, _mode, true)
            {
                initMembers();
                this.outerInstance = outerInstance;
                This = _overlay;
                mHasFg = false;
                mDragEnabled = true;
                mStopAnimation = false;
            }

            public override bool hasFrame()
            {
                // In DURATION_ALWAYS mode the base step still runs, but the animation is kept
                // alive and not single-shot, so the base timing never ends it.
                if (mDurationMode == DURATION_ALWAYS)
                {
                    base.hasFrame();
                    mAlive = true;
                    mOnce = false;
                    return true;
                }
                else
                    return base.hasFrame();
            }

            public override void draw(Graphics _g)
            {
                StatisticOverlay.MoveAnimation self = this;
                if (mValueTranslator != null)
                {
                    // After a release, the scroll follows the translator along a cosine progress
                    // curve; during a drag, animate sets it directly.
                    double x = self.getProgressCos();
                    mScrollPosX = mValueTranslator.getValue(x);
                }

                // The source x is the current page's window start minus the scroll, so dragging
                // right shows the previous page; with W 400, page 2 and a scroll of +100, x is
                // 700.
                _g.drawRegion(outerInstance.mStatisticImage, outerInstance.mStatisticPageIdx[outerInstance.mCurrentPage - 1][1] - outerInstance.mPage_Width - mScrollPosX, 0, outerInstance.mPage_Width, outerInstance.mPage_Height, Sprite.TRANS_NONE, This.mInnerRect[0], This.mInnerRect[1], Graphics.TOP | Graphics.LEFT);
            }

            public override java.lang.Runnable release()
            {
                java.lang.Runnable ret = base.release();

                // Commits the page by the sign of the final scroll, within 1..mNumberOfPages.
                if (mScrollPosX < 0 && This.mCurrentPage < This.mNumberOfPages)
                    This.mCurrentPage++;
                else if (mScrollPosX > 0 && This.mCurrentPage > 1)
                    This.mCurrentPage--;
                This.mAnimation = false;
                // Clearing the clock restarts the automatic page timer from zero after a manual
                // scroll.
                This.mThreadClock = 0;

                return ret;
            }

            public virtual void animate(int _x)
            {
                StatisticOverlay.MoveAnimation self = this;
                mCurrTime = time();
                // The scroll is the distance from the original press x.
                mScrollPosX = _x - outerInstance.mDraggedX;
                int delta = _x - mXDrawLast;
                // Redraws only when more than 30 ms have passed or the finger moved more than 6 px
                // since the last redraw (delta squared over 36).
                if (((mCurrTime - mLastTime) > 30) || ((delta * delta) > 36))
                {
                    mLastTime = mCurrTime;
                    mXDrawLast = _x;
                    self.run();
                }
            }

            public virtual void stopSmooth()
            {
                StatisticOverlay.MoveAnimation self = this;
                int curX = mScrollPosX;
                int newX = 0;
                // A left drag targets minus the next page's width (index mCurrentPage is the next
                // page, since pages are one-based); a right drag targets the current page's width;
                // otherwise the target is 0 and the strip snaps back.
                if (mScrollPosX < 0 && outerInstance.mCurrentPage != outerInstance.mNumberOfPages)
                    newX = -(This.mStatisticPageIdx[This.mCurrentPage][1] - This.mStatisticPageIdx[This.mCurrentPage][0]);
                else if (mScrollPosX > 0 && outerInstance.mCurrentPage != 1)
                    newX = This.mStatisticPageIdx[This.mCurrentPage - 1][1] - This.mStatisticPageIdx[This.mCurrentPage - 1][0];

                mValueTranslator = new AnimationValueTranslator(curX, newX);

                // The duration grows with the distance; from -150 to -400 it is 250.
                int delta = (int)System.Math.Abs(newX - curX);
                setDuration(delta, AValueTranslator.MODE_CONST);
                self.run();
            }

            public override void pointerPressed(int x, int y)
            {
            }

            public override void pointerDragged(int _x, int _y)
            {
                StatisticOverlay.MoveAnimation self = this;
                // Leaving the table vertically ends the drag once through stopSmooth; later drag
                // events are ignored.
                if ((_y < This.mInnerRect[1] || _y > This.mInnerRect[5]))
                {
                    if (!mStopAnimation)
                    {
                        This.mHasPressedImage = false;
                        mStopAnimation = true;
                        self.stopSmooth();
                        return;
                    }
                }

                if (!mStopAnimation)
                    self.animate(_x);
            }

            public override void pointerReleased(int x, int y)
            {
                StatisticOverlay.MoveAnimation self = this;
                self.stopSmooth();
            }
        }

        public class TimerTask__1 : java.util.TimerTask
        {
            private StatisticOverlay outerInstance;

            public TimerTask__1(StatisticOverlay outerInstance)
            {
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// Runs on the timer's thread once per INTERRUPT ms.
            /// </summary>
            public override void run()
            {
                outerInstance.process();
            }
        }
    }
}
