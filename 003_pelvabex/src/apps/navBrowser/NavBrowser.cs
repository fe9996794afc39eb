using System;
using javax.microedition.lcdui;
using javax.microedition.midlet;
using pelvabex.apps.common;
using pelvabex.gps;
using pelvabex.gui;
using pelvabex.history;
using pelvabex.lang;
using pelvabex.license;
using pelvabex.location;
using pelvabex.map;
using pelvabex.nms;
using pelvabex.plugins;
using pelvabex.poi;
using pelvabex.sound;
using pelvabex.statistic;
using pelvabex.track;
using pelvabex.util;

namespace pelvabex.apps.navBrowser
{
	/// <summary>
	/// The MIDlet that is the application: it starts the program's parts in the order their code
	/// needs, holds the map layers, the menus and the dialogs, and carries out the track operations.
	/// </summary>
	public class NavBrowser : MIDlet, IApplication, ITrack, IMenuCallback, ILocationListener
	{
		/// <summary>
		/// Application callback reasons (GuiLayer, TrackRecordingCrossPlatform).
		/// </summary>
		public const int EVT_TRACK_CLOSED = 1;
		public const int EVT_TRACK_UNLOADED = 2;
		public const int EVT_START_RECORD = 3;
		public const int EVT_STOP_RECORD = 4;
		public const int EVT_TRACK_LOADED = 5;
		public const int EVT_PAUSE_RECORD = 6;

		public const string PROPERTY_LAST_MAP = "last map";
		public const string DATA_FOLDER = "pelvabex";

		public static NavBrowser This = null;

		public java.util.Vector mApplicationListeners = new java.util.Vector();
		public bool mStarted;
		public string mRoot;

		public GuiLayer mGui;
		public MapLayer2DBase mMap2D;
		public MapLayer3D mMap3D;
		public IMapLayer mMapLayer;

		public WmMenuList mMainMenu;
		public WmMenuList mSearchMenu;
		public WmMenuList mStoreMenu;
		public WmMenuList mTrackMenu;
		public WmMenuList mWpMenu;
		public PropertyViewerMe mPropertyViewer;

		public MapDialog mMapDialog;
		public GpsDialog mGpsDialog;
		public TrackDialog mTrackDialog;
		public SearchDialog mSearchDialog;
		public AppNmsManager mNmsManager;

		public Track mRecordingTrack;
		public Track mSpurTrack;
		public int mRecordState = ITrackImpl.RecordingStopped;

		public NavBrowser()
		{
		}

		// -----------------------------------------------------------------
		// MIDlet
		// -----------------------------------------------------------------

		/// <summary>
		/// The first part of the start, up to the splash; the splash's first frame goes on with
		/// continueStart. A second call (resume after pause) changes nothing.
		/// </summary>
		public override void startApp()
		{
			if (mStarted)
			{
				return;
			}
			mStarted = true;
			This = this;
			try
			{
				Application.setInstance(this);
				new StringTableManager.LoadStrings();
				PropertyManagerMe.getInstance();
				PhoneInfo.getPhone();
				PropertyManagerMe.getInstance().setPropertyTypeInfo(NMS.PROPERTY_USE_NMS, PhoneInfo.getPhone().PropertyUseNmsDefault,
					new PropertyTypeInfo(PropertyTypeInfo.GRP_GPS, PropertyTypeInfo.TYPE_BOOLEAN, PropertyTypeInfo.FLAG_REQUIRES_RESTART, StringTable.mPropUseNMS, StringTable.mPropUseNMSInfo));
				GuiMaster.setDisplay(Display.getDisplay(this));
				GuiMaster.getDefaultDisplay().setCurrent(new StartLogo(this));
			}
			catch (Exception e)
			{
				Log.logError(StringTable.mError_0004, e);
			}
		}

