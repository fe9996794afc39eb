/*
 * Shows one opened map, either a standalone map descriptor or a level of an atlas, on a canvas
 * layer and keeps every overlay pane in step with it: the editable track pane, the recorded-trace
 * pane, the POI pane, the area rectangle, the route search and the reticle. openMap is the central
 * path. It picks the descriptor, closes the previous map, creates the Map and the panes on the
 * first open, centres the view and applies the scale; setScale and updateMapDescriptor then spread
 * the scale and descriptor to each pane. GPS fixes arrive through locationUpdated, and touch and
 * key input come through the pointer and key overrides; both move the map directly or through the
 * nested animation, timer and thread classes. The state those classes share is mainly mClosed,
 * mDesc and mDescBase, mMapScale and the single-run flags for animations and opening. Many methods
 * dereference mMap, mTrackPane, mTrackDisplay or mPoiDisplay without a check, so they expect a map
 * to have been opened once.
 */
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.history;
using pelvabex.io;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.track;
using pelvabex.util;
using IGraphicsEx = onyx.microedition.lcdui.IGraphicsEx;

namespace pelvabex.map {

/// <summary>
/// This is the main map component part.
/// </summary>
public class MapLayer2DBase : CanvasLayer, IMapLayer, ILocationListener, ICanvasLayer, onyx.microedition.lcdui.ILayerPos, pelvabex.apps.common.IMap, IMapComponentHost, IPropertyListener
{
	/// <summary>
	/// Background task that opens the neighbouring map when the view runs past the edge of the
	/// current one. LayerMap.notify sets mMapInit and mLocation before start(). The run then loads
	/// the candidate list when needed, searches from the map's current location, and opens the hit
	/// as an internal open.
	/// </summary>
	public class NextMap : ThreadLight {
		private MapLayer2DBase mLayer;
		public MapDescriptorBase[] mMaps;
		public bool mMapInit;
		public Coordinate mLocation;

		public NextMap(MapLayer2DBase layer) {
			mLayer = layer;
		}

		public override void runProtected() {
			if (mMapInit) {
				// The candidate list is cached across runs; close(bool,bool) and GPS state 3 reset
				// mMaps to null, so the next edge event reloads it.
				mMaps = MapAtlas.getMaps(3);
				mMapInit = false;
			}
			// The search starts from the map's own location. mLocation only gates the open and
			// becomes the centre of the new map.
			MapDescriptorBase nextMap = MapAtlas.findNextMap(mLayer.mDesc, mLayer.mMap.getLocation(), mMaps);
			// canOpen returns 0 when the map can be opened, the same convention open(descriptor,
			// point, intern) uses to decide whether to throw.
			if (mLocation != null && (nextMap != null) && nextMap.canOpen(null) == 0)
				mLayer.open(nextMap, mLocation, true);
		}
	}

	/// <summary>
	/// Runs first in the constructor so every later step sees these defaults. mRotation -1 means no
	/// rotation animation is running, mTrackAngle -1 means no track heading, and mMapScale 1 is the
	/// base factor that setScale multiplies in.
	/// </summary>
	private void initMembers() {
		mClosed = true;
		mThCounter = 0;
		// Self reference that the nested animations and the logo use to reach setAnimation and
		// onPaint.
		This = this;
		exit = false;
		light_mode = 3;

		// mXYPos is reused by getLocationPixel, so every caller gets the same array, overwritten
		// on each call.
		mLastReleasedLocation = new int[2];
		mXYPos = new int[2];
		mDuringOpen = false;
		mRotation = -1.0f;
		mOrientation = 4;
		mTrackAngle = -1;
		mMapScale = 1;
		mPreventEnableReticleOnce = false;
		mUpdateAutoPos = true;
		mObj = new object();
		mBgDelay = new BackgroundDelay(this);
		mRot = -1;
	}
	
	/// <summary>
	/// Returns null until the first openMap creates the track pane.
	/// </summary>
	public virtual ITrackDrawingSettingsHost getTrackDrawingSettingsHost() {
		return mTrackPane;
	}

	public virtual void repaintMap() {
		repaint();
	}

	/// <summary>
	/// The ticker change is queued through callSerially, so it runs on the UI thread; a null text
	/// removes the ticker.
	/// </summary>
	public virtual void setProgressTicker(string text) {
		GuiMaster.callSerially(new TickerRunnable(mCanvas, text));
	}
				
	/// <summary>
	/// Builds the layer around the GUI host. The Map, track, trace and POI panes are not made here;
	/// openMap creates them on the first open.
	/// </summary>
	public MapLayer2DBase(IGui gui)
	{
		initMembers();
		requestAttachNativePainter();
		mGui = gui;
		mKeyTimer = new java.util.Timer();
		mNextMap = new NextMap(this);

		int h = getHeight();
		int w = getWidth();
		// Outside full-display mode a positive preset adapter size wins over the canvas size. For
		// example, a 240x320 canvas with adapter height 280 and width 0 gives w 240 and h 280.
		if (!GuiMaster.FULL_DISPLAY) {
			h = MapComponentAdapter.mHeight > 0 ? MapComponentAdapter.mHeight : h;
			w = MapComponentAdapter.mWidth > 0 ? MapComponentAdapter.mWidth : w;			
		}
		
		// The adapter is initialised before the symbol size and the logo, which both depend on the
		// same w and h.
		MapComponentAdapter.init(w, h, null);
		MapSymbols.init(PhoneInfo.getPhone().getMapSymbolsSize(w, h));
		mMapBg = new MapLogo("l_logo.png", null, w, h, this);
		mReticlePane = new ReticlePane(this);
		// The controller comes from an overridable factory, so a subclass can supply its own
		// reticle logic.
		mReticleController = createReticlePaneStateController(); 
		mRect = new InfoPaneMapRectangle(this);
		mRouteSearch = new InfoPaneRouteSearch(this);
		Compass.setGeomagnetic(false);

		// Must stay last: propertyChanged calls mReticleController.configure, so the controller
		// has to exist first.
		initProperties();
	}


	// Sets the object that receives track state callbacks.
	public virtual void setTrackStateListener(ITrackStateListener trackStateListener) {
		this.mTrackStateListener = trackStateListener;
	}
	
	/// <summary>
	/// Passes the drawing scale to each pane that exists. The null checks matter because the track,
	/// trace and POI panes are only created by the first openMap.
	/// </summary>
	public virtual void setDrawingScale(float scale)
	{
		if (mTrackPane != null) {
			mTrackPane.setDrawingScale(scale);
		}
		if (mTrackDisplay != null) {
			mTrackDisplay.setDrawingScale(scale);
		}
		if (mPoiDisplay != null) {
			mPoiDisplay.setDrawingScale(scale);
		}
		if (mRect != null) {
			mRect.setDrawingScale(scale);
		}
		if (mRouteSearch != null) {
			mRouteSearch.setDrawingScale(scale);
		}
	}
	
	/// <summary>
	/// close(bool,bool) sets mClosed and clears mDesc together, and openMap sets both back, so
	/// normally the two conditions agree.
	/// </summary>
	public virtual bool isOpen()
	{
		return mDesc != null && !mClosed;
	}
	
	public override bool isClosed() {
		return !isOpen();
	}

	public virtual MapDescriptorBase getMapDescriptor() {
		return mDescBase;
	}

	/// <summary>
	/// Holds one element, which is null after an external close has cleared mDescBase.
	/// </summary>
	public virtual MapDescriptorBase[] getOpenedMaps() {
		return new MapDescriptorBase[]{mDescBase};
	}
	
	public virtual void repaintApp()
	{
		repaint();
	}
	public virtual void refreshApp()
	{
	}

	/// <summary>
	/// Closed layers and null locations are never valid. Otherwise the answer comes from the bounds
	/// of the opened descriptor.
	/// </summary>
	public virtual bool isValidLocation(Coordinate loc) {
		if (mClosed || loc == null)
			return false;
		return mDesc.containsLocation(loc);
	}

	/// <summary>
	/// Returns the pixel pair from containsPosition, which locationUpdated treats as null when the
	/// point lies outside the map.
	/// </summary>
	public virtual int[] getValidPosition(Coordinate loc) {
		if (mClosed || loc == null)
			return null;
		return mDesc.containsPosition(loc);
	}

	/// <summary>
	/// Moves the map only when the fix lies on the map and the reticle is on. The return value is
	/// the pixel position from setLocation(Coordinate), or null when nothing moved.
	/// </summary>
	public virtual int[] setLocation(ILocation gps_information) {
		Coordinate point = gps_information.getLocation();
		bool valid = isValidLocation(point);
		if (valid && mReticleController.isReticleEnabled()) {
			return setLocation(point);
		}
		return null;
	}

	/// <summary>
	/// The pixel move is tried first; the coordinate is used only when setLocation(int[]) reports
	/// false.
	/// </summary>
	public virtual void setLocation(int[] xy, Coordinate point) {
		if (!setLocation(xy)) {
			setLocation(point);
		}
	}

	/// <summary>
	/// The controller hears the reason before the move so its state is updated by the time the
	/// location changes.
	/// </summary>
	public virtual void setLocationWithReason(SetLocationReason reason, Coordinate point) {
		mReticleController.onSetLocationWithReason(reason);
		
		setLocationAnimated(point);
	}
	
	/// <summary>
	/// Moves at once through setLocation(Coordinate); the method is virtual so a subclass can
	/// replace the movement.
	/// </summary>
	public virtual void setLocationAnimated(Coordinate point) {
		setLocation(point);
	}

	/// <summary>
	/// mCurrentPoint is stored even without a map, so getLocation still returns the last requested
	/// point. Exceptions are logged and give null.
	/// </summary>
	public virtual int[] setLocation(Coordinate point) {
		try {
			mCurrentPoint = point;
			if (mMap != null) {
				int[] loc = mMap.setLocation(point);
				return loc;
			}
		} catch (System.Exception e) {
			Log.logError(StringTable.mError_0060, e);
		}
		return null;
	}

	/// <summary>
	/// p must hold x and y. A missing map or a short array throws inside the try, which logs the
	/// error and returns false.
	/// </summary>
	public virtual bool setLocation(int[] p) {
		try {
			return mMap.setLocation(p[0], p[1], false);
		} catch (System.Exception e) {
			Log.logError(StringTable.mError_0060, e);
		}
		return false;
	}

	/// <summary>
	/// Gives 0 both when there is no elevation map and when the lookup throws, so callers cannot
	/// tell these cases from a real altitude of 0.
	/// </summary>
	public virtual int getAltitude(Coordinate c) {
		try {
			if (mElevation != null) {
				return mElevation.getAltitude(c);
			}
		} catch (System.Exception e) {
			System.ExceptionEx.printStackTrace(e);
		}
		return 0;
	}
	
	public virtual int[] getAltitudeAndHeightDiff(Coordinate c) {
		try {
			if (mElevation != null) {
				return mElevation.getAltitudeAndHeightDiff(c);
			}
		} catch (System.Exception e) {
			System.ExceptionEx.printStackTrace(e);
		}
		return null;
	}	
	
	public virtual ElevationMap getElevation() {
		return mElevation;
	}
	
	/// <summary>
	/// With the reticle off, the user is browsing the map, so a valid map centre replaces the
	/// cached point. With the reticle on, the cached GPS point is kept.
	/// </summary>
	public virtual Coordinate getLocation() {
		if (mMap != null) {
			Coordinate location = mMap.getLocation();
			if (!mReticleController.isReticleEnabled() && location != null && location.isValid())
				mCurrentPoint = location;
		}
		return mCurrentPoint;
	}

	/// <summary>
	/// Works only at map scale 1; getScale includes the mMapScale factor, so a prescaled atlas
	/// never enters this branch.
	/// </summary>
	public virtual void enableOffLineRoutingDemo(bool f) {
		if (getScale() == 1) {
			mRouteSearch.setEnabled(f);
			
			mGui.setOptionsMenu(f, "Suchen", new RoutingDemoMenuHandler(this));
			
			repaint();
		}
	}
	
	/// <summary>
	/// Switches the rectangle into delete mode and installs an options menu entry whose handler
	/// later calls this method with false.
	/// </summary>
	public virtual void enableRectDelete(bool f) {
		if (getScale() == 1) {
			mRect.setEnabled(f, -1862303744);
			
			mGui.setOptionsMenu(f, StringTable.mDelete, new RectDeleteMenuHandler(this));
			
			repaint();
		}
	}


