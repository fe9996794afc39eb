/*
 * Abstract map screen that combines a drawing canvas, its overlay components and GPS location
 * updates. Location fixes arrive in locationUpdated, which checks whether the fix lies on the open
 * map, switches the reticle and the active component, and may start NextMap to look for another
 * map. Pointer and key input go to the component last chosen by setActionComp, and mPrevActionComp
 * records where to return when a menu closes. mThCounter, guarded by locking the canvas, keeps
 * locationUpdated and run from working at the same time; run is handed to Executor after input to
 * refresh the info text and repaint. Track menu entries are shared static items whose text and
 * context strings change with track state and are dispatched by onMenuItemSelected, while
 * subclasses supply the opening, closing, drawing and 3D members.
 */
using System;
using java.lang;
using java.util;
using pelvabex.apps.common;
using pelvabex.apps.navBrowser;
using pelvabex.gps;
using pelvabex.gui;
using pelvabex.io;
using pelvabex.location;
using pelvabex.nms;
using pelvabex.track;
using pelvabex.util;
using javax.microedition.lcdui;

namespace pelvabex.map
{
    /// <summary>
    /// Subclasses must implement the abstract map operations. The constructor already calls
    /// getWidth, getHeight and several shared singletons, so the display has to be usable before
    /// any subclass is constructed.
    /// </summary>
    public abstract class MapCanvas : CanvasLayer, Runnable, ProgressListener, ILocationListener, IMap, IAppCommand, IMenuCallback, IApplicationCallback
    {
        /// <summary>
        /// Called from main menu item 5 when mNmsSupport is set, with mCurrentPoint or the map's
        /// own location as described in MainMenuPane.
        /// </summary>
        public abstract void showNms(Coordinate c);

        /// <summary>
        /// Default info pane text, shown whenever no track or status text is due.
        /// </summary>
        public const string APE_MAP_STR = "ape@map 1.1.9";
        public const string LOAD_MAP_STR = "Laden...";
        public const string DIS_CONN_STR = "GPS getrennt";
        public const string CONN_STR = "GPS verbunden";
        /// <summary>
        /// Used as a key code for KeyRepeatedTask, where the task switches the GPS connection on or
        /// off instead of scrolling. The night hot item also passes it to setMode as the mode
        /// selector.
        /// </summary>
        public const int GPS_ON_OFF = 1000;

        /// <summary>
        /// Hot bar items shared by every canvas instance. Flag 2 on mHotTrack is set by
        /// updateStartStopTrackButton while recording is shown as running, and cleared when it is
        /// stopped.
        /// </summary>
        public static MenuBarItem mHotTrack = new MenuBarItem(HOT_TRACK, "trk.png", "TRACK", 16);
        public static MenuBarItem mHotStat = new MenuBarItem(HOT_STAT, "stat.png", "STATISTIK", 16);
        public static MenuBarItem mHot3D = new MenuBarItem(HOT_3D, "3d.png", "3D", 16);
        public static MenuBarItem mNight = new MenuBarItem(HOT_NIGHT, "night.png", "NACHT", 16);
        public static MenuBarItem mSensor = new MenuBarItem(HOT_SENSOR, "sensor.png", "SENSOR", 16);
        public static MenuBarItem mCompass = new MenuBarItem(HOT_COMPASS, "binoculars.png", "NACHT", 16);

        /// <summary>
        /// Item ids matched by HotMenuBar.onMenuItemSelected.
        /// </summary>
        public const int HOT_TRACK = 1;
        public const int HOT_STAT = 2;
        public const int HOT_3D = 3;
        public const int HOT_NIGHT = 4;
        public const int HOT_SENSOR = 5;
        public const int HOT_COMPASS = 6;

        /// <summary>
        /// True when the last GPS fix mapped to a pixel position on the open map. It controls the
        /// reticle and which point the NMS entries send.
        /// </summary>
        public bool mValidDataExists = false;
        /// <summary>
        /// Cleared by locationUpdated when the fix leaves the map or the provider reports state 3.
        /// </summary>
        public bool mPreReticleState = false;
        /// <summary>
        /// When set, the next change of mValidDataExists skips the reticle and action component
        /// switch, and the flag is then reset.
        /// </summary>
        public bool mPreventEnableRetivleOnce = false;

        /// <summary>
        /// Last known valid position, shared by all canvases. It is written by locationUpdated
        /// (on-map fixes only), getLocation and setLocation(Coordinate), and reset by initStatic.
        /// </summary>
        public static Coordinate mCurrentPoint;

        /// <summary>
        /// The map or atlas currently opened, shared statically. getOpenedMap returns it, and
        /// getCurrentMapIdx and getCurrentMapScales treat it as an atlas when possible.
        /// </summary>
        public static MapDescriptorBase mDescBase = null;
        public MapDescriptorBase mPrevDescBase = null;
        public MapDescriptor mDesc = null;                      // the current map of the atlas

        /// <summary>
        /// When this timer is null, startKeyRepeatedTask creates no task, so keys do not repeat.
        /// </summary>
        public Timer mKeyRepeatedTimer = null;
        public KeyRepeatedTask mKeyRepeatedTask = null;

        public InfoPane mInfoPane = null;
        public Logo mLogo = null;
        public MenuButton mMenuButton = null;
        public ScaleOverlay mScaleOverlay = null;
        public MenuBarPane_Main mMenu = null;
        public Satellite mSatelliteStateInfo = null;

        public MenuBar mHotMenu = null;
        public TrackDrawingPane mTrackDisplay = null;

        public PoiDrawingPane mPoiDisplay = null;
        public TrackPane mTrack = null;

        /// <summary>
        /// Both are used as action components. Key scrolling casts mMap to Map, so subclasses are
        /// expected to assign a Map instance before keys reach it.
        /// </summary>
        public MapComponent mReticle = null;
        public MapComponent mMap = null;
        /// <summary>
        /// Starts out true. While closed, location updates only refresh the info pane, paint draws
        /// the logo, and isValidLocation and getValidPosition reject every coordinate.
        /// </summary>
        public bool mClosed = true;

        /// <summary>
        /// While set, locationUpdated skips both its closed-map path and its on-map handling and
        /// only repaints.
        /// </summary>
        public bool mNoLocUpdate = false;
        public bool mLocPointer = false;

        public bool mNmsSupport = false;

        /// <summary>
        /// Set when a press or key repeat has already been handled by the info pane, the scale
        /// overlay or map scrolling.
        /// </summary>
        public bool mIngnorReleased = false;
        /// <summary>
        /// One-shot request read by run: the next refresh calls repaintSerially instead of repaint,
        /// then the flag is cleared.
        /// </summary>
        public bool mPaintSerially = false;

        /// <summary>
        /// Set when the main menu accepts a press. pointerReleased then decides, from the release
        /// distance, whether the menu closes.
        /// </summary>
        public bool mRequestDisableMenu = false;

        /// <summary>
        /// Self reference set in initMembers. The nested NMS viewables reach the canvas through it.
        /// </summary>
        public MapCanvas This;

        public NmsSendDialog mNmsDialog = null;
        public GpsWatchDialog mWatchDlg = null;

        public Runnable mLogoDelay = null;

        /// <summary>
        /// Number of threads inside the guarded section of locationUpdated or run. It is read and
        /// changed only under lock(this), and each exit calls notify so a waiting run can continue.
        /// </summary>
        public int mThCounter = 0;
        /// <summary>
        /// Time in milliseconds of the most recent pointer press.
        /// </summary>
        public long mLastTime = 0l;
        public LocationFormat mLocationFormat = null;

        public Vector mMenuCommandList = new Vector();
        public Vector mMenuCommands = null;

        /// <summary>
        /// Countdown of GPS updates. setUpdateDelay puts it at 16 after key scrolling, and
        /// checkUpdateAndMenu counts it down through zero to -16 when the auto-GPS property is on.
        /// </summary>
        public int mUpdateDelay = 0;
        /// <summary>
        /// Rebuilt on each call to getCurrentMapScales and returned to the caller.
        /// </summary>
        public float[] mScales = null;

        public bool mClickEvent = false;

        /// <summary>
        /// The component that currently receives input, and the one it replaced. Both are changed
        /// only through setActionComp, which locks the canvas.
        /// </summary>
        public Component mCurActionUIComp = null;
        public Component mPrevActionComp = null;
        public Track mCurrentlyRecordingTrack = null;

        /// <summary>
        /// Background search for another map. It is started from locationUpdated when a fix falls
        /// outside the open map.
        /// </summary>
        public NextMap mNextMap = null;

        public IKeyHandler mKeyHandler = null;

        public IAppCommand mCmdZoomIn;
        public IAppCommand mCmdZoomOut;
        public IAppCommand mCmdSpurOnOff;
        public IAppCommand mCmdToggleReticle;
        public IAppCommand mCmdRequestRotation;

        public static WmImageItem mItemReStartTrack = null;
        public static WmImageItem mItemPoiTrack = null;

        public static WmImageItem mItemEditDrawTrack = null;
        public static WmImageItem mItemOpenCloseTrack = null;

