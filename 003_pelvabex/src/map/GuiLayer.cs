/*
 * Draws and drives the user interface layer over the map: a hot menu bar, a main menu pane, an
 * info pane, a scale overlay, a menu button and a set of overlay components. Pointer and key input
 * reaches these parts in a fixed order of priority. The layer also forwards location updates to
 * the map, reacts to application events such as tracks being loaded or recorded, shows map
 * download progress and switches between 2D, 3D and vector views. Most methods dereference mMap,
 * so setMap must run before input or painting. showDisplayable creates the auto-hide timer that
 * pointerPressed and keyPressed restart. mIngnorReleased and mRequestDisableMenu carry a decision
 * made in pointerPressed over to the matching pointerReleased.
 */
using java.lang;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.util;
using System;
using pelvabex.gui.widget;
using pelvabex.io;
using pelvabex.location;
using pelvabex.lang;
using pelvabex.nms;
using pelvabex.statistic;
using pelvabex.statistic.gui;

namespace pelvabex.map {
    /// <summary>
    /// Implements several callback interfaces so that the application, the location provider, the
    /// HTTP connection and the menus all call back into this one layer.
    /// </summary>
    public class GuiLayer : CanvasLayer,IGui, io.ProgressListener, ILocationListener,IMenuCallback,IApplicationCallback {
        public static string LOAD_MAP_STR = pelvabex.lang.StringTable.mMapCanvas_Loading;
        public static string DIS_CONN_STR = pelvabex.lang.StringTable.mMapCanvas_Disconnected;
        public static string CONN_STR = pelvabex.lang.StringTable.mMapCanvas_Connected;
        public const string APE_MAP_STR = "ape@map 1.5.0";

	/// <summary>
	/// Pseudo key id passed to startKeyTask. KeyTask.run toggles GPS only when its key equals this
	/// value, so a long press on the fire key or on the position hot item turns GPS on or off.
	/// </summary>
	public const int GPS_ON_OFF = 1000;
        /// <summary>
        /// Ids of the statistics and position hot items; HotMenuBar.onMenuItemSelected switches on
        /// them.
        /// </summary>
        public const int HOT_STAT = 2;
        public const int HOT_POS = 7;
        /// <summary>
        /// Appended to the loading text once onStatusChanged reports 100 percent or more.
        /// </summary>
        public const string STR_99 = " (99%)";

        /// <summary>
        /// Flag bit passed together with a panel id to mMenu.setFlag and clearFlag.
        /// </summary>
        private const int POS_VISIBLE = 1;
        private const int POS_2D = 1;
        /// <summary>
        /// Panel ids used with mMenu flags and matched by MainMenuPane.onMenuItemSelected.
        /// </summary>
        private const int PANEL_2D_3D = 2;
        private const int PANEL_MENU = 3;
        private const int PANEL_POS_STAT = 4;
        private const int PANEL_NMS = 5;
        private const int PANEL_HOT_BUTTONS = 6;

        /// <summary>
        /// Flags on mPos: ACTIVE marks follow-position mode and COMPASS marks compass mode.
        /// HotMenuBar cycles between the two.
        /// </summary>
        private const int ITEM_FLAG_ACTIVE = 2;
        private const int ITEM_FLAG_COMPASS = 64;
        private const int HOT_ITEM_FLAGS = 16;

        /// <summary>
        /// Reason codes handled by onApplicationChanged.
        /// </summary>
        private const int EVT_TRACK_CLOSED = 1;
        private const int EVT_TRACK_UNLOADED = 2;
        private const int EVT_START_RECORD = 3;
        private const int EVT_STOP_RECORD = 4;
        private const int EVT_TRACK_LOADED = 5;

        /// <summary>
        /// Provider states in which locationUpdated keeps the last GPS coordinate; any other state
        /// clears it.
        /// </summary>
        private const int GPS_STATE_AVAILABLE = 1;
        private const int GPS_STATE_OUT_OF_SERVICE = 4;

        /// <summary>
        /// Bits tested against a map descriptor's mType; ATLAS_RASTER is also the type that close3D
        /// asks MapAtlas.getMaps for.
        /// </summary>
        private const int MAP_TYPE_ATLAS_RASTER = 3;
        private const int MAP_TYPE_ONLINE_RASTER = 4;
        private const int MAP_TYPE_OSM = 16;
        private const int MAP_TYPE_3D = 16;

        /// <summary>
        /// Info pane slot for transient text, such as the map location shown by the fire key.
        /// </summary>
        private const int CLEAR_TEXT = 1;
        private const int GAME_ACTION_FIRE = 1;
        private const int VENDOR_HTC = 5;
        private const int LAYER_Z_POSITION = 2;
        /// <summary>
        /// Compared with MathUtil.calcDis between the press point and the release point to decide
        /// whether a pending menu close takes effect.
        /// </summary>
        private const int MENU_CLOSE_DISTANCE = 200;
        /// <summary>
        /// Compared with MathUtil.calcDis between the press point and the current drag point before
        /// a drag is treated as leaving the menu.
        /// </summary>
        private const int DRAG_THRESHOLD = 2500;

        public InfoPane mInfoPane;
        public MenuButton mMenuButton;
        public ScaleOverlay mScaleOverlay;
        public MenuBarPane_Main mMenu;
        public pelvabex.gui.MenuBar mHotMenu;
        public bool mNmsSupport;
        /// <summary>
        /// Set when a press opened a menu; the next pointerReleased is then swallowed and clears
        /// the flag.
        /// </summary>
        public bool mIngnorReleased;
        /// <summary>
        /// Set when a press lands on the open main menu without a visible submenu; pointerReleased
        /// consumes it to decide whether to close the menu.
        /// </summary>
        public bool mRequestDisableMenu;
        /// <summary>
        /// Self reference through which the nested classes reach the layer.
        /// </summary>
        public GuiLayer This;
        public IMapLayer mMap;
        public NmsSendDialog mNmsDialog;
        /// <summary>
        /// Last 2D map descriptor seen before switching to 3D; open3D reopens it in the new mode
        /// and close3D prefers it when returning to 2D.
        /// </summary>
        public MapDescriptorBase mPrevDescBase;
        public StatisticTable mStatisticTable;
        /// <summary>
        /// Created once in showDisplayable; each press or key restarts it, and when it fires it
        /// closes the menus.
        /// </summary>
        public GpsTimer mAutoHideMenuTimer;
        /// <summary>
        /// Menu of the hide item saved by setOptionsMenu(true) and put back by
        /// setOptionsMenu(false).
        /// </summary>
        public pelvabex.gui.WmMenuList mPreMainMenu;
        public pelvabex.gui.WmMenuList mMainOptionsMenu;
        public pelvabex.gui.WmImageItem mMainOptionsMenu_Item;
        /// <summary>
        /// Runs with the selected index when an item of the options menu is chosen.
        /// </summary>
        public RunnableWithParams mMainOptionsMenu_Action;
        /// <summary>
        /// Descriptor recorded by the last setMap call; together with mMap it lets setMap skip a
        /// repeated, unchanged call.
        /// </summary>
        public MapDescriptorBase mMapDescriptor;
        public pelvabex.gui.WmImageItem mItemPoiTrack;
        public pelvabex.gui.WmImageItem mItemEditTrack;
        public pelvabex.gui.WmImageItem mItemDrawTrack;
        public pelvabex.gui.WmImageItem mItemOpenTrack;
        public pelvabex.gui.WmImageItem mItemCloseTrack;
        public pelvabex.gui.WmImageItem mItemStartRecordTrack;
        public pelvabex.gui.WmImageItem mItemSearchTour;
        /// <summary>
        /// Overlay components such as the map-blocked window and dynamic hot buttons; they get the
        /// first chance at pointer events and are drawn beneath the menus.
        /// </summary>
        public MultiComponent mComponents;
        public DynamicHotButtons mDynamicHotButtons;
        public int mCurWidgetSize;
        public MapBlockedWindow mMapBlockedWindow;
        public TrackRecording mTrackRecording;
        public ElevationModel mElevationModel;
        public long mTime;

        /// <summary>
        /// Runs first in the constructor because the constructor hands mComponents to
        /// DynamicHotButtons and places mBtnShowMapOptions in the hot menu.
        /// </summary>
        private void initMembers()
        {
            This = this;
            mBtnShowMapOptions = new MapOptionsButton(3, "d_sensor.png", "ad_sensor.png", true, null, this);
            mComponents = new MultiComponent();

            mTime = 0;
        }

        /// <summary>
        /// Created lazily by startKeyTask. At most one KeyTask is pending at a time, held in
        /// mKeyTask.
        /// </summary>
        public java.util.Timer mKeyTimer;
        public KeyTask mKeyTask;
        /// <summary>
        /// Time of the last single tap on the info pane. pointerPressed treats a second tap within
        /// 1500 ms as a double tap.
        /// </summary>
        public long mGPS_ON_OFF_Time = 0;

        /// <summary>
        /// Hands out the dynamic hot buttons as the command manager for the application.
        /// </summary>
        public virtual IAppCommandManager getAppCommandManager()
        {
            return this.mDynamicHotButtons;
        }

        /// <summary>
        /// Timer task that schedules itself when constructed. Its run method acts only for the
        /// GPS_ON_OFF key; it fires after the delay unless stopKeyTask cancels it first.
        /// </summary>
        public class KeyTask : java.util.TimerTask
        {
            private readonly GuiLayer outerInstance;

            public int mKey;
            public int mCounter;

            public KeyTask(int key, int delay, int period, GuiLayer outerInstance)
            {
                this.outerInstance = outerInstance;
                mKey = key;
                // A period of 0 schedules a single run; any other value repeats the task every
                // period milliseconds.
                if (period == 0)
                    outerInstance.mKeyTimer.schedule(this, delay);
                else
                    outerInstance.mKeyTimer.schedule(this, delay, period);
            }