	/// <summary>
	/// Same as the delete mode, but the rectangle is enabled with 0 and the menu starts a download
	/// through RectDownloadMenuHandler.
	/// </summary>
	public virtual void enableRectDownload(bool f) {
		if (getScale() == 1) {
			mRect.setEnabled(f, 0);
			
			mGui.setOptionsMenu(f, StringTable.mCmdPreload, new RectDownloadMenuHandler(this));
			repaint();
		}
	}

	/// <summary>
	/// When the area is too big, an info box is shown and the rectangle is disabled, so the method
	/// then returns false.
	/// </summary>
	public virtual bool hasRect() {
		if (mRect.isAreaToBig()) {
			AlertBox.showInfo2("Info - ", "Download-Bereich zu groß (max 10.000 km²)!");
			mRect.setEnabled(false);
		}
		return mRect.isEnabled();
	}

	/// <summary>
	/// Top-left first, bottom-right second; the preloaders receive this array as their area.
	/// </summary>
	public virtual Coordinate[] getRectLocation() {
		return new Coordinate[] {mRect.getTopLeft(), mRect.getBootonRight()};
	}

	/// <summary>
	/// Needs an opened map, because mMap is dereferenced without a check.
	/// </summary>
	public virtual int[] getLocationPixel() {
		mXYPos[0] = mMap.getXLocation();
		mXYPos[1] = mMap.getYLocation();
		return mXYPos;
	}

	public virtual bool hasValidLocation() {
		return mValidDataExists;
	}

	/// <summary>
	/// Acts only when the state changes, so repeated fixes do not rewrite info pane slot 1 every
	/// time.
	/// </summary>
	public virtual void setGpsOutOfMap(bool f, Coordinate c) {
		if (mGpsOutOfRangeSet == f)
			return;
		 
		if (f) {
			mGui.setInfoPaneText(StringTable.mMapGpsPosOutOfMap, 1);
		} else {
			mGui.setInfoPaneText(null, 1);
		}
		mGpsOutOfRangeSet = f;
	}
	
	/// <summary>
	/// Handles each provider callback. It works out whether the fix lies on the map, records it,
	/// and then, by provider state, updates the quality level, the info pane texts, the orientation
	/// and the map position before repainting.
	/// </summary>
	public virtual void locationUpdated(LocationProvider provider, ILocation gps_information) {
		if (provider == null) {
			return;
		}
		provider.ShowLocationProviderStatusAltertsChecked();
		Coordinate point = null;
		int state = provider.getState();
		if (gps_information != null)
			point = gps_information.getLocation();
		int[] xy = getValidPosition(point);
		bool validLocation = xy != null;
		// The point is kept even when the layer is closed, so a later open can centre on it.
		if (validLocation)
			mCurrentPoint = point;
		// A closed layer that still accepts updates only clears the out-of-map text and stops
		// here.
		if (!mNoLocUpdate && mClosed) {
			setGpsOutOfMap(false, null);
			return;
		}
		// Uses the same monitor as lockOpen and close(bool,bool), so the check does not see a
		// half-finished close. Updates are also dropped while mThCounter is positive or updates
		// are suppressed.
		lock (this) {
			if (mThCounter > 0 || mMap == null || mClosed || mNoLocUpdate)
				return;
		}
		try {
			mReticleController.onLocationUpdated(state, validLocation, gps_information);
			 // States 1 and 4 process a fix, and states 2 and 3 reset validity and the quality
			 // level. State 3 also resets the orientation and drops the cached atlas list of
			 // mNextMap.
			 switch (state) {
				 case 1:
				 case 4: {
					if (point != null) {
						mValidDataExists = validLocation;
						bool m_p_avail = mGui.isSatelliteEnabled();
						if (m_p_avail) {
							mTrackPane.setLevel(gps_information.getQualityLevel());
						}
						
						if (!mValidDataExists) {
							setGpsOutOfMap(true, point);
						} else {
							setGpsOutOfMap(false, point);
						}
						
						bool netpos = gps_information.getLocationMethod() == 131072;
						if (mValidDataExists) {
							if (m_p_avail) {
								string[] ticker = mGui.getInfoPaneText(1);
								// For this location method, pane slot 1 shows the NetPos text. If
								// the previous provider state was 1, the break leaves the switch
								// at once, which also skips the orientation reset and the reticle
								// move below for this fix.
								if (netpos) {
									if (mLastProviderState == 1)
										break;
									mGui.setInfoPaneText(StringTable.mMapCanvas_NetPos, 1);
								}
								else if (ticker != null && ticker[0] == StringTable.mMapCanvas_NetPos) {
									mGui.setInfoPaneText(null, 1);
								}
							}
						}

						// A fix outside the map resets the compass orientation to 4 and redraws
						// the map.
						if (!mValidDataExists) {
							Compass.setOrientation(4);
							mMap.update();
						}
						// This runs only with the reticle on. mUpdateCounter is clamped to the
						// range -5 to 5 (TRACK_ANGLE_OFFSET + 1), and onPaint reads its sign. For
						// example, after five forward fixes the counter is 5, and once the
						// direction flips it takes six inverted fixes to reach -1. This delays the
						// switch of mTrackAngle.
						if (xy != null && mReticleController.isReticleEnabled()) {

							setLocation(xy, point);
							if (mTrackPane != null) {
								if (mTrackPane.mInvDirection) {
									if (mUpdateCounter >= -TRACK_ANGLE_OFFSET)
										mUpdateCounter--;
								} else {
									if (mUpdateCounter <= TRACK_ANGLE_OFFSET)
										mUpdateCounter++;
								}
							}			
								
							// Makes sure one of the two orientation flags is set, falling back to
							// flag 2 when neither is.
							bool northupFlag = GuiLayer.mPos.getFlag(2);
							bool directionUpFlag = GuiLayer.mPos.getFlag(64);

							if (!northupFlag && !directionUpFlag)
								GuiLayer.mPos.setFlag(2);
						}
					}
					break;
				 }
				 case 2: {
					setGpsOutOfMap(false, null);
					mValidDataExists = false;
					mTrackPane.setLevel(-1);
					break;
				 }
				 case 3: {
					setGpsOutOfMap(false, null);
					mValidDataExists = false;
					mTrackPane.setLevel(-1);
					Compass.setOrientation(4);
					mMap.update();
					mNextMap.mMaps = null;
					break;
				 }
			 }
			 // Also reached after the NetPos break, so the state is recorded for every fix that
			 // passes the early returns.
			 mLastProviderState = state;
			 // While paused, state is still updated but nothing is repainted.
			 if (!mPaused)
			 	repaint();
		} catch(java.lang.RuntimeException e) {
			throw e;
		}
	}
	
	public virtual int getPriority() {
		return 0;
	}

	public virtual void setTrackEditable(bool e) {
	}

	public virtual void setMode(int mode, int value) {
	}

	public virtual int getMode(int mode) {
		return 0;
	}

	public virtual void setDateTimeUTC(int year, int month, int day, int hour, int minute) {
	}
	
	public virtual bool open3D() {
		return false;
	}

	public virtual bool close3D() {
		return false;
	}

	/// <summary>
	/// Stores the target. A null target passes pixel 0,0, which the map receives as the airway end.
	/// </summary>
	public virtual void setAirway(TrackPoint tp, bool always) {
		mTargetPoint = tp;
		if (tp == null) {
			setAirway(0, 0, always);
			return;
		}
		// Uses the pixel fields of the track point, so they must match the opened descriptor;
		// openMap fills them for track points it receives.
		setAirway(tp.mPixelPosX, tp.mPixelPosY, always);
	}
	
	public virtual void setAirway(int x, int y, bool always) {
		if (mMap != null) {
			mMap.setAirway(x, y, always);
		}
	}
	
	public virtual void setAirway(int x, int y, bool always, bool use_arrow) {
		if (mMap != null) {
			mMap.setAirway(x, y, always, use_arrow);
		}
	}

	public virtual bool isReticleEnabled() {
		if (mReticleController == null) {
			return false;
		}
		return mReticleController.isReticleEnabled();
	}
	
	public virtual void editTrack(Track track) {
		setTrackInternal(track, false, true);
	}

	public virtual void setTrack(Track track) {
		setTrackInternal(track, false, false);
	}

	
	public virtual bool isTrackEditable() {
		return mTrackPane != null && mTrackPane.isEditable();
	}
	
	/// <summary>
	/// Only an editable pane is saved. The save runs in SaveTrackThread, and the runnable is posted
	/// back through callSerially when the save ends.
	/// </summary>
	public virtual void saveTrackAsync(java.lang.Runnable trackSaveFinished) {
		if (mTrackPane != null && mTrackPane.isEditable()) {
			new SaveTrackThread(trackSaveFinished, this).start();
		}
	}

	public virtual int getCurrentMapIdx() {
		if (mDescBase is MapAtlas) {
			return ((MapAtlas)mDescBase).getCurrentMapIdx();
		}
		return 0;
	}

	public virtual MapDescriptor getOpenedMapZoom() {
		return mDesc;
	}

	public virtual MapDescriptorBase getOpenedMap() {
		return mDescBase;
	}
	
	public virtual MapDescriptorBase getOpenedSkinMap() {
		return getOpenedMap();
	}
	
	/// <summary>
	/// Uses a 25 ms repeat period.
	/// </summary>
	public virtual void startKeyTask(int key, int delay) {
		startKeyTask(key, delay, 25);
	}


	/// <summary>
	/// The keyboard variant starts at once. Only tasks built with keyboard true step the map in
	/// KeyTask.run.
	/// </summary>
	public virtual void startKeyTask(int key) {
		if (mPoiDisplay != null) {			
			mPoiDisplay.setEnabledAnchor(false);
		}
		// Only one task exists at a time; later requests are ignored until stopKeyTask or close
		// clears mKeyTask.
		if (mKeyTask == null && mKeyTimer != null) {
			mKeyTask = new KeyTask(key, 0, 25, true, this);
		}
	}
	
	public virtual void startKeyTask(int key, int delay, int period) {
		if (mPoiDisplay != null) {			
			mPoiDisplay.setEnabledAnchor(false);
		}
		if (mKeyTask == null && mKeyTimer != null) {
			mKeyTask = new KeyTask(key, delay, period, this);
		}
	}

	/// <summary>
	/// Returns whether the task had run at least once. pointerReleased uses this to tell a long
	/// press from a tap. POI anchors are re-enabled in any case.
	/// </summary>
	public virtual bool stopKeyTask() {
		if (mPoiDisplay != null) {			
			mPoiDisplay.setEnabledAnchor(true);
		}
		if (mKeyTask != null && mKeyTimer != null) {
			bool run = mKeyTask.mRun;
			mKeyTask.cancel();
			if (mMap != null)
				mMap.mScrollDirection = false;
			mKeyTask = null;
			repaint();
			return run;
		}
		return false;
	}

	/// <summary>
	/// Test-and-set under the layer's monitor. It returns the previous value, so openMap learns
	/// whether another open is already running.
	/// </summary>
	public virtual bool lockOpen(bool flag) {
		lock (this) {
			bool rc = mDuringOpen;
			mDuringOpen = flag;
			return rc;
		}
	}

	/// <summary>
	/// Gives null unless an atlas is open with a current descriptor.
	/// </summary>
	public virtual float[] getCurrentMapScales() {
		if (mDescBase is MapAtlas && mDesc != null) {
			MapAtlas atlas = (MapAtlas)mDescBase;
			return atlas.getRelativeMapScales(mDesc);
		}
		return null;
	}
		
	public virtual bool open(MapDescriptorBase descE) {
		return open(descE, (Coordinate)null);
	}
	
	public virtual bool open(MapDescriptorBase descE, Coordinate point) {
		return open(descE, point, false);
	}

	/// <summary>
	/// A non-zero canOpen result turns the collected error text into an exception. Otherwise the
	/// map opens at scale factor 1.
	/// </summary>
	public virtual bool open(MapDescriptorBase descE, Coordinate point, bool intern) {
		java.lang.StringBuffer errorBuffer = new java.lang.StringBuffer();
		if (descE.canOpen(errorBuffer) != 0) {
			throw new System.Exception(errorBuffer.ToString());
		}
		bool rc = openMap(intern, descE, point, 1);
		return rc;
	}