		/// <summary>
		/// The rest of the start, on the UI thread after the splash was painted.
		/// </summary>
		public virtual void continueStart()
		{
			try
			{
				// The first start (no data folder yet) makes the folders an install brings; the
				// entry "net" of the db folder offers the online location search.
				if (!pelvabex.io.FileIo.exists(getDirectory(Application.DIR_APP)))
				{
					string[] dirs = { Application.DIR_MAPS, Application.DIR_ATLAS, Application.DIR_TRACKS, Application.DIR_TOUR, Application.DIR_NMS,
						Application.DIR_POIS, Application.DIR_SOUNDS, Application.DIR_OVERLAY, Application.DIR_NET_LOCATION_DB, Application.DIR_DB + "/net" };
					for (int i = 0; i < dirs.Length; i++)
					{
						pelvabex.io.FileIo.createDirectoryRecursive(mRoot + dirs[i] + "/");
					}
				}
				Log.setLogFile(getDirectory(Application.DIR_APP) + "log.txt");
				LicenseManager.me().requestImportApemapLicense();
				Application.initPermissions(false);

				LocationProvider.getInstance();
				PoiProvider.getInstance();
				HistoryManager history = HistoryManager.mInstance;
				SoundManager sounds = SoundManager.me;
				pelvabex.color.ColorManager.getInstance();
				StatisticProvider.getInstance();

				mGui = new GuiLayer();
				mMap2D = new MapLayer2DBase(mGui);
				mMapLayer = mMap2D;
				mGui.setMap(mMap2D, false);
				mGui.setMenuSize(getMenuItemSize());

				initDialogs();
				initMenus();
				PluginManager.init(this);

				if ("true".Equals(PropertyManagerMe.getInstance().getProperty(NMS.PROPERTY_USE_NMS)))
				{
					try
					{
						new NmsDialog(this);
						mNmsManager = new AppNmsManager(null, this); // NmsManager.DEFAULT_PORT
						mNmsManager.start();
					}
					catch (Exception e)
					{
						Log.logError("NMS", e);
					}
				}

				mMap2D.showDisplayable();
				mGui.showDisplayable();

				openLastMap();

				if (!StartMenu.isHidden())
				{
					GuiMaster.getDefaultDisplay().setCurrent(new StartMenu(false, true));
				}
				NavBrowserInfoPublisher.requestPublishInfo();
			}
			catch (Exception e)
			{
				Log.logError(StringTable.mError_0004, e);
			}
		}

		public virtual void initDialogs()
		{
			mMapDialog = new MapDialog(this);
			mGpsDialog = new GpsDialog(this);
			mTrackDialog = new TrackDialog(this);
			mSearchDialog = new SearchDialog(this);
			mPropertyViewer = new PropertyViewerMe();
			TrackManagementDialog.initProperties();
		}

		/// <summary>
		/// The sub-menus of MenuBarPane_Main's items; the plug-ins add their entries later.
		/// </summary>
		public virtual void initMenus()
		{
			MenuBarPane_Main bar = mGui.getMainMenu();

			mMainMenu = new WmMenuList();
			mMainMenu.addMenuItem(StringTable.mCmdMaps, "l_map.png", null, this, StringTable.mCmdMaps);
			mMainMenu.addMenuItem(StringTable.mCmdGps, "gps.png", null, this, StringTable.mCmdGps);
			mMainMenu.addMenuItem(StringTable.mProperties, "file.png", null, this, StringTable.mProperties);
			mMainMenu.addMenuItem(StringTable.mHelp, "doku.png", null, this, StringTable.mHelp);
			if (!PhoneInfo.getPhone().IsFlagSet(PhoneInfo.FLAG_NO_EXIT_BUTTON))
			{
				mMainMenu.addMenuItem(StringTable.mExit, "exit.png", null, this, StringTable.mExit);
			}
			mMainMenu.doItemAutoSize();
			bar.getHideMenuItem().setMenu(mMainMenu);

			mSearchMenu = new WmMenuList();
			mSearchMenu.addMenuItem(HelpInfo.HelpSearch_Location, this, StringTable.mCmdSearch);
			mSearchMenu.addMenuItem(StringTable.mCmdSearchTour, "tsearch.png", null, mGui, StringTable.mCmdSearchTour);
			mSearchMenu.doItemAutoSize();
			bar.getSearchMenuItem().setMenu(mSearchMenu);

			mStoreMenu = new WmMenuList();
			mStoreMenu.addMenuItem(StringTable.mCmdKarteSpeichern, "download.png", null, this, StringTable.mCmdKarteSpeichern);
			mStoreMenu.addMenuItem(StringTable.mCmdKarteTrackSpeichern, "download.png", null, this, StringTable.mCmdKarteTrackSpeichern);
			mStoreMenu.addMenuItem(StringTable.mCmdKarteLoeschenArea, "d_map.png", null, this, StringTable.mCmdKarteLoeschenArea);
			mStoreMenu.addMenuItem(StringTable.mCmdOrtsdatenSpeichern, "download.png", null, this, StringTable.mCmdOrtsdatenSpeichern);
			mStoreMenu.doItemAutoSize();
			bar.getStoreMenuItem().setMenu(mStoreMenu);

			mTrackMenu = new WmMenuList();
			mTrackMenu.addMenuItem(StringTable.mCmdTracks, "track.png", null, this, StringTable.mCmdTracks);
			mTrackMenu.addMenuItem(StringTable.mTrackDlg_AppendTrack, "record_track.png", null, this, StringTable.mTrackDlg_AppendTrack);
			mGui.setTrackMenu(mTrackMenu);
			mTrackMenu.doItemAutoSize();

			mWpMenu = new WmMenuList();
			mWpMenu.addMenuItem(HelpInfo.HelpPois_SetDestPt, this, StringTable.mCmdDest);
			mWpMenu.doItemAutoSize();
			bar.getWpMenuItem().setMenu(mWpMenu);
		}