            /// <summary>
            /// For GPS_ON_OFF, cancels itself and clears mKeyTask so that startKeyTask can schedule
            /// again. It then flips GPS and shows the new state, using entry 1 of mBooleanChoices
            /// after closing and entry 0 after opening. For example, when the fire key is held 750
            /// ms with GPS on, GPS is closed. Without an application instance, nothing is toggled.
            /// </summary>
            public override void run()
            {
                GuiLayer.KeyTask This = this;
                if (mKey == GPS_ON_OFF)
                {
                    This.cancel();
                    outerInstance.mKeyTask = null;
                    IApplication app=pelvabex.apps.common.Application.getInstance();
                    if (app!=null) {
                        if (app.hasGPS()) {
                            app.closeGPS();
                            AlertBox.showInfo2(pelvabex.lang.StringTable.mGpsConnection, StringTable.mBooleanChoices[1]);
                        } else {
                            app.openGPS();
                            AlertBox.showInfo2(pelvabex.lang.StringTable.mGpsConnection, StringTable.mBooleanChoices[0]);
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Always removes an existing blocked window first, so mComponents holds at most one. When
        /// f is true it adds a new window for the given content ids and counts the view in the
        /// analytics values. It repaints in both cases.
        /// </summary>
        public virtual void displayMapBlockedWindow(pelvabex.license.ContentId[] contentIds, string info, bool f)
        {
            if (this.mMapBlockedWindow != null)
            {
                this.mComponents.removeComponent(this.mMapBlockedWindow);
                this.mMapBlockedWindow = null;
            }

            if (f)
            {
                this.mMapBlockedWindow = new MapBlockedWindow(pelvabex.license.LicenseManager.me(), contentIds, info);
                this.mComponents.addComponent(this.mMapBlockedWindow);
                pelvabex.util.ApemapAnalytics.values().mLicenseViewCount++;
            }

            this.repaint();
        }

        /// <summary>
        /// Last state and caller recorded by updateMapBlockedWindowState; they are static and so
        /// shared by all layers.
        /// </summary>
        public static bool mMapBlockedWindowState = false;
        public static object mMapBlockedWindowsStateCaller = null;

        /// <summary>
        /// Returns false only when the same caller reports the same state again, otherwise records
        /// both and returns true. For example, (A, true) returns true, a repeat of (A, true)
        /// returns false, and then (B, true) returns true.
        /// </summary>
        public static bool updateMapBlockedWindowState(object caller, bool state)
        {
            if (mMapBlockedWindowsStateCaller == caller && mMapBlockedWindowState == state)
            {
                return false;
            }
            mMapBlockedWindowState = state;
            mMapBlockedWindowsStateCaller = caller;
            return true;
        }

        /// <summary>
        /// Schedules a single run after delay milliseconds.
        /// </summary>
        public virtual void startKeyTask(int key, int delay)
        {
            startKeyTask(key, delay, 0);
        }

        /// <summary>
        /// Does nothing while a task is already pending, so the first requested key is kept until
        /// it runs or stopKeyTask cancels it.
        /// </summary>
        public virtual void startKeyTask(int key, int delay, int period)
        {
            if (mKeyTimer == null) mKeyTimer = new java.util.Timer();
            if (mKeyTask == null) mKeyTask = new KeyTask(key, delay, period, this);
        }

        /// <summary>
        /// Returns true only when a pending task was cancelled; key and pointer releases call it so
        /// that a short press never reaches KeyTask.run.
        /// </summary>
        public virtual bool stopKeyTask()
        {
            if (mKeyTask != null && mKeyTimer != null)
            {
                mKeyTask.cancel();
                mKeyTask = null;
                repaint();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hit test for the layer: while a submenu is active it claims every point; otherwise it
        /// claims only the hot menu area, including its activation button, and the main menu area.
        /// Components and the info pane are not tested here.
        /// </summary>
        public override bool contains(int x, int y)
        {
            if (mMenu.isSubMenuActive())
            {
                return true; // Menu Style Hotmenü capture
            }
            if (mHotMenu.contains(x, y))
            { // Hotmenu (Stat,Pos, 2D, etc)
                return true;
            }
            if (mMenu.contains(x, y))
            {
                return true;
            }
            return false;
        }
        public GuiLayer()
        {

            initMembers();

		// Outside full-display mode, the adapter's size replaces the layer's own size wherever it
		// is positive.
		int height = getHeight();
		int width = getWidth();
		if (!GuiMaster.FULL_DISPLAY) {
			height = MapComponentAdapter.mHeight > 0 ? MapComponentAdapter.mHeight : height;
			width = MapComponentAdapter.mWidth > 0 ? MapComponentAdapter.mWidth : width;
		}

		mInfoPane=new InfoPane(this);
		mMenuButton=new MenuButton(this);
		mScaleOverlay = new ScaleOverlay(this);
		try {
			// NMS support turns on only when the property equals exactly "true"; a failure while
			// reading it is logged and leaves support off.
			mNmsSupport="true".Equals(PropertyManagerMe.getInstance().getProperty("use NMS"));
		} catch (System.Exception e) {
			Log.logError(StringTable.mError_0047, new string[]{"use NMS"}, e);
		}
		This=this;
        mDynamicHotButtons = new DynamicHotButtons(this.mComponents);

		IMenuBarItem[] leh=null;
		// Ids 0 to 2 for the view buttons. Only 2D and 3D form a radio group, so the vector button
		// does not change which of them is marked current.
		MenuBarToggleButton b2D=new Map2DButton(0, "d_sun.png", "ad_sun.png", false, null, this);
		MenuBarToggleButton b3D=new Map3DButton(1, "d_3d.png", "ad_3d.png", false, null, this);
		MenuBarToggleButton bVectorMap = new VectorMapButton(2, "d_sensor.png", "ad_sensor.png", false, null, this);
		MenuBarButtonRadioGroup radio2d3d = new MenuBarButtonRadioGroup(new MenuBarButtonBase[]{b2D, b3D});

		radio2d3d.setCurrentButton(b2D);
		// Stays disabled until setMap finds a map that offers operations.
		mBtnShowMapOptions.setEnabled(false);
		// Item order in the hot bar; mHotStat and mPos are static items handled by
		// HotMenuBar.onMenuItemSelected.
		leh=new IMenuBarItem[] {
				b2D, b3D, bVectorMap,
				mBtnShowMapOptions,
				mHotStat, mPos
		};
		mHotMenu=new HotMenuBar(leh, MenuBar.TopAligned, this);

		mMenu=new MainMenuPane(width, height, this);

		// Must follow the creation of mMenu, because it sets flags and a submenu on the NMS panel.
		initNMSMenu();

		// Starts with the 2D/3D panel hidden and the hot buttons' 2D flag cleared; initMenu2D or
		// initMenu3D sets them once a map opens.
		mMenu.clearFlag(PANEL_2D_3D,POS_VISIBLE);
		mMenu.clearFlag(PANEL_HOT_BUTTONS,POS_2D);


		// Main Options Menü
		mMainOptionsMenu = new MainOptionsMenuList(this);
        // Its text is replaced by the title given to setOptionsMenu, or falls back to the save
        // label.
        mMainOptionsMenu_Item = new WmImageItem(pelvabex.gui.WmImageItem.imageOnlyIfLargeIcons("file.png"), StringTable.mSave, null);
        mMainOptionsMenu.add(mMainOptionsMenu_Item, 0);
        mMainOptionsMenu.add(new WmImageItem(pelvabex.gui.WmImageItem.imageOnlyIfLargeIcons("exit.png"), StringTable.mBack, null), 0);



        // Registers for onApplicationChanged, which receives the track and recording events.
        pelvabex.apps.common.Application.addApplicationListener(this);
        mStatisticTable=new StatisticTable(StatisticProvider.getInstance());

        mTrackRecording = new TrackRecording();
    }

        public virtual void notifyCurrentRecordingTrackChanged(pelvabex.track.Track track)
        {
            if (mTrackRecording != null)
            {
                // Forwards to the recording widget only when it exists.
                mTrackRecording.notifyCurrentRecordingTrackChangedExternally(track);
            }
        }


        public virtual void disableHttpStandardProgresssListener(bool f)
        {
            // true detaches this layer from HTTP progress; false routes progress into
            // onStatusChanged.
            HttpConnectionEx.getInstance().setProgressListener(f ? null : this);
        }
	public virtual void enableReticle(bool f) {
		mMap.enableReticle(f);
	}


    
    /// <summary>
    /// On enable, the hide item's current menu is saved and replaced by the options menu, and the
    /// action and title are stored. On disable, the saved menu is restored only when one exists and
    /// is not already shown, and the NMS panel is made visible again when NMS is supported.
    /// </summary>
    public virtual void setOptionsMenu(bool en, string title, RunnableWithParams action) {
        MenuBarItem hide=getMainMenu().getHideMenuItem();
        if(en) {
            mPreMainMenu=(pelvabex.gui.WmMenuList)hide.getMenu();
            mMenu.showOptions(true);
            hide.setMenu(mMainOptionsMenu);
            mMainOptionsMenu_Action=action;
            mMainOptionsMenu_Item.mText=title != null ? title:StringTable.mSave;
        } else {
            if (mPreMainMenu!=null && mPreMainMenu!=hide.getMenu()) {
                mMenu.showOptions(false);
                if(mNmsSupport) {
                    mMenu.setFlag(PANEL_NMS,POS_VISIBLE);
                }
                hide.setMenu(mPreMainMenu);
            }
        }
    }
    
    
	/// <summary>
	/// Prepares the menus for a 2D map: statistics, position and track commands are enabled, the
	/// position/statistics panel is shown and the 2D/3D panel is hidden.
	/// </summary>
	public virtual void initMenu2D() {
		mHotStat.setEnabled(true);
		mPos.setEnabled(true);
		mHotMenu.initSize();
		pelvabex.gui.WmMenuList menu=(pelvabex.gui.WmMenuList)mMenu.getTrackMenuItem().getMenu();
		menu.getChild(StringTable.mCmdTracks).setEnabled(true);
		menu.getChild(StringTable.mCmdRecordTrack).setEnabled(true);
		menu.getChild(StringTable.mTrackDlg_DrawTrack).setEnabled(true);
		menu.doItemAutoSize();
		mMenu.clearFlag(PANEL_2D_3D,POS_VISIBLE);
		mMenu.setFlag(PANEL_HOT_BUTTONS,POS_2D);
		mMenu.setFlag(PANEL_POS_STAT,POS_VISIBLE);
        // With the reticle enabled, mPos is marked active unless it is already in compass mode.
        // Without the reticle, both modes are cleared.
        if (mMap.isReticleEnabled()) {
            if (!mPos.getFlag(ITEM_FLAG_COMPASS)) {
                mPos.setFlag(ITEM_FLAG_ACTIVE);
            }
        } else {
            mPos.clearFlag(ITEM_FLAG_ACTIVE);
            mPos.clearFlag(ITEM_FLAG_COMPASS);
        }
	}

	public virtual void setNavMode3D(bool enableNav) 
	{
		mHotMenu.initSize();
	}

	/// <summary>
	/// Prepares the menus for a 3D map. Statistics and all four track commands are disabled, the
	/// position/statistics panel is hidden and the info pane loses its buttons and satellite
	/// display. The scale overlay is refreshed with scale 0.
	/// </summary>
	public virtual void initMenu3D() {
		mHotStat.setEnabled(false);
		mPos.setEnabled(true);
		setNavMode3D(false);
		mMenu.setFirstPane();
		mMenu.setFlag(PANEL_2D_3D,POS_VISIBLE);
		mMenu.clearFlag(PANEL_HOT_BUTTONS,POS_2D);
		mMenu.clearFlag(PANEL_POS_STAT,POS_VISIBLE);
		pelvabex.gui.WmMenuList menu=(pelvabex.gui.WmMenuList)mMenu.getTrackMenuItem().getMenu();
		menu.getChild(StringTable.mCmdTracks).setEnabled(false);
		menu.getChild(StringTable.mCmdRecordTrack).setEnabled(false);
		menu.getChild(StringTable.mTrackDlg_DrawTrack).setEnabled(false);
		menu.getChild(StringTable.mTrackDlg_AppendTrack).setEnabled(false);
		menu.doItemAutoSize();
		mInfoPane.removeAllButtons();
		mInfoPane.setSatelliteEnabled(false);
		// A failure while updating the scale is only logged, so menu setup still completes.
		try {
			mScaleOverlay.requestUpdateScaleOverlay(mMap.getOpenedMap(),0,mMap.getLocation());
		} catch (System.Exception e) {
			Log.logErrorNoUi("setScale",e);
		}
	}

    /// <summary>
    /// 3D is refused when the phone lacks 3D support, when either screen side is under 270 pixels,
    /// or when SdkVersion parses to 7 or less. The property prop_3d_notsupported overrides all of
    /// these checks. Any exception, such as a non-numeric SdkVersion, yields false.
    /// </summary>
    public static bool is3dPossibleForCurrentDevice()
    {
        try
        {
            bool nogl = !pelvabex.apps.common.PhoneInfo.getPhone().PropertyCanUse3D;
            bool small = GuiMaster.This.getHeight() < 270 || GuiMaster.This.getWidth() < 270;
            bool oldVers = java.lang.IntegerJava.parseInt(pelvabex.apps.common.Application.getInstance().getMidletProperty("SdkVersion")) <= 7;
            // Parsed as (nogl || small) ? true : oldVers, which is true when any one of the three
            // checks holds.
            bool disable3d = nogl || small ? true : oldVers;
            bool beta_3d_enabled = false;
            beta_3d_enabled = pelvabex.util.PropertyManagerMe.getInstance().getPropertyBool("prop_3d_notsupported");
            if (beta_3d_enabled)
            {
                Log.println("User has enabled 3D beta!");
                return true;
            }
            return (!disable3d);
        }
        catch (System.Exception e)
        {
            Log.logErrorNoUi("#is3dPossibleForCurrentDevice", e);
            return false;
        }
    }

    /// <summary>
    /// When the device cannot show 3D, switches the current map to perspective view, repaints and
    /// reports success without opening another map. Otherwise it clears perspective view and
    /// returns at once if the map already has the requested type.
    /// </summary>
    public virtual bool open3D(IMapLayerImpl.EMapType maptype) 
	{
        if(!is3dPossibleForCurrentDevice())
		{
           
            GuiMaster.PERSPECTIVE_VIEW = true;
            GuiMaster.getInstance().initPerspective();
            ((ICanvasLayer)mMap).repaint();
            return true;
		}

        GuiMaster.PERSPECTIVE_VIEW = false;

		if (maptype==mMap.getMapType()) {
			return true;
		}
		MapDescriptorBase md=null;
		// A 2D map is remembered before leaving it, so that close3D and later open3D calls can
		// reopen it.
		if (!mMap.is3D()) {
			md=mMap.getOpenedMap();
			Log.println("OPEN3D: opened last map: " + (md != null ? md.getName() : null));
			if (md!=null) mPrevDescBase=md;
		}
		Log.println("OLD MAP POS: "+mMap.getLocation());
		bool showed3Dmap = false;
		// Opens the remembered map at the current location in the requested mode. With no
		// remembered map, an info box is shown and false is returned.
		if (mPrevDescBase != null) {
			showed3Dmap = pelvabex.apps.common.Application.getInstance().openMap(mPrevDescBase, mMap.getLocation(), maptype);
		} else {
			AlertBox.showInfo2(StringTable.mChoiceMapOpen, StringTable.mChoiceMapOpenDetails);
		}
		return showed3Dmap;
	}

	/// <summary>
	/// For an open 3D map it tries, in order: the remembered 2D map if it contains the current
	/// location, then the first atlas raster map covering the location, then the remembered map at
	/// its own default position. If none applies or an exception occurs, the map is closed. For a
	/// 2D or closed map it only turns perspective view off. It returns true in every case.
	/// </summary>
	public virtual bool close3D() {
		if (!mMap.isClosed() && mMap.is3D()) { // close 3D
			MapDescriptorBase[] mds=null;
			try {
				Coordinate c=mMap.getLocation();
				if (mPrevDescBase!=null && mPrevDescBase.containsLocation(c)) {
					pelvabex.apps.common.Application.getInstance().openMap(mPrevDescBase, c, IMapLayerImpl.EMapType.MAP_TYPE_2D);
					return true;
				}
				mds=MapAtlas.filterMaps(MapAtlas.getMaps(MAP_TYPE_ATLAS_RASTER), c);
				if (mds!=null && mds.Length > 0) {
					pelvabex.apps.common.Application.getInstance().openMap(mds[0], c, IMapLayerImpl.EMapType.MAP_TYPE_2D);
					return true;
				}
				if (mPrevDescBase!=null) {
					pelvabex.apps.common.Application.getInstance().openMap(mPrevDescBase, null, IMapLayerImpl.EMapType.MAP_TYPE_2D);
					return true;
				}
			} catch (System.Exception e) {
				System.ExceptionEx.printStackTrace(e);
			}
			pelvabex.apps.common.Application.getInstance().closeMap();
		} else {
			GuiMaster.PERSPECTIVE_VIEW = false;
			((ICanvasLayer)mMap).repaint();
		}
		return true;
	}

       public virtual void setInfoPaneText(string txt, int slotNr)
        {
            mInfoPane.setText(txt, slotNr);
        }



        public virtual void setInfoPaneText(string txt, int slotNr,bool single)
        {
         
                   mInfoPane.setText(txt, slotNr,single);

        }


        public virtual string[] getInfoPaneText(int slotNr)
        {
            return mInfoPane.getText(slotNr);
        }
	
	/// <summary>
	/// Moves the info pane to the point and repaints. While statistics are not running, an executor
	/// task looks up the point's altitude and feeds it to the statistics. An existing elevation
	/// model is also moved.
	/// </summary>
	public virtual void setInfoPaneLocation(Coordinate point) {
		mInfoPane.setLocation(point);
		if (!StatisticProvider.getInstance().isStarted()) {
            Executor.exec(new AltitudeUpdateTask(point, this));
		}
		if (mElevationModel!=null) {
			mElevationModel.setPos(point);
		}
		repaint();
	}

	/// <summary>
	/// Registers the layer for location updates, creates the auto-hide timer only on the first
	/// call, and adds the recording and statistics widgets. On displays that support widgets, these
	/// are then shown.
	/// </summary>
	public override void showDisplayable() {
		base.showDisplayable();
		LocationProvider.This.addLocationListener(this);
		if(mAutoHideMenuTimer == null)
        {
            mAutoHideMenuTimer = new AutoHideMenuTimer(16, this);
            LocationProvider.This.addGpsTimer(mAutoHideMenuTimer);
        }

        mTrackRecording.addWidget();
 

        mStatisticTable.addWidget();

        javax.microedition.lcdui.Display dis = GuiMaster.getDefaultDisplay().getDisplay();
        if (dis is onyx.microedition.lcdui.IDisplayEx)
        {
            ((onyx.microedition.lcdui.IDisplayEx)dis).showWidgets(10);
        }
    }

	public virtual void setSatelliteEnabled(bool en) {
		mInfoPane.setSatelliteEnabled(en);
	}
	public virtual bool isSatelliteEnabled() {
		return mInfoPane.isSatelliteEnabled();
	}
	public virtual void initHotMenu() {
	}
	public virtual void setMenuSize(int maxItems) {
		mMenu.setPanelSize(maxItems);
	}
	/// <summary>
	/// Lays out every part for the current size and disables both menus, so any open menu closes on
	/// resize.
	/// </summary>
	public override void initSize() {
		int w=getWidth();
		int h=getHeight();
		mMenuButton.initSize(w,h);
		mInfoPane.initSize( w,  h);
		mScaleOverlay.initSize(w, h);
		mMenu.initSize(w, h);
		mMenu.setEnabled(false);
		mHotMenu.initSize(w, h);
		mHotMenu.setEnabled(false);
		mComponents.initSize(w,h);
	}
	/// <summary>
	/// Height of the hot menu; setMap gives the map the same value as its offset.
	/// </summary>
	public override int getOffset() {
		return mHotMenu.getHeight();
	}
	
	/// <summary>
	/// Static items shared through GuiLayer, so HotMenuBar and initMenu2D/3D read and change the
	/// same flags.
	/// </summary>
	public static MenuBarItem mHotStat=new MenuBarItem(HOT_STAT,"stat.png","STATISTIK",HOT_ITEM_FLAGS,true),
		mPos=new MenuBarItem(HOT_POS,"pos.png","POS",HOT_ITEM_FLAGS,false);
	/// <summary>
	/// For closed and loaded events alike, a Track context that is not a single point switches the
	/// track items to their open state, resets the statistics and shows the elevation model on the
	/// UI thread. Single-point tracks or other contexts change nothing but still cause a repaint.
	/// </summary>
	public virtual void onApplicationChanged(int reason, object context) 
	{
		switch(reason) {
			case EVT_TRACK_CLOSED:
			case EVT_TRACK_LOADED:
				if (context is pelvabex.track.Track) {
                    pelvabex.track.Track track=(pelvabex.track.Track)context;
					if (!track.isSinglePoint()) {
						updateOpenCloseTrackButton(false);
						StatisticProvider.getInstance().initTrack();
                        GuiMaster.callSerially(new ShowElevationModelTask(track, this));
					}
				}
				break;
			// After unloading, the track items return to their closed state, the statistics are
			// reset and the elevation model is hidden on the UI thread.
			case EVT_TRACK_UNLOADED:
				updateOpenCloseTrackButton(true);
				StatisticProvider.getInstance().initTrack();
					GuiMaster.callSerially(new HideElevationModelTask(this));
				
				break;
			// Recording start and stop drive both the statistics and the recording indicator in
			// the info pane.
			case EVT_START_RECORD:
				StatisticProvider.getInstance().start(context);
				mInfoPane.setRecordingEnabled(true);
				break;
			case EVT_STOP_RECORD:
				StatisticProvider.getInstance().stop(context);
				mInfoPane.setRecordingEnabled(false);
				break;
		}
		repaint();
	}
	
	/// <summary>
	/// Matches the context by reference against the StringTable strings that setTrackMenu
	/// registered as item contexts, so a different string with equal text would match nothing.
	/// </summary>
	public virtual void onMenuItemSelected(object context) 
	{
		if (context==(object)pelvabex.lang.StringTable.mCmdRecordTrack) {
			mTrackRecording.showWidget();
		} else if (context==(object)pelvabex.lang.StringTable.mCmdEditTrack) {
			pelvabex.apps.common.Application.getInstance().getTrack().editTrackApp();
		} else if (context==(object)pelvabex.lang.StringTable.mCmdOpenTrack) {
			pelvabex.apps.common.Application.getInstance().getTrack().openTrackGuiApp();
		} else if (context==(object)pelvabex.lang.StringTable.mCmdCloseTrack) {
			pelvabex.apps.common.Application.getInstance().getTrack().closeTrackApp();
			updateOpenCloseTrackButton(true);
		} else if (context==(object)pelvabex.lang.StringTable.mCmdKarteSpeichern)
		{
			// Downloads tiles along the current track. The opened map is passed as a MapAtlas,
			// which becomes null for any other descriptor type.
			MapLoader.downloadTrackTiledsAsync(mMap.getOpenedMap() as MapAtlas, mMap.getCurrentMapIdx(), mMap.getTrack(), true,100);
		}
		else if (context==(object)pelvabex.lang.StringTable.mTrackDlg_DrawTrack) {
			pelvabex.apps.common.Application.getInstance().getTrack().drawTrackGuiApp();
		}
		else if (context==(object)StringTable.mCmdSearchTour && mMap!=null && !mMap.is3D()) {
			mMap.enableOffLineRoutingDemo(true);
		}
	}

	/// <summary>
	/// Closes both menus and drops any pending close request from pointerPressed.
	/// </summary>
	public virtual void disableMenu() {
		mMenu.setEnabled(false);
		mHotMenu.setEnabled(false);
		mRequestDisableMenu = false;
		repaint();
	}

	/// <summary>
	/// record true turns the recording indicator off; false first opens the internal GPS and then
	/// turns the indicator on. The track menu is refreshed in both cases.
	/// </summary>
	public virtual void updateStartStopTrackButton(bool record) {
		if (record) {
			mInfoPane.setRecordingEnabled(false);
		} else {
			pelvabex.apps.navBrowser.NavBrowser.This.openInternGPS();
			mInfoPane.setRecordingEnabled(true);
		}
		pelvabex.apps.common.Application.getInstance().getTrackMenu().updateItems();
	}

    /// <summary>
    /// Does nothing until setTrackMenu has created the items. A closed track enables open and draw;
    /// an open track enables close and edit.
    /// </summary>
    public virtual void updateOpenCloseTrackButton(bool closed)
    {
        if ((mItemOpenTrack == null) || (mItemCloseTrack == null))
        {
            return;
        }
        if (closed)
        {
            mItemOpenTrack.setEnabled(true);
            mItemCloseTrack.setEnabled(false);
            mItemEditTrack.setEnabled(false);
            mItemDrawTrack.setEnabled(true);
        }
        else
        {
            mItemOpenTrack.setEnabled(false);
            mItemCloseTrack.setEnabled(true);
            mItemEditTrack.setEnabled(true);
            mItemDrawTrack.setEnabled(false);
        }
        pelvabex.apps.common.Application.getInstance().getTrackMenu().updateItems();
    }

    /// <summary>
    /// mShowInfo is true while a percentage between 1 and 99 is displayed, and mCleanInfo asks
    /// InfoDelayThread to wait another round before clearing it. mInfoDelay holds the single
    /// running thread.
    /// </summary>
    public bool mShowInfo = false;
    public bool mCleanInfo = false;
    public java.lang.Thread mInfoDelay = null;

    /// <summary>
    /// Ignored without an open map. For example, 45 shows the load text with "(45%)" in slot 1. 100
    /// shows the text with " (99%)" and starts the delay thread, which clears slot 1 after at least
    /// 1500 ms of no further progress. 0 starts the clearing without showing anything.
    /// </summary>
    public virtual void onStatusChanged(int percent)
    {
        if (mMap != null && mMap.isOpen())
        {
            if (percent >= 100 || percent == 0)
            {
                mCleanInfo = true;
                mShowInfo = false;
                if (percent >= 100) {
                    mInfoPane.setText(pelvabex.lang.StringTable.mLoadMapPart + STR_99, 1);
                }
                // Only one delay thread runs. A later 0 or 100 only sets mCleanInfo again, which
                // makes the running thread sleep one more round.
                if (mInfoDelay == null)
                {
                    mInfoDelay = new InfoDelayThread(this);
                    mInfoDelay.start();
                }
            }
            else
            {
                mShowInfo = true;
                mInfoPane.setText(pelvabex.lang.StringTable.mLoadMapPart + "(" + percent + "%)", 1);
            }
        }
    }
    
    public virtual string getName() {
		return null;
	}
	public virtual string getInfo() {
		return null;
	}
	public virtual int getId() {
		return 0;
	}

        /// <summary>
        /// With NMS support, the panel is shown and its submenu is created on first use. It is then
        /// filled with the emergency templates from NMS.load, or a placeholder when none ends up
        /// selected. Two fixed entries follow: the send-current-location item and, last, the
        /// messages item that NmsMenuList treats as the management entry. A load failure is logged
        /// and the list is still sized. Without support, the panel is hidden.
        /// </summary>
        public virtual void initNMSMenu()
        {
            if (mNmsSupport)
            {
                mMenu.setFlag(PANEL_NMS, POS_VISIBLE);
                WmMenuList subMenuList = (WmMenuList)mMenu.getItem(PANEL_NMS).getMenu();
                if (subMenuList == null)
                {
                    subMenuList = new NmsMenuList(this);
                    mMenu.getItem(PANEL_NMS).setMenu(subMenuList);
                }
                try
                {
                    NMS[] templates = NMS.load(NMS.TYPE_TEMPLATE);
                    // Existing entries are cleared only when the list reports a selected item.
                    if (subMenuList.getSelectedIndex() != -1)
                    {
                        //Reset selection
                        subMenuList.removeAll();

                    }
                    if (templates != null)
                    {
                        for (int i = 0; i < templates.Length; i++)
                        {
                            if (templates[i].isTemplate() && templates[i].isEmergency())
                            {
                                subMenuList.add(Icons.getIcon("a_enms.png"), templates[i].getName(), templates[i]);
                            }
                        }
                    }
                    if (subMenuList.getSelectedIndex() == -1)
                    {
                        subMenuList.add(Icons.getIcon("a_enms.png"), StringTable.mMapCanvas_NoDefHelpCall, null);
                    }
                    subMenuList.add(Icons.getIcon("a_nms.png"), StringTable.mMapCanvas_SendCurLoc, null);
                    subMenuList.add(Icons.getIcon("file.png"), StringTable.mCmdNavMsgs, null);
                }
                catch (System.Exception e)
                {
                    Log.logErrorNoUi("NMS not found!", e);
                }
                subMenuList.doItemAutoSize();
            }
            else
            {
                mMenu.clearFlag(PANEL_NMS, POS_VISIBLE);
            }
        }

        /// <summary>
        /// Opens the NMS send dialog for the coordinate; hiding the dialog brings the map layer
        /// back.
        /// </summary>
        public virtual void showNms(Coordinate c)
        {
            pelvabex.gui.Viewable viewable = new ReturnToMapViewable(this);
            NmsSendDialog nmsSendDialog = NmsSendDialog.create(viewable, c);
            nmsSendDialog.showDisplayable();
        }

	/// <summary>
	/// Attaches the menu to the track panel. The first call creates the five items, with this layer
	/// as callback and StringTable strings as contexts; close and edit start disabled. Later calls
	/// re-add the same item objects to the new menu, so their enabled states carry over.
	/// </summary>
	public virtual void setTrackMenu(pelvabex.gui.WmMenuList menu) 
	{
		mMenu.getTrackMenuItem().setMenu(menu);
		if (mItemOpenTrack==null)
			mItemOpenTrack=(pelvabex.gui.WmImageItem)menu.addMenuItem(pelvabex.apps.common.HelpInfo.HelpTrack_OpenTrack,this, StringTable.mCmdOpenTrack);
		else
			menu.addMenuItem(mItemOpenTrack);
		if (mItemCloseTrack==null) {
			mItemCloseTrack=(pelvabex.gui.WmImageItem)menu.addMenuItem(pelvabex.apps.common.HelpInfo.HelpTrack_CloseTrack,this, StringTable.mCmdCloseTrack);
			mItemCloseTrack.setEnabled(false);
		}
		else menu.addMenuItem(mItemCloseTrack);
		if (mItemEditTrack==null)
		{
			mItemEditTrack=(WmImageItem)menu.addMenuItem(pelvabex.apps.common.HelpInfo.HelpTrack_EditTrack, this, StringTable.mCmdEditTrack);
			mItemEditTrack.setEnabled(false);
		}
		else menu.addMenuItem(mItemEditTrack);
		if (mItemDrawTrack==null)
		{
			mItemDrawTrack=(WmImageItem)menu.addMenuItem(pelvabex.apps.common.HelpInfo.HelpTrack_DrawTrack, this,StringTable.mTrackDlg_DrawTrack);
		}
		else menu.addMenuItem(mItemDrawTrack);
		if (mItemStartRecordTrack==null)
			mItemStartRecordTrack=(pelvabex.gui.WmImageItem)menu.addMenuItem(pelvabex.apps.common.HelpInfo.HelpTrack_StartRecord,this, StringTable.mCmdRecordTrack);
		else
			menu.addMenuItem(mItemStartRecordTrack);
		menu.updateItems();
	}

    public virtual MenuBarPane_Main getMainMenu()
    {
        return mMenu;
    }

    public virtual void repaintApp()
    {
        repaint();
    }

	/// <summary>
	/// Created in initMembers; setMap enables it only when the map offers operations.
	/// </summary>
	public pelvabex.gui.MenuBarPushButton mBtnShowMapOptions;

        /// <summary>
        /// Overlay list opened by MapOptionsButton. setMap and disabling the hot menu hide it.
        /// </summary>
        public AppCommandExecutionList mCurrentMapLayerOperationsList = null;

	/// <summary>
	/// Resets the loading text and updates the options button before the early return, so even an
	/// unchanged repeated call refreshes them. A call with the same map and descriptor that is not
	/// intern stops after that.
	/// </summary>
	public virtual void setMap(IMapLayer map, bool intern) {
		MapDescriptorBase md=map.getOpenedMap();
		onStatusChanged(0);
		mBtnShowMapOptions.setEnabled(map!=null && map.getOptions()!=null && map.getOptions().getOperations()!=null);

		if (mCurrentMapLayerOperationsList!=null) {
			mCurrentMapLayerOperationsList.hideAnimated();
		}
		if (mMap==map && mMapDescriptor==md && !intern) return;
		
		mMap=map;
		mMap.setOffset(mHotMenu.getHeight());
		if (md!=null) {
			MapAtlas ma=null;
			mScaleOverlay.requestUpdateScaleOverlay(md,1,mMap.getLocation());
			if (md is MapAtlas) {
				ma=(MapAtlas)md;
			}
			// For atlas maps that are not intern: online raster or OSM maps send HTTP progress to
			// this layer, and other maps detach it. Detaching happens only when the connection
			// instance already exists, so it is not created just for this.
			if (ma!=null && !intern) {
				if ((ma.mType & MAP_TYPE_ONLINE_RASTER)!=0 ||
						(ma.mType & MAP_TYPE_OSM)!=0) {
					HttpConnectionEx.getInstance().setProgressListener(this);
				} else if (HttpConnectionEx.mInstance!=null) {
					HttpConnectionEx.getInstance().setProgressListener(null);
				}
			}
			// The 3D bit of the descriptor type chooses between initMenu3D and initMenu2D. Intern
			// calls leave the menus untouched.
			if (!intern) {
				mMenu.onMapOpened(md);
				if ((md.mType & MAP_TYPE_3D)!=0) {
					initMenu3D();
				} else {
					initMenu2D();
				}
			}
			// Recorded only when the map has a descriptor; a null descriptor leaves the previous
			// one in place.
			mMapDescriptor=md;
			repaint();
		}
	}
	
	public virtual Coordinate getGpsLocation() {
		return mCurrentGpsLocation;
	}
	/// <summary>
	/// Last GPS coordinate; it is cleared whenever the provider reports a state other than
	/// available or out of service.
	/// </summary>
	public Coordinate mCurrentGpsLocation = null;
	/// <summary>
	/// Lets the info pane judge whether the update needs a repaint. In the two kept states it
	/// stores the coordinate, and while the reticle follows the position it feeds the statistics
	/// and the elevation model. The map receives the update afterwards. A null provider is ignored.
	/// </summary>
	public virtual void locationUpdated(LocationProvider provider,ILocation gps_information) 
	{
		if(provider != null)
		{
			int state=provider.getState();	
			bool changed = mInfoPane.stateUpdated(provider,state,gps_information);
			switch(state)
			{
				case GPS_STATE_AVAILABLE:
				case GPS_STATE_OUT_OF_SERVICE:
					if(gps_information != null)
					{
						mCurrentGpsLocation = gps_information.getLocation();
					}
					if (mMap.isReticleEnabled())
					{
						StatisticProvider.getInstance().updateInitValues(gps_information);
						if  (mElevationModel!=null) {
							mElevationModel.setPos(mCurrentGpsLocation);
						}
					}
					// While the layer is not shown, the update stops here and never reaches the
					// map.
					if(!isShown())return;
					break;
				default:
					mCurrentGpsLocation = null;
					break;
			}
			mMap.locationUpdated(provider,gps_information);
			if (changed)
				repaint();
		}
		
	}
	public virtual int getPriority() {
		return 0;
	}
	public virtual bool hasOpenMap() {
		return mMap!=null;
	}
	
	public override string ToString() {
		return "GuiLayer "  + mMap;
	}
	
	public virtual void openZoom(int idx) {
		mMap.openZoom(idx);	
	}

	public virtual void zoomOut() {
		mMap.zoomOut();
	}
	public virtual void zoomIn() {
		mMap.zoomIn();
	}
	public virtual void setMenuZoomIdx(int idx) {
	}
	
	/// <summary>
	/// Widget buttons are shown only while no menu list is visible and the main menu is closed.
	/// </summary>
	public virtual void updateWidgetButtonVisibility() {
		GuiMaster.getDefaultDisplay().showWidgetButtons(!getDisplayable().hasVisibleWmList() && !mMenu.isEnabled());
	}
	
	/// <summary>
	/// The map always sees the press first. With the main menu closed, the press is tried in this
	/// order: components, info pane buttons, menu button, info pane, hot menu, scale overlay. A
	/// press that none of them takes returns false. With the main menu open, every press is
	/// consumed.
	/// </summary>
	public override bool pointerPressed(int x, int y) {
		mAutoHideMenuTimer.start();
		mMap.pointerPressedGuiLayer(x, y);
		bool ret=false;
		if (!mMenu.isEnabled()) {
			if (mComponents.pointerPressed(x,y)) {
				ret=true;
			} else if (mInfoPane.pointerPressed(x, y)) {
				ret=true;
			} else if (mMenuButton.contains(x,y)) {
				GraphicsEx.click();
				mMenu.showHidePopup();
				mHotMenu.setEnabled(true);
				mMenu.setEnabled(true);
				mIngnorReleased=true;
				ret=true;
			} else if (!mHotMenu.isEnabled() && mInfoPane.contains(x,y)) {
				// For example, a tap at 10000 ms stores the time; a tap at 11200 ms is under 1500
				// ms later, so the reticle is enabled and the time is reset. A third tap therefore
				// starts over.
				long ct=System.SystemJava.currentTimeMillis();
				if (ct-mGPS_ON_OFF_Time < 1500)
				{
					enableReticle(true);
					mGPS_ON_OFF_Time=0;
				} else {
					GraphicsEx.click();
					mGPS_ON_OFF_Time=ct;
					string padop=null;
					Coordinate p=null;
					ILocation gps_Info=mInfoPane.getSatelliteLocation();
					// A precision line is appended whenever a satellite location exists.
					if (gps_Info!=null) {
						padop="\n"+StringTable.mPraezision + " " + gps_Info.getPrecision() + " m";
					}
					if (gps_Info!=null) {
						// The GPS coordinate is shown only when there is no map or the reticle
						// follows the position. Otherwise the map's own location is shown through
						// PositionInfoTask, which first looks up its altitude.
						if(mMap == null || mMap.isReticleEnabled())
						{
							p=gps_Info.getLocation();
							if (p!=null) {
				                pelvabex.gui.AlertBox.showInfo2(StringTable.mPositionInfos,p.toTab()+padop);
							}
						}
					}
					if (mMap != null && p == null)
					{
						Coordinate pt=mMap.getLocation();
						string s=padop==null ? "" : padop;
						if (pt != null) {
                            Executor.exec(new PositionInfoTask(s, pt, this));
						}
					}
				}
				ret=true;
			} else if (mHotMenu.contains(x,y)) {
				Log.println("enabled hotmenu");
				// The first tap only opens the hot menu and swallows the release; a tap on the
				// open hot menu goes to its items.
				if (!mHotMenu.isEnabled()) {
					GraphicsEx.click();
					mHotMenu.setEnabled(true);
					mIngnorReleased=true;
				} else {
					mHotMenu.pointerPressed(x,y);
				}
				ret=true;
			} else {
				// A non-zero result means a zoom control was hit, and its sign sets the direction
				// in ZoomThread: negative zooms out and positive zooms in.
				int ss=mScaleOverlay.contains(x, y);
				if (ss!=0 && mMap!=null && mMap.isOpen()) {
					GraphicsEx.click();
					new ZoomThread(StringTable.mKeyAssign_KeyAssign,ss,this).start();
					ret=true;
				} else if (mHotMenu.isEnabled()) {
					ret=false;
					mHotMenu.setEnabled(false);
				}
			}
		} else {
			if (mHotMenu.contains(x,y)) {
				GraphicsEx.click();
				if (mHotMenu.isEnabled()) {
					mHotMenu.pointerPressed(x, y);
					// A press on a hot menu item closes the main menu.
					mMenu.setEnabled(false);
				} else {
					mHotMenu.setEnabled(true);
					mIngnorReleased=true;
				}
			} else {
				mHotMenu.setEnabled(false);
				// When the main menu takes the press, a visible submenu closes the menu at once;
				// otherwise the decision waits for the release through mRequestDisableMenu.
				if (mMenu.pointerPressed(x, y)) {
					if (mMenu.isSubMenuVisible()) {
						mMenu.setEnabled(false);
					} else {
						mRequestDisableMenu=true;
					}
				}
			}
			ret=true;
		}
		// An unconsumed press closes both menus and clears the transient text.
		if (!ret) {
			mMenu.setEnabled(false);
			mHotMenu.setEnabled(false);
            if (mInfoPane.hasText(CLEAR_TEXT))
            {
                mInfoPane.setText(null, CLEAR_TEXT);
            }
		}
		updateWidgetButtonVisibility();
		repaint();
        return ret;
	}
	
	
    /// <summary>
    /// Cancels any pending long press, so releasing before 750 ms never toggles GPS, and puts the
    /// info pane back on the map location. The release of a press that opened a menu is swallowed
    /// and returns false.
    /// </summary>
    public override bool pointerReleased(int x, int y) {
        bool ret=false;
        stopKeyTask();
        mInfoPane.setLocation(mMap.getLocation());
        if (!mIngnorReleased) {
			if (mComponents.pointerReleased(x,y)) {
				ret=true;
			} else if (mHotMenu.isEnabled()) {
				// The hot menu stays open only when its own release handling reports true.
				if (!mHotMenu.pointerReleased(x, y)) {
                    mHotMenu.setEnabled(false);
				} else {
					mHotMenu.setEnabled(true);
				}
				ret=true;
			} else if (mMenu.isEnabled()) {
				// A release within MENU_CLOSE_DISTANCE of the press closes the menu; a release
				// farther away is handled as a normal menu release.
				if (mRequestDisableMenu) {
					mRequestDisableMenu=false;
                        if(MENU_CLOSE_DISTANCE > MathUtil.calcDis(x,y,mCanvas.mLastPointerPressedLocationX,mCanvas.mLastPointerPressedLocationY)) {
                        mMenu.setEnabled(false);
                    } else {
                        mMenu.pointerReleased(x,y);
                        
                    }
				
				} else if (mMenu.pointerReleased(x,y)) {
					mMenu.setEnabled(false);
				}
				ret=true;
			}
			updateWidgetButtonVisibility();
		    repaint();
		} else {
			mIngnorReleased=false;
		}
		return ret;
	}
	
	/// <summary>
	/// Once the drag passes DRAG_THRESHOLD and the menu does not take it, the menu closes unless it
	/// is animating, and the pending close request is dropped. Below the threshold, an open hot
	/// menu consumes the drag only inside its bounds.
	/// </summary>
	public override bool pointerDragged(int x, int y) {
        bool checkThres = DRAG_THRESHOLD < MathUtil.calcDis(mCanvas.mLastPointerPressedLocationX,mCanvas.mLastPointerPressedLocationY,x,y);
        if (checkThres && !mMenu.pointerDragged(x, y)) {
			if (!mMenu.mInAnimation) {
				mMenu.setEnabled(false);
			}
			mRequestDisableMenu=false;
		} else if(mHotMenu.isEnabled()) {
			return  mHotMenu.contains(x, y);
		}
		return false;
	}
	
	public override void paint(javax.microedition.lcdui.Graphics g) 
	{
		onPaint(g);
	}

	/// <summary>
	/// Components are drawn first so that the menus and info pane appear on top. Scale and menu
	/// button are drawn only while the main menu is closed and not animating. The info pane is
	/// drawn only when the hot menu draw returns false. Exceptions are logged, so a failing part
	/// does not abort the frame.
	/// </summary>
	public override void onPaint(javax.microedition.lcdui.Graphics g) {
		try {
			mComponents.draw(g);
			bool isEMenuEnabled=mMenu.isEnabled();
			bool drawInfo=!isEMenuEnabled && !mMenu.mInAnimation;
			if (mMap!=null && mMap.getOpenedMapZoom() != null)
			{
				if (drawInfo) {
					mScaleOverlay.draw(g);
				}
			}
			if (drawInfo) {
				mMenuButton.draw(g);
			}
			bool hotMenu = mHotMenu.draw(g);
			if (!hotMenu) {
				mInfoPane.draw(g);
			}
			
			if (isEMenuEnabled) {
				mMenu.draw(g);
			}
		} catch (System.Exception e) { System.ExceptionEx.printStackTrace(e);
			Log.logErrorNoUi(pelvabex.lang.StringTable.mError_0061, e);
		}
	}


        public override bool keyPressed(int keyCode)
        {
        mAutoHideMenuTimer.start();    
		bool ret=false;
		// Game action that the main menu and the fire check use alongside the raw key code.
		int act=getGameAction(keyCode);
		// A key that has a command assigned (KeyAssign plug-in) runs it before any other use.
		IKeyHandler keyHandler = pelvabex.apps.common.Application.getInstance().findComponent("KeyAssign") as IKeyHandler;
		if (keyHandler != null && keyHandler.keyAction(keyCode) != 0) {
			ret=true;
		} else if (mMenu.isEnabled()) {
			// A non-negative id from the menu means an item was chosen, so the menu closes.
			int id=mMenu.keyAction(act,keyCode);
			if (id>=0) {
				mMenu.setEnabled(false);
			}
			ret=true;
			mInfoPane.setText(null,CLEAR_TEXT);
		} else if (act==GAME_ACTION_FIRE) {
			// The fire key acts only when the map is neither showing a waypoint nor editing a
			// track. HTC phones open the menu popup; other phones toggle the map location text in
			// the transient slot.
			if (!mMap.showWP() && !mMap.isTrackEditable()) {
				if (PhoneInfo.isVendor(VENDOR_HTC)) {
					mMenu.setEnabled(true);
					mMenu.showHidePopup(true);
				}
				else {
                    if (mInfoPane.hasText(CLEAR_TEXT))
                    {
                        mInfoPane.setText(null, CLEAR_TEXT);
                    }
                    else
                    {
                        mInfoPane.setText(mMap.getLocation().toStringWithAlt(), CLEAR_TEXT);
                    }
				
				}
				mTime=0;
				// Holding fire for 750 ms toggles GPS through KeyTask; keyReleased cancels it for
				// a short press.
				startKeyTask(GPS_ON_OFF,750);
				ret=true;
			}
		} else if (keyCode==ICanvasLayerImpl.SOFT1 || keyCode==ICanvasLayerImpl.SOFT2) {
            mMenu.setEnabled(true);
            // Soft keys open the main menu: HTC phones get the exit popup and other phones the
            // hide popup.
            if(PhoneInfo.isVendor(VENDOR_HTC)) {
                mMenu.showExitPopup();
            }
			else {
                mMenu.showHidePopup(true); 
            }
			mInfoPane.setText(null,CLEAR_TEXT);
			ret=true;
		}
		updateWidgetButtonVisibility();
		// An unhandled key clears the transient text without repainting; a handled key repaints.
		if (!ret) {
			mInfoPane.setText(null,CLEAR_TEXT);
		} else {
			repaint();
		}
		return ret;
	}
	
	/// <summary>
	/// Repeats are consumed only while the main menu is open.
	/// </summary>
	public override bool keyRepeated(int keyCode) {
		return mMenu.isEnabled();
	}
	
	/// <summary>
	/// Cancels a pending long press and puts the info pane back on the map location.
	/// </summary>
	public override bool keyReleased(int keyCode) {
		stopKeyTask();
		mInfoPane.setLocation(mMap.getLocation());
		return mMenu.isEnabled();
	}
    

    /// <summary>
    /// Returns 1 while no map is set.
    /// </summary>
    public virtual int getScale()
    {
        if (mMap == null)
        {
            return 1;
        }
        return mMap.getScale();
    }

	/// <summary>
	/// Scale overlay errors are logged only; the layer is repainted either way.
	/// </summary>
	public virtual void setScale(float scale) {
		try {
			mScaleOverlay.requestUpdateScaleOverlay(mMap.getOpenedMap(),scale,mMap.getLocation());
		} catch (System.Exception e) {
			Log.logErrorNoUi("setScale",e);
		}
		repaint();
	}

    /// <summary>
    /// Cancels the key timer and any task scheduled on it.
    /// </summary>
    public virtual void finalizes()
    {
        
        if (mKeyTimer != null)
        {
            mKeyTimer.cancel();
            mKeyTask = null;
        }
    }

    public static void initStatic() {
    }

    public override int getLayerZPosition()
    {
        return LAYER_Z_POSITION;
    }

        /// <summary>
        /// The three view methods return false without a map; otherwise they return the result of
        /// close3D or open3D.
        /// </summary>
        public virtual bool showMapView2D()
        {
            if (mMap != null)
            {
                return close3D();
            }
            return false;
        }

        public virtual bool showMapView3D()
        {
            if (mMap != null)
            {
                return open3D(IMapLayerImpl.EMapType.MAP_TYPE_3D);
            }
            return false;
        }

        public virtual bool showMapViewVtm()
        {
            if (mMap != null)
            {
                return open3D(IMapLayerImpl.EMapType.MAP_TYPE_VECTOR);
            }
            return false;
        }

        /// <summary>
        /// Toggles the map-operations overlay: a visible list is hidden and dropped, otherwise a
        /// new list is built from the current map's operations and shown below the hot menu.
        /// </summary>
        public class MapOptionsButton : pelvabex.gui.MenuBarPushButton
        {
            private readonly GuiLayer outerInstance;

            public MapOptionsButton(int id, string image, string activeImage, bool enabled, object context, GuiLayer outerInstance) : base(id, image, activeImage, enabled, context)
            {
                this.outerInstance = outerInstance;
            }

            public override bool onItemClicked()
            {
                if (outerInstance.mCurrentMapLayerOperationsList != null && outerInstance.mCurrentMapLayerOperationsList.isVisibleAsOverlay())
                {
                    outerInstance.mCurrentMapLayerOperationsList.hideAnimated();
                    outerInstance.mCurrentMapLayerOperationsList = null;
                }
                else
                {
                    outerInstance.mCurrentMapLayerOperationsList = new AppCommandExecutionList(StringTable.mAppCommandExecutionListTitle, outerInstance.mMap.getOptions().getOperations());
                    outerInstance.mCurrentMapLayerOperationsList.showTopAnimated(GuiMaster.getInstance().mLayerCanvas, outerInstance.mHotMenu.getHeight());
                }
                return true;
            }
        }

        /// <summary>
        /// Toolbar button that asks the layer for the 2D view.
        /// </summary>
        public class Map2DButton : MenuBarToggleButton
        {
            private readonly GuiLayer outerInstance;

            public Map2DButton(int id, string image, string activeImage, bool enabled, object context, GuiLayer outerInstance) : base(id, image, activeImage, enabled, context)
            {
                this.outerInstance = outerInstance;
            }

            public override bool onItemClicked()
            {
                return outerInstance.showMapView2D();
            }
        }

        /// <summary>
        /// Toolbar button that asks the layer for the 3D view.
        /// </summary>
        public class Map3DButton : MenuBarToggleButton
        {
            private readonly GuiLayer outerInstance;

            public Map3DButton(int id, string image, string activeImage, bool enabled, object context, GuiLayer outerInstance) : base(id, image, activeImage, enabled, context)
            {
                this.outerInstance = outerInstance;
            }

            public override bool onItemClicked()
            {
                return outerInstance.showMapView3D();
            }
        }

        /// <summary>
        /// Toolbar button that asks the layer for the vector view.
        /// </summary>
        public class VectorMapButton : MenuBarToggleButton
        {
            private readonly GuiLayer outerInstance;

            public VectorMapButton(int id, string image, string activeImage, bool enabled, object context, GuiLayer outerInstance) : base(id, image, activeImage, enabled, context)
            {
                this.outerInstance = outerInstance;
            }

            public override bool onItemClicked()
            {
                return outerInstance.showMapViewVtm();
            }
        }

        /// <summary>
        /// Hot menu bar that closes the operations overlay when disabled and starts a GPS long
        /// press on the position item.
        /// </summary>
        public class HotMenuBar : pelvabex.gui.MenuBar
        {
            private readonly GuiLayer outerInstance;

            public HotMenuBar(IMenuBarItem[] items, MenuBarAlignment alignment, GuiLayer outerInstance) : base(items, alignment)
            {
                this.outerInstance = outerInstance;
            }

            public override bool pointerPressed(int x, int y)
            {
                bool ret = base.pointerPressed(x, y);
                // Pressing the position item starts the 750 ms GPS toggle, which pointerReleased
                // cancels unless the item is held.
                if (ret && getCurItem() == GuiLayer.mPos)
                {
                    outerInstance.startKeyTask(GPS_ON_OFF, 750);
                }
                return ret;
            }

            public override bool contains(int x, int y)
            {
                if (containsHotMenuActivationButton(x, y))
                {
                    return true;
                }
                return base.contains(x, y);
            }

            /// <summary>
            /// Disabling the bar also hides the operations overlay, but
            /// mCurrentMapLayerOperationsList keeps its reference.
            /// </summary>
            public override void setEnabled(bool en)
            {
                base.setEnabled(en);
                if (!en && outerInstance.mCurrentMapLayerOperationsList != null)
                {
                    outerInstance.mCurrentMapLayerOperationsList.hideAnimated();
                }
            }

            public override int onMenuItemSelected(IMenuBarItem itemE)
            {
                if (!(itemE is MenuBarItem))
                {
                    return 0;
                }
                MenuBarItem item = (MenuBarItem)itemE;
                switch (item.getId())
                {
                    case HOT_STAT:
                        // Opens the statistics widget and clears the item's active flag.
                        outerInstance.mStatisticTable.showWidget();
                        GuiLayer.mHotStat.clearFlag(ITEM_FLAG_ACTIVE);
                        break;
                    case HOT_POS:
                    {
                        // follow starts from the active flag. With an open map, a valid location
                        // and GPS on, successive taps run follow, then compass (geomagnetic on),
                        // then reticle off. The last tap takes the final reticle branch because
                        // the active flag was cleared in compass mode.
                        bool follow = GuiLayer.mPos.getFlag(ITEM_FLAG_ACTIVE);
                        bool hasGps = pelvabex.apps.common.Application.getInstance().hasGPS();
                        bool hasGpsPos = pelvabex.apps.common.Application.getInstance().hasGPSPos();
                        IMapLayer map = outerInstance.mMap;
                        if (!map.isClosed())
                        {
                            if (map.hasValidLocation() && !map.isReticleEnabled() && !follow)
                            {
                                GuiLayer.mPos.setFlag(ITEM_FLAG_ACTIVE);
                                GuiLayer.mPos.clearFlag(ITEM_FLAG_COMPASS);
                                Compass.setGeomagnetic(false);
                                follow = true;
                                if (map.is3D())
                                {
                                    outerInstance.setNavMode3D(true);
                                }
                            }
                            else if (!hasGps && !follow)
                            {
                                GuiLayer.mPos.setFlag(ITEM_FLAG_ACTIVE);
                                GuiLayer.mPos.clearFlag(ITEM_FLAG_COMPASS);
                                pelvabex.apps.common.Application.getInstance().openGPS();
                                Compass.setGeomagnetic(false);
                                if (map.is3D())
                                {
                                    outerInstance.setNavMode3D(true);
                                }
                            }
                            else if (!hasGpsPos)
                            {
                                GuiLayer.mPos.clearFlag(ITEM_FLAG_ACTIVE);
                                GuiLayer.mPos.clearFlag(ITEM_FLAG_COMPASS);
                                pelvabex.apps.common.Application.getInstance().closeGPS();
                                Compass.setGeomagnetic(false);
                                follow = false;
                                if (map.is3D())
                                {
                                    outerInstance.setNavMode3D(false);
                                }
                            }
                            else if (follow && map.isReticleEnabled())
                            {
                                GuiLayer.mPos.clearFlag(ITEM_FLAG_ACTIVE);
                                GuiLayer.mPos.setFlag(ITEM_FLAG_COMPASS);
                                Compass.setGeomagnetic(true);
                                follow = true;
                                if (map.is3D())
                                {
                                    outerInstance.setNavMode3D(true);
                                }
                            }
                            else if (map.isReticleEnabled())
                            {
                                follow = false;
                                if (map.is3D())
                                {
                                    outerInstance.setNavMode3D(false);
                                }
                            }
                            // The reticle always ends up matching the computed follow value.
                            outerInstance.enableReticle(follow);
                        }
                        else
                        {
                            // Without an open map, only the GPS state is matched to the item's
                            // active flag, after compass mode and orientation are reset.
                            Compass.setGeomagnetic(false);
                            Compass.setOrientationMode(0);
                            if (!hasGps && follow)
                            {
                                pelvabex.apps.common.Application.getInstance().openGPS();
                            }
                            else if (hasGps && !follow)
                            {
                                pelvabex.apps.common.Application.getInstance().closeGPS();
                            }
                        }
                        break;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Main menu pane that forwards zoom, scale and animation calls to the layer and tells
        /// widget-capable displays when it opens or closes.
        /// </summary>
        public class MainMenuPane : MenuBarPane_Main
        {
            private readonly GuiLayer outerInstance;

            public MainMenuPane(int width, int height, GuiLayer outerInstance) : base(width, height)
            {
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// Returns 1 for the layout panels and for NMS when there is no map or no NMS support;
            /// any other id, including NMS with both present, returns 2.
            /// </summary>
            public override int onMenuItemSelected(MenuBarItem item)
            {
                int result = 2;
                switch (item.mId)
                {
                    case PANEL_2D_3D:
                    case PANEL_HOT_BUTTONS:
                    case PANEL_MENU:
                        result = 1;
                        break;
                    case PANEL_NMS:
                        if (outerInstance.mMap != null && outerInstance.mNmsSupport)
                        {
                            outerInstance.showNms(outerInstance.mMap.getLocation());
                        }
                        else
                        {
                            result = 1;
                        }
                        break;
                }
                return result;
            }

            public override void setAnimation(pelvabex.gui.Animation a)
            {
                outerInstance.This.setAnimation(a);
            }

            public override void openZoom(int idx)
            {
                outerInstance.This.openZoom(idx);
            }

            public override int getScale()
            {
                return outerInstance.This.getScale();
            }

            /// <summary>
            /// On displays that support widgets, the widget system is told whether the menu is now
            /// open.
            /// </summary>
            public override void setEnabled(bool f)
            {
                base.setEnabled(f);
                javax.microedition.lcdui.Display dis = GuiMaster.getDefaultDisplay().getDisplay();
                if (dis is onyx.microedition.lcdui.IDisplayEx)
                {
                    ((onyx.microedition.lcdui.IDisplayEx)dis).notifyWidgetSystem(this, java.lang.BooleanJava.createBoolean(f));
                }
            }
        }

        /// <summary>
        /// Options menu installed by setOptionsMenu.
        /// </summary>
        public class MainOptionsMenuList : WmMenuList
        {
            private readonly GuiLayer outerInstance;

            public MainOptionsMenuList(GuiLayer outerInstance)
            {
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// Clears the info text, runs the stored action with the selected index only when a map
            /// is set, and always closes the main menu.
            /// </summary>
            public override bool onItemSelected(bool executed, object item, int selected_item)
            {
                outerInstance.mInfoPane.setText(null, -1);
                if (outerInstance.mMap != null)
                {
                    outerInstance.mMainOptionsMenu_Action.run(new java.lang.Integer(selected_item));
                }
                outerInstance.mMenu.setEnabled(false);
                return true;
            }
        }

        /// <summary>
        /// Runs on the executor from setInfoPaneLocation.
        /// </summary>
        public class AltitudeUpdateTask : Runnable
        {
            private readonly Coordinate point;
            private readonly GuiLayer outerInstance;

            public AltitudeUpdateTask(Coordinate point, GuiLayer outerInstance)
            {
                this.point = point;
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// Writes the local altitude into the same coordinate object given to the info pane,
            /// then feeds it to the statistics. Without an elevation source it does nothing.
            /// </summary>
            public virtual void run()
            {
                if (outerInstance.mMap.getElevation() != null)
                {
                    point.setAltitude(outerInstance.mMap.getElevation().getLocalAltitude(point));
                    StatisticProvider.getInstance().update(point);
                }
            }
        }

        /// <summary>
        /// GPS timer created once in showDisplayable.
        /// </summary>
        public class AutoHideMenuTimer : GpsTimer
        {
            private readonly GuiLayer outerInstance;

            public AutoHideMenuTimer(int interval, GuiLayer outerInstance) : base(interval)
            {
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// When it fires, closes whichever menu is open, then stops itself until the next press
            /// or key calls start again.
            /// </summary>
            public override void timerFired()
            {
                if (outerInstance.mMenu.isEnabled() || outerInstance.mHotMenu.isEnabled())
                {
                    outerInstance.mHotMenu.setEnabled(false);
                    outerInstance.mMenu.setEnabled(false);
                    outerInstance.repaint();
                }
                stop();
            }

            public override string ToString()
            {
                return "autoHide - " + base.ToString();
            }
        }

        /// <summary>
        /// Runs through callSerially when a multi-point track is loaded or closed.
        /// </summary>
        public class ShowElevationModelTask : Runnable
        {
            private readonly pelvabex.track.Track track;
            private readonly GuiLayer outerInstance;

            public ShowElevationModelTask(pelvabex.track.Track track, GuiLayer outerInstance)
            {
                this.track = track;
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// Creates the elevation model on first use and afterwards only swaps its track, so one
            /// model instance is reused.
            /// </summary>
            public virtual void run()
            {
                if (outerInstance.mElevationModel == null)
                {
                    outerInstance.mElevationModel = new ElevationModel(track);
                }
                else
                {
                    outerInstance.mElevationModel.setTrack(track);
                }
                outerInstance.mElevationModel.addWidget();
            }
        }

        /// <summary>
        /// Runs through callSerially after a track is unloaded; it does nothing if no elevation
        /// model exists yet.
        /// </summary>
        public class HideElevationModelTask : Runnable
        {
            private readonly GuiLayer outerInstance;

            public HideElevationModelTask(GuiLayer outerInstance)
            {
                this.outerInstance = outerInstance;
            }

            public virtual void run()
            {
                if (outerInstance.mElevationModel != null)
                {
                    outerInstance.mElevationModel.hideWidget();
                }
            }
        }

        /// <summary>
        /// Background thread started by onStatusChanged.
        /// </summary>
        public class InfoDelayThread : java.lang.Thread
        {
            private readonly GuiLayer outerInstance;

            public InfoDelayThread(GuiLayer outerInstance)
            {
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// Sleeps 1500 ms for every round in which mCleanInfo was set. For example, 100% at 0
            /// ms and again at 1000 ms causes a second round, so slot 1 clears near 3000 ms, unless
            /// a percentage is showing by then. Clearing mInfoDelay at the end lets the next
            /// completion start a new thread.
            /// </summary>
            public override void run()
            {
                while (outerInstance.mCleanInfo)
                {
                    outerInstance.mCleanInfo = false;
                    try
                    {
                        java.lang.Thread.sleep(1500);
                    }
                    catch (System.Exception)
                    {
                    }
                }
                if (!outerInstance.mShowInfo)
                {
                    outerInstance.mInfoPane.setText(null, 1);
                }
                outerInstance.mInfoDelay = null;
            }
        }

        /// <summary>
        /// NMS submenu built by initNMSMenu.
        /// </summary>
        public class NmsMenuList : WmMenuList
        {
            private readonly GuiLayer outerInstance;

            public NmsMenuList(GuiLayer outerInstance)
            {
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// Acts only on executed selections. The last index opens the management dialog. A
            /// template entry opens the send dialog preset with it when the map location is valid,
            /// and otherwise shows an info box.
            /// </summary>
            public override bool onItemSelected(bool executed, object item, int selected_item)
            {
                WmImageItem imageItem = (WmImageItem)item;
                if (executed)
                {
                    if (selected_item == size() - 1)
                    {
                        NmsManagementDialog managementDialog = NmsManagementDialog.getInstance();
                        if (managementDialog != null)
                        {
                            managementDialog.setLocation(null);
                            managementDialog.showDisplayable();
                        }
                    }
                    else if (outerInstance.mMap != null && imageItem.mContext is NMS)
                    {
                        NMS nms = (NMS)imageItem.mContext;
                        Coordinate location = outerInstance.mMap.getLocation();
                        if (location != null && location.isValid())
                        {
                            NmsSendDialog sendDialog = NmsSendDialog.create(new ReturnToMapShowViewable(outerInstance), location);
                            sendDialog.setNMS(nms);
                            sendDialog.showDisplayable();
                        }
                        else
                        {
                            AlertBox.showInfo("NMS", StringTable.mMapCanvas_NoValidPosition);
                        }
                    }
                    else
                    {
                        pelvabex.gui.Viewable viewable = null;
                        Coordinate location = null;
                        // Other entries past the first open the send dialog at the map location
                        // and return to the map. The first entry, or any entry when no map is set,
                        // opens it without a location and rebuilds the NMS menu when the dialog
                        // hides.
                        if (outerInstance.mMap != null && selected_item > 0)
                        {
                            location = outerInstance.mMap.getLocation();
                            viewable = new ReturnToMapViewable(outerInstance);
                        }
                        else
                        {
                            viewable = new NmsReturnViewable(outerInstance);
                        }
                        NmsSendDialog sendDialog = NmsSendDialog.create(viewable, location);
                        sendDialog.showDisplayable();
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Viewable that brings the map layer back, with the current full-screen setting, when the
        /// dialog hides.
        /// </summary>
        public class ReturnToMapViewable : pelvabex.gui.Viewable
        {
            protected readonly GuiLayer outerInstance;

            public ReturnToMapViewable(GuiLayer outerInstance)
            {
                this.outerInstance = outerInstance;
            }

            public override void hide()
            {
                outerInstance.This.setFullScreenMode(GuiMaster.FULL_DISPLAY);
                GuiMaster.getDefaultDisplay().setCurrent(outerInstance.This);
            }
        }

        /// <summary>
        /// Also returns to the map when asked to show itself.
        /// </summary>
        public class ReturnToMapShowViewable : ReturnToMapViewable
        {
            public ReturnToMapShowViewable(GuiLayer outerInstance) : base(outerInstance)
            {
            }

            public override void showDisplayable()
            {
                outerInstance.This.setFullScreenMode(GuiMaster.FULL_DISPLAY);
                GuiMaster.getDefaultDisplay().setCurrent(outerInstance.This);
            }
        }

        /// <summary>
        /// After returning to the map, reloads the NMS menu from NMS.load.
        /// </summary>
        public class NmsReturnViewable : ReturnToMapViewable
        {
            public NmsReturnViewable(GuiLayer outerInstance) : base(outerInstance)
            {
            }

            public override void hide()
            {
                base.hide();
                outerInstance.initNMSMenu();
            }
        }

        /// <summary>
        /// Position info shown for a map location.
        /// </summary>
        public class PositionInfoTask : UITask
        {
            private readonly string mText;
            private readonly Coordinate mCoordinate;
            private readonly GuiLayer outerInstance;
            public int mAltitude;

            public PositionInfoTask(string text, Coordinate coordinate, GuiLayer outerInstance)
            {
                this.mText = text;
                this.mCoordinate = coordinate;
                this.outerInstance = outerInstance;
                mAltitude = 0;
            }

            /// <summary>
            /// Looks up the local altitude; the coordinate is changed only when the result is above
            /// 0.
            /// </summary>
            public override void init()
            {
                if (outerInstance.mMap.getElevation() != null)
                {
                    mAltitude = outerInstance.mMap.getElevation().getLocalAltitude(mCoordinate);
                }
                if (mAltitude > 0)
                {
                    mCoordinate.setAltitude(mAltitude);
                }
            }

            /// <summary>
            /// Shows the coordinate with the appended text. When no altitude was found, an executor
            /// lookup through getAltitude stores its result in mAltitude.
            /// </summary>
            public override void show()
            {
                AlertBox.showInfo2(StringTable.mPositionInfos, mCoordinate.toTab() + mText);
                if (mAltitude == 0)
                {
                    Executor.exec(new AltitudeLookup(mCoordinate, outerInstance, this));
                }
            }

            public class AltitudeLookup : Runnable
            {
                private readonly Coordinate coordinate;
                private readonly GuiLayer outerInstance;
                private readonly PositionInfoTask task;

                public AltitudeLookup(Coordinate coordinate, GuiLayer outerInstance, PositionInfoTask task)
                {
                    this.coordinate = coordinate;
                    this.outerInstance = outerInstance;
                    this.task = task;
                }

                /// <summary>
                /// Without an elevation source, mAltitude stays 0.
                /// </summary>
                public virtual void run()
                {
                    if (outerInstance.mMap.getElevation() != null)
                    {
                        task.mAltitude = outerInstance.mMap.getElevation().getAltitude(coordinate);
                    }
                }
            }
        }

        /// <summary>
        /// Started from pointerPressed for scale overlay hits.
        /// </summary>
        public class ZoomThread : ThreadLight
        {
            private readonly int zoom;
            private readonly GuiLayer outerInstance;

            public ZoomThread(string name, int zoom, GuiLayer outerInstance) : base(name)
            {
                this.zoom = zoom;
                this.outerInstance = outerInstance;
            }

            public override void runProtected()
            {
                // Negative values zoom out and any other value zooms in; pointerPressed only
                // passes non-zero values.
                if (zoom < 0)
                {
                    outerInstance.zoomOut();
                    return;
                }
                outerInstance.zoomIn();
            }
        }
    }
}