        public static WmImageItem mItemStartStopTrack = null;

        /// <summary>
        /// Flag used to guard map opening. It is read and changed only through lockOpen.
        /// </summary>
        public bool mDuringOpen = false;
        public bool mGpsOutOfRangeSet = false;

        /// <summary>
        /// Reused two-element buffer returned by getLocationPixel. Each call overwrites the values
        /// an earlier caller received.
        /// </summary>
        public int[] mXYPos = new int[2];

        public abstract object execute(IAppCommand cmd);

        public abstract bool openZoom(int idx);

        /// <summary>
        /// Called by open with dscale 1. The intern flag tells the subclass the call came from an
        /// automatic map switch such as NextMap.
        /// </summary>
        public abstract bool openMap(bool internal2, MapDescriptorBase dc, Coordinate point, int dscale);

        public abstract void close();

        public abstract void close(bool closeTrackE);

        public abstract void setTrackRecording(Track track);

        public abstract void setTrackInternal(Track track, bool internal2, bool editable);

        /// <summary>
        /// HotMenuBar calls this and closePerspective. A false result rolls the 3D item's flag 2
        /// back.
        /// </summary>
        public abstract bool openPerspective();

        public abstract bool closePerspective();

        /// <summary>
        /// paint draws the scale overlay only when this returns true.
        /// </summary>
        public abstract bool drawMap(Graphics g);

        /// <summary>
        /// Resets the fields to their start values and builds the command proxies. The constructor
        /// calls it first, so This and the proxies exist before any component is created.
        /// </summary>
        private void initMembers()
        {
            mClosed = true;
            mNoLocUpdate = false;
            mLocPointer = false;
            mNmsSupport = false;
            mIngnorReleased = false;
            mPaintSerially = false;
            mRequestDisableMenu = false;

            This = this;

            mThCounter = 0;
            mLastTime = 0l;

            mMenuCommandList = new Vector();
            // Each proxy reports back to this canvas with its numeric id (1, 2, 6, 9, 10) and a
            // German label and description.
            mCmdZoomIn = new AppCommandProxy(this, 1, "Zoom(+)", "Zoom Richtung Details");
            mCmdZoomOut = new AppCommandProxy(this, 2, "Zoom(-)", "Zoom Richtung Übersicht");
            mCmdSpurOnOff =
                    new AppCommandProxy(this, 6, "Spur ein/aus", "Blendet die Spur ein bzw. wieder aus.");
            mCmdToggleReticle =
                    new AppCommandProxy(this, 9, "Fadenkreuz ein/aus", "Blendet das Fadenkreuz ein bzw. wieder aus.");
            mCmdRequestRotation = new AppCommandProxy(this, 10, "Karte drehen", "Karte um 90 oder 270 Grad drehen.");

            mDuringOpen = false;
            mGpsOutOfRangeSet = false;
            mXYPos = new int[2];
        }

        /// <summary>
        /// Uses a 25 ms repeat period.
        /// </summary>
        public virtual void startKeyRepeatedTask(int key, int delay)
        {
            startKeyRepeatedTask(key, delay, 25);
        }

        /// <summary>
        /// The local This shadows the field, and both point to this canvas. The POI anchor is
        /// turned off while a key repeats, and stopKeyRepeatedTask turns it back on. A new task is
        /// created only when none is pending and a timer exists; the task schedules itself in its
        /// constructor.
        /// </summary>
        public virtual void startKeyRepeatedTask(int key, int delay, int period)
        {
            MapCanvas This = this;
            if (mPoiDisplay != null)
            {
                mPoiDisplay.setEnabledAnchor(false);
            }
            if (mKeyRepeatedTask == null && mKeyRepeatedTimer != null)
            {
                mKeyRepeatedTask = new KeyRepeatedTask(key, delay, period, This);
            }
        }

        /// <summary>
        /// Undoes startKeyRepeatedTask: it turns the POI anchor back on, clears the map's scroll
        /// direction and cancels the task. It returns true and repaints only when the task ran more
        /// than 20 times, which with the default 25 ms period means at least delay + 500 ms of
        /// holding. Shorter presses return false and are left to the caller's normal key handling.
        /// </summary>
        public virtual bool stopKeyRepeatedTask()
        {
            if (mPoiDisplay != null)
            {
                mPoiDisplay.setEnabledAnchor(true);
            }
            if (mMap != null && mMap is Map)
            {
                ((Map)mMap).mScrollDirection = false;
            }
            if (mKeyRepeatedTask != null && mKeyRepeatedTimer != null)
            {
                mKeyRepeatedTask.cancel();
                // mCounter is incremented only for keys other than 1 and GPS_ON_OFF, so those two
                // keys never take the true branch.
                if (mKeyRepeatedTask.mCounter > 20)
                {
                    mKeyRepeatedTask = null;
                    repaint();
                    return true;
                }
                else
                {
                    mKeyRepeatedTask = null;
                }
            }
            return false;
        }

        public MapCanvas() : this(null)
        {
        }

        /// <summary>
        /// When other is given, its components are reused so the new canvas shares logo, panes,
        /// reticle and menu with it. When other is null, MapComponentAdapter and MapSymbols are
        /// initialised for the screen size first.
        /// </summary>
        public MapCanvas(MapCanvas other)
        {
            initMembers();
            mNextMap = new NextMap(this);
            int height = getHeight();
            int width = getWidth();
            // Outside full display mode, a positive size already stored in MapComponentAdapter
            // replaces the canvas size. For example, an adapter height of 300 wins over a canvas
            // height of 320.
            if (!GuiMaster.FULL_DISPLAY)
            {
                height = MapComponentAdapter.mHeight > 0 ? MapComponentAdapter.mHeight : height;
                width = MapComponentAdapter.mWidth > 0 ? MapComponentAdapter.mWidth : width;
            }
            if (other == null)
            {
                MapComponentAdapter.init(width, height, null);
                MapSymbols.init(PhoneInfo.getPhone().getMapSymbolsSize(width, height));
            }
            mLogo = (other == null || other.mLogo == null) ? new Logo("l_logo.png", null, width, height) : other.mLogo;
            mInfoPane = (other == null || other.mInfoPane == null) ? new InfoPane() : other.mInfoPane;
            mMenuButton = (other == null || other.mMenuButton == null) ? new MenuButton() : other.mMenuButton;
            mScaleOverlay = (other == null || other.mScaleOverlay == null) ? new ScaleOverlay() : other.mScaleOverlay;
            mSatelliteStateInfo = (other == null || other.mSatelliteStateInfo == null) ? new Satellite() : other.mSatelliteStateInfo;
            mReticle = (other == null || other.mReticle == null) ? new ReticlePane() : other.mReticle;
            // Any failure while reading the property is logged, and NMS support stays off.
            try
            {
                mNmsSupport = "true".Equals(PropertyManagerMe.getInstance().getProperty("use NMS"));
            }
            catch (System.Exception ex)
            {
                Log.logError("0047 Edit Property \"@\" failed!", new string[] { "use NMS" }, ex);
            }
            // The hot bar starts with only the track and statistics items.
            mHotMenu = new HotMenuBar(new MenuBarItem[] { mHotTrack, mHotStat }, 4, this);
            mMenu = (other == null || other.mMenu == null) ? new MainMenuPane(width, height, this) : other.mMenu;
            mWatchDlg = new MapGpsWatchDialog(this);
            mLogoDelay = new LogoDelay(this);
            // Clears flag 1 on main menu items 2 and 5. Item 5's flag is set again by infoUpdated
            // once a valid fix arrives with NMS support on.
            mMenu.clearFlag(2, 1);
            mMenu.clearFlag(5, 1);
            // The logo receives input first. LogoDelay moves control on once the logo's callback
            // runs.
            setActionComp(mLogo);
            mInfoPane.setText(APE_MAP_STR);
        }

        /// <summary>
        /// Registers this canvas for location updates each time it is shown. The main menu is
        /// rebound to it first, because later updates use that menu.
        /// </summary>
        public override void showDisplayable()
        {
            base.showDisplayable();
            mMenu.setMapCanvas(this);
            LocationProvider.This.addLocationListener(This);
            initHotMenu();
        }

        public virtual void initHotMenu()
        {
        }

        public virtual void initTrackMenu()
        {
        }

        /// <summary>
        /// Looks the handler up by name. If nothing is found, the current handler stays in place.
        /// </summary>
        public virtual void initKeyHandler()
        {
            object handler = Application.getInstance().findComponent("KeyAssign");
            if (handler != null)
            {
                mKeyHandler = (IKeyHandler)handler;
            }
        }

        public virtual void setMenuSize(int maxItems)
        {
            mMenu.setPanelSize(maxItems);
        }