		/// <summary>
		/// Opens the map that was open at the last exit, if it is still installed.
		/// </summary>
		public virtual void openLastMap()
		{
			try
			{
				string last = PropertyManagerMe.getInstance().getProperty(PROPERTY_LAST_MAP);
				if (last == null || last.Length == 0)
				{
					return;
				}
				MapDescriptorBase map = MapAtlas.findMapByNickname(MapAtlas.getMaps(3), last);
				if (map != null && map.canOpen(null) == 0)
				{
					openMap(map, null, IMapLayerImpl.EMapType.MAP_TYPE_2D);
				}
			}
			catch (Exception e)
			{
				Log.logErrorNoUi(StringTable.mMapNotOpened, e);
			}
		}

		public override void pauseApp()
		{
		}

		/// <summary>
		/// The window was closed: store and stop, without ending the MIDlet (the platform does that).
		/// </summary>
		public override void destroyApp(bool unconditional)
		{
			shutdown(true);
		}

		public virtual void exitApplication(bool store)
		{
			shutdown(store);
			notifyDestroyed();
		}

		/// <summary>
		/// A recording track is stopped and saved when store is set; the GPS, the NMS connection
		/// and the log are closed.
		/// </summary>
		public virtual void shutdown(bool store)
		{
			try
			{
				if (store && mRecordingTrack != null)
				{
					stopRecordTrackApp(true);
				}
				closeGPS();
				NmsManager.close();
				Log.close();
			}
			catch (Exception e)
			{
				Log.logErrorNoUi("exitApplication", e);
			}
		}

		public virtual int getPluginSupport()
		{
			return PluginManager.PLUGIN_KEYS | PluginManager.PLUGIN_LIFETRACKING | PluginManager.PLUGIN_TRACKSEARCH
				| PluginManager.PLUGIN_TRACKSTATISTIC | PluginManager.PLUGIN_WAYPOINTS | PluginManager.PLUGIN_FILESYNC;
		}

		/// <summary>
		/// Items per pane of the main menu bar; 0 keeps the number that fits the width.
		/// </summary>
		public virtual int getMenuItemSize()
		{
			return 0;
		}

		// -----------------------------------------------------------------
		// Menu entries
		// -----------------------------------------------------------------

		public virtual void onMenuItemSelected(object context)
		{
			try
			{
				if (context == (object)StringTable.mCmdMaps)
				{
					mMapDialog.setLocation(getMapLocation());
					mMapDialog.initMaps(MapManagementDialog.RELOAD_NOTHING, true);
					mMapDialog.showDisplayable();
				}
				else if (context == (object)StringTable.mCmdGps)
				{
					mGpsDialog.showDisplayable();
				}
				else if (context == (object)StringTable.mProperties)
				{
					mPropertyViewer.initPropertyManager();
					mPropertyViewer.showDisplayable();
				}
				else if (context == (object)StringTable.mHelp)
				{
					GuiMaster.getDefaultDisplay().setCurrent(new StartMenu(false, false));
				}
				else if (context == (object)StringTable.mExit)
				{
					exitApplication(true);
				}
				else if (context == (object)StringTable.mCmdSearch)
				{
					mSearchDialog.setLocation(getMapLocation());
					mSearchDialog.load(getLocationDbs());
					mSearchDialog.showDisplayable();
				}
				else if (context == (object)StringTable.mCmdKarteSpeichern)
				{
					mMapLayer.enableRectDownload(true);
				}
				else if (context == (object)StringTable.mCmdKarteLoeschenArea)
				{
					mMapLayer.enableRectDelete(true);
				}
				else if (context == (object)StringTable.mCmdKarteTrackSpeichern)
				{
					MapLoader.downloadTrackTiledsAsync(mMapLayer.getOpenedMap() as MapAtlas, mMapLayer.getCurrentMapIdx(), mMapLayer.getTrack(), true, 100);
				}
				else if (context == (object)StringTable.mCmdOrtsdatenSpeichern)
				{
					new pelvabex.plugins.Download.DownloadDialog(new pelvabex.plugins.Download.LocationDbProvider(StringTable.mCmdOrtsdatenSpeichern)).showDialog();
				}
				else if (context == (object)StringTable.mCmdTracks)
				{
					mTrackDialog.simulateOpenTrack();
				}
				else if (context == (object)StringTable.mTrackDlg_AppendTrack)
				{
					reopenTrackGuiApp();
				}
				else if (context == (object)StringTable.mCmdDest)
				{
					setLocationAsDestination(getMapLocation(), OpenTrackReason.ByUserDirectly);
				}
			}
			catch (Exception e)
			{
				Log.logError(StringTable.mError_0004, e);
			}
		}

