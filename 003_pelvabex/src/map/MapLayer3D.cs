/*
 * Drives a 3D terrain map layer rendered by a GLMap. The layer opens a height map and a texture
 * atlas, feeds locations, tracks and touch input into mGLMap, and answers the GLMap's callbacks
 * for tiles, coordinates and licence checks through the nested LayerGLMap. The view is built
 * asynchronously: showDisplayable schedules InitViewTask, which creates the GLMap through
 * createNewView. open schedules OpenViewTask, which waits up to 20 seconds for mGLMap.mCreated and
 * then re-applies the stored track and point; until then most native calls are skipped, because
 * they are gated by isCreated. hideDisplayable pauses and schedules CleanUpTask to call close
 * after ten minutes, and showDisplayable cancels that task.
 */
using System;

using java.util;

using javax.microedition.lcdui;

using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.util;
using pelvabex.license;
using pelvabex.track;

namespace pelvabex.map
{
    public class MapLayer3D : CanvasLayer, IMapLayer, ILocationListener,
            ICanvasLayer, onyx.microedition.lcdui.ILayerPos, IMap, AccelerometerListener, SensorEventListenerEx
    {
        public const float TOUCH_SCALE_FACTOR = 0.5625f;

        public const int ACTION_DOWN = 0;
        public const int ACTION_UP = 1;
        public const int ACTION_MOVE = 2;

        /// <summary>
        /// Not read or written anywhere in this class.
        /// </summary>
        public int[] mLastReleasedLocation = new int[2];

        /// <summary>
        /// Backing state for the reticle. It is read and written only by LayerReticleController,
        /// which calls updateReticleDependentStates before overwriting it.
        /// </summary>
        public bool mHasReticle;
        /// <summary>
        /// True from createNewView building the GLMap until cleanGL or close. It is one of the
        /// three conditions of isCreated and keeps init3D and createNewView from building a second
        /// view.
        /// </summary>
        public bool mHasView;
        /// <summary>
        /// Height-map descriptor set by open. setLocation and locationUpdated use it to convert
        /// coordinates to pixels, and a position counts as valid only if this descriptor contains
        /// it.
        /// </summary>
        public MapDescriptor mDesc;
        public MapDescriptorBase mDescBase;
        /// <summary>
        /// Texture atlas currently applied. open only reapplies it when a different MapAtlas
        /// instance is passed, and openZoom casts it to MapAtlas.
        /// </summary>
        public MapDescriptorBase mTexDescBase;

        // last touch position
        public int mLocationX;
        /// <summary>
        /// Pixel position of the last point converted by setLocation through mDesc.toXyPoint.
        /// </summary>
        public int mLocationY;
        public float mPreviousX;
        public float mPreviousY;

        public ElevationMap mLoader;
        public TextureMap mTex;
        public IrrlichtEvent mLastEvent = new IrrlichtEvent();
        public int mWidth;
        public int mHeight;
        public int mYHeaderOffset;

        /* current/first point */
        public Coordinate mCurrentPoint;
        /// <summary>
        /// First valid point ever given to setLocation. setTrack resets it to the track's start
        /// point.
        /// </summary>
        public Coordinate mFirstPoint;
        public Track mTrack;
        /* reticle */
        public ReticlePaneStateController mReticleController;
        /// <summary>
        /// True only while the provider reports AVAILABLE with a position inside the height map.
        /// OUT_OF_SERVICE and TEMPORARILY_UNAVAILABLE clear it.
        /// </summary>
        public bool mValidDataExists;
        /* GPS status */
        public int mLastProviderState;
        /* reticle orientation */
        public int mPreOrientationMode;
        /* stuff for peakfinder */
        public SensorManagerEx mSensorManager = null;
        /// <summary>
        /// Last value 0 or 1 passed to setMode(1, ...), and the result of getMode(1). Value 2
        /// switches compass mode on without changing it.
        /// </summary>
        public int mAccelMode = 0;
        public bool mCompassMode = false;
        /// <summary>
        /// Makes the peakfinder info box appear only the first time compass mode is switched on for
        /// this layer instance.
        /// </summary>
        public bool mCompassModeFirst = true;
        public GLMap mGLMap;
        /* misc */
        public int mAlt;
        /// <summary>
        /// Reused buffer returned by getLocationPixel. Every caller receives the same array, so its
        /// contents change on the next call.
        /// </summary>
        public int[] mXYPos = new int[2];
        public LayerCanvas mCanvas;

        /// <summary>
        /// Set by closeAndHide so that hideDisplayable runs only once; resume and InitViewTask
        /// clear it.
        /// </summary>
        public bool mPaused = false;

        public pelvabex.apps.common.IGui mGui;

        /// <summary>
        /// Set after multi-touch events and when the reticle is switched on, and cleared by a new
        /// single-pointer press. While set, a single release is forwarded to the GLMap instead of
        /// turning the reticle off.
        /// </summary>
        public bool mIngnorReleased = false;

        /// <summary>
        /// Created by InitViewTask only while no GLMap exists. hideDisplayable schedules cleanup
        /// only if this timer is present, and close cancels and drops it.
        /// </summary>
        public Timer mCleanUpTimer;
        public java.util.TimerTask mCleanUpTask;


        public float mAccelX = 0;
        public float mAccelY = 0;
        public float mAccelZ = 0;
        public int mAzimuth = 0;

        public MapLayer3D_Options mOptions;

        /// <summary>
        /// Track currently being recorded. setLocation draws it as a trace while no track of its
        /// own is open in mTrack.
        /// </summary>
        public Track mCurrentlyRecordingTrack = null;

        /// <summary>
        /// Rotation angle from the previous locationUpdated. It is passed back into
        /// Compass.getRotationAngle so each new angle is computed from the last one.
        /// </summary>
        public int mCurRotation = 0;

        void initMembers()
        {
            // Options need a reference to this layer, so they are created before the rest of the
            // constructor runs.
            mOptions = new MapLayer3D_Options(this);
        }

        public MapLayer3D(pelvabex.apps.common.IGui gui)
        {
            initMembers();
            mGui = gui;
            mCanvas = GuiMaster.getInstance().mLayerCanvas;
            // Goes through the virtual factory so a subclass can supply its own controller. The
            // default one writes back into mHasReticle.
            mReticleController = createReticlePaneStateController();
        }

        public virtual void refreshApp()
        {
        }

        public virtual void init3D()
        {
            var me_ = this;

            // Creation is deferred to InitViewTask, whose show step calls createNewView and adds
            // the layer to the canvas.
            Executor.exec(new InitViewTask(me_), 123);
        }

        public override Object getNativeLayer()
        {
            return mGLMap;
        }

        /// <summary>
        /// Only marks the view as gone and closes the GLMap. Unlike close, it keeps mGLMap, the
        /// sensors and the cleanup timer.
        /// </summary>
        public virtual void cleanGL()
        {
            mHasView = false;
            mGLMap.close();
        }

        public override void showDisplayable()
        {
            // A created view only needs resuming. A view that was never built, or was released by
            // cleanGL or close, is rebuilt through init3D. If mHasView is already set but the
            // GLMap is not yet created, nothing new is started.
            if (isCreated())
            {
                resume();
            }
            else
            {
                if (!mHasView)
                {
                    init3D();
                }
            }
            // Coming back into view cancels any pending ten-minute teardown scheduled by
            // hideDisplayable.
            if (mCleanUpTask != null)
            {
                mCleanUpTask.cancel();
            }
        }

        /// <summary>
        /// Delegates to the elevation loader. It returns 0 both when no loader exists and when the
        /// lookup throws, so 0 cannot be told apart from a real altitude of zero.
        /// </summary>
        public virtual int getAltitude(Coordinate c)
        {
            try
            {
                if (mLoader != null)
                {
                    return mLoader.getAltitude(c);
                }
            }
            catch (Exception ex)
            {
                System.ExceptionEx.printStackTrace(ex);
            }
            return 0;
        }

        public virtual int[] getAltitudeAndHeightDiff(Coordinate c)
        {
            return null;
        }

        public override void hideDisplayable()
        {
            var me_ = this;

            pause();
            // destroy GL context after 10 min.
            mCleanUpTask = new CleanUpTask(me_);
            if (mCleanUpTimer != null)
            {
                // 60 * 10000 ms = 600000 ms, which is ten minutes, after which CleanUpTask calls
                // close.
                mCleanUpTimer.schedule(mCleanUpTask, 60 * 10000);
            }
        }

        /// <summary>
        /// Reads the stored zoom as 1 or 2. The property value "1", which is also the default,
        /// gives 1; any other string gives 2; and a failing property read leaves 1.
        /// </summary>
        public virtual int getZoom()
        {
            int v = 1;
            try
            {
                string zoomIdx2 = PropertyManagerMe.getInstance().getProperty("prop_3d_zoom", "1");
                v = (zoomIdx2.Equals("1") ? 1 : 2);
            }
            catch (System.Exception ex2)
            {
                System.ExceptionEx.printStackTrace(ex2);
            }
            return v;
        }

        public virtual void createNewView(int w, int h)
        {
            var me_ = this;

            mWidth = w;
            mHeight = h;
            // Re-entry with a live view just resumes it and syncs the menu, whose index is
            // zero-based (zoom 1 → index 0).
            if (this.isCreated())
            {
                mGLMap.resume();
                int zoomIdx = getZoom();
                mGui.setMenuZoomIdx(zoomIdx - 1);
            }
            else
            {
                if (!mHasView)
                {
                    int zoomIdx = getZoom();

                    mGui.setMenuZoomIdx(zoomIdx - 1);

                    // LayerGLMap receives this layer twice: as its IMapLayer base argument and as
                    // the target of its tile, texture and licence callbacks.
                    mGLMap = new LayerGLMap(this, zoomIdx, this, me_);
                    // The accelerometer listener and sensor manager are started only once per
                    // layer. close stops the accelerometer but leaves mSensorManager set, so a
                    // rebuilt view does not create them again.
                    if (mSensorManager == null)
                    {
                        if (AccelerometerManager.isSupported())
                        {
                            AccelerometerManager.startListening(this);
                        }
                        mSensorManager = SensorManagerEx.create();
                    }
                    mHasView = true;
                }
            }
        }

        /// <summary>
        /// The controller's external hooks call back into updateReticleDependentStates, so the GUI
        /// flags are updated before the location is re-sent here.
        /// </summary>
        public virtual void enableReticle(bool f)
        {
            mReticleController.setEnabledAndUpdateExternalStates(f);
            if (f && this.mCurrentPoint != null)
            {
                // With an orientation mode other than 0, the point is sent with rotation 0 and
                // arrow 0. Otherwise the one-argument overload supplies the compass course as the
                // arrow.
                if (Compass.mOrientationMode != 0)
                {
                    this.setLocation(this.mCurrentPoint, 0, 0);
                }
                else
                {
                    this.setLocation(this.mCurrentPoint);
                }
            }
            else
            {
                if (mCurrentPoint != null)
                {
                    setLocation(mCurrentPoint);
                }
                // Clearing flag 2 makes later setLocation calls take the branch that passes -1
                // values, as long as flag 64 is also clear.
                GuiLayer.mPos.clearFlag(2);
            }
        }

        public virtual bool isReticleEnabled()
        {
            return (this.mReticleController != null) &&
                    this.mReticleController.isReticleEnabled();
        }

        public virtual bool hasValidLocation()
        {
            return this.mValidDataExists;
        }

        public virtual bool hasRect()
        {
            return false;
        }

        public virtual void enableRectDownload(bool f)
        {
        }

        public virtual void enableRectDelete(bool f)
        {
        }

        public virtual MapDescriptorBase[] getOpenedMaps()
        {
            // Returns the height-map descriptor and the texture atlas in that order; either
            // element is null before open has set it.
            MapDescriptorBase[] array = new MapDescriptorBase[]{
                this.mDesc, this.mTexDescBase
            };
            return array;
        }

        public virtual Coordinate[] getRectLocation()
        {
            return null;
        }

        public virtual ElevationMap getElevation()
        {
            return this.mLoader;
        }

        /// <summary>
        /// Prefers the GLMap's current native location when a height map is open. It falls back to
        /// the last stored point when the native coordinate is not valid or the view does not
        /// exist.
        /// </summary>
        public virtual Coordinate getLocation()
        {
            if (this.mDesc != null && (this.mGLMap != null))
            {
                // The null check that follows cannot fail after a constructor call. Only isValid
                // decides whether the native coordinate replaces mCurrentPoint.
                Coordinate reference1 = new Coordinate(this.mGLMap.nativeGetLocationLat(),
                       this.mGLMap.nativeGetLocationLon(), 0);
                if ((reference1 != null) && reference1.isValid())
                {
                    this.mCurrentPoint = reference1;
                }
            }
            return this.mCurrentPoint;
        }

        public virtual void setLocationWithReason(SetLocationReason reason, Coordinate point)
        {
            this.setLocation(point);
        }

        /// <summary>
        /// Uses the compass course without offset as the arrow direction and 0 as the rotation.
        /// </summary>
        public virtual int[] setLocation(Coordinate point)
        {
            int iDirection = Compass.getDirectCourseNoOffset();
            return setLocation(point, 0, iDirection);
        }

        /// <summary>
        /// Stores the point even before the view exists, so OpenViewTask can apply it later. The
        /// return value is the point's pixel position in mDesc, or null when there is no
        /// descriptor, the point is invalid and no fallback exists, or an exception is caught.
        /// </summary>
        public virtual int[] setLocation(Coordinate point, int alpha, int arrow)
        {
            try
            {
                if ((point != null) && point.isValid())
                {
                    if (this.mFirstPoint == null)
                    {
                        // Only the first valid point is kept here. setTrack is the only other
                        // place that moves it.
                        this.mFirstPoint = point;
                    }
                    this.mCurrentPoint = point;
                    if (this.isCreated())
                    {
                        bool reticleVisible = GuiLayer.mPos.getFlag(2);
                        bool wpVisible = GuiLayer.mPos.getFlag(64);

                        Log.println("---> setLocation:" + point
                            + " a:" + alpha + " arrow:" + arrow);

                        // With both flags 2 and 64 clear, the native call gets -1 for the rotation
                        // and the following parameter and 0 for arrow and id. Otherwise the
                        // caller's alpha, the constant 30 and the arrow are passed.
                        if (!reticleVisible && !wpVisible)
                        {
                            mGLMap.nativeSetLocationLatLon((float)point.getLatitude(), (float)point.getLongitude(), -1, -1, 0, 0);
                        }
                        else
                        {
                            // id is 1 only when flag 2 is set and flag 64 is not. For example,
                            // both flags set gives 0.
                            int id = (reticleVisible && !wpVisible) ? 1 : 0;

                            mGLMap.nativeSetLocationLatLon((float)point.getLatitude(), (float)point.getLongitude(),
                                alpha, 30, arrow, id);

                            // A track being recorded is drawn only when no other track is open,
                            // and it is re-sent in full on every location update.
                            if (mCurrentlyRecordingTrack != null && mTrack == null)
                            {
                                VectorNS vec = mCurrentlyRecordingTrack.getTrackPoints();
                                int size = vec.size();
                                // Points are packed as interleaved pairs, so a three-point track
                                // gives [lat0, lon0, lat1, lon1, lat2, lon2].
                                float[] arr = new float[size * 2];
                                int n = 0;
                                int i = 0;
                                while (n < size)
                                {
                                    TrackPoint tp = (TrackPoint)vec.elementAt(n);
                                    arr[i + 0] = (float)tp.getLatitude();
                                    arr[i + 1] = (float)tp.getLongitude();
                                    n++;
                                    i += 2;
                                }

                                // The waypoint coordinate and name arrays for the recorded trace
                                // are passed with length zero.
                                size = 0;
                                float[] dest = new float[size * 2];
                                String[] names = new String[size];
                                mGLMap.nativeSetTrack(arr, dest, names, 1, MapSymbols.TRACE_COLOR_REFERENCE[0]);
                            }
                        }
                    }
                    if (mDesc != null)
                    {
                        int[] ref1 = mDesc.toXyPoint(point);
                        this.mLocationX = ref1[0];
                        this.mLocationY = ref1[1];
                        return ref1;
                    }
                }
                else
                {
                    // For a null or invalid point, the layer re-sends its best known location
                    // instead: the native one, or else the stored mCurrentPoint.
                    point = this.getLocation();
                    if (point != null)
                    {
                        this.setLocation(point);
                    }
                }
            }
            catch (Exception ex)
            {
                System.ExceptionEx.printStackTrace(ex);
            }
            return null;
        }

        /// <summary>
        /// Pixel positioning is accepted and ignored in 3D; the call always reports success.
        /// </summary>
        public
            virtual bool setLocation(int x, int y)
        {
            return true;
        }

        public virtual int[] getLocationPixel()
        {
            this.mXYPos[0] = this.getXLocation();
            this.mXYPos[1] = this.getYLocation();
            return mXYPos;
        }

        /// <summary>
        /// Both pixel getters return 0 until the GL view is created.
        /// </summary>
        public virtual int getXLocation()
        {
            if (!this.isOpen())
                return 0;
            return this.mGLMap.nativeGetXLocation();
        }

        public virtual int getYLocation()
        {
            if (!this.isOpen())
                return 0;
            return this.mGLMap.nativeGetYLocation();
        }

        public virtual void setAirway(TrackPoint tp, bool a)
        {
        }

        public virtual void setScale(int scale)
        {
        }

        /// <summary>
        /// The native altitude is shown through the GUI's scale display; see
        /// LayerGLMap.setAltitudeTxt.
        /// </summary>
        public virtual void setAlt(int alt)
        {
            this.mGui.setScale(alt);
        }

        /// <summary>
        /// In 3D the scale is the native camera height, and 1 before the view exists.
        /// </summary>
        public virtual int getScale()
        {
            if (!this.isOpen())
                return 1;
            return this.mGLMap.nativeGetCameraHeight();
        }

        public virtual int getScaleBase()
        {
            return 1;
        }

        public virtual IMapLayerOptions getOptions()
        {
            return this.mOptions;
        }

        public virtual void setMode(int mode, int value)
        {
            if (this.mGLMap != null)
            {
                // Mode 1 carries three values: 0 and 1 select the accelerometer mode, and 2
                // switches compass mode on. Any other value switches compass mode off.
                if (mode == 1)
                {
                    if (value == 0 || value == 1)
                    {
                        mAccelMode = value;
                    }

                    mCompassMode = (value == 2);
                    // Registers or unregisters this layer with the sensor manager, so compass
                    // readings reach onSensorChangedEx only while compass mode is on.
                    setCompass(mCompassMode);

                    // show peakfinder info first
                    if (mCompassMode && mCompassModeFirst)
                    {
                        AlertBox.showInfo2(StringTable.mPeakfinder, StringTable.mPeakfinderDetail);
                        mCompassModeFirst = false;
                    }
                }

                // Every mode, mode 1 included, is also passed to the native side.
                this.mGLMap.nativeSetMode(mode, value);
                // Mode 1000 with value 2 also applies the stored shadow-distance preference. That
                // happens through a nested setMode(1001, ...) call, which reaches only the native
                // side.
                if (mode == 1000 && value == 2)
                {
                    this.setShadowDist();
                }
            }
        }

        public virtual int getMode(int mode)
        {
            if (mode == 1)
            {
                return this.mAccelMode;
            }
            return -1;
        }

        /// <summary>
        /// Sets the native sun time, shows a ticker and starts ShadowProgressRunnable on the
        /// executor. That runnable removes the ticker when the native shadow progress reaches 100
        /// or after about 20 seconds.
        /// </summary>
        public virtual void setDateTimeUTC(int year, int month, int day, int hour, int minute)
        {
            var me_ = this;

            mGLMap.nativeSetDateTimeUTC(year, month, day, hour, minute);
            mCanvas.setTicker(new Ticker(StringTable.mShadowCalc));
            Executor.exec(new ShadowProgressRunnable(me_));
        }

        public virtual void setTrackEditable(bool e)
        {
        }

        public virtual Track getTrack()
        {
            return this.mTrack;
        }

        public virtual bool isTrackEditable()
        {
            return false;
        }

        public virtual int getCurrentTrackPointIdx()
        {
            return 1;
        }

        public virtual bool isOpen()
        {
            return this.isCreated();
        }

        /// <summary>
        /// Needs a height map from MapAtlas and throws without one. The texture is optional, and
        /// only a MapAtlas different from the current one is applied. The final view setup is left
        /// to OpenViewTask, so the method returns true before the view exists.
        /// </summary>
        public virtual bool open(MapDescriptorBase texDesc, Coordinate point)
        {
            var me_ = this;

            MapDescriptorBase heightMap = MapAtlas.getHeightMap();
            if (heightMap == null)
            {
                throw new Exception("#Heightmap not found!");
            }


            mDescBase = heightMap;
            MapDescriptor heightMapDesc = mDescBase.getMapDescriptor();

            // A start point outside the height map is ignored, so mCurrentPoint keeps its previous
            // value.
            if (point != null && heightMapDesc.containsLocation(point))
            {
                mCurrentPoint = point;
            }


            // The elevation loader is created once and re-initialised when the height map changes.
            // A reference to the descriptor is enough to detect an unchanged map.
            if (mDesc != heightMapDesc)
            {
                mDesc = heightMapDesc;
                if (mLoader == null)
                {
                    mLoader = new LayerElevationMap(heightMapDesc, me_);
                }
                else
                {
                    mLoader.init(heightMapDesc);
                }
            }

            if (texDesc != null && texDesc is MapAtlas && mTexDescBase != texDesc)
            {
                mTexDescBase = texDesc;
                MapAtlas mapAtlas = (MapAtlas)this.mTexDescBase;
                if (mTex == null)
                {
                    mTex = new TextureMap(mapAtlas);
                }
                else
                {
                    // Pending tile loads are cancelled on both texture and elevation loaders
                    // before the atlas is swapped. The GLMap, if it exists, is then re-initialised
                    // for the new atlas at the stored zoom.
                    mTex.breakAll();
                    mLoader.breakAll();
                    mTex.init(mapAtlas);
                    int zoomIdx = getZoom();
                    if (mGLMap != null)
                    {
                        mGLMap.initAtlas(mapAtlas, zoomIdx);
                    }
                }
            }


            // OpenViewTask waits for the GL view, so open can be called before showDisplayable has
            // built it.
            Executor.exec(new OpenViewTask(me_));
            return true;
        }

        public virtual bool openMap(bool internal2, MapDescriptorBase dc, Coordinate point, int dscale)
        {
            return this.open(dc, point);
        }

        public virtual void notifyImageTile(Image img)
        {
            if (this.isOpen())
            {
                this.mGLMap.notifyImageTile(img);
            }
        }

        public virtual MapDescriptor getOpenedMapZoom()
        {
            return mDesc;
        }

        public virtual MapDescriptorBase getOpenedSkinMap()
        {
            return this.mTexDescBase;
        }

        public virtual MapDescriptorBase getOpenedMap()
        {
            return this.mDescBase;
        }

        /// <summary>
        /// Tears down in order: sensors and loaders, the cleanup timer, then the GLMap. After
        /// mGLMap.close, it polls every 100 ms until the GLMap reports mDestroyed, giving up after
        /// the 31st sleep (about 3.1 s).
        /// </summary>
        public virtual void close()
        {
            int i = 0;
            // Unregisters the compass listener before the GLMap is released, so no further
            // readings are handled after close.
            this.setCompass(false); // make sure
            if (this.mLoader != null)
            {
                this.mLoader.breakAll(true);
            }
            if (this.mTex != null)
            {
                this.mTex.breakAll(true);
            }
            if (mCleanUpTimer != null)
            {
                mCleanUpTimer.cancel();
                mCleanUpTimer = null;
            }
            if (this.mGLMap != null)
            {
                if (AccelerometerManager.isSupported())
                {
                    AccelerometerManager.stopListening();
                }

                this.mGLMap.close();
                do
                {
                    try
                    {
                        java.lang.Thread.sleep(100);
                        if (++i > 30)
                            break;
                    }
                    catch (java.lang.InterruptedException e)
                    {
                        System.ExceptionEx.printStackTrace(e);
                    }
                }
                while (!mGLMap.mDestroyed);
            }
            this.mHasView = false;
            // The flag is forced to true even when the wait loop gave up.
            if (this.mGLMap != null)
                mGLMap.mDestroyed = true;
            if (this.mGLMap != null)
            {
                removeThisLayer();
            }
            // Dropping the reference makes isCreated and isOpen false, so later native calls are
            // skipped until init3D builds a new view.
            this.mGLMap = null;
        }

        /// <summary>
        /// Change the compass sensor's status<BR/>
        /// 
        /// true - enable false - disable
        /// </summary>
        public virtual void setCompass(bool en)
        {
            if (en)
            {
                if (mSensorManager != null)
                {
                    mSensorManager.registerListener(this);
                }
            }
            else
            {
                if (mSensorManager != null)
                {
                    mSensorManager.unregisterListener(this);
                }
            }
        }

        /// <summary>
        /// Throws if called before open has created the elevation loader.
        /// </summary>
        public virtual bool isLoading()
        {
            return this.mLoader.hasToLoad();
        }

        public virtual void initSize(int width, int height)
        {
            this.mWidth = width;
            this.mHeight = height;
        }

        /// <summary>
        /// nativeScale(1) steps the camera out and nativeScale(-1) steps it in. The new camera
        /// height is then passed to setScale.
        /// </summary>
        public virtual void zoomOut()
        {
            if (this.isOpen())
            {
                this.mGLMap.nativeScale(1);
                this.setScale(this.mGLMap.nativeGetCameraHeight());
            }
        }

        public virtual void zoomIn()
        {
            if (this.isOpen())
            {
                this.mGLMap.nativeScale(-1);
                this.setScale(this.mGLMap.nativeGetCameraHeight());
            }
        }

        public virtual int getCurrentMapIdx()
        {
            return 1;
        }

        public virtual void close(bool closeTrackE)
        {
        }

        public override
        bool isClosed()
        {
            return !this.isCreated();
        }

        /// <summary>
        /// Closes only if a GLMap still exists, so calling it after close does nothing.
        /// </summary>
        public virtual void finalizes()
        {
            if (this.mGLMap != null)
            {
                close();
            }
        }

        /// <summary>
        /// Reopen the view with different atlas<BR/>
        /// 
        /// <UL>
        /// <LI> 0 - switch to zoom 1
        /// <LI> 1 - switch to zoom 2
        /// </UL>
        /// <P/>
        /// if the zoom scale same as current zoom, nothing will be happened.
        /// </summary>
        public virtual void openZoom(int idx)
        {
            // Menu index 0 maps to zoom 1 and any other index to zoom 2. For example, openZoom(1)
            // while the stored zoom is "1" switches to zoom 2.
            int toZoomIdx = idx == 0 ? 1 : 2;
            int curZoomIdx = getZoom();
            if (curZoomIdx != toZoomIdx)
            {
                // The location is read before the atlas is re-initialised and sent back
                // afterwards, so the camera returns to the same place at the new zoom.
                Coordinate pt = this.getLocation();
                MapAtlas mapAtlas = (MapAtlas)this.mTexDescBase;
                mTex.breakAll();
                mLoader.breakAll();
                mGLMap.initAtlas(mapAtlas, toZoomIdx);
                try
                {
                    // The new zoom is persisted so getZoom, resume and createNewView see it. A
                    // failing write is ignored.
                    PropertyManagerMe.getInstance().setProperty("prop_3d_zoom", toZoomIdx == 1 ? "1" : "2");
                }
                catch (Exception)
                {
                }
                setLocation(pt);
            }
        }

        public virtual void saveTrack(bool save)
        {
        }

        public virtual void editTrack(Track track)
        {
        }

        /// <summary>
        /// Without a view, the track is only stored and its first point becomes the current point;
        /// OpenViewTask later calls this again to push it. With a view, an existing current point
        /// is kept, the track is sent to the GLMap, and the location is re-applied.
        /// </summary>
        public virtual void setTrack(Track track)
        {
            if (track != null)
            {
                // The track is bound to the height-map descriptor, which is null if open has not
                // run yet.
                track.setMapDescriptor(mDesc);
                if (!isCreated())
                {
                    this.mTrack = track;
                    try
                    {
                        this.mCurrentPoint = track.getTrackPoint(0);
                    }
                    catch (Exception ex)
                    {
                        System.ExceptionEx.printStackTrace(ex);
                    }
                }
                else
                {
                    try
                    {
                        if (mCurrentPoint == null)
                        {
                            mCurrentPoint = track.getTrackPoint(0);
                        }
                        mTrack = track;
                        openTrack(track);
                        setLocation(this.mCurrentPoint);
                    }
                    catch (Exception e)
                    {
                        System.ExceptionEx.printStackTrace(e);
                    }
                }
                // Runs in both branches, so the first point follows the track's start or the
                // current point kept by the created branch.
                mFirstPoint = mCurrentPoint;
            }
            else
            {
                if (isCreated())
                {
                    // A null track removes the native track only when a view exists. The stored
                    // reference is cleared either way.
                    this.mGLMap.nativeCloseTrack();
                }
                this.mTrack = null;
            }
        }

        /// <summary>
        /// The gate for most native calls: the view must have been built, the GLMap must exist, and
        /// the GLMap must report itself created.
        /// </summary>
        public virtual bool isCreated()
        {
            return this.mHasView && this.mGLMap != null && this.mGLMap.mCreated;
        }

        /// <summary>
        /// Only remembers the recording track. setLocation draws it on later updates while no other
        /// track is open.
        /// </summary>
        public virtual void setTrackRecording(Track track)
        {
            mCurrentlyRecordingTrack = track;

            if (mDesc != null && track != null)
            {
                track.setMapDescriptor(mDesc);
            }
        }

        /// <summary>
        /// Sends the track points and the waypoints with their meta-info names as interleaved
        /// latitude/longitude arrays, using mode 0. It then moves the camera to the first track
        /// point.
        /// </summary>
        public virtual void openTrack(Track track)
        {
            if (this.isCreated())
            {
                if (track == null)
                {
                    return;
                }
                VectorNS vecTrack = track.getTrackPoints();
                int numAll = vecTrack.size();
                float[] arrTrack = new float[numAll * 2];
                int i = 0;
                int j = 0;
                while (i < numAll)
                {
                    TrackPoint tpTrack = (TrackPoint)vecTrack.elementAt(i);
                    arrTrack[j + 0] = (float)tpTrack.getLatitude();
                    arrTrack[j + 1] = (float)tpTrack.getLongitude();
                    i++;
                    j += 2;
                }

                vecTrack = track.getWayPoints();
                numAll = vecTrack.size();

                float[] arrWp = new float[numAll * 2];
                String[] arrWpNames = new String[numAll];
                i = 0;
                j = 0;
                while (i < numAll)
                {
                    TrackPoint tpWP = (TrackPoint)vecTrack.elementAt(i);
                    arrWp[j + 0] = (float)tpWP.getLatitude();
                    arrWp[j + 1] = (float)tpWP.getLongitude();
                    arrWpNames[i] = tpWP.getMetaInfoText();
                    i++;
                    j += 2;
                }

                this.mGLMap.nativeSetTrack(arrTrack, arrWp, arrWpNames,
                        0, MapSymbols.TRACK_COLOR_REFERENCE[0]);
                // The camera is placed 0.02 degrees of latitude south of the first track point,
                // with no rotation or arrow.
                this.mGLMap.nativeSetLocationLatLon(arrTrack[0] - 0.02f, arrTrack[1], -1, -1, 0, 0);
            }
        }

        public virtual void breakTile(String fn)
        {
            this.mLoader.breakTile(fn);
        }

        /// <summary>
        /// Native tile requests by tile x/y are resolved to a file path by the elevation loader and
        /// then requested from it. The context argument is not used.
        /// </summary>
        public virtual String requestTile(int x, int y, long context)
        {
            String filePath = this.mLoader.getTilePath(x, y);

            String result = this.mLoader.requestTile(filePath);

            return result;
        }

        /// <summary>
        /// Returns the atlas descriptor for a zoom level of the texture map. It is null, after an
        /// error log, when no texture is open, the texture is not a MapAtlas, or the lookup throws.
        /// </summary>
        public virtual pelvabex.map.IMapDescriptor getZoomMapDescriptor(int zoomIdx)
        {
            MapDescriptorBase mdb = this.mTexDescBase;
            if (mdb != null)
            {
                try
                {
                    if (mdb is MapAtlas)
                    {
                        MapAtlas mapAtlas = (MapAtlas)mdb;
                        return mapAtlas.getMapDescriptor(zoomIdx);
                    }
                    else
                    {
                        Log.logErrorNoUi("hl() - mDesc kein MapAtlas \"" + mDesc.getClass().getName());
                    }
                }
                catch (Exception ex)
                {
                    Log.logErrorNoUi("hl()", ex);
                }
            }
            else
            {
                Log.logErrorNoUi("hl() - mDescBase==null?");
            }
            return null;
        }

        /// <summary>
        /// Licence check for a location at the GLMap's best descriptor level. Content counts as
        /// blocked when no descriptor exists, when the map anchor at the location's pixel is
        /// blocked, or when 3D permission is missing. The method returns true only when nothing is
        /// blocked.
        /// </summary>
        public
         virtual
             bool hL(int license_id, float lat, float lon)
        {
            int d = this.mGLMap.mBestDescLevel;
            int x = 0, y = 0;
            IMapDescriptor mapDescriptor = null;

            try
            {
                mapDescriptor = getZoomMapDescriptor(d);
                if (mapDescriptor != null)
                {
                    // x and y stay 0 when the descriptor is missing or the conversion throws, and
                    // the anchor check is then skipped because a missing descriptor already counts
                    // as blocked.
                    int[] a = mapDescriptor.toXyPoint(new Coordinate(lat, lon, 0), null);
                    x = a[0];
                    y = a[1];
                }
            }
            catch (Exception ex)
            {
                Log.logErrorNoUi("hl()", ex);
            }

            bool a2 = ((mapDescriptor == null) ||
                    Permissions.getPERMISSION_isMapAnchorBlocked(mapDescriptor, d,
                    x, y));
            bool a1 = Permissions.getPERMISSION_MAP_3D();
            bool blocked = a2 || !a1;

            // The window is refreshed only when GuiLayer reports a change for this layer. Each
            // content id and message is included only for its own failing check, so a missing 3D
            // permission alone lists just that id and its text.
            if (GuiLayer.updateMapBlockedWindowState(this, blocked))
            {
                ContentId mrc = mapDescriptor != null ? mapDescriptor.getContentId() : null;
                mGui.displayMapBlockedWindow(new ContentId[]{
                    !a1 ? ILicenseManagerImpl.ContentIdApemap : null,
                    a2 ? mrc : null
                    }, StringHelper.concatStrings2(
                        !a1 ? StringTable.m3D_RalrivelProRequired : "",
                        a2 ? StringTable.m3D_MapLicenseRequired : "", "\n\n"), blocked);
            }
            return !blocked;
        }

        /// <summary>
        /// Pauses rendering and cancels pending texture loads but keeps the elevation loader. The
        /// compass is unregistered even when no view exists.
        /// </summary>
        public virtual void pause()
        {
            if (this.mHasView && this.mGLMap != null)
            {
                this.mGLMap.pause();
                this.mTex.breakAll();
            }
            setCompass(false);
        }

        public virtual void closeAndHide()
        {
            // Guarded by mPaused, so repeated calls pause and schedule cleanup only once until
            // resume or a new view clears the flag.
            if (!this.mPaused)
            {
                this.hideDisplayable();
                this.mPaused = true;
            }
        }

        public virtual IMapLayerImpl.EMapType getMapType()
        {
            return IMapLayerImpl.EMapType.MAP_TYPE_3D;
        }

        /// <summary>
        /// The compass is re-registered only if compass mode was on. The menu zoom is re-synced,
        /// because openZoom may have changed the stored value.
        /// </summary>
        public virtual void resume()
        {
            setCompass(this.mCompassMode);
            if (this.mHasView && this.mGLMap != null)
            {
                mGLMap.resume();
                int zoomIdx = getZoom();
                mGui.setMenuZoomIdx(zoomIdx - 1);
                this.mPaused = false;
            }
        }

        /// <summary>
        /// Get the priority which describe what priority when to
        /// sending location information<BR/>
        /// <BR/>
        /// 0x0000 - Not a listener
        /// </summary>
        public virtual int getPriority()
        {
            return 0;
        }

        /// <summary>
        /// Update the view on new location information
        /// 
        /// </summary>
        public virtual void locationUpdated(LocationProvider provider, ILocation gps_information)
        {
            // Updates are ignored until the GL view exists.
            if (provider == null || !this.isCreated())
            {
                return;
            }

            provider.ShowLocationProviderStatusAltertsChecked();

            Coordinate point = null;
            int status = provider.getState();
            if (gps_information != null)
            {
                point = gps_information.getLocation();
            }
            // A position counts as valid only when the height map contains it. Positions outside
            // it leave mCurrentPoint unchanged but still update the controller and provider state.
            int[] xyPos = mDesc != null && point != null ? mDesc.containsPosition(point) : null;

            bool locationValid = (xyPos != null);

            if (locationValid)
            {
                mCurrentPoint = point;
            }

            // update state of reticle pane
            mReticleController.onLocationUpdated(status, locationValid, gps_information);

            switch (status)
            {
                case LocationProvider.AVAILABLE:
                    // The reticle and info-pane handling needs both a known current point and a
                    // location in this update.
                    if (mCurrentPoint != null && gps_information != null)
                    {
                        this.mValidDataExists = locationValid;
                        bool gpsEnabled = mGui.isSatelliteEnabled();
                        // A location method of 131072 is handled as a network position and
                        // controls the info-pane text below.
                        bool netPos = gps_information.getLocationMethod() == 131072;

                        if (mValidDataExists)
                        {
                            if (gpsEnabled)
                            {
                                String[] oldInfo = mGui.getInfoPaneText(1);
                                if (netPos)
                                {
                                    // While the provider stays AVAILABLE, a network fix leaves the
                                    // switch here, which also skips the orientation and reticle
                                    // steps below for this update.
                                    if (mLastProviderState == LocationProvider.AVAILABLE)
                                    {
                                        break;
                                    }
                                    mGui.setInfoPaneText(StringTable.mMapCanvas_NetPos, 1);
                                }
                                else
                                {
                                    // The network-position note is cleared only if it is the text
                                    // currently shown, so other info texts are left alone.
                                    if (oldInfo != null && oldInfo[0] == StringTable.mMapCanvas_NetPos)
                                    {
                                        mGui.setInfoPaneText(null, 1);
                                    }
                                }
                            }
                        }
                        if (!mValidDataExists)
                        {
                            Compass.setOrientation(4);
                        }

                        // indicate current view
                        if (xyPos != null)
                        {
                            if (mReticleController.isReticleEnabled())
                            {
                                // The new rotation is derived from the previous one with the
                                // parameter 15 and stored for the next update.
                                int iRotaion = Compass.getRotationAngle(15, mCurRotation, -1);

                                int iDirection = Compass.getDirectCourseNoOffset();
                                mCurRotation = iRotaion;
                                if (Compass.mOrientationMode != 0)
                                {
                                    this.setLocation(mCurrentPoint, iRotaion, iDirection);
                                }
                                else
                                {
                                    this.setLocation(mCurrentPoint);
                                }

                                bool reticleVisible = GuiLayer.mPos.getFlag(2);
                                bool wpVisible = GuiLayer.mPos.getFlag(64);
                                // Ensures one of the two position flags is set. Flag 2 is chosen
                                // when neither is.
                                if (!reticleVisible && !wpVisible)
                                {
                                    GuiLayer.mPos.setFlag(2);
                                }
                            }
                        }
                    }
                    break;
                case LocationProvider.OUT_OF_SERVICE:
                    mValidDataExists = false;
                    Compass.setOrientation(4);
                    break;
                case LocationProvider.TEMPORARILY_UNAVAILABLE:
                    mValidDataExists = false;
                    Compass.setOrientation(4);
                    break;
                default:
                    break;
            }
            // Recorded after every handled update, including the early break, for the next call's
            // network-position check.
            mLastProviderState = status;
        }

        public virtual void setAirway(int x, int y, bool always)
        {
        }

        public virtual void setAirway(int x, int y, bool always, bool use_arrow)
        {
        }

        public virtual void repaintApp()
        {
        }

        public override bool pointerPressed(int x, int y)
        {
            this.mIngnorReleased = false;
            if (this.isCreated())
            {
                // Only one pointer is down, so -1 stands for the missing second pointer.
                this.mGLMap.nativeSetTouch(x, y, -1, -1, this.pointerXSpeed(), this.pointerYSpeed(), ACTION_DOWN);
            }
            return true;
        }

        public override bool pointerReleased(int x, int y)
        {
            if (this.isCreated())
            {
                // When MapUtil.checkPointerDistance reports true for the press and release
                // positions with 40, the release is consumed. Nothing is forwarded and flag 2
                // stays as it was.
                if (MapUtil.checkPointerDistance(mCanvas.mLastPointerPressedLocationX,
                        mCanvas.mLastPointerPressedLocationY, x, y, 40))
                {
                    return true;
                }
                // A single tap while the reticle is on turns it off and saves the orientation mode
                // for later restore, instead of passing the release to the GLMap. This is skipped
                // after multi-touch or after the reticle was just switched on.
                if (this.mReticleController.isReticleEnabled() && !mIngnorReleased)
                {
                    mPreOrientationMode = Compass.mOrientationMode;
                    this.enableReticle(false);
                }
                else
                {
                    this.mGLMap.nativeSetTouch(x, y, -1, -1, this.pointerXSpeed(), this.pointerYSpeed(), ACTION_UP);
                }
            }
            // Flag 2 is cleared after every release that gets past the distance check, even when
            // no view exists.
            GuiLayer.mPos.clearFlag(2);
            return true;
        }

        public override bool pointerDragged(int x, int y)
        {
            if (this.isCreated())
            {
                this.mGLMap.nativeSetTouch(x, y, -1, -1, this.pointerXSpeed(), this.pointerYSpeed(),
                        ACTION_MOVE);
            }
            return true;
        }

        public override bool pointerPressed(int x1, int y1, int x2, int y2)
        {
            if (this.isCreated())
            {
                this.mGLMap.nativeSetTouch(x1, y1, x2, y2, this.pointerXSpeed(),
                        this.pointerYSpeed(), ACTION_DOWN);
                // Two-pointer gestures set this flag so the single-pointer release that follows
                // goes to the GLMap and does not toggle the reticle.
                this.mIngnorReleased = true;
                return true;
            }
            return false;
        }

        public override bool pointerReleased(int x1, int y1, int x2, int y2)
        {
            if (this.isCreated())
            {
                this.mGLMap.nativeSetTouch(x1, y1, x2, y2, this.pointerXSpeed(),
                        this.pointerYSpeed(), ACTION_UP);
                mIngnorReleased = true;
                return true;
            }
            return false;
        }

        public override bool pointerDragged(int x1, int y1, int x2, int y2)
        {
            if (this.isCreated())
            {
                this.mGLMap.nativeSetTouch(x1, y1, x2, y2, this.pointerXSpeed(),
                        this.pointerYSpeed(), ACTION_MOVE);
                this.mIngnorReleased = true;
                return true;
            }
            return false;
        }

        public virtual void onSensorChangedEx(float compassDirection)
        {
            // Subtracts 90 degrees per mRot step and wraps the result once each way into 0 to 359.
            // For example, a heading of 45 with mRot 1 gives -45, stored as 315.
            int i = (int)compassDirection - this.mGLMap.mRot * 90;
            if (i >= 360)
            {
                i -= 360;
            }

            if (i < 0)
            {
                i += 360;
            }


            // The azimuth is stored only while the view exists; mRot is read from mGLMap before
            // this check.
            if (this.mHasView && this.mGLMap != null)
            {
                this.mGLMap.mAzimuth = i;
            }
        }

        public virtual void onAccelerationChanged(float x, float y, float z)
        {
            if (this.mGLMap != null)
            {
                this.mGLMap.setAcceleration(x, y, z);
            }
        }

        public virtual void onShake(float force)
        {
        }

        public override void paint(Graphics g)
        {
            // Draws a placeholder only while the view is being built, meaning mHasView is set but
            // the GLMap is not yet created. Once created, nothing is drawn here.
            if (!this.isCreated())
            {
                if (!this.mHasView)
                {
                    return;
                }
                int xCentOffset = this.getWidth() / 2;
                int yCentOffset = this.getHeight() / 2; // the center

                int nameYOffset = 16 + yCentOffset;
                // draw logo
                Font f = g.getFont();
                Image logo = Icons.getIcon("l_logo.png");
                g.drawImage(logo, xCentOffset, yCentOffset, Graphics.HCENTER | Graphics.VCENTER);
                // The "3D" caption starts 16 pixels below the bottom of the centred logo,
                // replacing the earlier offset that ignored the logo height.
                nameYOffset = yCentOffset + logo.getHeight() / 2 + 16;
                g.setFont(GuiMaster.FONT_LARGE);
                g.setColor(0x0064CA);
                g.drawString("3D", xCentOffset, nameYOffset, Graphics.TOP | Graphics.HCENTER);
                g.setFont(f);
            }
        }

        public override bool isShown()
        {
            return this.mHasView && this.mGLMap != null && this.mGLMap.isShown();
        }

        public override String ToString()
        {
            return "Map3D";
        }

        public virtual bool showWP()
        {
            return false;
        }

        public override int getLayerZPosition()
        {
            return 0;
        }

        public virtual void pointerPressedGuiLayer(int x, int y)
        {
        }

        public virtual void setShadowDist()
        {
            if (this.mGLMap != null)
            {
                // If the preference cannot be read, the shadow distance stays on, which is the
                // default.
                bool shadowDistMap = true; // default is true
                try
                {
                    shadowDistMap = PropertyManagerMe.getInstance().getPropertyBool("prop_3d_shadow_dist");
                }
                catch (Exception)
                {
                }
                this.setMode(1001, shadowDistMap ? 1 : 0);
            }
        }

        public virtual bool is3D()
        {
            return true;
        }

        public virtual void enableOffLineRoutingDemo(bool b)
        {
        }

        /// <summary>
        /// Called by LayerReticleController before mHasReticle changes. Turning off clears both
        /// position flags, geomagnetic mode and satellite display. Turning on from off restores the
        /// saved orientation or sets flag 2, then requests a fresh location.
        /// </summary>
        public virtual void updateReticleDependentStates(bool previousState, bool newState)
        {
            if (!this.isCreated())
            {
                return;
            }
            if (previousState && !newState)
            {
                GuiLayer.mPos.clearFlag(2);
                GuiLayer.mPos.clearFlag(64);
                Compass.setGeomagnetic(false);
                this.mGui.setSatelliteEnabled(false);
                this.mGui.repaint();
            }
            if (!previousState)
            {
                this.mGui.setSatelliteEnabled(newState);
                if (newState)
                {
                    bool reticleVisible = GuiLayer.mPos.getFlag(2);
                    bool wpVisible = GuiLayer.mPos.getFlag(64);

                    // Orientation mode 1, saved when a tap turned the reticle off, is restored
                    // with geomagnetic mode and flag 64 in place of flag 2. The saved value is
                    // then reset, so this happens only once.
                    if (mPreOrientationMode == 1)
                    {
                        Compass.setGeomagnetic(true);
                        Compass.mOrientationMode = mPreOrientationMode;
                        mPreOrientationMode = 0;
                        GuiLayer.mPos.clearFlag(2);
                        GuiLayer.mPos.setFlag(64);
                    }
                    else if (!reticleVisible && !wpVisible)
                    {
                        GuiLayer.mPos.setFlag(2);
                    }
                    // Triggers a new location delivery so locationUpdated repositions the view
                    // straight away.
                    LocationProvider.fireLocation();
                    this.mGui.repaint();
                }
                // Set for both new states when the reticle was off before. A following single
                // release then reaches the GLMap instead of turning the reticle off again.
                this.mIngnorReleased = true;
            }
        }

        public virtual ReticlePaneStateController createReticlePaneStateController()
        {
            var me_ = this;

            return new LayerReticleController(me_);
        }

        public class InitViewTask : UITask
        {
            private MapLayer3D mLayer; public InitViewTask(MapLayer3D layer) { this.mLayer = layer; } public InitViewTask(bool p0, MapLayer3D layer) : base(p0) { this.mLayer = layer; }
            public override void init()
            {
                // The cleanup timer is created only for a first or rebuilt view. close cancels and
                // drops it, so hideDisplayable has nothing to schedule on without a new timer.
                if (mLayer.mGLMap == null)
                {
                    mLayer.mCleanUpTimer = new Timer();
                }
            }

            public override void show()
            {
                if (mErr == null)
                {
                    try
                    {
                        // Builds the view at the layer's current size, adds it to the canvas and
                        // clears the paused flag. A failure is logged and the layer stays without
                        // a view.
                        mLayer.createNewView(mLayer.getWidth(), mLayer.getHeight());
                        mLayer.addThisLayer();
                        mLayer.mPaused = false;
                    }
                    catch (Exception ex)
                    {
                        Log.logErrorNoUi("createNewView", ex);
                    }
                }
                else
                {
                    Log.logError("Error!", mErr);
                }
            }
        }

        public class CleanUpTask : java.util.TimerTask
        {
            private MapLayer3D mLayer; public CleanUpTask(MapLayer3D layer) { this.mLayer = layer; }

            public override void run()
            {
                // Full teardown through close, so the next showDisplayable rebuilds the view
                // through init3D.
                mLayer.close();
            }
        }

        /// <summary>
        /// Bridges native callbacks to the layer: elevation tiles go to mLoader, texture tiles and
        /// coordinate conversion go to mTex, and licence and altitude updates go back to the layer.
        /// </summary>
        public class LayerGLMap : GLMap
        {
            private MapLayer3D ml3D; private MapLayer3D mLayer; public LayerGLMap(IMapLayer p0, int p1, MapLayer3D ml3D, MapLayer3D layer) : base(p0, p1) { this.ml3D = ml3D; this.mLayer = layer; }

            public override void breakTile(String fn)
            {
                ml3D.breakTile(fn);
            }

            public override String requestTile(int x, int y, long context)
            {
                return ml3D.requestTile(x, y, context);
            }

            public override void breakTexTile(int x, int y, int z)
            {
                if (mLayer.mTex != null)
                {
                    // The native z level is relative, so the GLMap's best descriptor level is
                    // added to it. For example, z 1 at best level 3 breaks the tile at level 4.
                    mLayer.mTex.breakTile(x, y, z + mLayer.mGLMap.mBestDescLevel);
                }
            }

            public override void breakTexTileAll()
            {
            }

            public override void requestTexTile(int x, int y, int z)
            {
                if (mLayer.mTex != null)
                {
                    mLayer.mTex.requestTile(x, y, z + mLayer.mGLMap.mBestDescLevel);
                }
            }

            public override TextureMap.MapTile removeLastTile()
            {
                if (mLayer.mTex == null)
                    return null;
                return mLayer.mTex.removeLastTile();
            }

            /// <summary>
            /// The z argument is ignored here and in toPixel; both conversions use the best
            /// descriptor level. Null is returned when no texture map exists or the conversion
            /// fails.
            /// </summary>
            public override float[] toCoordinate(int x, int y, int z)
            {
                if (mLayer.mTex != null)
                {
                    Coordinate c = mLayer.mTex.toCoordinate(x, y, mLayer.mGLMap.mBestDescLevel);
                    if (c != null)
                    {
                        float[] latlon = { (float)c.getLatitude(), (float)c.getLongitude() };
                        return latlon;
                    }
                }
                return null;
            }

            public override int[] toPixel(float lat, float lon, int z)
            {
                if (mLayer.mTex != null)
                {
                    int[] xy = mLayer.mTex.toPixel(lat, lon, mLayer.mGLMap.mBestDescLevel);
                    return xy;
                }
                return null;
            }

            /// <summary>
            /// The layer's check updates the blocked window, but true is returned to the native
            /// side whatever the outcome.
            /// </summary>
            public override bool hL(int license_id, float lat, float lon)
            {
                ml3D.hL(license_id, lat, lon);
                return true;
            }

            public override void setAltitudeTxt(int alt)
            {
                // Forwards only changed altitudes, then stores the value so the same altitude is
                // not sent again.
                if (mLayer.mAlt != alt)
                {
                    mLayer.setAlt(alt);
                    mLayer.mAlt = alt;
                }
            }

            /// <summary>
            /// Returns the icon's bytes, or null after logging when loading throws.
            /// </summary>
            public override byte[] getIcon(String name)
            {
                try
                {
                    byte[] bs = Icons.getIconBytes(name, true);
                    return bs;
                }
                catch (Exception ex)
                {
                    Log.logErrorNoUi("load byte icon faild", ex);
                }
                return null;
            }

            public override void dbgLog(String strlog)
            {

            }
        }

        public class ShadowProgressRunnable : java.lang.Runnable
        {
            private MapLayer3D mLayer; public ShadowProgressRunnable(MapLayer3D layer) { this.mLayer = layer; }

            public virtual void run()
            {
                // Polls every 500 ms until the native shadow progress reaches 100 or 40 polls
                // (about 20 seconds) have passed. It then removes the ticker set by setDateTimeUTC
                // either way.
                for (int i = 0, ret = 0; i < 40 && ret < 100; i++)
                {
                    try
                    {
                        java.lang.Thread.sleep(500);
                    }
                    catch (java.lang.InterruptedException e)
                    {
                        System.ExceptionEx.printStackTrace(e);
                    }
                    ret = mLayer.mGLMap.nativeGetShadowPercent();
                }
                mLayer.mCanvas.setTicker(null);
            }
        }

        public class LayerElevationMap : ElevationMap
        {
            private MapLayer3D mLayer; public LayerElevationMap(MapDescriptor p0, MapLayer3D layer) : base(p0) { this.mLayer = layer; }

            /// <summary>
            /// Passes the first two strings of the notification to the GLMap only while the view is
            /// open. Exceptions are printed and not rethrown.
            /// </summary>
            public override void notifyTile(String[] fn)
            {
                try
                {
                    if (fn != null && mLayer.isOpen())
                    {
                        mLayer.mGLMap.nativeNotifyTile(fn[0], fn[1]);
                    }
                }
                catch (Exception ex)
                {
                    System.ExceptionEx.printStackTrace(ex);
                }
            }
        }

        public class OpenViewTask : UITask
        {
            private MapLayer3D mLayer; public OpenViewTask(MapLayer3D layer) { this.mLayer = layer; } public OpenViewTask(bool p0, MapLayer3D layer) : base(p0) { this.mLayer = layer; }
            public override void init()
            {
                int err = 0;
                // wait 20s
                for (err = 0; err < 200; err++)
                {
                    if (mLayer.mHasView && mLayer.mGLMap != null
                            && mLayer.mGLMap.mCreated)
                        break;
                    java.lang.Thread.sleep(100);
                }
                if (err >= 200)
                {
                    throw new Exception("Init 3D Timeout!");
                }
            }

            public override void show()
            {
                if (mErr == null)
                {
                    try
                    {
                        // Re-applies a track that setTrack only stored before the view existed,
                        // then sends the current point, which may still be null.
                        if (mLayer.getTrack() != null)
                        {
                            mLayer.setTrack(mLayer.getTrack());
                        }
                        mLayer.setLocation(mLayer.mCurrentPoint);
                    }
                    catch (Exception ex)
                    {
                        System.ExceptionEx.printStackTrace(ex);
                    }
                }
                else
                {
                    // Prints an error from init, such as the timeout, without further handling.
                    System.ExceptionEx.printStackTrace(mErr);
                }
            }
        }

        public class LayerReticleController : ReticlePaneStateController
        {
            private MapLayer3D mLayer; public LayerReticleController(MapLayer3D layer) { this.mLayer = layer; }

            public override bool externalIsReticleEnabled()
            {
                return mLayer.mHasReticle;
            }

            /// <summary>
            /// The previous state is read before mHasReticle is overwritten, because
            /// updateReticleDependentStates acts on the transition.
            /// </summary>
            public override void externalSetReticleEnabled(bool newState)
            {
                bool previousState = externalIsReticleEnabled();
                mLayer.updateReticleDependentStates(previousState, newState);
                mLayer.mHasReticle = newState;
            }

            public override void externalSetReticleScale(int scale)
            {
            }

            public override void externalSetReticleNavStyle(bool f)
            {
            }

            public override bool externalIsTrackEditing()
            {
                return false;
            }

            public override void externalSignalGspAvailable()
            {
                GraphicsEx.click();
            }

            public override bool externalIsMapRotating()
            {
                return Compass.shouldRotateMap();
            }

            /// <summary>
            /// Turning map rotation on switches the position flags from 2 to 64. Turning it off
            /// leaves the flags as they are.
            /// </summary>
            public override void externalSetMapRotating(bool f)
            {
                Compass.setShouldRotateMap(f);
                if (f)
                {
                    GuiLayer.mPos.clearFlag(2);
                    GuiLayer.mPos.setFlag(64);
                }
            }

            public override void externalAddGpsTimer(GpsTimer timer)
            {
                Application.getInstance().getProvider().addGpsTimer(timer);
            }

            public override void externalRemoveGpsTimer(GpsTimer timer)
            {
                Application.getInstance().getProvider().removeGpsTimer(timer);
            }

            /// <summary>
            /// Always reports a valid location to the controller, regardless of mValidDataExists.
            /// </summary>
            public override bool externalHasValidLocation()
            {
                return true;
            }

            public override bool externalIsMapLayerVisible()
            {
                return mLayer.isVisible();
            }

            public override void externalAddCurrentPositionToHistory()
            {
            }
        }
    }
}