        /// <summary>
        /// Resizes the menus and the logo and hides both menus. The map then becomes the active
        /// component, which setActionComp ignores when mMap is null. If the map rejects the size
        /// with IllegalArgumentException, the canvas closes and repaints before the exception is
        /// rethrown to the caller.
        /// </summary>
        public override void initSize()
        {
            int width = getWidth();
            int height = getHeight();
            mMenu.initSize(width, height);
            mMenu.setEnabled(false);
            mHotMenu.initSize(width, height);
            mHotMenu.setEnabled(false);
            mLogo.initSize(width, height);
            setActionComp(mMap);
            if (mMap != null)
            {
                try
                {
                    mMap.initSize(width, height);
                }
                catch (IllegalArgumentException)
                {
                    close();
                    repaint();
                    throw;
                }
            }
        }

        /// <summary>
        /// Timer task for a held key. It schedules itself on the canvas timer in its constructor:
        /// key 1 or a period of 0 runs once after delay, and any other key repeats every period
        /// milliseconds.
        /// </summary>
        public class KeyRepeatedTask : TimerTask
        {
            private MapCanvas mCanvas;

            public int mKey;

            public int mCounter;
            public KeyRepeatedTask(int key, int delay, int period, MapCanvas canvas)
            {
                this.mCanvas = canvas;

                mKey = key;
                if (key == 1 || period == 0)
                {
                    mCanvas.mKeyRepeatedTimer.schedule(this, delay);
                }
                else
                {
                    mCanvas.mKeyRepeatedTimer.schedule(this, delay, period);
                }
            }

            /// <summary>
            /// Key 1 turns the reticle on after the delay, unless the reticle or the menu is
            /// already active. GPS_ON_OFF cancels the task and toggles the GPS connection, showing
            /// an alert. Any other key flips the reticle when it is active, and scrolls the map
            /// while a map is open and the map or track has control.
            /// </summary>
            public override void run()
            {
                KeyRepeatedTask This = this;
                Component comp = mCanvas.getActionComp();

                if (mKey == 1)
                {
                    if (comp != mCanvas.mReticle && comp != mCanvas.mMenu)
                    {
                        mCanvas.resetUpdateDelay();
                        mCanvas.enableReticle(true);
                    }
                }
                else if (mKey == GPS_ON_OFF)
                {
                    This.cancel();
                    if (Application.getInstance().hasGPS())
                    {
                        Application.getInstance().closeGPS();
                        AlertBox.showInfo2("GPS-Verbindung", "AUS");
                    }
                    else
                    {
                        Application.getInstance().openGPS();
                        AlertBox.showInfo2("GPS-Verbindung", "EIN");
                    }

                }
                else
                {
                    if (comp == mCanvas.mReticle)
                    {
                        mCanvas.enableReticle(!mCanvas.mReticle.isEnabled());
                    }
                    if (!mCanvas.mClosed)
                    {
                        if (comp == mCanvas.mMap || comp == mCanvas.mTrack)
                        {
                            // Scrolling waits while tiles load or an animation runs. Each step
                            // passes the key to Map.keyAction with -1 and 12, then calls
                            // setUpdateDelay so that, with auto-GPS on, the next 16 GPS updates do
                            // not recentre the view.
                            if (!mCanvas.mMap.isLoading() && !mCanvas.isAnimationRunning())
                            {
                                mCanvas.mIngnorReleased = true;
                                Map m = (Map)mCanvas.mMap;
                                m.keyAction(mKey, -1, 12);
                                mCanvas.setUpdateDelay();
                            }
                        }
                    }
                    // The count stopKeyRepeatedTask compares with 20.
                    mCounter++;
                }
            }
        }

        /// <summary>
        /// Thread that looks for another map covering mLocation. When mMapInit is set, the map list
        /// is first reloaded with MapAtlas.getMaps(3) and the flag is cleared. A map found by
        /// findNextMap is opened only when canOpen(null) returns 0, and it is opened with intern
        /// true so the main menu is not notified.
        /// </summary>
        public class NextMap : ThreadLight
        {
            public MapDescriptorBase[] mMaps = null;
            public Coordinate mLocation = null;
            public bool mMapInit = false;
            public MapCanvas mMapCanvas;

            public NextMap(MapCanvas mapCanvas)
            {
                mMapCanvas = mapCanvas;
            }

            public override void runProtected()
            {
                if (mMapInit)
                {
                    mMaps = MapAtlas.getMaps(3);
                    mMapInit = false;
                }
                MapDescriptorBase map = MapAtlas.findNextMap(mMapCanvas.mDesc, mLocation, mMaps);
                if (map != null && map.canOpen(null) == 0)
                {
                    mMapCanvas.open(map, mLocation, true);
                }
            }
        }

        /// <summary>
        /// Hot bar whose items act according to their isAlive state. Each selection returns 0.
        /// </summary>
        public class HotMenuBar : MenuBar
        {
            private MapCanvas mCanvas;

            public HotMenuBar(MenuBarItem[] items, int count, MapCanvas canvas) : base(items, count)
            {
                this.mCanvas = canvas;
            }

            public override int onMenuItemSelected(MenuBarItem item)
            {
                switch (item.mId)
                {
                    // Turning track on starts a new segment when the current recording already has
                    // points, then starts recording. Turning it off pauses recording. Errors are
                    // logged without a dialog so the bar stays usable.
                    case HOT_TRACK:
                        try
                        {
                            ITrack track = Application.getInstance().getTrack();
                            if (item.isAlive())
                            {
                                // Clears the item's flag 2 when no recording track exists yet.
                                if (Application.getInstance().getTrack().getRecordingTrackApp() == null)
                                {
                                    mHotTrack.clearFlag(2);
                                }
                                Track recording = track.getRecordingTrackApp();
                                if (recording != null && recording.getTrackPointCount() > 0)
                                {
                                    recording.startSegment();
                                }
                                track.startRecordTrackApp();
                            }
                            else
                            {
                                track.pauseRecordTrackApp();
                            }
                        }
                        catch (System.Exception ex)
                        {
                            Log.logErrorNoUi(ex.ToString());
                        }
                        break;
                    case HOT_STAT:
                        if (item.isAlive())
                        {
                            Application.getInstance().getTrackMenu().invokeMenuItem("Track Info");
                        }
                        break;
                    // If opening or closing the perspective fails, flag 2 is reset to its previous
                    // value so the item keeps matching the view.
                    case HOT_3D:
                        if (item.isAlive())
                        {
                            if (!mCanvas.openPerspective())
                            {
                                mHot3D.clearFlag(2);
                            }
                        }
                        else if (!mCanvas.closePerspective())
                        {
                            mHot3D.setFlag(2);
                        }
                        break;
                    // The night, sensor and compass items pass map modes to setMode. Night and
                    // sensor pass 0 when alive and 1 otherwise, on selectors GPS_ON_OFF and 1.
                    // Compass sets mode 1 to 2 when alive; otherwise it writes back the current
                    // value of mode 1.
                    case HOT_NIGHT:
                        mCanvas.mMap.setMode(GPS_ON_OFF, item.isAlive() ? 0 : 1);
                        break;
                    case HOT_SENSOR:
                        mCanvas.mMap.setMode(1, item.isAlive() ? 0 : 1);
                        break;
                    case HOT_COMPASS:
                        mCanvas.mMap.setMode(1, item.isAlive() ? 2 : mCanvas.mMap.getMode(1));
                        break;
                }
                return 0;
            }
        }

        /// <summary>
        /// Main menu handler. It returns 2 by default, and 1 for items 2 and 3 and for item 5
        /// without NMS. A result of 1 also makes the map the previous action component, so a later
        /// requestDisableMenu returns to it.
        /// </summary>
        public class MainMenuPane : MenuBarPane_Main
        {
            private MapCanvas mCanvas;

            public MainMenuPane(int width, int height, MapCanvas canvas) : base(width, height)
            {
                this.mCanvas = canvas;
            }

            public override int onMenuItemSelected(MenuBarItem item)
            {
                int result = 2;
                switch (item.mId)
                {
                    case 2:
                        mCanvas.setActionComp(mCanvas.mPrevActionComp);
                        result = 1;
                        break;
                    case 3:
                        result = 1;
                        break;
                    // With NMS on, mCurrentPoint is sent when the canvas is closed, or when the
                    // reticle is on and the last fix was on the map. Otherwise the map's centre
                    // location is sent.
                    case 5:
                        if (mCanvas.mNmsSupport)
                        {
                            mCanvas.showNms((mCanvas.mClosed || (mCanvas.mReticle.isEnabled() && mCanvas.mValidDataExists))
                                    ? mCurrentPoint : mCanvas.mMap.getLocation());
                        }
                        else
                        {
                            mCanvas.setActionComp(mCanvas.mMenu);
                            result = 1;
                        }
                        break;
                }
                if (result == 1)
                {
                    mCanvas.mPrevActionComp = mCanvas.mMap;
                }
                return result;
            }
        }

        /// <summary>
        /// GPS watch dialog for this canvas. Its enabled state decides whether locationUpdated and
        /// infoUpdated forward fixes to it, and hiding it returns the display to the canvas.
        /// </summary>
        public class MapGpsWatchDialog : GpsWatchDialog
        {
            private MapCanvas mCanvas;