		public virtual Coordinate getMapLocation()
		{
			return mMapLayer != null ? mMapLayer.getLocation() : null;
		}

		/// <summary>
		/// The location databases: the folders in the db folder and the downloaded ones.
		/// </summary>
		public virtual VectorNS getLocationDbs()
		{
			VectorNS dbs = new VectorNS();
			string[] dirs = { getDirectory(Application.DIR_DB), getDirectory(Application.DIR_NET_LOCATION_DB) };
			for (int i = 0; i < dirs.Length; i++)
			{
				try
				{
					pelvabex.io.FileIo.dir2Vector(dirs[i], dbs);
				}
				catch (Exception e)
				{
					Log.logErrorNoUi("getLocationDbs " + dirs[i], e);
				}
			}
			return dbs;
		}

		// -----------------------------------------------------------------
		// IApplication
		// -----------------------------------------------------------------

		public virtual java.util.Vector getApplicationListeners()
		{
			return mApplicationListeners;
		}

		/// <summary>
		/// The data root is the program's folder on the first file system root; "app" is the root
		/// itself, every other key a folder in it.
		/// </summary>
		public virtual string getDirectory(string dirKey)
		{
			if (mRoot == null)
			{
				java.util.Enumeration roots = javax.microedition.io.file.FileSystemRegistry.listRoots();
				mRoot = "file:///" + StringHelper.ensureSlashAtTheEnd((string)roots.nextElement()) + DATA_FOLDER + "/";
			}
			if (Application.DIR_APP.Equals(dirKey))
			{
				return mRoot;
			}
			if (Application.DIR_MAPS.Equals(dirKey) || Application.DIR_ATLAS.Equals(dirKey) || Application.DIR_TRACKS.Equals(dirKey)
				|| Application.DIR_TOUR.Equals(dirKey) || Application.DIR_NMS.Equals(dirKey) || Application.DIR_POIS.Equals(dirKey)
				|| Application.DIR_SOUNDS.Equals(dirKey) || Application.DIR_NET.Equals(dirKey) || Application.DIR_DB.Equals(dirKey)
				|| Application.DIR_NET_LOCATION_DB.Equals(dirKey) || Application.DIR_OVERLAY.Equals(dirKey))
			{
				return mRoot + dirKey + "/";
			}
			throw new Exception(StringHelper.replaceVariables(StringTable.mError_0012, new string[] { dirKey }));
		}

		public virtual string getPathNoRoot(string path)
		{
			string root = getDirectory(Application.DIR_APP);
			if (path != null && path.StartsWith(root, StringComparison.Ordinal))
			{
				return path.Substring(root.Length);
			}
			return path;
		}

		public virtual string getMidletProperty(string key)
		{
			return getAppProperty(key);
		}

		public virtual MIDlet getMidlet()
		{
			return this;
		}

		public virtual ITrack getTrack()
		{
			return this;
		}

		public virtual IMap getMap()
		{
			return (IMap)mMapLayer;
		}

		public virtual IProvider getProvider()
		{
			return LocationProvider.getInstance();
		}

		public virtual IPoi getPois()
		{
			return PoiProvider.getInstance();
		}

		public virtual IGui getGui()
		{
			return mGui;
		}

		public virtual IinfoPane getInfoPane()
		{
			return mGui.mInfoPane;
		}

		public virtual IMenu getTrackMenu()
		{
			return mTrackMenu;
		}

		public virtual IMenu getSearchMenu()
		{
			return mSearchMenu;
		}

		public virtual IMenu getWpMenu()
		{
			return mWpMenu;
		}

		public virtual IMenu getPropertyMenu()
		{
			return mPropertyViewer;
		}

		public virtual IAppCommandManager getAppCommandManager()
		{
			return mGui.getAppCommandManager();
		}

		/// <summary>
		/// No components are registered by name.
		/// </summary>
		/// <summary>
		/// The application listener that goes by this name (KeyAssign compares by its name).
		/// </summary>
		public virtual Component findComponent(string name)
		{
			return Application.getApplicationListener(name) as Component;
		}