	public virtual Map createMap(MapDescriptor desc) {
		return new LayerMap(this, desc, mMapBg);
	}
	
	/// <summary>
	/// Opens dc and centres it on point. It returns true after a full open and false when another
	/// open is running or the descriptor is the same one already shown. The open lock is released
	/// on every path out, including exceptions.
	/// </summary>
	public virtual bool openMap(bool isInternal, MapDescriptorBase dc, Coordinate point, int dscale) {
		if (lockOpen(true))
			return false;
		try {
		mMapBg.setLogo(null, null);
		MapDescriptor desc = null;
		bool samemap = false;
		// The old validity flag is kept so that reopening the same atlas does not lose the
		// GPS-valid state.
		bool old_valid = mValidDataExists;
		MapDescriptorBase descE = mDescBase;
		if (dc is MapDescriptor) {
			desc = (MapDescriptor)dc;
			// A map of its own (no level of the opened atlas) becomes the opened map.
			if (desc.mAtlas == null) {
				descE = desc;
			}
			if (mDescBase != null) {
				mDescBase.getPreScale();
			}
		} else if (dc is MapAtlas) {
			// The atlas prescale sets the base factor. A prescale below 1 gives 1, and prescale 2
			// gives mMapScale 4, so a later setScale(1) passes 4 to the map.
			int prescale = dc.getPreScale();
			mMapScale = prescale < 1 ? 1 : (mMapScale = 2 * prescale);   
			// Equal names mark the same atlas, which restores mValidDataExists further down.
			if (mDescBase != null && dc.getName().Equals(mDescBase.getName()))
				samemap = true;
			if (mCurrentPoint == null && point == null)
				((MapAtlas)dc).setCurrentMapIdx(999999);
			// The opened base changes only when a different atlas is given; a level switch of the
			// same atlas keeps it.
			if (!dc.Equals(mDescBase))
				descE = (MapAtlas)dc;
			desc = descE.getMapDescriptor();
		}
		mMapBg.setMapScale(mMapScale);
		// Track points carry pixel positions for one descriptor, so they are recomputed for the
		// new one before any use.
		if (point is TrackPoint) {
			TrackPoint tp = (TrackPoint)point;
			TrackUtil.fillPixelPos(tp, desc);
		}
		// A different descriptor means a full open; the same descriptor only recentres, in the
		// else branch.
		if (!desc.Equals(mDesc)) {
			javax.microedition.lcdui.Image img = null;
			float semifinalScale = 0f;
			// An external open drops the cached scales and the GPS validity and tells the
			// controller. An internal open, such as a zoom or next-map change, keeps them.
			if (!isInternal) {
				mScales = null;
				mValidDataExists = false;
				mReticleController.onOpenMap(isInternal);
			} else {
				if (mMapBg.mAnimation != null) {
					// getDiff gives the size ratio between the old and new level. Only ratios
					// outside 0.7 to 1.3 get a zoom animation; for example, 2.0 animates the
					// snapshot from 1.0 to 2.0.
					semifinalScale = (float)mDesc.getDiff(desc);
					if (semifinalScale > 1.3f || semifinalScale < 0.7f) {
						if (!mMapBg.isEnabled() && !mMapBg.mHasAnimation) {
							Map current = mMap;
							bool rotate = mCurRotation != 0 && mCurRotation != 360;
							// The snapshot is rotated only when the reticle is on and the map is
							// rotated; 0 and 360 both count as unrotated.
							int ang = mReticleController.isReticleEnabled() && rotate ? Compass.getRotationAngle(30, mCurRotation, mTrackAngle) : 0;
							img = current.getTmpImage(1, ang, true, mMapBg.mAnimation.mImg, false);
							// With a snapshot, the logo plays the zoom animation and mBgDelay
							// hides it when done. Without one, only the map info is shown.
							if (img != null) {
								current.mOpenMapMode = true;
								mMapBg.mHasAnimation = true;
								mMapBg.setCallback(mBgDelay);
								mMapBg.setAnimation(img, 1.0f, semifinalScale);
								mMapBg.setEnabled(true);
							} else {
								mMapBg.setMapInfo(true);
								mMapBg.setEnabledAnimation(false);
								repaint();
							}
						}
					}
				}
			}
			// Closes the previous map. The track pane stays enabled (closeTrackE false) when its
			// current point also lies on the new map.
			if (!mClosed) {
				if (mTrackPane != null) {
					TrackPoint tp = mTrackPane.getCurrentPoint();
					if (tp != null && desc.containsLocation(tp)) {
						close(isInternal, false);				        
					} else {
						close(isInternal, true);  
					}
				} else {
					close(isInternal, true);
				}
			}
			// close cleared mDesc and, on an external close, mDescBase, so both are set again
			// here. mDescBase changes only for a non-null descE.
			mDesc = desc;
			if (descE != null) {
				mDescBase = descE;
			}
			if (samemap)
				mValidDataExists = old_valid;
			MapDescriptor.Details details = desc.getDetail();
			MapAtlas atlas = null;
			if (mDescBase is MapAtlas) {
				atlas = (MapAtlas)mDescBase;
				// The logo caption adds the atlas level name when an atlas is open.
				mMapBg.setLogo("l_map.png", details.mMapName + " " + atlas.getCurrentMapName());
			} else {
				mMapBg.setLogo("l_map.png", details.mMapName);
			}
			// Without an animation snapshot, the logo is shown as a placeholder while the map
			// loads.
			if (img == null) {
				mMapBg.setEnabled(true);
				repaint();
			}
			
			// The first open creates the map and all three drawing panes. Later opens reuse the
			// map, using compass orientation only with the reticle on and orientation 4 otherwise.
			Map m = mMap;			
			if (m == null) {
				m = createMap(desc);
				mMap = m;
				mTrackPane = new EditableTrackPane(this, m, MapSymbols.TRACK_COLOR_REFERENCE);
				mTrackDisplay = new TrackDrawingPane(this, m, MapSymbols.TRACE_COLOR_REFERENCE);
				configureTrackDisplay();
				mPoiDisplay = new PoiDrawingPane(this);
			} else if (isReticleEnabled()) {
				mMap.setMap(desc, Compass.getOrientation(), point);
			} else {
				mMap.setMap(desc, 4, point);
			}
			if (dc is MapAtlas) {
				mMap.setMapAtlas((MapAtlas)dc);
			}
			if (!isInternal) {
				mMap.setEnabled(true);
				mGui.setSatelliteEnabled(true);
			}
			// Centres multi-part maps in this order: the given point, then the cached point, then
			// the map centre. A point counts only if its pixel lies inside the map. For example,
			// on a 1000x800 map, a point that maps to (1200, 100) falls back to (500, 400).
			if (!m.isSingle()) {
				if (point != null && desc.containsLocation(point)) {
					int[] xy = desc.toXyPoint(point);
					if (xy[0] < desc.mMapWidth && xy[1] < desc.mMapHeight) {
						bool blocking = false;
						// The wait blocks only for an internal open that runs a scale animation.
						if (mMapBg.hasScaleAnimation()) {
							if (isInternal) {
								blocking = true;
							}
						}
						waitForLocationPixelAndCoordinate(m, xy[0], xy[1], blocking, point);
						mCurrentPoint = point;
					} else {
						waitForLocationPixelAndCoordinate(m, desc.mMapWidth / 2, desc.mMapHeight / 2, false, null);
					}
				} else if (mCurrentPoint != null && desc.containsLocation(mCurrentPoint)) {
					int[] xy = desc.toXyPoint(mCurrentPoint);
					if (xy[0] < desc.mMapWidth && xy[1] < desc.mMapHeight) {
						waitForLocationPixelAndCoordinate(m, xy[0], xy[1], false, mCurrentPoint);
					} else {
						waitForLocationPixelAndCoordinate(m, desc.mMapWidth / 2, desc.mMapHeight / 2, false, null);
					}
				} else {
					waitForLocationPixelAndCoordinate(m, desc.mMapWidth / 2, desc.mMapHeight / 2, false, null);
				}
				mMapBg.setEnabledAnimation(false);
				mMapBg.setEnabled(false);
				// The map counts as open before setScale, and setScale needs the panes created
				// above.
				mClosed = false;
				setScale(dscale);
			} else {
				// Single maps are anchored at pixel 0,0 and keep their scale.
				mMapBg.setEnabledAnimation(false);
				mMapBg.setEnabled(false);
				waitForLocationPixelAndCoordinate(m, 0, 0, false, null);
				mClosed = false;
			}
			// Rebinds the track, trace and POI panes to the new descriptor. mClosed is already
			// false here, which setTrackInternal needs.
			updateMapDescriptor(mDesc);
			m.mOpenMapMode = false;
			repaint();
			mNoLocUpdate = false;
			// The lock is released before the GUI callbacks and the elevation setup below.
			lockOpen(false);
			if (!isInternal) {
				mMapBg.initAnimation();
				getCurrentMapScales();
			}
			if (atlas != null) {
				mGui.setMap(this, isInternal);
			}
			// The elevation map is built once, from the first entry of that atlas list, and only
			// if that entry has a descriptor.
			if (mElevation == null) {
				MapDescriptorBase[] arr = MapAtlas.getMaps(131);
				if (arr != null && arr.Length > 0 && arr[0].getMapDescriptor() != null) {
					mElevation = new ElevationMap(arr[0].getMapDescriptor());
				}
			}
			MapBase.doMapBlockedCheck();
			return true;
		} else {
			// Same descriptor: the POI anchors are reset and the map moves to the point if it lies
			// on it; no close or reopen happens.
			if (point != null && desc.containsLocation(point)) {
				mPoiDisplay.initAnchor();
				mMap.setLocation(point);
			}
			mMapBg.setEnabled(false);
			mMapBg.setEnabledAnimation(false);
			lockOpen(false);
			MapBase.doMapBlockedCheck();
			return false;
		}
		} catch (System.Exception) {
			lockOpen(false);
			throw;
		}
	}

	/// <summary>
	/// Binds all panes to md. The track is set again as an internal call to rebind it to md, and
	/// its enabled state is saved and restored around that call. A first waypoint on the map whose
	/// meta text matches the destination string, ignoring case, becomes the airway target.
	/// </summary>
	public virtual void updateMapDescriptor(MapDescriptor md) {
		mDesc = md;
		if (mTrackPane != null && mTrackPane.getTrack() != null) {
			bool wasEnabled = mTrackPane.isEnabled();
			mTrackPane.setEnabled(false);
			setTrackInternal(mTrackPane.getTrack(), true, false);
			mTrackPane.setEnabled(wasEnabled);
		}
		if (mTrackDisplay != null) {
			mTrackDisplay.updateMapDescriptor(md);
		}
		if (mPoiDisplay != null) {
			mPoiDisplay.updateMapDescriptor(md);
		}
		
		if (mTrackPane != null && mTrackPane.mTrack != null) {
			TrackPoint w0 = mTrackPane.mTrack.getWayPoint(0);
			if (w0 != null) {
				if (md.containsLocation(w0)) {
					string i = w0.getMetaInfoText();
					if (System.StringEx.equalsIgnoreCase(i, StringTable.mDestinationPoint)) {
						setAirway(w0, true);
					}
				}
			}
		}
		mPoiDisplay.initAnchor();
	}
	
	public virtual void close() {
		close(true);
	}

	/// <summary>
	/// An external close. A java.util.Timer cannot take new tasks after cancel(), so a pending key
	/// task forces a fresh timer.
	/// </summary>
	public virtual void close(bool closeTrackE) {
		close(false, closeTrackE);
		if (mKeyTask != null) {
			mKeyTimer.cancel();
			mKeyTimer = new java.util.Timer();
			mKeyTask = null;
		}
		mNoLocUpdate = false;
	}
	
	/// <summary>
	/// Runs under the same monitor as locationUpdated's check. An internal close only clears the
	/// map and descriptor. An external close also resets validity, shows the logo, disables the
	/// map, clears mDescBase and calls FileDB.clear.
	/// </summary>
	public virtual void close(bool isInternal, bool closeTrackE) {
		lock (this) {
			mClosed = true;
			mNextMap.mMaps = null;
			if (mMap != null)
				mMap.clear();
			mDesc = null;
			mReticleController.onCloseMap(isInternal);
			if (!isInternal) {
				mValidDataExists = false;
				mMapBg.setLogo(null, null);
				mMapBg.setMapInfo(true);
				mMapBg.setEnabled(true);
				if (mMap != null)
					mMap.setEnabled(false);
				if (closeTrackE && mTrackPane != null)
					mTrackPane.setEnabled(false);
				mDescBase = null;
				FileDB.clear();
			}
		}
	}
	