            public MapGpsWatchDialog(MapCanvas canvas)
            {
                this.mCanvas = canvas;
            }

            public override void hide()
            {
                setEnabled(false);
                mCanvas.setFullScreenMode(GuiMaster.FULL_DISPLAY);
                GuiMaster.getDefaultDisplay().setCurrent(mCanvas);
            }

            public override void showDisplayable()
            {
                setEnabled(true);
                GuiMaster.getDefaultDisplay().setCurrent(this);
            }
        }

        /// <summary>
        /// Callback that paint attaches to the logo while it is enabled. It hides the logo and, if
        /// the logo still has control, passes control to the reticle when enabled. Otherwise
        /// control goes to the map when the previous component was none, the menu or the logo, and
        /// in the remaining cases back to the previous component.
        /// </summary>
        public class LogoDelay : Runnable
        {
            private MapCanvas mCanvas;

            public LogoDelay(MapCanvas canvas)
            {
                this.mCanvas = canvas;
            }

            public virtual void run()
            {
                mCanvas.mLogo.setEnabled(false);
                if (mCanvas.getActionComp() == mCanvas.mLogo)
                {
                    if (mCanvas.mReticle.isEnabled())
                    {
                        mCanvas.setActionComp(mCanvas.mReticle);
                    }
                    else if (mCanvas.mPrevActionComp == null || mCanvas.mPrevActionComp == mCanvas.mMenu || mCanvas.mPrevActionComp == mCanvas.mLogo)
                    {
                        mCanvas.setActionComp(mCanvas.mMap);
                    }
                    else
                    {
                        mCanvas.setActionComp(mCanvas.mPrevActionComp);
                    }
                }
                mCanvas.repaint();
            }
        }

        /// <summary>
        /// Builds the NMS submenu of main menu item 5, creating the list once and reusing it
        /// afterwards. Without NMS support, item 5's flag 1 is cleared instead.
        /// </summary>
        public virtual void initNMSMenu()
        {
            MapCanvas This = this;
            if (mNmsSupport)
            {
                WmMenuList menu = (WmMenuList)mMenu.getItem(5).getMenu();
                if (menu == null)
                {
                    menu = new NmsMenuList(This);
                    mMenu.getItem(5).setMenu(menu);
                }
                try
                {
                    // Loads the templates, and clears the list before refilling it when it reports
                    // a selected index other than -1. Only templates marked as emergency are
                    // listed. If nothing is selected after that, a generic emergency entry is
                    // added. The position and management entries are added last, so management is
                    // the final index that NmsMenuList checks for.
                    NMS[] nms_defs = NMS.load(NMS.TYPE_TEMPLATE);
                    if (menu.getSelectedIndex() != -1)
                    {
                        menu.removeAll();
                    }
                    if (nms_defs != null)
                    {
                        for (int i = 0; i < nms_defs.Length; i++)
                        {
                            if (nms_defs[i].isTemplate() && nms_defs[i].isEmergency())
                            {
                                menu.add(Icons.getIcon("a_enms.png"), nms_defs[i].getName(), nms_defs[i]);
                            }
                        }
                    }
                    if (menu.getSelectedIndex() == -1)
                    {
                        menu.add(Icons.getIcon("a_enms.png"), "Hilferuf erstellen", null);
                    }
                    menu.add(Icons.getIcon("a_nms.png"), "Position versenden", null);
                    menu.add(Icons.getIcon("file.png"), "NMS Verwaltung", null);
                }
                catch (System.Exception ex)
                {
                    // A loading failure is only logged, and the list is still auto-sized below.
                    Log.logErrorNoUi("NMS not found!", ex);
                }
                menu.doItemAutoSize();
            }
            else
            {
                mMenu.clearFlag(5, 1);
            }
        }

        /// <summary>
        /// NMS submenu handler. Nothing happens unless executed is true, and it returns true in
        /// every case. With no templates, the entries are emergency at 0, position at 1 and
        /// management at 2. Index 2 equals size() - 1 and opens management, index 1 sends the
        /// position, and index 0 opens an emergency message.
        /// </summary>
        public class NmsMenuList : WmMenuList
        {
            private MapCanvas mCanvas;
            public NmsMenuList(object context, MapCanvas canvas) : base(context){this.mCanvas = canvas;}
            public NmsMenuList(MapCanvas canvas){this.mCanvas = canvas;}
            public override bool onItemSelected(bool executed, object item, int selected_item)
            {
                NmsMenuList This = this;

                WmImageItem i = (WmImageItem)item;
                if (executed)
                {
                    if (selected_item == This.size() - 1)
                    {
                        NmsManagementDialog nms_dialog = NmsManagementDialog.getInstance();
                        nms_dialog.setLocation(null);
                        nms_dialog.showDisplayable();
                    }
                    else if (i.mContext != null && i.mContext is NMS)
                    {
                        NMS nms = (NMS)i.mContext;
                        Coordinate location = mCanvas.getLocation();
                        if (location != null && location.isValid())
                        {
                            NmsSendDialog nms_dialog = NmsSendDialog.create(new NmsTemplateViewable(mCanvas), location);
                            nms_dialog.setNMS(nms);
                            nms_dialog.showDisplayable();
                        }
                        else
                        {
                            AlertBox.showInfo("NMS", "Keine gültige Position zum Versenden vorhanden!");
                        }
                    }
                    else
                    {
                        Viewable v = null;
                        Coordinate point = null;
                        // Index 0 without template context is the generic emergency entry and
                        // sends no point. Higher indexes choose the point with the same rule as
                        // main menu item 5.
                        if (selected_item > 0)
                        {
                            point = (mCanvas.mClosed || (mCanvas.mReticle.isEnabled() && mCanvas.mValidDataExists))
                                    ? mCurrentPoint : mCanvas.mMap.getLocation();
                            v = new PositionViewable(mCanvas);
                        }
                        else
                        {
                            v = new EmergencyViewable(mCanvas);
                        }
                        NmsSendDialog nms_dialog = NmsSendDialog.create(v, point);
                        nms_dialog.showDisplayable();
                    }
                }
                return true;
            }

            public override void setEnabled(bool en)
            {
                base.setEnabled(en);
            }
            /// <summary>
            /// The dialog returns to the canvas in full screen mode, both when showing and when
            /// hiding.
            /// </summary>
            public class NmsTemplateViewable : Viewable
            {
                private MapCanvas mCanvas;
                public NmsTemplateViewable(MapCanvas canvas){this.mCanvas = canvas;}
                public override void hide()
                {
                    mCanvas.This.setFullScreenMode(GuiMaster.FULL_DISPLAY);
                    GuiMaster.getDefaultDisplay().setCurrent(mCanvas.This);
                }

                public override void showDisplayable()
                {
                    mCanvas.This.setFullScreenMode(GuiMaster.FULL_DISPLAY);
                    GuiMaster.getDefaultDisplay().setCurrent(mCanvas.This);
                }
            }
            public class PositionViewable : Viewable
            {
                private MapCanvas mCanvas;
                public PositionViewable(MapCanvas canvas){this.mCanvas = canvas;}
                public override void hide()
                {
                    mCanvas.This.setFullScreenMode(GuiMaster.FULL_DISPLAY);
                    GuiMaster.getDefaultDisplay().setCurrent(mCanvas.This);
                }
            }

            /// <summary>
            /// Hiding also rebuilds the NMS menu, so templates created meanwhile appear in the
            /// list.
            /// </summary>
            public class EmergencyViewable : Viewable
            {
                private MapCanvas mCanvas;
                public EmergencyViewable(MapCanvas canvas){this.mCanvas = canvas;}
                public override void hide()
                {
                    mCanvas.This.setFullScreenMode(GuiMaster.FULL_DISPLAY);
                    GuiMaster.getDefaultDisplay().setCurrent(mCanvas.This);
                    mCanvas.initNMSMenu();
                }
            }
        }