		/// <summary>
		/// 2D maps open in the 2D layer, 3D and vector maps in the 3D layer, made when first asked
		/// for; the layer that is not used is closed and hidden, and the map screen is given the
		/// layer in use. The opened map is remembered for the next start.
		/// </summary>
		public virtual bool openMap(MapDescriptorBase desc, Coordinate point, IMapLayerImpl.EMapType type)
		{
			IMapLayer layer = mMap2D;
			if (type != IMapLayerImpl.EMapType.MAP_TYPE_2D)
			{
				if (mMap3D == null)
				{
					mMap3D = new MapLayer3D(mGui);
				}
				layer = mMap3D;
			}
			bool switched = layer != mMapLayer;
			if (switched)
			{
				mMapLayer.closeAndHide();
				mMapLayer = layer;
				((CanvasLayer)layer).showDisplayable();
			}
			bool opened = layer.open(desc, point);
			if (switched)
			{
				// The map screen's menus and options follow the layer that shows the map now.
				mGui.setMap(layer, false);
			}
			if (opened && desc != null && desc.mMapNickName != null)
			{
				PropertyManagerMe.getInstance().setProperty(PROPERTY_LAST_MAP, desc.mMapNickName);
			}
			return opened;
		}

		public virtual void closeMap()
		{
			mMapLayer.close();
			mGui.repaint();
		}

		public virtual void reloadNetMapsGui(bool f)
		{
			MapManagementDialog.ForceReload = f;
		}

		public virtual void openGPS()
		{
			openInternGPS();
		}

		public virtual void openInternGPS()
		{
			try
			{
				LocationProvider provider = LocationProvider.getInstance();
				if (provider != null)
				{
					provider.start(0);
				}
			}
			catch (Exception e)
			{
				Log.logError(StringTable.mError_0017, e);
			}
		}

		public virtual void closeGPS()
		{
			if (LocationProvider.This != null)
			{
				LocationProvider.This.stop();
			}
		}

		public virtual bool hasGPS()
		{
			return LocationProvider.This != null && LocationProvider.This.mStarted;
		}

		public virtual bool hasGPSPos()
		{
			return hasGPS() && LocationProvider.This.getState() == LocationProvider.AVAILABLE;
		}

		// -----------------------------------------------------------------
		// ITrack
		// -----------------------------------------------------------------

		public virtual Track getOpenedTrackApp()
		{
			return mMapLayer != null ? mMapLayer.getTrack() : null;
		}

		public virtual Track getRecordingTrackApp()
		{
			return mRecordingTrack;
		}

		public virtual Track getSpurTrackApp()
		{
			return mSpurTrack;
		}

		public virtual int getRecordTrackStateApp()
		{
			return mRecordState;
		}

		/// <summary>
		/// A track of a file enters the history: a tour (in a .pk package) as a TourEntry, any
		/// other track as a TrackEntry.
		/// </summary>
		public virtual void openTrackApp(Track track, bool showMessages, OpenTrackReason reason)
		{
			mMapLayer.setTrack(track);
			if (track != null && track.getName() != null)
			{
				int pk = track.getName().IndexOf(".pk", StringComparison.Ordinal);
				HistoryManager.mInstance.add(pk == -1 ? (IHistoryEntry)new TrackEntry(track.getName()) : new TourEntry(track.getName().Substring(0, pk + 3)));
			}
			if (track != null && reason.shouldCallSetLocation() && track.getTrackPointCount() > 0)
			{
				mMapLayer.setLocationWithReason(SetLocationReason.OpenTrack, track.getTrackPoint(0));
			}
			Application.fireApplicationCallback(EVT_TRACK_LOADED, track);
		}

		/// <summary>
		/// On the open map when it holds the track's first point; otherwise the user picks a map.
		/// </summary>
		public virtual void openTrackWithOptionalMapSelectionApp(Track track, bool showMessages, OpenTrackReason reason)
		{
			MapDescriptorBase map = mMapLayer.getOpenedMap();
			if (map != null && track.getTrackPointCount() > 0 && map.containsLocation(track.getTrackPoint(0)))
			{
				openTrackApp(track, showMessages, reason);
				return;
			}
			TrackMapList maps = new TrackMapList(track, showMessages, reason, this);
			maps.initMaps(track.getTrackPoints(), map);
			maps.showDisplayable();
		}

		public virtual void openTrackGuiApp()
		{
			mTrackDialog.simulateOpenTrack();
		}

		public virtual void reopenTrackGuiApp()
		{
			mTrackDialog.simulateReOpenTrack();
		}

		public virtual void drawTrackGuiApp()
		{
			mTrackDialog.simulateDrawTrack();
		}