	/// <summary>
	/// The exit flag blocks re-entry. serviceRepaints performs the pending paint before returning,
	/// and a paint that triggered this again would otherwise recurse.
	/// </summary>
	public virtual void immediatelyRepaint() {
		if (!exit) {
			exit = true;
			repaint();
			serviceRepaints();
			exit = false;
		}
	}
	
	/// <summary>
	/// Reads the auto track mode property: 0 hides the trace, 2 shows it, and 1 shows it when the
	/// trace's track is not a spur track or when no current track is set. For example, in mode 1
	/// with no current track the trace is shown. Other values and read errors leave it shown.
	/// </summary>
	public virtual void configureTrackDisplay() {
		bool enable = true;
		try {
			int autoTrackMode = PropertyManagerMe.getInstance().getPropertyInt("auto track mode");
			switch (autoTrackMode) {
			case 0: {
				enable = false;
				break;
			}
			case 1: {
				bool shouldShowHistoryTrack = 
					(mTrackDisplay != null && mTrackDisplay.getTrack() != null && !mTrackDisplay.getTrack().isSpurTrack());
				bool hasCurrentTrack = (mTrackPane != null && mTrackPane.getTrack() != null);
				enable = shouldShowHistoryTrack || !hasCurrentTrack;
				break;
			}
			case 2: {
				enable = true;
				break;
			}
			}
		} catch (System.Exception) {
		}
		mTrackDisplay.setEnabled(enable);
	}
	
	/// <summary>
	/// Puts the track into the track pane. With no map nothing happens. With a closed layer only a
	/// null track clears and disables the pane.
	/// </summary>
	public virtual void setTrackInternal(Track track, bool isInternal, bool editable) {
		if (mMap == null) {
			return;
		}
		if (mClosed) {
			if (track == null && mTrackPane != null) {
				mTrackPane.setTrack(null);
				mTrackPane.setEnabled(false);
			}
			return;
		}
		if (this.mDesc != null && track != null) {
			// The track gets the descriptor before the pane sees it, so pixel positions match the
			// open map.
			track.setMapDescriptor(mDesc);
		}
		// A rejected track switches editing off. On an external call it also disables an editable
		// or selectable pane and, without the reticle, resets the orientation.
		if (!mTrackPane.setTrack(track)) {
			if (!isInternal) {
				if (mTrackPane.isEditable() || mTrackPane.isSelectable()) {
					mTrackPane.setEnabled(false);
					if (!mReticleController.isReticleEnabled()) {
						Compass.setOrientation(4);
					}
				}
			}
			mTrackPane.setEditable(false);
		} else
		if (mDesc != null && track != null && (editable && track.getTrackPointCount() == 0 || track.getTrackPointCount() > 0 && mDesc.containsLocation(track.getTrackPoints()))) {
			// The condition groups as (editable and empty) or (non-empty and on the map). So an
			// empty track opens only for editing, and a non-empty one only when its points lie on
			// the map.
			Executor.exec(new OpenTrackRunnable(track, editable, isInternal, this));
		}
		if (track != null && track.isSinglePoint()) {
			mPoiDisplay.mCurrentNaviPointIdx = 0;
		}
		// These steps run whichever branch was taken above.
		Application.getInstance().getPois().enforceReloadPois();
		mNoLocUpdate = false;
		configureTrackDisplay();
	}
	
	public virtual bool hasErrDistance() {
		if (mTrackPane == null) {
			return false; 
		}
		return mTrackPane.hasErrDistance();
	}

	public virtual int getId() {
		return 0;
	}

	/// <summary>
	/// Passes a new canvas size on. Without an open map only the adapter is re-initialised. A size
	/// the map rejects closes the layer, shows an exit alert and rethrows.
	/// </summary>
	public override void initSize() {
		base.initSize();
		int width = getWidth();
		int height = getHeight();
		mMapBg.initSize(width, height);
		if (mMap == null || mClosed) {
			MapComponentAdapter.init(width, height, null);
		} else {
			try {
				mMap.initSize(width, height);
			} catch (java.lang.IllegalArgumentException e) {
				this.close();
				AlertBox.showInfoExit(StringTable.mMapCanvas_Display, StringTable.mMapBadDisplaySize);
				throw e;
			}
		}
		
		repaint();
	}
	
	/// <summary>
	/// Only one location or move animation runs at a time. LocationAnimation.release clears the
	/// flag and re-enables the POI anchors disabled here.
	/// </summary>
	public virtual void setLocationAnimated(int dest_x, int dest_y) {
		if (mInSetLocationAnimation) {
			return;
		}
		mInSetLocationAnimation = true;
		int px = mMap.getXLocation();
		int py = mMap.getYLocation();
		int s = getScale();
		Map m = this.mMap;
		MapDescriptor desc = this.mDesc;
		mPoiDisplay.setEnabledAnchor(false);
		Animation a = new LocationAnimation(m, desc, px, py, dest_x, dest_y, s, this);
		setAnimation(a);
	}
	
	/// <summary>
	/// Single run until RotateAnimation.release. minRotAngle turns the start and end angles into
	/// the rotation delta, animated over 600 ms.
	/// </summary>
	public virtual void rotateAnimated(float start, float end, int endRotation) {
		if (mRotateIsRunning) {
			return;
		}
		mRotateIsRunning = true;
		long mStartTime = Animation.time();
		int mDurTime = 600;
		float min = Compass.minRotAngle((int)start, (int)end);
		Animation a = new RotateAnimation(start, min, mStartTime, endRotation, mDurTime, this);
		setAnimation(a);
	}

	/// <summary>
	/// Fling after a release. The axis with the larger finger offset drives it. Speed is 0.3 times
	/// that axis's pointer speed, capped at 2, then divided by the map scale: xs 5 at scale 2 gives
	/// 1.5 / 2 = 0.75, and xs 10 gives 2 / 2 = 1.
	/// </summary>
	public virtual void moveAnimated(float dx, float dy, float xs, float ys) {
		if (mInSetLocationAnimation) {
			return;
		}
		mInSetLocationAnimation = true;
		mPoiDisplay.setEnabledAnchor(false);
		bool xx = (dx * dx > dy * dy);
		
		float speed = ((xx ? xs : ys) * 0.3f > 2.0f ? 2.0f / mMap.getScale() : ((xx ? xs : ys) * 0.3f / mMap.getScale()));
		int px = mMap.getXLocation();
		int py = mMap.getYLocation();
		
		int pixDelta = 600;
		// The size-derived value is halved on displays over 600. By constructor order,
		// MoveAnimation gets 600 as its duration and interpolation time, and this value as its
		// distance.
		int mDurTime = GuiMaster.This.getMaxSize() > 600 ? GuiMaster.This.getMaxSize() / 2 : GuiMaster.This.getMaxSize();
		MapDescriptor desc = this.mDesc;
		Animation a = new MoveAnimation(pixDelta, mDurTime, pixDelta, xx, dx, dy, px, py, speed, desc, this);
		setAnimation(a);
	}

	/// <summary>
	/// Starts a repeating key task after 750 ms unless the track is being edited or selected.
	/// </summary>
	public override bool pointerGesture(int gesture) {
		if (!mClosed && !mTrackPane.isEditable() && !mTrackPane.isSelectable()) {
			startKeyTask(gesture, 750);
			return true;
		}
		return false;
	}

	public virtual void pointerPressedGuiLayer(int x, int y) {
		mReticleController.onPointerPressed(x, y);
	}
	