        /// <summary>
        /// Attaches menu to the main menu's track item and fills it with the four static track
        /// items, in a fixed order. The items are created only once; later menus get the same
        /// instances. Each item's context string starts out equal to its label, and
        /// onMenuItemSelected dispatches on it.
        /// </summary>
        public virtual void setTrackMenu(WmMenuList menu)
        {
            mMenu.getTrackMenuItem().setMenu(menu);
            if (mItemOpenCloseTrack == null)
            {
                mItemOpenCloseTrack = (WmImageItem)menu.addMenuItem("Track öffnen", "track.png", this, "Track öffnen");
            }
            else
            {
                menu.addMenuItem(mItemOpenCloseTrack);
            }
            if (mItemEditDrawTrack == null)
            {
                mItemEditDrawTrack = (WmImageItem)menu.addMenuItem("Track zeichnen", "edit_track.png", this, "Track zeichnen");
            }
            else
            {
                menu.addMenuItem(mItemEditDrawTrack);
            }
            if (mItemReStartTrack == null)
            {
                mItemReStartTrack = (WmImageItem)menu.addMenuItem("Track fortsetzen", "open_track.png", this, "Track fortsetzen");
            }
            else
            {
                menu.addMenuItem(mItemReStartTrack);
            }
            if (mItemStartStopTrack == null)
            {
                mItemStartStopTrack = (WmImageItem)menu.addMenuItem("Start Track", "record_track.png", this, "Start Track");
            }
            else
            {
                menu.addMenuItem(mItemStartStopTrack);
            }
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

        public virtual MapDescriptorBase getOpenedMap()
        {
            return mDescBase;
        }

        public virtual MapDescriptor getOpenedMapZoom()
        {
            return mDesc;
        }

        /// <summary>
        /// Opens without a target point.
        /// </summary>
        public virtual bool open(MapDescriptorBase descE)
        {
            return open(descE, null);
        }

        public virtual bool open(MapDescriptorBase descE, Coordinate point)
        {
            return open(descE, point, false);
        }

        /// <summary>
        /// Throws System.Exception carrying canOpen's message when the map cannot be opened.
        /// Otherwise it sets the 3D item's flag by canvas type, hides the hot bar and delegates to
        /// openMap. For an atlas, the zoom index counts from the end: with 5 maps and current index
        /// 1, zoomIdx receives 3.
        /// </summary>
        public virtual bool open(MapDescriptorBase descE, Coordinate point, bool intern)
        {
            StringBuffer sb = new StringBuffer();
            if (descE.canOpen(sb) != 0)
            {
                throw new System.Exception((sb).ToString());
            }
            if (this is MapCanvas3D)
            {
                mHot3D.setFlag(2);
            }
            else
            {
                mHot3D.clearFlag(2);
            }
            mHotMenu.setEnabled(false);
            bool resultE = openMap(intern, descE, point, 1);
            if (!intern)
            {
                mMenu.onMapOpened(mDescBase);
            }
            if (descE is MapAtlas)
            {
                MapAtlas atlas = (MapAtlas)descE;
                mMenu.zoomIdx((atlas.size() - atlas.getCurrentMapIdx()) - 1);
            }
            return resultE;
        }

        /// <summary>
        /// A single map counts as index 0.
        /// </summary>
        public virtual int getCurrentMapIdx()
        {
            if (mDescBase is MapAtlas)
            {
                return ((MapAtlas)mDescBase).getCurrentMapIdx();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns one value per atlas map, each the difference from mDesc to that map as computed
        /// by getDiff. It returns null when no atlas or zoom level is open, or when the atlas has
        /// no maps.
        /// </summary>
        public virtual float[] getCurrentMapScales()
        {
            if ((mDescBase is MapAtlas) && mDesc != null)
            {
                MapAtlas atlas = (MapAtlas)mDescBase;
                Vector v = atlas.mMaps;
                int size = v.size();
                if (size > 0)
                {
                    mScales = new float[size];
                    for (int i = 0; i < size; i++)
                    {
                        mScales[i] = (float)mDesc.getDiff(((MapReference)v.elementAt(i)).mMap);
                    }
                    return mScales;
                }

            }
            return null;
        }

        /// <summary>
        /// Sets the open guard and returns its earlier value, in one locked step. A first caller
        /// passing true gets false; a second caller gets true until someone passes false.
        /// </summary>
        public virtual bool lockOpen(bool flag)
        {
            lock (this)
            {
                bool r = mDuringOpen;
                mDuringOpen = flag;
                return r;
            }
        }

        public virtual bool isClosed()
        {
            return mClosed;
        }

        /// <summary>
        /// A non-null track switches the track menu to its close and edit labels before the track
        /// is handed over as editable.
        /// </summary>
        public virtual void editTrack(Track track)
        {
            if (track != null)
            {
                updateOpenCloseTrackButton(false);
            }
            setTrackInternal(track, false, true);
        }

        /// <summary>
        /// The base canvas reports no track and no track point index (-1 below).
        /// </summary>
        public virtual Track getTrack()
        {
            return null;
        }

        /// <summary>
        /// Same as editTrack, but the track is handed over as not editable.
        /// </summary>
        public virtual void setTrack(Track track)
        {
            if (track != null)
            {
                updateOpenCloseTrackButton(false);
            }
            setTrackInternal(track, false, false);
        }

        /// <summary>
        /// Used by locationUpdated while the canvas is closed. A valid state-1 fix goes to the
        /// watch dialog when it is enabled, and enables the NMS menu item when supported. A state-1
        /// call without information restores the default text. States 2 and 3 are ignored.
        /// </summary>
        public virtual void infoUpdated(int state, ILocation gps_information)
        {
            Coordinate c;
            switch (state)
            {
                case 1:
                    {
                        if (gps_information != null)
                        {
                            c = gps_information.getLocation();
                            if (c != null && c.isValid())
                            {
                                if (mWatchDlg.isEnabled())
                                {
                                    mWatchDlg.setLocation(gps_information);
                                }
                                if (mNmsSupport)
                                {
                                    mMenu.setFlag(5, 1);
                                }
                            }
                        }
                        else
                        {
                            mInfoPane.setText(MapCanvas.APE_MAP_STR);
                        }
                    }
                    break;
                case 2:
                case 3:
                    break;
            }
        }

        public virtual void resetUpdateDelay()
        {
            mUpdateDelay = 0;
        }

        public virtual void setUpdateDelay()
        {
            mUpdateDelay = 16;
        }

        /// <summary>
        /// Each true call tries another map, even when the flag is already set. The info text
        /// changes only when the value changes, so repeated calls do not reset it.
        /// </summary>
        public virtual void setGpsOutOfMap(bool f)
        {
            if (f)
            {
                tryOpenNextMap();
            }
            if (mGpsOutOfRangeSet == f)
            {
                return;
            }
            if (f)
            {
                mInfoPane.setText("GPS Position außerhalb der Karte!", 1);
            }
            else
            {
                mInfoPane.setText(null, 1);
            }
            mGpsOutOfRangeSet = f;
        }

        public virtual void tryOpenNextMap()
        {
        }

        /// <summary>
        /// Returns false while an auto-GPS delay is still counting down. Example with auto-GPS on
        /// after setUpdateDelay: 16 calls bring the value from 16 to 0 and return false. After
        /// that, while the reticle is off or a menu is open, 16 more calls bring it to -16. The
        /// next such call closes both menus, gives control to the map, resets the count and turns
        /// the reticle on when the fix was on the map. With auto-GPS off, this method does not move
        /// the count.
        /// </summary>
        public virtual bool checkUpdateAndMenu()
        {
            if (GuiMaster.mPropertyMapAutoGps && mUpdateDelay > 0)
            {
                mUpdateDelay--;
                return false;
            }
            if (!mReticle.isEnabled() || mMenu.isEnabled() || mHotMenu.isEnabled())
            {
                if (mUpdateDelay > (0 - 16))
                {
                    if (GuiMaster.mPropertyMapAutoGps)
                    {
                        mUpdateDelay--;
                    }
                }
                else
                {
                    setActionComp(mMap);
                    mHotMenu.setEnabled(false);
                    mMenu.setEnabled(false);
                    resetUpdateDelay();
                    if (mValidDataExists)
                    {
                        enableReticle(true);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Listener for provider updates. It updates the current point, the info pane and the
        /// reticle state. Only one update at a time passes the mThCounter guard, and a concurrent
        /// update is skipped with a repaint rather than queued.
        /// </summary>
        public virtual void locationUpdated(LocationProvider provider, ILocation gps_information)
        {
            if (provider == null)
            {
                repaint();
                return;
            }
            Coordinate l = null;
            int state = provider.getState();
            if (gps_information != null)
            {
                l = gps_information.getLocation();
            }
            // getValidPosition gives a pixel position, or null when the map is closed, the
            // location is null or it lies off the map. mCurrentPoint therefore moves only for
            // on-map fixes.
            int[] validLocation = getValidPosition(l);
            bool validData = (validLocation != null);
            if (validData)
            {
                mCurrentPoint = l;
            }
            Component comp = getActionComp();
            mInfoPane.stateUpdated(state, gps_information);
            // While closed, the update only refreshes info and clears the out-of-map message.
            if (!mNoLocUpdate && mClosed)
            {
                infoUpdated(state, gps_information);
                setGpsOutOfMap(false);
                repaint();
                return;
            }
            // Enters the guarded section. The finally block below undoes the increment on every
            // exit, including the early returns inside the try.
            lock (this)
            {
                if (mThCounter > 0 || mMap == null || mClosed || mNoLocUpdate)
                {
                    repaint();
                    return;
                }
                else
                {
                    mThCounter++;
                }
            }
            try
            {
                switch (state)
                {
                    case 1:
                        {
                            bool chkData = checkUpdateAndMenu();
                            if (l != null)
                            {
                                // An open watch dialog takes the fix, and the map itself is then
                                // left unchanged.
                                if (mWatchDlg.isEnabled())
                                {
                                    mWatchDlg.setLocation(gps_information);
                                }
                                else if (chkData && this.isShown())
                                {
                                    bool prevValidData = mValidDataExists;
                                    mValidDataExists = validData;
                                    // Off the map: the warning is shown. With satellites in use
                                    // and hasOffset true on the map, NextMap is started with the
                                    // location and a request to reload the map list.
                                    if (!mValidDataExists)
                                    {
                                        setGpsOutOfMap(true);
                                        if (mInfoPane.isSatelliteEnabled() && mMap.hasOffset())
                                        {
                                            mNextMap.mLocation = l;
                                            mNextMap.mMapInit = true;
                                            mNextMap.start();
                                        }
                                    }
                                    else
                                    {
                                        // Back on the map, so the cached map list is discarded.
                                        setGpsOutOfMap(false);
                                        mNextMap.mMaps = null;
                                    }
                                    // Nothing changed while the map has control, or a blocking
                                    // load is in progress. The earlier validity is restored so the
                                    // change is seen on a later update, and the method only
                                    // repaints.
                                    if ((comp == mMap && prevValidData == mValidDataExists) || (mMap.isBlockingMode() && mMap.isLoading()))
                                    {
                                        if (prevValidData != mValidDataExists)
                                        {
                                            mValidDataExists = prevValidData;
                                        }
                                        repaint();
                                        return;
                                    }
                                    if (prevValidData != mValidDataExists)
                                    {
                                        if (!mPreventEnableRetivleOnce)
                                        {
                                            // Fix entered the map. With satellites in use, the
                                            // reticle takes control. If the menu is open, the
                                            // reticle is enabled through setActionComp and the
                                            // menu is then made active again, leaving the reticle
                                            // as the previous component that requestDisableMenu
                                            // returns to.
                                            if (mValidDataExists)
                                            {//dataChange: false->true
                                                if (mInfoPane.isSatelliteEnabled())
                                                {
                                                    if (comp == mMenu)
                                                    {
                                                        if (mReticle != null)
                                                        {
                                                            setActionComp(mReticle);
                                                        }
                                                        setActionComp(mMenu);
                                                    }
                                                    else
                                                    {
                                                        setActionComp(mReticle);
                                                    }
                                                }
                                            }
                                            else
                                            {//dataChange: true->false
                                                // Fix left the map: the reticle goes off, compass
                                                // orientation 4 is set, the map updates, and control
                                                // returns to the map unless the menu or logo holds
                                                // it.
                                                mPreReticleState = false;
                                                if (mReticle != null)
                                                {
                                                    mReticle.setEnabled(false);
                                                }
                                                Compass.setOrientation(4);
                                                mMap.update();
                                                if (mInfoPane.isSatelliteEnabled() && comp != mMenu && comp != mLogo)
                                                {
                                                    setActionComp(mMap);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            mPreventEnableRetivleOnce = false;
                                        }
                                    }
                                    else if (!mValidDataExists)
                                    {
                                        if (mReticle != null)
                                        {
                                            mReticle.setEnabled(false);
                                        }
                                        Compass.setOrientation(4);
                                        mMap.update();
                                    }
                                    // Recentres on the fix only with the reticle on and the menu
                                    // closed, trying the pixel position first.
                                    if (validLocation != null && mReticle.isEnabled() && !mMenu.isEnabled())
                                    {
                                        setLocation(validLocation, l);
                                    }
                                    mInfoPane.setText(MapCanvas.APE_MAP_STR);
                                }
                            }
                        }
                        break;
                    case 2:
                        {
                            setGpsOutOfMap(false);
                            mValidDataExists = false;
                        }
                        break;
                    // State 3 resets like losing the fix, and also closes the menu and hands
                    // control to the map unless the menu or logo is active.
                    case 3:
                        {
                            setGpsOutOfMap(false);
                            mValidDataExists = false;
                            mPreReticleState = false;
                            if (mReticle != null)
                            {
                                mReticle.setEnabled(false);
                            }
                            Compass.setOrientation(4);
                            mMap.update();
                            if (comp != mMenu && comp != mLogo)
                            {
                                mMenu.setEnabled(false);
                                setActionComp(mMap);
                            }
                            mNextMap.mMaps = null;
                        }
                        break;
                }
            }
            catch (RuntimeException ex)
            {
                throw ex;
            }
            finally
            {
                // Leaves the guarded section and wakes a run that may be waiting on it.
                lock (this)
                {
                    mThCounter--;
                    notify();
                }
            }
            repaint();
        }

        public virtual int getPriority()
        {
            return 0;
        }

        /// <summary>
        /// Refreshes the info pane text after input, then repaints. It first waits in steps of 100
        /// ms, at most 40 times (about 4 s), for mThCounter to drop to zero. If the wait runs out,
        /// the counter is forced to zero and an error is logged.
        /// </summary>
        public virtual void run()
        {
            int iCount = 40;
            lock (this)
            {
                while (mThCounter > 0 && iCount-- > 0)
                {
                    try
                    {
                        wait(100);
                    }
                    catch (java.lang.InterruptedException)
                    {
                    }
                }
                if (iCount <= 0)
                {
                    mThCounter = 0;
                    Log.logErrorNoUi("MapCanvas sync. Error!");
                }
                mThCounter++;
            }
            try
            {
                // With the menu active, an item flagged 4 or 8 supplies its list's text; otherwise
                // the active component's text is used. Only text coming from the track component
                // is shown, in slot 1; every other case shows the default text.
                Component ac = getActionComp();
                string floatTxt = null;
                if (ac == mMenu || !mClosed)
                {
                    if (ac == mMenu)
                    {
                        MenuBarPane menuPane = (MenuBarPane)ac;
                        MenuBarItem mi = menuPane.currentItem();
                        WmMenuList wml = (WmMenuList)mi.getMenu();
                        if (wml != null)
                        {
                            if (mi.getFlag(4) || mi.getFlag(8))
                            {
                                floatTxt = wml.getTxt();
                            }
                        }
                    }
                    if (floatTxt == null)
                    {
                        floatTxt = ac.getTxt();
                    }
                    if (floatTxt == null)
                    {
                        mInfoPane.setText(MapCanvas.APE_MAP_STR);
                    }
                    else if (ac == mTrack)
                    {
                        mInfoPane.setText(floatTxt, 1);
                    }
                    else
                    {
                        mInfoPane.setText(MapCanvas.APE_MAP_STR);
                    }
                }
                else
                {
                    mInfoPane.setText(MapCanvas.APE_MAP_STR);
                }
            }
            catch (System.Exception ex)
            {
                Log.logErrorNoUi("0059 setAnchor failed!", ex);
            }
            finally
            {
                // Leaves the guarded section before painting, so painting does not hold the
                // counter.
                lock (this)
                {
                    mThCounter--;
                    notify();
                }
            }
            try
            {
                if (mPaintSerially)
                {
                    mPaintSerially = false;
                    repaintSerially();
                }
                else
                {
                    repaint();
                }
            }
            catch (System.Exception ex)
            {
                Log.logErrorNoUi("0059 setAnchor failed!", ex);
            }
        }

        /// <summary>
        /// Refreshes mCurrentPoint from the map when the map has a valid location. Otherwise it
        /// returns the last known point, which is null after initStatic until a location arrives.
        /// </summary>
        public virtual Coordinate getLocation()
        {
            if (mMap != null)
            {
                Coordinate l = mMap.getLocation();
                if (l != null && l.isValid())
                {
                    mCurrentPoint = l;
                }
            }
            return mCurrentPoint;
        }

        /// <summary>
        /// Requires an open map. Callers receive the shared mXYPos buffer.
        /// </summary>
        public virtual int[] getLocationPixel()
        {
            mXYPos[0] = mMap.getXLocation();
            mXYPos[1] = mMap.getYLocation();
            return mXYPos;
        }

        public virtual bool hasOpenMap()
        {
            return !(mDesc == null);
        }

        /// <summary>
        /// False while closed or for null; otherwise the open map decides.
        /// </summary>
        public virtual bool isValidLocation(Coordinate loc)
        {
            if (mClosed || loc == null)
            {
                return false;
            }
            return ((MapDescriptorBase)mDesc).containsLocation(loc);
        }

        public virtual int[] getValidPosition(Coordinate loc)
        {
            if (mClosed || loc == null)
            {
                return null;
            }
            return mDesc.containsPosition(loc);
        }

        /// <summary>
        /// Moves the map only when the location is on it and the reticle is on, returning the map's
        /// result. It returns null in every other case.
        /// </summary>
        public virtual int[] setLocation(ILocation gps_information)
        {
            Coordinate l = gps_information.getLocation();
            bool v = isValidLocation(l);
            if (v && mReticle.isEnabled())
            {
                return setLocation(l);
            }
            return null;
        }

        /// <summary>
        /// Pixel positioning first. When the map reports failure, the coordinate is used instead.
        /// </summary>
        public virtual void setLocation(int[] xy, Coordinate point)
        {
            if (!setLocation(xy))
            {
                setLocation(point);
            }
        }

        /// <summary>
        /// mCurrentPoint is stored before the map call, so it keeps the point even if the map
        /// throws. Errors are logged and null is returned.
        /// </summary>
        public virtual int[] setLocation(Coordinate point)
        {
            try
            {
                mCurrentPoint = point;
                return mMap.setLocation(point);
            }
            catch (System.Exception ex)
            {
                Log.logError("0060 Set Location falied", ex);
            }
            return null;
        }

        /// <summary>
        /// p needs at least two entries, x then y. Errors are logged and the result is false.
        /// </summary>
        public virtual bool setLocation(int[] p)
        {
            try
            {
                return mMap.setLocation(p[0], p[1], false);
            }
            catch (System.Exception ex)
            {
                Log.logError("0060 Set Location falied", ex);
            }
            return false;
        }

        /// <summary>
        /// A null component is ignored. The previous component changes only when a different
        /// component is chosen, so choosing the current one again keeps the previous one. The new
        /// component is enabled, but the old one is not disabled here.
        /// </summary>
        public virtual void setActionComp(Component c)
        {
            lock (this)
            {
                if (c != null)
                {
                    if (mCurActionUIComp != c)
                    {
                        mPrevActionComp = mCurActionUIComp;
                    }
                    c.setEnabled(true);
                    mCurActionUIComp = c;
                }
            }
        }

        public virtual Component getActionComp()
        {
            Component comp;
            lock (this)
            {
                comp = mCurActionUIComp;
            }
            return comp;
        }

        public virtual void zoomOut()
        {
        }

        public virtual void zoomIn()
        {
        }

        /// <summary>
        /// Routes a press. With the menu closed, it checks in order: the info pane's own handling,
        /// the menu button (opens menu and hot bar), the hot bar (selected only while hidden), the
        /// info pane area (shows position info) and the scale overlay (zoom). Any remaining press
        /// goes to the active component, and Executor then runs run to refresh text and paint. It
        /// returns false only when nothing has control or the info pane consumed the press.
        /// </summary>
        public override bool pointerPressed(int x, int y)
        {
            MapCanvas This = this;
            mClickEvent = false;
            Component comp = getActionComp();
            if (comp == null)
            {
                return false;
            }
            resetUpdateDelay();
            mLastTime = System.SystemJava.currentTimeMillis();
            if (comp != mMenu)
            {
                mMenu.setEnabled(false);
                if (mInfoPane.pointerPressed(x, y))
                {
                    mIngnorReleased = true;
                    return false;
                }
                else if (mMenuButton.contains(x, y))
                {
                    GraphicsEx.click();
                    mMenu.showHidePopup();
                    mHotMenu.setEnabled(true);
                    setActionComp(mMenu);
                    Executor.exec(this);
                    return true;
                }
                else if (mHotMenu.contains(x, y))
                {
                    if (!mHotMenu.isEnabled())
                    {
                        GraphicsEx.click();
                        setActionComp(mHotMenu);
                        repaint();
                        return true;
                    }
                }
                else if (mInfoPane.contains(x, y))
                {
                    if (!mHotMenu.isEnabled())
                    {
                        GraphicsEx.click();
                        ILocation sat_state = mInfoPane.getSatelliteLocation();
                        if (sat_state != null)
                        {
                            // With the reticle on, the satellite fix is shown, otherwise the last
                            // known point; the precision is appended in metres.
                            Coordinate point = ((mReticle != null && mReticle.isEnabled()) ? sat_state.getLocation() : mCurrentPoint);
                            if (point != null)
                            {
                                string txt = point.toTab();
                                txt += "\nPräzision " + sat_state.getPrecision() + " m";
                                AlertBox.showInfo2("Positionsinfos:", txt);
                            }
                        }
                        else if (mCurrentPoint != null)
                        {
                            AlertBox.showInfo2("Positionsinfos:", mCurrentPoint.toTab());
                        }
                        try
                        {
                            mMap.setLocation((Coordinate)null);
                        }
                        catch (System.Exception ex)
                        {
                            Log.logErrorNoUi("Positionsinfos", ex);
                        }
                        mIngnorReleased = true;
                    }
                    return true;
                }
                else
                {
                    // A nonzero result from the scale overlay starts a zoom thread. Its sign picks
                    // the direction: -1 zooms out and 1 zooms in.
                    int orientation = mScaleOverlay.contains(x, y);
                    if (orientation != 0 && !mClosed && !mLogo.isEnabled())
                    {
                        mIngnorReleased = true;
                        GraphicsEx.click();
                        new ZoomThread("Befehle/Tasten", orientation, This).start();
                        return true;
                    }
                }
            }
            else if (mHotMenu.contains(x, y))
            {
                comp.setEnabled(false);
                setActionComp(this.mHotMenu);
                comp = getActionComp();
            }
            else
            {
                mHotMenu.setEnabled(false);
            }
            if (comp == mMenu)
            {
                // A press the menu accepts marks it for closing, and the release decides.
                if (comp.pointerPressed(x, y))
                {
                    mRequestDisableMenu = true;
                }
            }
            else
            {
                comp.pointerPressed(x, y);
            }
            Executor.exec(this);
            return true;
        }

        /// <summary>
        /// Runs zoomIn or zoomOut off the input thread: negative zoom values zoom out, zero and
        /// positive zoom in.
        /// </summary>
        public class ZoomThread : ThreadLight
        {
            private int zoom;
            private MapCanvas mCanvas;
            public ZoomThread(string name, bool flag, int zoom, MapCanvas canvas):base(name, flag){this.zoom = zoom;this.mCanvas = canvas;}
            public ZoomThread(int zoom, MapCanvas canvas){this.zoom = zoom;this.mCanvas = canvas;}
            public ZoomThread(string name, int zoom, MapCanvas canvas):base(name){this.zoom = zoom;this.mCanvas = canvas;}
            public ZoomThread(bool flag, int zoom, MapCanvas canvas):base(flag){this.zoom = zoom;this.mCanvas = canvas;}
            public override void runProtected()
            {
                if (zoom < 0)
                {
                    mCanvas.zoomOut();
                }
                else
                {
                    mCanvas.zoomIn();
                }
            }
        }

        /// <summary>
        /// Ends a press. It refreshes the current point and stops any key repeat. A release outside
        /// the hot bar that the bar does not handle gives control back to the previous component,
        /// except the menu or logo, else to the reticle or map, and disables the bar. While the
        /// menu awaits closing, a release closer than 36 to the press point, as measured by
        /// MathUtil.calcDis, closes it. A farther release goes to the hot bar, or to the menu when
        /// the bar does not take it.
        /// </summary>
        public override bool pointerReleased(int x, int y)
        {
            getLocation();
            Component comp = getActionComp();
            stopKeyRepeatedTask();
            if (comp == mHotMenu)
            {
                if (!comp.pointerReleased(x, y) && !mHotMenu.contains(x, y))
                {
                    if (mPrevActionComp != mMenu && mPrevActionComp != mLogo)
                    {
                        setActionComp(mPrevActionComp);
                    }
                    else if (mReticle.isEnabled())
                    {
                        setActionComp(mReticle);
                    }
                    else
                    {
                        setActionComp(mMap);
                    }
                    comp.setEnabled(false);
                }
                else
                {
                    comp.setEnabled(true);
                }
                repaint();
                return true;
            }
            if (mHotMenu.isEnabled())
            {
                mHotMenu.setEnabled(true);
            }
            if (comp == mMenu && mRequestDisableMenu)
            {
                if (36 > MathUtil.calcDis(x, y, mLastPointerPressedLocationX, mLastPointerPressedLocationY))
                {
                    requestDisableMenu();
                    repaint();
                }
                else
                {
                    mRequestDisableMenu = false;
                    if (mHotMenu.pointerReleased(x, y))
                    {
                        requestDisableMenu();
                        repaint();
                    }
                    else
                    {
                        comp.pointerReleased(x, y);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws the layers in order: logo or map, scale overlay, menu button, hot bar or else info
        /// pane, and the open menu on top. Overlays appear only while the menu is closed, the
        /// canvas is current and no menu animation runs. Errors are logged so a failed frame does
        /// not leave the paint call.
        /// </summary>
        public override void paint(Graphics g)
        {
            try
            {
                bool menuEnabled = mMenu.isEnabled();
                bool boolShown = (!menuEnabled && isCurrent() && !(mMenu.mInAnimation));
                if (mClosed)
                {
                    mLogo.draw(g);
                }
                else if (mLogo.isEnabled())
                {
                    // Attaching LogoDelay here lets the logo hand control on once its callback
                    // runs.
                    mLogo.draw(g);
                    mLogo.setCallback(mLogoDelay);
                }
                else if (mMap.isEnabled() && drawMap(g))
                {
                    if (boolShown)
                    {
                        mScaleOverlay.draw(g);
                    }
                }
                if (boolShown)
                {
                    mMenuButton.draw(g);
                }
                if (!mHotMenu.draw(g))
                {
                    mInfoPane.draw(g);
                }
                if (menuEnabled)
                {
                    mMenu.draw(g);
                }
            }
            catch (System.Exception ex)
            {
                Log.logErrorNoUi("0061 Map paint failed!", ex);
            }
        }

        /// <summary>
        /// Closes the main menu and returns control to the previous component, unless that was the
        /// hot bar or logo. In that case control goes to the reticle or the map, or to the logo
        /// when no map exists. It returns true only when the menu had control.
        /// </summary>
        public virtual bool requestDisableMenu()
        {
            mMenu.setEnabled(false);
            mRequestDisableMenu = false;
            Component comp = getActionComp();
            if (comp == mMenu)
            {
                if (mPrevActionComp != mHotMenu && mPrevActionComp != mLogo)
                {
                    setActionComp(mPrevActionComp);
                }
                else if (mMap != null)
                {
                    if (mReticle.isEnabled())
                    {
                        setActionComp(mReticle);
                    }
                    else
                    {
                        setActionComp(mMap);
                    }
                }
                else
                {
                    setActionComp(mLogo);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns 1 while no map component exists.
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
        /// A failed overlay update is logged, and the map, track and reticle still receive the new
        /// scale.
        /// </summary>
        public virtual void setScale(int scale)
        {
            try
            {
                mScaleOverlay.requestUpdateScaleOverlay(null, scale);
            }
            catch (System.Exception ex)
            {
                Log.logErrorNoUi("setScale", ex);
            }
            if (mMap != null)
            {
                mMap.setScale(scale);
            }
            if (mTrack != null)
            {
                mTrack.setScale(scale);
            }
            if (mReticle != null)
            {
                mReticle.setScale(scale);
            }
        }

        public virtual int getCurrentTrackPointIdx()
        {
            return -1;
        }

        /// <summary>
        /// Closes the canvas if a map is still open.
        /// </summary>
        public virtual void finalizes()
        {
            if (!mClosed)
            {
                close();
            }
        }

        /// <summary>
        /// Resets the static state shared by all canvases. Track menu items are then created afresh
        /// by the next setTrackMenu.
        /// </summary>
        public static void initStatic()
        {
            mCurrentPoint = null;
            mItemReStartTrack = null;
            mItemPoiTrack = null;
            mItemEditDrawTrack = null;
            mItemOpenCloseTrack = null;
            mItemStartStopTrack = null;
            mDescBase = null;
        }

        /// <summary>
        /// Reason 1 with a multi-point track switches the menu to its close and edit labels. Reason
        /// 2 switches back to open and draw.
        /// </summary>
        public virtual void onApplicationChanged(int reason, object context)
        {
            switch (reason)
            {
                case 1:
                    if (context is Track)
                    {
                        Track track = (Track)context;
                        if (!track.isSinglePoint())
                        {
                            updateOpenCloseTrackButton(false);
                        }
                    }
                    break;
                case 2:
                    {
                        updateOpenCloseTrackButton(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Dispatches the context strings set by setTrackMenu and the update button methods.
        /// Stopping a recording runs on its own thread, and closing a track also resets the
        /// open/close item.
        /// </summary>
        public virtual void onMenuItemSelected(object context)
        {
            if (context == "Start Track")
            {
                Application.getInstance().getTrack().startRecordTrackApp();
            }
            else if (context == "Stop Track")
            {
                new StopTrackThread("0093 Stop track failed!").start();
            }
            else if (context == "Edit Track" && mTrack != null)
            {
                mTrack.setEditable(true);
            }
            else if (context == "Track öffnen")
            {
                Application.getInstance().getTrack().openTrackGuiApp();
            }
            else if (context == "Schließe Track")
            {
                closeTrack();
                updateOpenCloseTrackButton(true);
            }
            else if (context == "Auswahl ein/aus")
            {
                toggleTrackStepMode();
            }
            else if (context == "Track fortsetzen")
            {
                Application.getInstance().getTrack().reopenTrackGuiApp();
            }
            else if (context == "Track zeichnen")
            {
                Application.getInstance().getTrack().drawTrackGuiApp();
            }
            else if (context == "Edit Track")
            {
                Track track = mTrack != null ? mTrack.getTrack() : null;
                if (track != null && !track.isSinglePoint())
                {
                    editTrack(track);
                }
            }
        }

        /// <summary>
        /// Thread that stops track recording off the menu thread.
        /// </summary>
        public class StopTrackThread : ThreadLight
        {
            public StopTrackThread(string name, bool flag) : base(name, flag)
            {
            }

            public StopTrackThread()
            {
            }

            public StopTrackThread(string name) : base(name)
            {
            }

            public StopTrackThread(bool flag) : base(flag)
            {
            }

            public override void runProtected()
            {
                Application.getInstance().getTrack().stopRecordTrackApp();
            }
        }

        public virtual void toggleTrackStepMode()
        {
        }

        public virtual void closeTrack()
        {
        }

        public virtual void disableMenu()
        {
            requestDisableMenu();
            repaint();
        }

        /// <summary>
        /// true shows the start state: Start label, resume enabled, hot track flag cleared,
        /// recording mark off. false shows Stop, disables resume, opens the internal GPS and sets
        /// the recording marks. Both refresh the track menu. It does nothing before setTrackMenu
        /// has created the items.
        /// </summary>
        public virtual void updateStartStopTrackButton(bool record)
        {
            if (mItemStartStopTrack == null)
            {
                return;
            }
            if (record)
            {
                mItemStartStopTrack.setText("Start Track");
                mItemStartStopTrack.setImage(WmImageItem.imageOnlyIfLargeIcons("record_track.png"));
                mItemStartStopTrack.setContext("Start Track");
                mItemReStartTrack.setEnabled(true);
                mHotTrack.clearFlag(2);
                mInfoPane.setRecordingEnabled(false);
            }
            else
            {
                mItemStartStopTrack.setText("Stop Track");
                mItemStartStopTrack.setImage(WmImageItem.imageOnlyIfLargeIcons("stop_track.png"));
                mItemStartStopTrack.setContext("Stop Track");
                mItemReStartTrack.setEnabled(false);
                NavBrowser.This.openInternGPS();
                mHotTrack.setFlag(2);
                mInfoPane.setRecordingEnabled(true);
            }
            Application.getInstance().getTrackMenu().updateItems();
        }

        /// <summary>
        /// true shows the open and draw entries, false the close and edit entries, with matching
        /// context strings. It does nothing before setTrackMenu has created the items.
        /// </summary>
        public static void updateOpenCloseTrackButton(bool closed)
        {
            if (mItemOpenCloseTrack == null)
            {
                return;
            }
            if (closed)
            {
                mItemOpenCloseTrack.setText("Track öffnen");
                mItemOpenCloseTrack.setImage(WmImageItem.imageOnlyIfLargeIcons("track.png"));
                mItemOpenCloseTrack.setContext("Track öffnen");
                mItemEditDrawTrack.setText("Track zeichnen");
                mItemEditDrawTrack.setContext("Track zeichnen");
            }
            else
            {
                mItemOpenCloseTrack.setText("Schließe Track");
                mItemOpenCloseTrack.setImage(WmImageItem.imageOnlyIfLargeIcons("close_track.png"));
                mItemOpenCloseTrack.setContext("Schließe Track");
                mItemEditDrawTrack.setText("Edit Track");
                mItemEditDrawTrack.setContext("Edit Track");
            }
            Application.getInstance().getTrackMenu().updateItems();
        }

        /// <summary>
        /// Shows map loading progress only while the map or reticle has control. 0 and 100 clear
        /// the text, and 42, for example, shows "Lade Kartenteil(42%)" in slot 1.
        /// </summary>
        public virtual void onStatusChanged(int percent)
        {
            Component c = getActionComp();
            if (c == mMap || c == mReticle)
            {
                if (percent == 100 || percent == 0)
                {
                    mInfoPane.setText(null, 1);
                }
                else
                {
                    mInfoPane.setText("Lade Kartenteil(" + percent + "%)",
                            1);
                }
                repaint();
            }
        }

        public virtual bool hasErrDistance()
        {
            return false;
        }

        /// <summary>
        /// Uses the track point's pixel position.
        /// </summary>
        public virtual void setAirway(TrackPoint tp, bool a)
        {
            setAirway(tp.mPixelPosX, tp.mPixelPosY, a);
        }

        public virtual void enableReticle(bool f)
        {
            if (mReticle != null)
            {
                mReticle.setEnabled(f);
            }
        }

        /// <summary>
        /// False when no reticle exists.
        /// </summary>
        public virtual bool isReticleEnabled()
        {
            if (mReticle == null)
            {
                return false;
            }
            return mReticle.isEnabled();
        }

        /// <summary>
        /// Ignored while no map component exists.
        /// </summary>
        public virtual void setAirway(int x, int y, bool a)
        {
            if (mMap != null)
            {
                mMap.setAirway(x, y, a);
            }
        }

        /// <summary>
        /// The base canvas returns null for name and info and 0 for the id.
        /// </summary>
        public virtual string getName()
        {
            return null;
        }

        public virtual string getInfo()
        {
            return null;
        }

        public virtual int getId()
        {
            return 0;
        }
    }
}