		public virtual void editTrackApp()
		{
			Track track = getOpenedTrackApp();
			if (track != null)
			{
				mMapLayer.editTrack(track);
			}
		}

		public virtual void closeTrackApp()
		{
			Track track = getOpenedTrackApp();
			mMapLayer.setTrack(null);
			Application.fireApplicationCallback(EVT_TRACK_UNLOADED, track);
		}

		public virtual void startRecordTrackApp()
		{
			mTrackDialog.startRecordTrack();
		}

		/// <summary>
		/// Starts or resumes the recording: the GPS is opened and every fix is added to the track.
		/// </summary>
		public virtual void startRecordTrackApp(Track track, bool spur)
		{
			if (mRecordingTrack == track && mRecordState == ITrackImpl.RecordingPaused)
			{
				track.resumeRecording();
			}
			else
			{
				mRecordingTrack = track;
				track.setSpurTrack(spur);
				mSpurTrack = spur ? track : null;
				mMapLayer.setTrackRecording(track);
			}
			mRecordState = ITrackImpl.RecordingStarted;
			openInternGPS();
			if (LocationProvider.This != null)
			{
				LocationProvider.This.addLocationListener(this);
			}
			mGui.notifyCurrentRecordingTrackChanged(track);
			Application.fireApplicationCallback(EVT_START_RECORD, track);
		}

		public virtual void pauseRecordTrackApp()
		{
			if (mRecordingTrack != null && mRecordState == ITrackImpl.RecordingStarted)
			{
				mRecordingTrack.pauseRecording();
				mRecordState = ITrackImpl.RecordingPaused;
				Application.fireApplicationCallback(EVT_PAUSE_RECORD, mRecordingTrack);
			}
		}

		public virtual void stopRecordTrackApp()
		{
			stopRecordTrackApp(true);
		}

		/// <summary>
		/// Ends the recording; store saves the track file (a track without points is not saved).
		/// </summary>
		public virtual void stopRecordTrackApp(bool store)
		{
			Track track = mRecordingTrack;
			if (track == null)
			{
				return;
			}
			if (LocationProvider.This != null)
			{
				LocationProvider.This.removeLocationListener(this);
			}
			if (store && track.getTrackPointCount() > 0)
			{
				track.stopRecording();
			}
			else
			{
				track.mRecording = false;
			}
			mRecordingTrack = null;
			mSpurTrack = null;
			mRecordState = ITrackImpl.RecordingStopped;
			mMapLayer.setTrackRecording(null);
			mGui.notifyCurrentRecordingTrackChanged(null);
			Application.fireApplicationCallback(EVT_STOP_RECORD, track);
		}

		/// <summary>
		/// The destination is the one waypoint of a track opened on the map; the map draws the line
		/// to it.
		/// </summary>
		public virtual void setLocationAsDestination(Coordinate c, OpenTrackReason reason)
		{
			if (c == null)
			{
				return;
			}
			Track dest = new Track(false);
			TrackPoint target = new TrackPoint(c, StringTable.mDestinationPoint, null);
			dest.addTrackPoint(target);
			openTrackApp(dest, false, reason);
			mMapLayer.setAirway(target, true);
		}

		/// <summary>
		/// While recording runs, each valid fix becomes a point of the recording track.
		/// </summary>
		public virtual void locationUpdated(LocationProvider provider, ILocation location)
		{
			Track track = mRecordingTrack;
			if (track == null || mRecordState != ITrackImpl.RecordingStarted || provider == null || location == null)
			{
				return;
			}
			if (provider.getState() == LocationProvider.AVAILABLE && location.hasLocation())
			{
				track.addTrackPoint(new TrackPoint(location.getLocation(), null, null, location.getTimeStamp() / 1000));
			}
		}

		public virtual int getPriority()
		{
			return 2;
		}

		// -----------------------------------------------------------------
		// Splash, dialogs and NMS
		// -----------------------------------------------------------------

		/// <summary>
		/// The splash; its first frame goes on with the start.
		/// </summary>
		public class StartLogo : LogoCanvas
		{
			private readonly NavBrowser mApp;

			public StartLogo(NavBrowser app) : base(null, "l_logo.png")
			{
				mApp = app;
			}

			public override void postInvoke()
			{
				mApp.continueStart();
			}
		}

		public class MapDialog : MapManagementDialog
		{
			private readonly NavBrowser mOwner;

			public MapDialog(NavBrowser app) : base(app, null)
			{
				mOwner = app;
			}

			public override void hide()
			{
				GuiMaster.setLayerCanvasDisplay();
			}