	/// <summary>
	/// A press cancels a running location animation and resets the multi-touch and animation flags.
	/// The rectangle and route search see the press first; the editing track pane gets it only when
	/// the map accepts it.
	/// </summary>
	public override bool pointerPressed(int x, int y) {
		if (mClosed)
			return false;
		if (mInSetLocationAnimation) {
			stopAnimation();
		}
		mIngnorReleased2 = false;
		mInSetLocationAnimation = false;
		mRotateIsRunning = false;

		if (mRect.isEnabled())
			mRect.pointerPressed(x, y);
		if (mRouteSearch.isEnabled())
			mRouteSearch.pointerPressed(x, y);

		if (mMap.pointerPressed(x, y)) {
			if (mTrackPane.isEnabled() && mTrackPane.isEditable())
				mTrackPane.pointerPressed(x, y);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Consumers of the release, in order: rectangle, route search, editing track pane, then the
	/// fling, tap and reticle logic. stopKeyTask also tells whether the press had become a long
	/// press.
	/// </summary>
	public override bool pointerReleased(int x, int y) {
		if (mClosed)
			return false;
		MapBase.doMapBlockedCheck();
		mGui.setInfoPaneLocation(getLocation());
		mPoiDisplay.setEnabledAnchor(true);
		
		bool stopKeyTask = this.stopKeyTask();
		
		
		if (mRect.isEnabled()) {
			if (mRect.pointerReleased(x, y)) {
				repaint();
				return true;
			}
		}
		
		if (mRouteSearch.isEnabled()) {
			if (mRouteSearch.pointerReleased(x, y)) {
				repaint();
				return true;
			}
		}
		
		if (mTrackPane.isEnabled() && mTrackPane.isEditable()) {
			mTrackPane.pointerReleased(x, y);
			repaint();
			return true;
		}
		
		
		// With the reticle off, a long press or a drag marked by pointerDragged consumes the
		// release. Only when no key task ran, the orientation is 4 and a pointer speed exceeds 0.1
		// does it start a fling.
		if (!mReticleController.isReticleEnabled()) {
			if (stopKeyTask || mIngnorReleased) {
				mIngnorReleased = false;
				if (!stopKeyTask && mMap != null && Compass.getOrientation() == 4) {
					float xs = (float)System.MathJava.abs(pointerXSpeed());
					float ys = (float)System.MathJava.abs(pointerYSpeed());
					if (xs > 0.1f || ys > 0.1f) {
						float dx = x - mCanvas.mLastPointerPressedLocationX;
						float dy = y - mCanvas.mLastPointerPressedLocationY;
						moveAnimated(dx, dy, xs, ys);
					}
				}
				return true;
			}
		}
		// A release within 40 of the press is a tap. Its coordinates are turned into the map's
		// orientation; for example, orientation 5 on a 240x320 adapter maps (10, 20) to (230,
		// 300), and 6 and 7 swap the axes.
		if (MapUtil.checkPointerDistance(mCanvas.mLastPointerPressedLocationX, mCanvas.mLastPointerPressedLocationY, x, y, 40)) {
			int oldX = x;
			switch (Compass.getOrientation()) {
				case 7:
					x = MapComponentAdapter.mHeight - y;
					y = oldX;
					break;
				case 5:
					x = MapComponentAdapter.mWidth - x;
					y = MapComponentAdapter.mHeight - y;
					break;
				case 6:
					x = y;
					y = MapComponentAdapter.mWidth - oldX;
					break;
			}
			if (mPoiDisplay.isWaypointSelectedAndClicked(x, y)) {
				 mPoiDisplay.requestShowWaypoint();
			} else if (!mReticleController.isReticleEnabled() && mDesc != null) {
				Compass.getOrientation();
			}
			return true;
		} 

		// A drag release with the reticle on switches it off and remembers the orientation mode,
		// which updateReticleDependentStates restores later. Otherwise the map handles the
		// release.
		if (mReticleController.isReticleEnabled() && !mIngnorReleased2) {
			mPreOrientationMode = Compass.mOrientationMode;
			enableReticle(false);
		} else {
			mMap.pointerReleased(x, y);
		}
		// Stored for later use; written only on this path.
		mLastReleasedLocation[0] = x;
		mLastReleasedLocation[1] = y;
		return false;
	}

	/// <summary>
	/// Starts a pinch. The three panes' enabled flags are cleared around the snapshot and restored
	/// afterwards. The logo then animates the snapshot with the atlas scales, the prescale
	/// getScale() / mMapScale and the current level index.
	/// </summary>
	public override bool pointerPressed(int x1, int y1, int x2, int y2) {
		if (mClosed)
			return false;
		mIngnorReleased2 = true;
		bool enabledAnchor = mPoiDisplay.mEnabled;
		bool enabledTrack = mTrackPane.mEnabled;
		bool enabledDisplay = mTrackDisplay.mEnabled;
		mPoiDisplay.mEnabled = false;
		mTrackPane.mEnabled = false;
		mTrackDisplay.mEnabled = false;

		if (mMapBg != null && mMapBg.hasPointerDiv(x1, y1, x2, y2)) {
			if (!mMapBg.isEnabled()) {
				bool rotate = mCurRotation != 0 && mCurRotation != 360;
				int ang = mReticleController.isReticleEnabled() && rotate ? Compass.getRotationAngle(30, mCurRotation, mTrackAngle) : 0;
				javax.microedition.lcdui.Image img = mMap.getTmpImage(1, ang, false, mMapBg.mAnimation.mImg, false);
				if (mMapBg != null) {
					try {
						mMapBg.mHasAnimation = true;
						mMapBg.setCallback(mBgDelay);
						
						float[] scales = getCurrentMapScales();
						mMapBg.mPreScale = getScale() / mMapScale;
						mMapBg.mMapIdx = getCurrentMapIdx();
						mMapBg.setAnimation(img, scales);
						mMapBg.setEnabled(true);
						mMapBg.pointerPressed(x1, y1, x2, y2);
					} catch (System.Exception e) {
						Log.logError("Fehler ", e);
					}
				}
			}
		}
		mPoiDisplay.mEnabled = enabledAnchor;
		mTrackPane.mEnabled = enabledTrack;
		mTrackDisplay.mEnabled = enabledDisplay;
		return true;
	}

	/// <summary>
	/// Ending a pinch opens the level the logo settled on; OpenZoomThread also accepts a negative
	/// index as a scale.
	/// </summary>
	public override bool pointerReleased(int x1, int y1, int x2, int y2) {
		stopKeyTask();
		mIngnorReleased2 = true;
		if (mMapBg.isEnabled()) {
			mMapBg.pointerReleased(x1, y1, x2, y2);
			openZoom(mMapBg.mMapIdx);
		}
		return true;
	}

	public override bool pointerDragged(int x1, int y1, int x2, int y2) {
		if (mClosed)
			return false;
		mIngnorReleased2 = true;	
		mMapBg.pointerDragged(x1, y1, x2, y2);
		return true;
	}

	/// <summary>
	/// With the reticle on, drags are ignored. While the track is edited, the pane follows the
	/// drag. Otherwise a drag beyond the calcDis threshold stops the key task and sets
	/// mIngnorReleased, so the release is consumed instead of read as a tap.
	/// </summary>
	public override bool pointerDragged(int x, int y) {
		if (mClosed || mReticleController.isReticleEnabled())
			return false;
		mPoiDisplay.setEnabledAnchor(false);
		mMap.pointerDragged(x, y);
		if (mTrackPane.isEnabled() && mTrackPane.isEditable()) {
			mTrackPane.pointerDragged(x, y);
		} else 
		if (2500 < MathUtil.calcDis(mCanvas.mLastPointerPressedLocationX, mCanvas.mLastPointerPressedLocationY, x, y)) {
			if (mKeyTask != null) {
				stopKeyTask();
			}
			mIngnorReleased = true;
		}
		return false;
	}
	
	public virtual ReticlePaneStateController createReticlePaneStateController() {
		return new LayerReticleController(this);
	}

	/// <summary>
	/// Switching the reticle off clears both orientation flags, turns off the geomagnetic compass
	/// and the satellite view, and resets the track index and map anchor. Switching it on restores
	/// direction-up if the mode saved in pointerReleased was 1, otherwise makes sure an orientation
	/// flag is set, then requests a location at once.
	/// </summary>
	public virtual void updateReticleDependentStates(bool previousState, bool newState) {
		if (mClosed) return;
		
		if (previousState && !newState) {
			GuiLayer.mPos.clearFlag(2);
			GuiLayer.mPos.clearFlag(64);
			Compass.setGeomagnetic(false);
			mGui.setSatelliteEnabled(false);
			mTrackPane.setCurrentIdx(0);
			mMap.initAnchor();
			
			mGui.repaint();
		}
		if (!previousState) {
			mGui.setSatelliteEnabled(newState);
			if (newState) {
				bool northupFlag = GuiLayer.mPos.getFlag(2);
				bool directionUpFlag = GuiLayer.mPos.getFlag(64);
				
				if (mPreOrientationMode == 1) {
					Compass.setGeomagnetic(true);
					Compass.mOrientationMode = mPreOrientationMode;
					mPreOrientationMode = 0;
					GuiLayer.mPos.clearFlag(2);
					GuiLayer.mPos.setFlag(64);					
				} else
				if (!northupFlag && !directionUpFlag)
					GuiLayer.mPos.setFlag(2);
				
				LocationProvider.fireLocation();
				mGui.repaint();
			}
		}
		// Selection is turned off on every call after the closed check.
		mTrackPane.setSelectable(false);
	}
	
	/// <summary>
	/// Resetting mRotation lets onPaint take over rotation from mCurRotation again.
	/// </summary>
	public virtual void enableReticle(bool f) {
		mReticleController.setEnabledAndUpdateExternalStates(f);
		mRotation = -1.0f;
	}
	
	public virtual bool requestDownloadTileds(MapAtlas atlas, int curMapIdx, Track trk) {
		return MapLoader.downloadTrackTiledsAsync(atlas, curMapIdx, trk, true, 3000);
	}
	
	/// <summary>
	/// s is the zoom within the current level: map scale 4 with mMapScale 2 gives 2. Below 4,
	/// ZoomInThread moves to the finer level, or else reopens the same level and doubles the scale.
	/// </summary>
	public virtual void zoomIn() {
		int s = getScale() / mMapScale;
		if (s < 4 && mDescBase is MapAtlas) {
			MapAtlas ma = (MapAtlas)mDescBase;
			ma.getCurrentMapIdx();
			new ZoomInThread(ma, s, this).run();
		}
	}
	
	/// <summary>
	/// Above 1 the scale halves: s 4 becomes setScale(2), which is map scale 2 times mMapScale. At
	/// 1 the next coarser level opens at scale 1 around the current location.
	/// </summary>
	public virtual void zoomOut() {
		int s = getScale() / mMapScale;
		if (s > 1) {
			setScale(s / 2);
			repaint();
		} else if (mDescBase is MapAtlas) {
			MapAtlas ma = (MapAtlas)mDescBase;
			ma.getCurrentMapIdx();
			ma.incCurrentMapIndex(1);
			openMap(true, ma.getMapDescriptor(), getLocation(), 1);
		}
	}

	/// <summary>
	/// The open runs on OpenZoomThread, where a negative idx means a scale on level 0.
	/// </summary>
	public virtual void openZoom(int idx) {
		if (mDescBase is MapAtlas) {
			MapAtlas atlas = (MapAtlas)mDescBase;
			atlas.getCurrentMapIdx();
			ThreadLight open_zoom = new OpenZoomThread(idx, this);
			open_zoom.start();
		}
	}
	
	public virtual Track getTrack() {
		if (mTrackPane != null) {
			return mTrackPane.mTrack;
		}
		return null;
	}
	
	/// <summary>
	/// The track is stored in every case; it reaches the trace pane only when a descriptor is open
	/// and the pane exists.
	/// </summary>
	public virtual void setTrackRecording(Track track) {
		mCurrentlyRecordingTrack = track;
		if (mDesc != null && mTrackDisplay != null) {
			if (track != null) {
				track.setMapDescriptor(mDesc);
			}
			mTrackDisplay.setTrack(track);
			mTrackDisplay.initAnchor();
		}
	}
	
	public virtual Track getRecordingTrack() {
		return mCurrentlyRecordingTrack;
	}
	
	/// <summary>
	/// Skipped while mPainter reports isView.
	/// </summary>
	public override void paint(javax.microedition.lcdui.Graphics g) {
		if (!mPainter.isView())
			onPaint(g);
	}

	/// <summary>
	/// Draws in layers: the map with rotation, scale and perspective, then the track pane, trace,
	/// POIs, track position, reticle, rectangle, route search and border. While closed, without a
	/// map, or during the logo animation, only the logo is drawn.
	/// </summary>
	public override void onPaint(javax.microedition.lcdui.Graphics g) {
		try {		
			if (mClosed || mMap == null || mMapBg.mHasAnimation) {
				mMapBg.draw(g);
				return;
			}
			if (mMapBg.isEnabled()) {
				mMapBg.draw(g);
				mMapBg.setCallback(mBgDelay);
				return;
			}
			Map map = mMap;
			int ax = MapComponentAdapter.getXAnchor();
			int ay = MapComponentAdapter.getYAnchor();
			Compass.getOrientation();
			bool mShowReticle = mReticlePane.isEnabled();
			int scale = getScale();
			int ang = 0;
			bool rotate = mCurRotation != 0 && mCurRotation != 360;
			IGraphicsEx geo = g is IGraphicsEx ? (IGraphicsEx)g : null;

			// With the reticle on, the rotation follows the track heading mTrackAngle; otherwise
			// only an existing map rotation counts.
			if (mShowReticle) {
				ang = Compass.getRotationAngle(30, mCurRotation, mTrackAngle);
			} else if (rotate){
				ang = Compass.getRotationAngle(30, mCurRotation, 0);
			}
			if (geo != null) {
				// Bitmap filtering turns on when scaled, or when rotated without a running
				// rotation animation, and is switched off once when neither holds.
				if (scale > 1 || (rotate && mRotation == -1.0f)) {
					mFilterBitmap = true;
				} else if (mFilterBitmap) {
					mFilterBitmap = false;
					geo.setFilterBitmap(mFilterBitmap);
				}
				if (Compass.mOrientationMode != 0 || rotate) {
					// While RotateAnimation runs, its angle is used directly. Otherwise a changed
					// target angle starts one: current 0 and target 90 animate from 360 to 270.
					if (mRotation > -1.0f) {
						geo.setRotationCentered(mRotation);
						Compass.mUseOrientationOffset = false;
					} else {
						if (mCurRotation != ang) {
							int cr = 360 - mCurRotation;
							int nr = 360 - ang;
							rotateAnimated(cr, nr, ang);
						}
						if (rotate) {
							geo.setFilterBitmap(mFilterBitmap);
							geo.setRotationCentered(360 - mCurRotation);
							Compass.mUseOrientationOffset = false;
						}
					}
					
				}
				// The scale is applied centred for the map draw and undone with 1/scale after it,
				// before the panes draw.
				if (scale > 1) {
					geo.setFilterBitmap(mFilterBitmap);
					geo.setScaleCentered(scale);
				}
			}
			// Perspective is used only at base scale (map scale equal to mMapScale).
			bool isPerspective = GuiMaster.PERSPECTIVE_VIEW && getScale() / mMapScale == 1;
			if (isPerspective) {
				GraphicsEx.drawPerspectiveOn(g);
			}
			// When the map could not draw, the pending animation image is shown and perspective is
			// turned off.
			if (!map.draw(g)) {
				if (mMapBg.mAnimation != null) {
					mMapBg.mAnimation.draw(g);
				}
				if (isPerspective) {
					GraphicsEx.drawPerspectiveOff(g);
				}
			}
			if (geo != null && scale > 1)
				geo.setScaleCentered(1.0f / scale);
			if (map.hasMapView()) {
				bool drawTrackPosition = false;
				bool trbRect = mTrackPane.isEnabled();
				if (trbRect) {
					drawTrackPosition = mTrackPane.draw(g, false, ax, ay);
				} else {
					mTrackAngle = -1;
				}
				if (mTrackDisplay != null && mTrackDisplay.isEnabled()) {
					if (mShowReticle) {
						mTrackDisplay.draw(g, false, ax, ay);
					} else {
						mTrackDisplay.drawLastPosition(g, ax, ay);
					}
				}
				if (mPoiDisplay != null && mPoiDisplay.isEnabled() && !mTrackPane.isEditable()) {
					mPoiDisplay.draw(g, ax, ay);   
				}
				// The heading is the pane angle plus 90, mod 360 (300 gives 30). It is updated
				// only when the sign of mUpdateCounter matches the pane's direction, which is the
				// delay built in locationUpdated.
				if (drawTrackPosition) {
					mTrackPane.drawPosition(g);
					if (mUpdateCounter >= 0) {
						if (!mTrackPane.mInvDirection) {
							mTrackAngle = ((mTrackPane.mAngle + 90) % 360);
						}
					} else if (mTrackPane.mInvDirection) {
							mTrackAngle = ((mTrackPane.mAngle + 90) % 360);
					}
					// The track pane can hide the reticle for this frame.
					if (mTrackPane.mHideReticle) {
						mShowReticle = false;
					}
				} else {
					mTrackAngle = -1;
				}
				if (mShowReticle) {
					ReticlePane pane = mReticlePane;
					if (trbRect && drawTrackPosition) {
						pane.drawTrackView(g);
					} else {
						pane.draw(g);
					}
				}
				if (mRect.isEnabled()) {
					mRect.draw(g);
				}
				if (mRouteSearch.isEnabled()) {
					mRouteSearch.draw(g);
				}
				map.drawBorder(g);
				if (isPerspective) {
					GraphicsEx.drawPerspectiveOff(g);
				}
				// Set only after a frame that drew the map view.
				MapComponentAdapter.mIsShown = true;
			} else if (isPerspective) {
				GraphicsEx.drawPerspectiveOff(g);
			}
		}
		catch (System.Exception e) {	
			System.ExceptionEx.printStackTrace(e);
			Log.logErrorNoUi(StringTable.mError_0061, e);
		}
	}

	/// <summary>
	/// Four game actions start the repeating keyboard task; every repeat is reported as handled.
	/// </summary>
	public override bool keyRepeated(int keyCode) {
		int ga = getGameAction(keyCode);
		switch (ga) {
		case 3: 
			startKeyTask(ga);
			break;
		case 4:
			startKeyTask(ga);
			break;
		case 8:
			startKeyTask(ga);
			break;
		case 2:
			startKeyTask(ga);
			break;
		}
		return true;
	}

	public override bool keyReleased(int keyCode) {
		stopKeyTask();
		return true;
	}

	/// <summary>
	/// Keys are swallowed while the map loads or an open runs. Game action 1 goes to track editing
	/// or the waypoint display. Other keys go to the map, whose positive result updates the info
	/// pane location and whose -1 means not handled.
	/// </summary>
	public override bool keyPressed(int keyCode) {
		if (mMap != null) {
			if (mMap.isLoading() || mDuringOpen)
				return true;
			int ga = getGameAction(keyCode);
			mReticleController.onKeyPressed(ga, keyCode);
			if (ga == 1) {
				if (isTrackEditable()) {
					mTrackPane.keyAction(ga, keyCode);
					return true;
				} else {
					return showWP();
				}
			}
			int s = mMap.keyAction(ga, keyCode);
			if (s > 0){
				mGui.setInfoPaneLocation(getLocation());
			}
			return s > -1;
		}
		return false;
	}

	public virtual bool showWP() {
		return mPoiDisplay != null && mPoiDisplay.isEnabled() && mPoiDisplay.requestShowWaypoint();
	}
	
	/// <summary>
	/// Includes the mMapScale factor; getScaleBase divides it out.
	/// </summary>
	public virtual int getScale() {
		if (mMap == null) {
			return 1;
		}
		return mMap.getScale();
	}
	public virtual int getScaleBase() {
		if (mMap == null) {
			return 1;
		}
		return mMap.getScale() / mMapScale;
	}

	/// <summary>
	/// The requested factor is multiplied by mMapScale first: with mMapScale 4, setScale(2) sends 8
	/// to the GUI, the map and every pane.
	/// </summary>
	public virtual void setScale(int scale) {
		scale = mMapScale * scale;
		mGui.setScale(scale);
		mMap.setScale(scale);
		mTrackPane.setScale(scale);
		mTrackDisplay.setScale(scale);
		mPoiDisplay.setScale(scale);
		mReticleController.onSetScale(scale);
		mRect.setScale(scale);
		mRouteSearch.setScale(scale);
	}
	
	public virtual int getCurrentTrackPointIdx() {
		if (mTrackPane != null) {
			return mTrackPane.getCurrentIdx();
		}
		return -1;
	}
	
	/// <summary>
	/// Closes an open layer and cancels the key timer. The timer is not replaced here, so key tasks
	/// cannot run afterwards.
	/// </summary>
	public virtual void finalizes() {
		if (!mClosed) {
			mClosed = true;
			close();
			repaint();
		}
		if (mKeyTimer != null) {
			mKeyTimer.cancel();
			mKeyTask = null;
		}
	}

	public override int getLayerZPosition() {
		return 1;
	}

	public override string ToString() {
		return "MapLayer2D " + mObj;
	}
	/// <summary>
	/// Identity object that only ToString uses.
	/// </summary>
	public object mObj;

	/// <summary>
	/// Registers the auto-position property with default "true" and this layer as listener, then
	/// applies the current value at once.
	/// </summary>
	public virtual void initProperties()
	{
		PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_GPS_AUTOPOS_MODE, "true", new PropertyTypeInfo(16, 2, 2, StringTable.mPropGpsAutoPosition, StringTable.mPropGpsAutoPositionInfo, PropertyTypeInfo.NoValidator, this));
		propertyChanged(PROPERTY_GPS_AUTOPOS_MODE);
	}

	/// <summary>
	/// The controller is reconfigured for any property name, with the current auto-position value.
	/// </summary>
	public virtual void propertyChanged(string name) {
		if (name.Equals(PROPERTY_GPS_AUTOPOS_MODE)) {
			mUpdateAutoPos = PropertyManagerMe.getInstance().getPropertyBool(PROPERTY_GPS_AUTOPOS_MODE);
		}
		mReticleController.configure(mUpdateAutoPos);
	}
	
	public virtual IMapLayerImpl.EMapType getMapType() {
		return IMapLayerImpl.EMapType.MAP_TYPE_2D;
	}
	
	public virtual void closeAndHide() {
		if (!isClosed()) {
			this.close(false);
			hideDisplayable();
		}
	}
	
	public virtual void pause() {
		this.mPaused = true;
	}
	
	public virtual void resume() {
		this.mPaused = false;
	}
	
	public virtual bool is3D() {
		return false;
	}
	
	public virtual IMapLayerOptions getOptions() {
		return null;
	}

	/// <summary>
	/// Centres the newly set map on the coordinate, or without one on the map pixel (x, y), as
	/// its first anchor (which a map just set takes only from waitForLocation).
	/// </summary>
	public static void waitForLocationPixelAndCoordinate(Map m, int x, int y, bool blocking, Coordinate point) {
		if (point != null) {
			m.waitForLocation(point, blocking);
		} else {
			m.waitForLocation(x, y, blocking);
		}
	}


	public IGui mGui;
	/// <summary>
	/// Property key shared by initProperties and propertyChanged.
	/// </summary>
	public const string PROPERTY_GPS_AUTOPOS_MODE = "auto position mode";
	/// <summary>
	/// Bound of the mUpdateCounter delay in locationUpdated.
	/// </summary>
	public const int TRACK_ANGLE_OFFSET = 4;
	/// <summary>
	/// Base factor multiplied into every setScale; set from the atlas prescale in openMap.
	/// </summary>
	public int mMapScale;
	
	public bool mPreventEnableReticleOnce;

	public TrackDrawingPane mTrackDisplay;
	public PoiDrawingPane mPoiDisplay;
	public TrackPane mTrackPane;
	public MapRectangle mRect;
	public RouteSearch mRouteSearch;
	
	public ReticlePane mReticlePane;
	public ReticlePaneStateController mReticleController;
	public Map mMap;
	public Logo mMapBg;
	
	public ElevationMap mElevation;
	
	public bool mUpdateAutoPos;

	/// <summary>
	/// True while the latest fix lay on the opened map.
	/// </summary>
	public bool mValidDataExists;
	
	public bool mClosed;
	public bool mPaused;
	
	public bool mFilterBitmap;
	
	/// <summary>
	/// locationUpdated ignores fixes while this is positive.
	/// </summary>
	public int mThCounter;
	public Coordinate mTargetPoint;
	public Coordinate mCurrentPoint;

	/// <summary>
	/// Angle set by RotateAnimation during a run; -1 when none runs.
	/// </summary>
	public float mRotation;
	public int mOrientation;
	/// <summary>
	/// Current map rotation in degrees; 0 and 360 both mean unrotated.
	/// </summary>
	public int mCurRotation;
	/// <summary>
	/// Track heading used for rotation; -1 when no track position was drawn.
	/// </summary>
	public int mTrackAngle;
	public int mPreOrientationMode;
	public int mLastProviderState;
	/// <summary>
	/// Hysteresis counter from locationUpdated, clamped to plus or minus TRACK_ANGLE_OFFSET + 1.
	/// </summary>
	public int mUpdateCounter;
	public ITrackStateListener mTrackStateListener;
	
	public MapLayer2DBase This;

	/// <summary>
	/// Blocks location updates; openMap, close and setTrackInternal clear it.
	/// </summary>
	public bool mNoLocUpdate;
	
	/// <summary>
	/// mDescBase is the opened atlas or standalone map; mDesc is the level currently shown.
	/// </summary>
	public MapDescriptorBase mDescBase;
	public MapDescriptor mDesc;
	
	/// <summary>
	/// Set by a long drag so the next single release is consumed.
	/// </summary>
	public bool mIngnorReleased;
	

	/// <summary>
	/// Set by multi-touch events so the next single release does not toggle the reticle.
	/// </summary>
	public bool mIngnorReleased2;
	
	/// <summary>
	/// Re-entry guard of immediatelyRepaint.
	/// </summary>
	public bool exit;
	public int light_mode;
	public NextMap mNextMap;

	public float[] mScales;

	public int[] mLastReleasedLocation;
	public int[] mXYPos;
	/// <summary>
	/// Open lock managed only through lockOpen.
	/// </summary>
	public bool mDuringOpen;
	public java.util.Timer mKeyTimer;
	public KeyTask mKeyTask;
	/// <summary>
	/// Single-run flag for location and move animations, cleared by their release.
	/// </summary>
	public bool mInSetLocationAnimation;
	/// <summary>
	/// Last out-of-map state, so setGpsOutOfMap writes the info pane only on changes.
	/// </summary>
	public bool mGpsOutOfRangeSet;
	public int mAg;
	public java.lang.Runnable mBgDelay;
	public bool mRotateIsRunning;
	public Track mCurrentlyRecordingTrack;
	public int mRot;
	
	/// <summary>
	/// Timer task behind press-and-hold. The constructor schedules it on the layer's key timer, so
	/// mKeyTimer must exist and not be cancelled.
	/// </summary>
	public class KeyTask : java.util.TimerTask {
		private MapLayer2DBase mLayer;
		public int mKey;
		public bool mRun;
		public bool mKeyboard;
		
		public KeyTask(int key, int delay, int period, bool keyboard, MapLayer2DBase layer) {
			mLayer = layer;
			init(key, delay, period);
			mKeyboard = keyboard;
		}
		public KeyTask(int key, int delay, int period, MapLayer2DBase layer) {
			mLayer = layer;
			init(key, delay, period);
		}
		
		/// <summary>
		/// Key 1 or period 0 schedules a single run after delay; any other key repeats. For
		/// example, pointerGesture's call fires after 750 ms and then every 25 ms.
		/// </summary>
		public virtual void init(int key, int delay, int period) {
			mKey = key;
			if (key == 1 || period == 0) {
				mLayer.mKeyTimer.schedule(this, delay);
				return;
			} else {
				mLayer.mKeyTimer.schedule(this, delay, period);
			}
		}
		/// <summary>
		/// mRun marks that the press became a long press. Key 1 turns the reticle on when GPS
		/// exists. Other keys turn it off, or, for keyboard tasks on an idle open map, step the
		/// map.
		/// </summary>
		public override void run() {
			mRun = true;
			if (mKey == 1) {
				if (!mLayer.mReticleController.isReticleEnabled() && Application.getInstance().hasGPS()) {
					mLayer.enableReticle(true);
				}
			} else {
				if (mLayer.mReticleController.isReticleEnabled()) {
					mLayer.enableReticle(false);
				} else if (mKeyboard && !mLayer.mClosed && !mLayer.mMap.isLoading() && !mLayer.isAnimationRunning()) {
					mLayer.mMap.keyAction(mKey, -1, 12);
				}
			}
		}
	}

	public class TickerRunnable : java.lang.Runnable {
		private LayerCanvas mCanvas;
		private string mText;

		public TickerRunnable(LayerCanvas canvas, string text) {
			mCanvas = canvas;
			mText = text;
		}

		/// <summary>
		/// Runs on the UI thread through callSerially.
		/// </summary>
		public virtual void run() {
			mCanvas.setTicker(mText != null ? new javax.microedition.lcdui.Ticker(mText) : null);
		}
	}

	public class BackgroundDelay : java.lang.Runnable {
		private MapLayer2DBase mLayer;

		public BackgroundDelay(MapLayer2DBase layer) {
			mLayer = layer;
		}

		/// <summary>
		/// Logo callback: hides an enabled logo and repaints, revealing the map.
		/// </summary>
		public virtual void run() {
			if (mLayer.mMapBg.isEnabled())
				mLayer.mMapBg.setEnabled(false);
			mLayer.repaint();
		}
	}

	public class MapLogo : Logo {
		private MapLayer2DBase mLayer;

		public MapLogo(string image, string text, int width, int height, MapLayer2DBase layer) : base(image, text, width, height) {
			mLayer = layer;
		}

		/// <summary>
		/// Routes logo animations to the layer, which owns the animation slot.
		/// </summary>
		public override void setAnimation(Animation a) {
			mLayer.This.setAnimation(a);
		}
	}

	public class InfoPaneMapRectangle : MapRectangle {
		private MapLayer2DBase mLayer;

		public InfoPaneMapRectangle(MapLayer2DBase layer) : base(layer) {
			mLayer = layer;
		}

		/// <summary>
		/// Rectangle messages go to the info pane rather than the rectangle itself.
		/// </summary>
		public override void setText(string t) {
			mLayer.mGui.setInfoPaneText(t, -1, false);
		}
	}

	public class InfoPaneRouteSearch : RouteSearch {
		private MapLayer2DBase mLayer;

		public InfoPaneRouteSearch(MapLayer2DBase layer) : base(layer) {
			mLayer = layer;
		}

		/// <summary>
		/// Route-search messages go to the info pane the same way.
		/// </summary>
		public override void setText(string t) {
			mLayer.mGui.setInfoPaneText(t, -1, false);
		}
	}

	public class RoutingDemoMenuHandler : RunnableWithParams {
		private MapLayer2DBase mLayer;

		public RoutingDemoMenuHandler(MapLayer2DBase layer) {
			mLayer = layer;
		}

		/// <summary>
		/// Choice 0 runs the tour search in the app directory and opens the demo track stored
		/// there; failures are ignored. Demo mode ends on every choice.
		/// </summary>
		public virtual void run(object param) {
			int i = ((java.lang.Integer)param).intValue();
			if (i == 0) {
				try {
					string dir = Application.getInstance().getDirectory("app") + "toursearch";
					mLayer.mRouteSearch.doTourSearch(dir);

					string demo_path = dir + "/map/test.trk";
					Track demo = new Track(demo_path);
					Application.getInstance().getTrack().openTrackApp(demo, false, OpenTrackReason.ByUserDirectly);
				} catch (System.Exception) {
				}
				mLayer.enableOffLineRoutingDemo(false);
				return;
			}
			mLayer.enableOffLineRoutingDemo(false);
		}
	}

	public class RectDeleteMenuHandler : RunnableWithParams {
		private MapLayer2DBase mLayer;

		public RectDeleteMenuHandler(MapLayer2DBase layer) {
			mLayer = layer;
		}

		/// <summary>
		/// Delete mode ends before acting. Choice 0 on an atlas shows a preloader over the
		/// rectangle with loading off and the HTTP progress listener disabled.
		/// </summary>
		public virtual void run(object param) {
			int i = ((java.lang.Integer)param).intValue();
			mLayer.enableRectDelete(false);
			// Areas are cleared and saved on an atlas; a single map has no levels to preload.
			if (i == 0 && mLayer.getOpenedMap() is MapAtlas) {
				mLayer.mGui.disableHttpStandardProgresssListener(true);
				GuiMaster.getDefaultDisplay().setCurrent(new DeletePreloader(mLayer.getRectLocation(), (MapAtlas)mLayer.getOpenedMap(), MapAtlas.getHeightMap(), false, mLayer));
			}
		}

		public class DeletePreloader : MapPreloader {
			private MapLayer2DBase mLayer;

			public DeletePreloader(Coordinate[] area, MapAtlas atlas, MapAtlas heightMap, bool load, MapLayer2DBase layer) : base(area, atlas, heightMap, load) {
				mLayer = layer;
			}

			/// <summary>
			/// Restores the listener and the main GUI, then shows the result message.
			/// </summary>
			public override void hide() {
				mLayer.mGui.disableHttpStandardProgresssListener(false);
				GuiMaster.getDefaultDisplay().setCurrent(mLayer.mGui);
				AlertBox.showInfo2(StringTable.mInformation, StringTable.mMapDeleteMapsErr);
			}
		}
	}

	public class RectDownloadMenuHandler : RunnableWithParams {
		private MapLayer2DBase mLayer;

		public RectDownloadMenuHandler(MapLayer2DBase layer) {
			mLayer = layer;
		}

		/// <summary>
		/// Like the delete handler, but the preloader is created with loading on.
		/// </summary>
		public virtual void run(object param) {
			int i = ((java.lang.Integer)param).intValue();
			
			mLayer.enableRectDownload(false);
			if (i == 0 && mLayer.getOpenedMap() is MapAtlas) {
				mLayer.mGui.disableHttpStandardProgresssListener(true);
				GuiMaster.getDefaultDisplay().setCurrent(
				  new DownloadPreloader(mLayer.getRectLocation(), (MapAtlas)mLayer.getOpenedMap(), MapAtlas.getHeightMap(), true, mLayer));
			}
		}

		public class DownloadPreloader : MapPreloader {
			private MapLayer2DBase mLayer;

			public DownloadPreloader(Coordinate[] area, MapAtlas atlas, MapAtlas heightMap, bool load, MapLayer2DBase layer) : base(area, atlas, heightMap, load) {
				mLayer = layer;
			}

			/// <summary>
			/// Restores the GUI and reports finished or finished-with-error, with the error text
			/// filled by lastDownloadError.
			/// </summary>
			public override void hide() {
				mLayer.mGui.disableHttpStandardProgresssListener(false);
				GuiMaster.getDefaultDisplay().setCurrent(mLayer.mGui);
				string[] errstr = new string[1];
				bool downloadError = lastDownloadError(errstr);
				AlertBox.showInfoNoTimeout(downloadError ? StringTable.mMapDownlFinishedError : StringTable.mMapDownlFinished, errstr[0]);
			}
		}
	}

	public class SaveTrackThread : ThreadLight {
		private java.lang.Runnable mTrackSaveFinished;
		private MapLayer2DBase mLayer;

		public SaveTrackThread(java.lang.Runnable trackSaveFinished, MapLayer2DBase layer) : base("") {
			mTrackSaveFinished = trackSaveFinished;
			mLayer = layer;
		}

		/// <summary>
		/// Only named tracks are saved. Hand-made ones get altitudes from the elevation map first,
		/// and the start/end info is reset before the save and set again after it. The finally
		/// block posts the callback even when saving throws.
		/// </summary>
		public override void runProtected() {
			try {
				Track trk = mLayer.mTrackPane.getTrack();
				string name = trk.getName();
				if (name != null) {
					mLayer.mTrackPane.resetStartEndInfo();
					if (trk.mHandMade && mLayer.mElevation != null) {
						mLayer.mElevation.setAltitude(trk);
					}
					trk.save(4);
					mLayer.mTrackPane.setStartEndInfo();
				}
			} finally {
				if (mTrackSaveFinished != null) {
					GuiMaster.callSerially(mTrackSaveFinished);
				}
			}
		}
	}

	public class LayerMap : Map {
		private MapLayer2DBase mLayer;

		public LayerMap(MapLayer2DBase layer, MapDescriptor desc, Component background) : base(layer, desc, background) {
			mLayer = layer;
		}

		/// <summary>
		/// Map events are ignored during the logo animation. Event 2 shows the loading text and
		/// paints at once, event 3 clears it, and NEXT_MAP starts the neighbour search.
		/// </summary>
		public override void notify(int info) {
			if (mLayer.mMapBg.mHasAnimation) {
				return;
			}
			switch (info) {
			case 1: {
				mLayer.repaint();
				return;
			}
			case 2: {
				if (!mLayer.mClosed) {
					mLayer.mGui.setInfoPaneText(GuiLayer.LOAD_MAP_STR, 1);
					mLayer.immediatelyRepaint();
				}					
				return;
			}
			case 3: {
				if (!mLayer.mClosed) {
					mLayer.mGui.setInfoPaneText(null, 1);
					mLayer.repaint();
				}
				return;
			}
			case MapBase.NEXT_MAP: {
				// The view reached the map's edge: the map that covers the location there opens.
				NextMap next = mLayer.mNextMap;
				next.mMapInit = next.mMaps == null;
				next.mLocation = getLocation();
				next.start();
				return;
			}
			}
		}

		public override void setAnimation(Animation a) {
			mLayer.This.setAnimation(a);
		}
	}

	public class EditableTrackPane : TrackPane {
		private MapLayer2DBase mLayer;

		public EditableTrackPane(MapLayer2DBase layer, Map map, int[] colors) : base(layer, map, colors) {
			mLayer = layer;
		}

		/// <summary>
		/// Both paths end in EditingFinished on the UI thread, which stops the ticker started here.
		/// </summary>
		public override void finishTrackEditing(bool save) {
			java.lang.Runnable trackSaveFinished = new EditingFinished(mLayer);
			GuiMaster.startProgressAnimationTicker(true, StringTable.mSave + "...");
			if (save) {
				mLayer.saveTrackAsync(trackSaveFinished);
			} else {
				GuiMaster.callSerially(trackSaveFinished);
			}
		}
		
		/// <summary>
		/// Tells the listener and controller of the change, jumps to the current location when
		/// editing starts, and installs or removes the finish menu.
		/// </summary>
		public override void setEditable(bool editable) {
			base.setEditable(editable);
			if (mLayer.mTrackStateListener != null) {
				mLayer.mTrackStateListener.onTrackEditingEnabled(mTrack, editable);
			}
			if (editable) {
				setCurrentLocation(true);
			}
			mLayer.mReticleController.onTrackEditableChanged(editable);
			mLayer.mGui.setOptionsMenu(editable, null, new FinishEditingMenuHandler(this));
		}
		
		public override void setText(string t) {
			mLayer.mGui.setInfoPaneText(t, -1);
		}

		public class EditingFinished : java.lang.Runnable {
			private MapLayer2DBase mLayer;

			public EditingFinished(MapLayer2DBase layer) {
				mLayer = layer;
			}

			/// <summary>
			/// Leaves editing mode: clears the pane state, rebuilds the start/end segment and
			/// reloads POIs.
			/// </summary>
			public virtual void run() {
				mLayer.mGui.setInfoPaneText(null, -1);
				mLayer.mTrackPane.setEditable(false);
				mLayer.mTrackPane.clearPointer();
				mLayer.mTrackPane.setCurrentIdx(0);
				if (mLayer.mTrackPane.getTrack() != null)
					mLayer.mTrackPane.getTrack().initStartEndSegment();
				Application.getInstance().getPois().enforceReloadPois();
				GuiMaster.startProgressAnimationTicker(false, null);
			}
		}

		public class FinishEditingMenuHandler : RunnableWithParams {
			private EditableTrackPane mPane;

			public FinishEditingMenuHandler(EditableTrackPane pane) {
				mPane = pane;
			}

			/// <summary>
			/// Menu choice 0 saves; any other choice discards.
			/// </summary>
			public virtual void run(object obj) {
				int i = ((java.lang.Integer)obj).intValue();
				mPane.finishTrackEditing(i == 0);
			}
		}
	}

	public class OpenTrackRunnable : java.lang.Runnable {
		private Track mTrack;
		private bool mEditable;
		private bool mInternal;
		private MapLayer2DBase mLayer;

		public OpenTrackRunnable(Track track, bool editable, bool isInternal, MapLayer2DBase layer) {
			mTrack = track;
			mEditable = editable;
			mInternal = isInternal;
			mLayer = layer;
		}

		/// <summary>
		/// An external open configures the pane: editable tracks enter editing, single-point tracks
		/// with meta info become selectable, and others reset the orientation without the reticle.
		/// Point 0's meta item is read only for non-editable tracks, so an empty editable track is
		/// never indexed.
		/// </summary>
		public virtual void run() {
			if (!mInternal) {
				mLayer.mGui.setSatelliteEnabled(false);
				mLayer.mReticleController.onTrackOpened();
				mLayer.mTrackPane.setSelectable(false);						
				object singleMetaSegment = mEditable ? null : mTrack.getTrackPoint(0).getMetaInfoItem(0);
				if (mEditable) {
					mLayer.mTrackPane.setEditable(true);
				} else if (mTrack.isSinglePoint() && singleMetaSegment != null) {
					mLayer.mTrackPane.setSelectable(true);
				} else if (!mLayer.mReticleController.isReticleEnabled()) {
					Compass.setOrientation(4);
				}
				mLayer.mTrackPane.setEnabled(true);
			}
			mLayer.mTrackPane.initAnchor();
			mLayer.repaint();
		}
	}

	public class LocationAnimation : Animation {
		private Map m;
		private MapDescriptor desc;
		private int px;
		private int py;
		private int dest_x;
		private int dest_y;
		private int s;
		private MapLayer2DBase mLayer;

		public LocationAnimation(Map m, MapDescriptor desc, int px, int py, int dest_x, int dest_y, int s, MapLayer2DBase layer) : base(0, 0, 0, 0, 40, 600, 2, true) {
			this.m = m;
			this.desc = desc;
			this.px = px;
			this.py = py;
			this.dest_x = dest_x;
			this.dest_y = dest_y;
			this.s = s;
			mLayer = layer;
		}

		/// <summary>
		/// Moves the map along a cosine curve. The offset is divided by s before the progress
		/// factor, so px 100, dest_x 300 and s 2 give x = 100 + 100 * progress. Rendering stops if
		/// the map was changed or closed.
		/// </summary>
		public override void draw(javax.microedition.lcdui.Graphics g) {
			double distFak2 = getProgressCos();
			
			int x = (int)(((dest_x - px) / s) * distFak2) + px;
			int y = (int)(((dest_y - py) / s) * distFak2) + py;

			if (desc != mLayer.mDesc || mLayer.mClosed) {
				this.stopRendering();
			} else {
				m.setLocation(x, y);
			}				
			mLayer.This.onPaint(g);
		}
		
		/// <summary>
		/// Clears the single-run flag and re-enables POI anchors, however the animation ended.
		/// </summary>
		public override java.lang.Runnable release()
		{
			java.lang.Runnable r = base.release();
			mLayer.mInSetLocationAnimation = false;
			mLayer.mPoiDisplay.setEnabledAnchor(true);
			return r;
		}
	}

	public class RotateAnimation : Animation {
		private float start;
		private float min;
		private long mStartTime;
		private int endRotation;
		private int mDurTime;
		private MapLayer2DBase mLayer;
		public float v;

		public RotateAnimation(float start, float min, long startTime, int endRotation, int durTime, MapLayer2DBase layer) : base(0, 0, 0, 0, 30, durTime, 2, true) {
			this.start = start;
			this.min = min;
			this.mStartTime = startTime;
			this.endRotation = endRotation;
			this.mDurTime = durTime;
			mLayer = layer;
			v = -1;
		}

		/// <summary>
		/// Rotates by start + ai * min, wrapped into the positive range: start 360, min -90 and ai
		/// 0.5 give 315. A drop in the interpolator value ends the run at endRotation.
		/// </summary>
		public override void draw(javax.microedition.lcdui.Graphics g) {
			float mDelta = Animation.time() - mStartTime;
			float ai = getAccelerateDecelerateInterpolator(mDelta/mDurTime);
			if (v > ai) {
				mLayer.mRotation = -1;
				mLayer.mCurRotation = endRotation;
				this.stopRendering();
			} else {
				mLayer.mRotation = start + ai * min;
				if (mLayer.mRotation < 0) {
					mLayer.mRotation = 360.0f + mLayer.mRotation;
				}
			}
			v = ai;
			
			mLayer.This.onPaint(g);
		}
		
		/// <summary>
		/// Applies the final angle and clears the running flag even when rendering stopped early.
		/// </summary>
		public override java.lang.Runnable release()
		{
			mLayer.mRotation = -1;
			mLayer.mCurRotation = endRotation;
			mLayer.mRotateIsRunning = false;
			java.lang.Runnable r = base.release();
			return r;
		}
	}

	public class MoveAnimation : Animation {
		private int mDistance;
		private int mDurTime;
		private bool xx;
		private float dx;
		private float dy;
		private int px;
		private int py;
		private float speed;
		private MapDescriptor desc;
		private MapLayer2DBase mLayer;
		public float v;
		public long pt;
		public long cor;
		public long mStartTime;

		public MoveAnimation(int duration, int distance, int durTime, bool xx, float dx, float dy, int px, int py, float speed, MapDescriptor desc, MapLayer2DBase layer) : base(0, 0, 0, 0, 20, duration, 2, true) {
			mDistance = distance;
			mDurTime = durTime;
			this.xx = xx;
			this.dx = dx;
			this.dy = dy;
			this.px = px;
			this.py = py;
			this.speed = speed;
			this.desc = desc;
			mLayer = layer;
			pt = 0;
			cor = 0;
			this.mStartTime = 0;
		}

		/// <summary>
		/// Long frames count as 20 ms: a 50 ms step adds 30 to cor and removes 30 from the elapsed
		/// time, so a stall does not jump the map. Rendering stops when the distance shrinks or the
		/// map changed.
		/// </summary>
		public override void draw(javax.microedition.lcdui.Graphics g) {
			long t = getTime();
			if (mStartTime == 0)
				mStartTime = t - 20;
			t -= mStartTime;

			if (pt == 0)
				pt = t;
			long step = t - pt;
			pt = t;
			float mDelta = t - cor;
			if (step > 30) {
				float l = step - 20;
				cor += (long)l;
				mDelta -= l;
			}
			float ai = getAccelerationInterpolation(mDelta/mDurTime);

			// A non-negative interpolator scales the full distance; otherwise the distance follows
			// speed times t minus a fixed deceleration term.
			float x = ai >= 0 ? speed * mDistance * ai : speed * mDelta - (float)0.002 * ((mDelta*mDelta)/2); 
			if (x < v || desc != mLayer.mDesc || mLayer.mClosed)
			{
				this.stopRendering();
			}
			else {
				v = x;
				// The map moves against the finger along its slope. For dx 100, dy 50 and distance
				// 40, k is 0.5 and the location becomes (px - 40, py - 20).
				if (xx) {
					float k = dy / dx;
					float dist = x;
					float y = k * dist;
					if (dx > 0)
						mLayer.mMap.setLocation((int)(-dist) + px, (int)(-y) + py, false);
					else
						mLayer.mMap.setLocation((int)dist + px, (int)(y) + py, false);
				} else {
					float r = dx / dy;
					float dist = x;
					float y = r * dist;
					if (dy > 0)
						mLayer.mMap.setLocation((int)(-y) + px, (int)(-dist) + py, false);
					else
						mLayer.mMap.setLocation((int)y + px, (int)(dist) + py, false);
				}
			}
			mLayer.This.onPaint(g);
		}
		
		/// <summary>
		/// Same cleanup as LocationAnimation.release.
		/// </summary>
		public override java.lang.Runnable release()
		{
			java.lang.Runnable r = base.release();
			mLayer.mInSetLocationAnimation = false;
			mLayer.mPoiDisplay.setEnabledAnchor(true);
			return r;
		}
	}

	/// <summary>
	/// Connects the reticle controller to this layer's reticle pane, compass, GPS provider and
	/// history.
	/// </summary>
	public class LayerReticleController : ReticlePaneStateController {
		private MapLayer2DBase mLayer;

		public LayerReticleController(MapLayer2DBase layer) {
			mLayer = layer;
		}

		public override bool externalIsReticleEnabled() {
			return mLayer.mReticlePane.isEnabled();
		}
		
		/// <summary>
		/// The previous state is read before the change so updateReticleDependentStates can see the
		/// transition.
		/// </summary>
		public override void externalSetReticleEnabled(bool newState) {
			bool previousState = externalIsReticleEnabled();
			mLayer.mReticlePane.setEnabled(newState);
			mLayer.updateReticleDependentStates(previousState, newState);
		}
		
		public override void externalSetReticleScale(int scale) {
			mLayer.mReticlePane.setScale(scale);
		}

		public override void externalSetReticleNavStyle(bool f) {
			mLayer.mReticlePane.setNavStyle(f);
		}

		public override bool externalIsTrackEditing() {
			return mLayer.isTrackEditable();
		}

		public override void externalSignalGspAvailable() {
			GraphicsEx.click();
		}
		
		public override bool externalIsMapRotating() {
			return Compass.shouldRotateMap();
		}

		/// <summary>
		/// Turning rotation on also switches the orientation flags from 2 to 64.
		/// </summary>
		public override void externalSetMapRotating(bool f) {
			Compass.setShouldRotateMap(f);
			if (f) {
				GuiLayer.mPos.clearFlag(2);
				GuiLayer.mPos.setFlag(64);
			}
		}		    

		public override void externalAddGpsTimer(GpsTimer timer) {
			Application.getInstance().getProvider().addGpsTimer(timer);
		}

		public override void externalRemoveGpsTimer(GpsTimer timer) {
			Application.getInstance().getProvider().removeGpsTimer(timer);
		}

		public override bool externalHasValidLocation() {
			return mLayer.hasValidLocation();
		}

		public override bool externalIsMapLayerVisible() {
			return mLayer.isVisible();
		}

		/// <summary>
		/// Adds the application's current map location to history under a fixed title, skipping
		/// null locations.
		/// </summary>
		public override void externalAddCurrentPositionToHistory() {
			string title = StringTable.mSearchLastScrollPosition;
			Coordinate point = Application.getInstance().getMap().getLocation();
			if (point != null) {
				LastLocationEntry entry = new LastLocationEntry(title, point);
				HistoryManager.mInstance.add(entry);
			}
		}
	}

	public class ZoomInThread : ThreadLight {
		private MapAtlas mAtlas;
		private int mScale;
		private MapLayer2DBase mLayer;

		public ZoomInThread(MapAtlas atlas, int scale, MapLayer2DBase layer) : base("Open Zoom Map") {
			mAtlas = atlas;
			mScale = scale;
			mLayer = layer;
		}

		/// <summary>
		/// Opens the finer level when the index can be lowered. Otherwise it reopens the current
		/// level and doubles the scale within it.
		/// </summary>
		public override void runProtected() {
			if (mAtlas.incCurrentMapIndex(-1)) {
				mLayer.openMap(true, mAtlas.getMapDescriptor(), mLayer.getLocation(), 1);
			} else {
				mLayer.openMap(true, mAtlas.getMapDescriptor(), mLayer.getLocation(), 1);
				mLayer.setScale(mScale * 2);
				mLayer.repaint();
			}
		}
	}

	public class OpenZoomThread : ThreadLight {
		private int mIdx;
		private MapLayer2DBase mLayer;

		public OpenZoomThread(int idx, MapLayer2DBase layer) {
			mIdx = idx;
			mLayer = layer;
		}

		/// <summary>
		/// A negative index means a scale on level 0: -4 gives scale 4 at index 0. Scales of 8 or
		/// more are ignored, and a failed open restores the previous index.
		/// </summary>
		public override void runProtected() {
			int scale = 1;
			int idx = mIdx;
			
			if (idx < 0) {
				scale = -1 * idx;
				idx = 0;
			}
			if (scale < 8) {
				mLayer.setScale(scale);
				if (mLayer.mDescBase is MapAtlas) {
					MapAtlas atlas = (MapAtlas)mLayer.mDescBase;
					int curidx = atlas.getCurrentMapIdx();

					try {
						atlas.setCurrentMapIdx(idx);
						MapDescriptor desc = atlas.getMapDescriptor();
						mLayer.openMap(true, desc, mLayer.getLocation(), scale);
					} catch (System.Exception e) {
						Log.logError(StringHelper.replaceVariables(StringTable.mError_0128, new string[] {"zoom_" + curidx}), e);
						atlas.setCurrentMapIdx(curidx);
					}
				}
			}
		}
	}
}

}