			/// <summary>
			/// At the dialog's location when the map holds it, else at the map's own position.
			/// </summary>
			public override void openMap(MapDescriptorBase map)
			{
				Coordinate c = mCoor != null && map.containsLocation(mCoor) ? mCoor : null;
				mOwner.openMap(map, c, IMapLayerImpl.EMapType.MAP_TYPE_2D);
			}

			/// <summary>
			/// "Close map": the open map is closed.
			/// </summary>
			public override void lastMap()
			{
				mOwner.closeMap();
			}

			public override bool isClosed()
			{
				return mOwner.mMapLayer.isClosed();
			}

			public override MapDescriptorBase getOpenedMap()
			{
				return mOwner.mMapLayer.getOpenedMap();
			}

			/// <summary>
			/// After the atlas opened: the user marks the area to store.
			/// </summary>
			public override void download()
			{
				mOwner.mMapLayer.enableRectDownload(true);
			}
		}

		public class GpsDialog : GpsManagementDialog
		{
			private readonly NavBrowser mOwner;

			public GpsDialog(NavBrowser app) : base(app)
			{
				mOwner = app;
			}

			public override void hide()
			{
				removeLocationListener(mGpsInfoListener);
				GuiMaster.setLayerCanvasDisplay();
			}

			public override void GpsConnect()
			{
				LocationProvider.getInstance().start(0);
			}

			public override void GpsConnectEmu()
			{
				GpsConnect();
			}

			public override void GpsDisconnect()
			{
				mOwner.closeGPS();
			}

			/// <summary>
			/// The stored receiver is forgotten, so connecting searches the devices again.
			/// </summary>
			public override void GpsSearchDevices()
			{
				LocationProvider provider = LocationProvider.getInstance();
				provider.stop();
				if (provider is GpsReceiver)
				{
					PropertyManagerMe.getInstance().setProperty(GpsReceiver.mPropertyGpsReader, "");
				}
				provider.start(0);
			}

			public override bool isGpsConnected()
			{
				return mOwner.hasGPS();
			}

			public override void addGpsInformationListener(ILocationListener listener)
			{
				LocationProvider provider = LocationProvider.getInstance();
				if (provider != null && listener != null)
				{
					provider.addLocationListener(listener);
				}
			}

			public override void removeLocationListener(ILocationListener listener)
			{
				if (LocationProvider.This != null && listener != null)
				{
					LocationProvider.This.removeLocationListener(listener);
				}
			}
		}

		/// <summary>
		/// Also the map layer's track state listener: it shows the drawing settings while a track is
		/// edited.
		/// </summary>
		public class TrackDialog : TrackManagementDialog, ITrackStateListener
		{
			private readonly NavBrowser mOwner;

			public TrackDialog(NavBrowser app) : base(null, app, null)
			{
				mOwner = app;
				app.mMap2D.setTrackStateListener(this);
			}

			/// <summary>
			/// The settings act on the map layer's track pane, which the first opened map makes.
			/// </summary>
			public override void onTrackEditingEnabled(Track track, bool en)
			{
				mTrackDrawingSettingsHost = mOwner.mMap2D.getTrackDrawingSettingsHost();
				base.onTrackEditingEnabled(track, en);
			}

			public override void hide()
			{
				hideInternal();
			}

			/// <summary>
			/// A track is opened on the map screen, where the progress animation runs.
			/// </summary>
			public override void showProgress()
			{
				GuiMaster.setLayerCanvasDisplay();
			}

			public override void startTrack(string track_name, Track track)
			{
				startTrack(track_name, track, false);
			}

			public override void startTrack(string track_name, Track t, bool add_spur)
			{
				mOwner.startRecordTrackApp(t != null ? t : new Track(true, track_name), add_spur);
			}

			public override void stopTrack()
			{
				mOwner.stopRecordTrackApp(true);
			}

			public override void openTrack(Track track)
			{
				mOwner.openTrackApp(track, true, OpenTrackReason.ByUserDirectly);
			}

			/// <summary>
			/// A new, empty track under that file name, drawn on the map.
			/// </summary>
			public override void newTrack(string track_name)
			{
				mOwner.mMapLayer.editTrack(new Track(false, track_name));
			}

			public override void editTrack()
			{
				mOwner.editTrackApp();
			}

			public override void closeTrack()
			{
				mOwner.closeTrackApp();
			}

			public override Coordinate getLocation()
			{
				return mOwner.getMapLocation();
			}

			/// <summary>
			/// Each point gets the altitude of the height model.
			/// </summary>
			public override void setMapAltitude(Track track)
			{
				VectorNS points = track.getTrackPoints();
				for (int i = 0; i < points.size(); i++)
				{
					Coordinate c = (Coordinate)points.elementAt(i);
					c.setAltitude(mOwner.mMap2D.getAltitude(c));
				}
			}

			public override Track getRecordingTrack()
			{
				return mOwner.mRecordingTrack;
			}

			public override bool isTrackOpened()
			{
				return mOwner.getOpenedTrackApp() != null;
			}

			public override bool openMap(MapDescriptorBase map, Coordinate point)
			{
				return mOwner.openMap(map, point, IMapLayerImpl.EMapType.MAP_TYPE_2D);
			}

			public override MapDescriptorBase getOpenedMap()
			{
				return mOwner.mMapLayer.getOpenedMap();
			}
		}

		public class SearchDialog : LocationSearchDialog
		{
			private readonly NavBrowser mOwner;

			public SearchDialog(NavBrowser app)
			{
				mOwner = app;
			}

			public override void hide()
			{
				GuiMaster.setLayerCanvasDisplay();
			}

			public override MapDescriptorBase getOpenedMap()
			{
				return mOwner.mMapLayer.getOpenedMap();
			}

			/// <summary>
			/// Without a map the open map moves to the point.
			/// </summary>
			public override bool openMap(MapDescriptorBase map, Coordinate point)
			{
				if (map == null)
				{
					mOwner.getMap().setLocationWithReason(SetLocationReason.LocationSearch, point);
					GuiMaster.setLayerCanvasDisplay();
					return true;
				}
				return mOwner.openMap(map, point, IMapLayerImpl.EMapType.MAP_TYPE_2D);
			}
		}

		/// <summary>
		/// The stored position messages and templates (NMS menu, send dialog); it keeps itself in
		/// NmsManagementDialog.This.
		/// </summary>
		public class NmsDialog : NmsManagementDialog
		{
			private readonly NavBrowser mOwner;

			public NmsDialog(NavBrowser app)
			{
				mOwner = app;
			}

			public override void hide()
			{
				GuiMaster.setLayerCanvasDisplay();
			}

			/// <summary>
			/// The chosen map opens at the message's position.
			/// </summary>
			public override bool openMap(MapDescriptorBase map, NMS nms)
			{
				return mOwner.openMap(map, nms.getLocation(), IMapLayerImpl.EMapType.MAP_TYPE_2D);
			}

			/// <summary>
			/// openMap leaves nothing of the message on the map, so there is nothing to close.
			/// </summary>
			public override void closeNMS()
			{
			}

			public override MapDescriptorBase getOpenedMap()
			{
				return mOwner.mMapLayer.getOpenedMap();
			}
		}

		/// <summary>
		/// The maps that hold a track, for openTrackWithOptionalMapSelectionApp.
		/// </summary>
		public class TrackMapList : MapList
		{
			private readonly Track mTrack;
			private readonly bool mShowMessages;
			private readonly OpenTrackReason mReason;
			private readonly NavBrowser mOwner;

			public TrackMapList(Track track, bool showMessages, OpenTrackReason reason, NavBrowser owner)
			{
				mTrack = track;
				mShowMessages = showMessages;
				mReason = reason;
				mOwner = owner;
			}

			public override void selected(int idx, MapDescriptorBase map)
			{
				hide();
				if (map != null)
				{
					try
					{
						mOwner.openMap(map, mTrack.getTrackPoint(0), IMapLayerImpl.EMapType.MAP_TYPE_2D);
						mOwner.openTrackApp(mTrack, mShowMessages, mReason);
					}
					catch (Exception e)
					{
						Log.logError(StringTable.mError_0096, e);
					}
				}
			}

			public override void hide()
			{
				GuiMaster.setLayerCanvasDisplay();
			}
		}

		/// <summary>
		/// Received messages are stored in the nms folder and handed to the registered receivers;
		/// the user is told.
		/// </summary>
		public class AppNmsManager : NmsManager
		{
			public AppNmsManager(string port, IApplication app) : base(port, app)
			{
			}

			public override bool notifyMessage(NMS nms)
			{
				try
				{
					nms.save();
				}
				catch (Exception e)
				{
					Log.logError(StringTable.mError_0005, e);
				}
				processNmsReceivers(nms);
				AlertBox.showInfo2(StringTable.mNmsReceived, nms.getName());
				return true;
			}

			/// <summary>
			/// Raw data goes to the receivers; true when one of them took it.
			/// </summary>
			public override bool notifyMessage(byte[] data, string adr)
			{
				java.util.Vector receivers = mNmsReceiver;
				bool taken = false;
				for (int i = 0; receivers != null && i < receivers.size(); i++)
				{
					taken |= ((INmsReceiver)receivers.elementAt(i)).notifyMessage(data, adr);
				}
				return taken;
			}
		}
	}
}
