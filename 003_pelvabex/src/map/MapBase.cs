using System;
namespace pelvabex.map
{
	
	using AffineTransform = pelvabex.util.AffineTransform;
	using PropertyManagerMe = pelvabex.util.PropertyManagerMe;
	using PropertyTypeInfo = pelvabex.util.PropertyTypeInfo;
	using Thread = java.lang.Thread;
	using Graphics = javax.microedition.lcdui.Graphics;
	using Image = javax.microedition.lcdui.Image;
	using IGraphicsEx = onyx.microedition.lcdui.IGraphicsEx;
	public class MapBase:MapComponentAdapter, java.lang.Runnable, pelvabex.util.IPropertyListener, TileListener
	{
		
		public const int DRAW = 1;
		public const int DRAW_LOADING_INFO = 2;
		public const int DRAW_NO_LOADING_INFO = 3;
		public const int NEXT_MAP = 4;
		public const int SKIP = 2;
		// The key codes that keyAction reads: fire (select) and the four scroll directions.
		public const int KEY_DRAG = 1, KEY_UP = 2, KEY_DOWN = 3, KEY_LEFT = 4, KEY_RIGHT = 8;
		public const System.String PROPERTY_MAP_ROTATION = "map rotation";
		public const System.String PROPERTY_MAP_BLOCKING = "map blocking";
		public const System.String PROPERTY_MAP_NEXT = "map next";
		
		public MapDescriptor.Details mDescDetails;
		
		public bool mOpenMapMode = false;
		
		public TiledMap mTiledMap;
		
		public TiledView[] mTiledViews;
		
		public int[] mXY = new int[2];
		
		public float[] mXY_f = new float[2];
		
		public int mSkip;
		
		public int mLastKey;
		
		public int mXAirway;
		public int mYAirway;
		
		public int mIntXAnchor;
		public int mIntYAnchor;
		
		public long mLastUpdateTime;
		
		public pelvabex.gui.Component mDefaultScreen;
		
		public int mScale = 1;
		
		public bool mToLoad = false;
		public bool mLoading = false;
		
		public bool mSetAnchorLock = false;
		public bool mAlways = false;
		public bool mArrowMode = false;
		public bool mMapNext = false;
		
		public bool mNotifyDraw = true;
		
		public bool mScrollDirection = false;
		
		public Image mTmpImage = null;
		public int[] mTmpBuffDst = null;
		public int[] mTmpBuffSrc = null;
		
		public AffineTransform mTrans90, mTrans180, mTrans270;
		
		public int mLastDragStartX = - 1;
		public int mLastDragStartY = - 1;
		
		public int mLastYOffset = 0;
		public int mLastXOffset = 0;
		
		public bool mFirstNextMap;
		
		public static pelvabex.util.Lock SEM = new pelvabex.util.Lock();
		
		/// <summary> Creates a new instance of MapBase</summary>
		public MapBase(IMapComponentHost mapComponentHost, MapDescriptor desc, pelvabex.gui.Component defaultScreen):base(mapComponentHost, desc)
		{
			mTrans90 = new AffineTransform();
			mTrans90.setToRotation((float) System.MathJava.toRadians(90), (float) (mWidth / 2), (float) (mHeight / 2));
			
			mTrans180 = new AffineTransform();
			mTrans180.setToRotation((float) System.MathJava.toRadians(180), (float) (mWidth / 2), (float) (mHeight / 2));
			
			mTrans270 = new AffineTransform();
			mTrans270.setToRotation((float) System.MathJava.toRadians(270), (float) (mWidth / 2), (float) (mHeight / 2));
			
			mDesc = desc;
			mDescDetails = mDesc.getDetail();
			
			int width = mWidth;
			int height = mHeight;
			
			//init property settings
			System.String cb = "false";
			if(pelvabex.apps.common.PhoneInfo.isVendor(1))
			{
				cb = "true";
			}
			
			PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_MAP_BLOCKING, cb, PropertyTypeInfo.ListenerOnly(2, this));
			PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_MAP_NEXT, "false", new PropertyTypeInfo(16, 2, 2, pelvabex.lang.StringTable.mPropMapNext, pelvabex.lang.StringTable.mPropMapNextInfo, PropertyTypeInfo.NoValidator, this));
			propertyChanged(PROPERTY_MAP_NEXT);
			
			mDefaultScreen = defaultScreen;
			
			//create buffers
			if (mDescDetails.mTiledWidth == mDescDetails.mTiledHeight)
			{
				// Square tiles get a square buffer whose side is the larger screen dimension, so a
				// 90 degree rotation still covers the whole screen.
				if (height > width)
				{
					width = height;
				}
				else
				{
					height = width;
				}
				mQuatTiled = true;
			}
			else
			{
				mQuatTiled = false;
			}
			
			pelvabex.location.Compass.setOrientation(pelvabex.location.Compass.NORTH);
			
			bool isMultiTiled = mDescDetails.mTiledColumns != 0 || mDescDetails.mTiledRows != 0;
			// When the blocking property is set, non-blocking loading is switched off even for
			// multi-tiled maps.
			mTiledMap = new TiledMap(width, height, isMultiTiled, (PropertyManagerMe.getInstance().getPropertyBool(PROPERTY_MAP_BLOCKING)?false:isMultiTiled), desc);
			mTiledMap.setTiledListener(this);
			mMuliQuatTiled = (mTiledMap.mSize != 0);
		}
		
		/// <summary> finalizes this</summary>
		public override void finalizes()
		{
			mTiledMap.finalizes();
		}
		
		public override bool setDrawingScale(float scale)
		{
			return false;
		}
		
		/// <summary> sets the currently active map and generates the tiles</summary>
		public override void  setMap(MapDescriptor desc)
		{
			setMap(desc, pelvabex.location.Compass.NORTH, null);
		}
		
		/// <summary> sets the currently active map and calls <code>setAnchor</code> for the given coordinate.</summary>
		/// <param name="desc">A MapDescription on which to set the mapArea.
		/// </param>
		/// <param name="orientation">the orientation of the map
		/// </param>
		/// <param name="point">the coordinate to use as a reference for the mapArea
		/// </param>
		public virtual void  setMap(MapDescriptor desc, int orientation, pelvabex.location.Coordinate point)
		{
			lock (this)
			{
				mHasValidAnchor = false;
				clear();
				
				mDesc = desc;
				mDescDetails = mDesc.getDetail();
				
				//wegen ÄNDERUNG der MapSize in der setMapInfo muss dies
				//hier gesetzt werden. Klingt verkehrt aber ist richtig.
				mMapHeight = (desc.mMapHeight < mHeight)?mHeight:desc.mMapHeight;
				mMapWidth = ((desc.mMapWidth < mWidth)?mWidth:desc.mMapWidth);
				
				//create buffers
				if (mDescDetails.mTiledWidth == mDescDetails.mTiledHeight)
				{
					if (mHeight > mWidth)
					{
						mTiledMap.mViewWidth = mHeight;
						mTiledMap.mViewHeight = mHeight;
					}
					else
					{
						mTiledMap.mViewWidth = mWidth;
						mTiledMap.mViewHeight = mWidth;
					}
					mQuatTiled = true;
				}
				else
				{
					mQuatTiled = false;
					mTiledMap.mViewWidth = mWidth;
					mTiledMap.mViewHeight = mHeight;
				}
				
				pelvabex.location.Compass.setOrientation(orientation);
				
				bool isMultiTiled = mDescDetails.mTiledColumns != 0 || mDescDetails.mTiledRows != 0;
				mTiledMap.initMap(isMultiTiled, PropertyManagerMe.getInstance().getPropertyBool(PROPERTY_MAP_BLOCKING)?false:isMultiTiled, desc);
				mTiledMap.setTiledListener(this);
				mMuliQuatTiled = (mTiledMap.mSize != 0);
				if (point != null)
				{
					
					int[] xy = mDesc.toXyPoint(point);
					// Raw map pixels are scaled by the calibration factors before they are used as
					// anchor coordinates; setLocation and waitForLocation do the same.
					int x = (int) (xy[0] * mDescDetails.mXCal);
					int y = (int) (xy[1] * mDescDetails.mYCal);
					//nun wird mittig gesetzt
					base.setAnchor(x - mXCenter, y - mYCenter);
				}
			}
		}
		
		//hide method
		/// <summary> sets the size for the buffer of this map</summary>
		public override void  initSize(int width, int height)
		{
			lock (this)
			{
				if (mDesc != null)
				{
					if (mWidth != width || mHeight != height)
					{
						mDescDetails = mDesc.getDetail();
						
						// The location is read before init() and restored after resizing, so the
						// same spot stays centred.
						int x = getXLocation();
						int y = getYLocation();
						init(width, height, mDesc);
						
						if (mDescDetails.mTiledWidth == mDescDetails.mTiledHeight)
						{
							if (mHeight > mWidth)
							{
								mTiledMap.mViewWidth = mHeight;
								mTiledMap.mViewHeight = mHeight;
							}
							else
							{
								mTiledMap.mViewWidth = mWidth;
								mTiledMap.mViewHeight = mWidth;
							}
							mQuatTiled = true;
						}
						else
						{
							mQuatTiled = false;
							mTiledMap.mViewWidth = mWidth;
							mTiledMap.mViewHeight = mHeight;
						}
						if (mTiledMap.mImageHeight != mTiledMap.mImageWidth)
						{
							
							if (mTiledMap.mImageHeight < mTiledMap.mViewHeight || mTiledMap.mImageWidth < mTiledMap.mViewWidth)
							{
								mSetAnchorLock = false;
								// Non-square tile images smaller than the view cannot fill the
								// screen. The lock is cleared before throwing so input is not left
								// blocked.
								throw new java.lang.IllegalArgumentException(pelvabex.lang.StringTable.mMapBadDisplaySize);
							}
						}
						
						try
						{
							mTiledMap.initSize(mTiledMap.mViewWidth, mTiledMap.mViewHeight, false);
							setLocation(x, y);
						}
						catch (System.Exception t)
						{
							pelvabex.util.Log.logError(pelvabex.lang.StringTable.mError_0057, t);
						}
						finally
						{
							mSetAnchorLock = false;
						}
					}
				}
			}
		}
		
		/// <summary> refreshes the current anchor of the map</summary>
		public virtual void  refresh()
		{
			if (mTiledMap != null)
			{
				// Refresh does nothing until a positive anchor is known.
				if (mIntXAnchor > 0 && mIntYAnchor > 0)
				{
					mTiledMap.clear();
					//reset oldLocation of CurrentPoint
					setAnchor(mIntXAnchor, mIntYAnchor);
					notify(DRAW);
				}
			}
		}
		
		/// <summary> notifys all listeners to redraw the map view</summary>
		public virtual void  notifyTiled()
		{
			notify(DRAW);
		}
		
		/// <summary> notifys if a property has been changed...</summary>
		/// <param name="name">the key for the property
		/// in this case i look for map orientation!
		/// </param>
		public virtual void  propertyChanged(System.String name)
		{
			lock (this)
			{
				if (name.Equals(PROPERTY_MAP_ROTATION))
				{
					pelvabex.location.Compass.setOrientationAlways(PropertyManagerMe.getInstance().getPropertyInt(name) != 0);
				}
				else if (name.Equals(PROPERTY_MAP_BLOCKING))
				{
					mTiledMap.setBlockingMode(PropertyManagerMe.getInstance().getPropertyBool(name));
				}
				else if (name.Equals(PROPERTY_MAP_NEXT))
				{
					mMapNext = PropertyManagerMe.getInstance().getPropertyBool(name);
				}
			}
		}
		
		//API
		/// <summary> enable or disable the blocking map loading mode
		/// <p>
		/// The currently blocked istance will be removed from manager list...
		/// This operation do not apply for ohter registered maps.
		/// 
		/// </summary>
		/// <returns> true if operation is supported<br></br>
		/// false if not
		/// </returns>
		public virtual bool setBlockingMode(bool b)
		{
			return mTiledMap.setBlockingMode(b);
		}
		
		/// <summary> gets the current state of blokcing map loading</summary>
		/// <returns> true if map is blocked while loading
		/// false if map is not blocking it
		/// </returns>
		public virtual bool getBlockingMode()
		{
			return !mTiledMap.mNonBlocking;
		}
		
		public virtual void  waitForLocation(pelvabex.location.Coordinate point)
		{
			int[] xy = mDesc.toXyPoint(point);
			int x = (int) (xy[0] * mDescDetails.mXCal);
			int y = (int) (xy[1] * mDescDetails.mYCal);
			
			waitForLocation(x, y);
		}
		
		public virtual void  waitForLocation(pelvabex.location.Coordinate point, bool blocking)
		{
			waitForLocation(point);
			if (blocking)
			{
				mTiledMap.waitForAll();
			}
		}
		
		public virtual void  waitForLocation(int x, int y, bool blocking)
		{
			waitForLocation(x, y);
			if (blocking)
			{
				mTiledMap.waitForAll();
			}
		}
		
		public virtual void  waitForLocation(int x, int y)
		{
			// Retries up to 40 times, 50 ms apart: about two seconds in all while setLocation
			// keeps failing.
			for (int i = 0; i < 40; i++)
			{
				if (setLocation(x, y, true))
					break;
				Thread.sleep(50);
			}
		}
		
		/// <summary> sets the map to the given location. That is, the given location is put in
		/// the center of the map.
		/// </summary>
		public override int[] setLocation(pelvabex.location.Coordinate point)
		{
			if (point != null && mDesc != null)
			{
				int[] xy = mDesc.toXyPoint(point);
				int x = (int) (xy[0] * mDescDetails.mXCal);
				int y = (int) (xy[1] * mDescDetails.mYCal);
				//actuall set the location
				setLocation(x, y, false);
				return xy;
			}
			return null;
		}
		
		/// <summary> Set the position of the center of the map on mapArea
		/// 
		/// </summary>
		public virtual bool setLocation(int x, int y)
		{
			return setLocation(x, y, false);
		}
		
		/// <summary> sets the BasePosition/AnchorPosition that is used from the map to print a
		/// track of this position relativ to the center of the mapobject. The position
		/// is passed sth like an offset.
		/// </summary>
		public virtual void  setAirway(int x, int y)
		{
            setAirway(x, y, false);
		}
		
		public override void  setAirway(int x, int y, bool always)
		{
            mXAirway = x;
            mYAirway = y;
            mAlways = always;
			mArrowMode = false;
		}
        	
		public virtual void  setAirway(int x, int y, bool always, bool use_arrow)
		{
			mXAirway = x;
			mYAirway = y;
			mAlways = always;
			mArrowMode = use_arrow;
		}

		/// <summary> get information wether the tiles of the choosen location has to be loaded
		/// may be used for byte reading animation or for...
		/// </summary>
		public virtual bool hasToLoad(int x, int y)
		{
			if (mTiledMap.mNonBlocking)
				return false;
			int tx = mIntXAnchor;
			int ty = mIntYAnchor;
			
			// The stored anchor is used instead of the new value on any axis where the new view
			// would run past the map.
			int xx = x + mWidth;
			int yy = y + mHeight;
			
			if (xx < mTiledMap.mWidth)
			{
				tx = x;
			}
			
			if (yy < mTiledMap.mHeight)
			{
				ty = y;
			}
			
			if (mQuatTiled)
			{
				if (mHeight > mWidth)
				{
					// In square-buffer mode the rotation margin mOffset is subtracted on the
					// longer axis and clamped at zero.
					tx = (tx > mOffset)?tx - mOffset:0;
				}
				else
				{
					ty = (ty > mOffset)?ty - mOffset:0;
				}
			}
			
			
			return mTiledMap.hasToLoad(tx + mXOffset, ty + mYOffset, false);
		}
		
		/// <summary> sets the map to loading mode to prevent redraw on every set Position.
		/// current location vs. new location are buffered until notifyAll is called
		/// -and setAnchor is finished
		/// </summary>
		/// <param name="mode">if true, the notifying on change will be prevented
		/// </param>
		public virtual void  setAnimationMode(bool mode)
		{
			if (mode)
			{
				mNotifyDraw = false; //prevent notifyAll on this.getMember
			}
			else
			{
				mNotifyDraw = true; //allow notifyAll on this.getMember
			}
		}
		
		public static void  doMapBlockedCheck()
		{
			IMapDescriptor desc = mDesc;
			int zoomIndex = mDesc.mMapZoomIndex;
			int x = mXAnchor;
			int y = mYAnchor;
			
			doMapBlockedCheck(desc, zoomIndex, x, y);
		}
		
		public static void  doMapBlockedCheck(IMapDescriptor mapDesc, int zoomIndex, int x, int y)
		{
			bool isMapBlocking = pelvabex.apps.common.Permissions.getPERMISSION_isMapAnchorBlocked(mapDesc, zoomIndex, x, y);
			
			if (GuiLayer.updateMapBlockedWindowState(mapDesc, isMapBlocking))
			{
				pelvabex.apps.common.Application.getInstance().getGui().displayMapBlockedWindow(new pelvabex.license.ContentId[]{pelvabex.license.ILicenseManagerImpl.ContentIdApemap, mDesc.getContentId()}, pelvabex.apps.common.Permissions.getPERMISSION_isMapAnchorBlocked_Info(), isMapBlocking);
			}
		}
		
		public override bool setAnchor(int x, int y)
		{
			// setAnchor is refused while an earlier anchor change is still running. The caller
			// sees false and the position is not stored.
			if (!mSetAnchorLock)
			{
				mSetAnchorLock = true;
				mIntXAnchor = x;
				mIntYAnchor = y;
				run();
				return true;
			}
			return false;
		}
		
		public virtual void  setAnchorInt(int x, int y)
		{
			try
			{
				lock (this)
				{
					int xx = 0;
					int yy = 0;
					
					// An anchor is accepted only once the map holds a valid anchor, or when the
					// XOR of x and y equals mCurLocId; the flag then stays set until setMap clears
					// it.
					if (mHasValidAnchor || ((x ^ y) == mCurLocId))
					{
						mHasValidAnchor = true;
						
						int txx = x + mWidth;
						int tyy = y + mHeight;
						
						if (txx < mTiledMap.mWidth)
						{
							mIntXAnchor = x;
						}
						
						if (tyy < mTiledMap.mHeight)
						{
							mIntYAnchor = y;
						}
						
						if (mQuatTiled)
						{
							if (mHeight > mWidth)
							{
								xx = mIntXAnchor - mOffset;
								if (mNavYOffset == 0 && mXOffset < 0)
								{
									//wenn nicht vom System losgeschickt,
									//dann beim auftreten des ersten
									//Fehlers auf Null setzen
									xx = 0;
								}
								yy = mIntYAnchor;
							}
							else
							{
								yy = mIntYAnchor - mOffset;
								if (mNavYOffset == 0 && mYOffset < 0)
								{
									//dito
									yy = 0;
								}
								xx = mIntXAnchor;
							}
						}
						else
						{
							xx = mIntXAnchor;
							yy = mIntYAnchor;
						}
						
						
						
						//this may wait for complete loading!!!
						//for better speed in loading maps don't use it in this
						//case, because it would wait for the 4 tiled view at the
						//beginning to setAnchor, but it does not have to wait for
						//e.g corretly center the image....
						if (mToLoad && mTiledMap.hasToLoad(xx + mXOffset, yy + mYOffset, true))
						{
							// Waits for the shared loading lock before fetching views that still
							// need tiles. This only happens on the deferred pass, when run() has
							// set mToLoad, so a first call never blocks here.
							SEM.waitForLoadingLock(this);
							mLoading = true;
							mTiledViews = null; //diese Zeile macht zwar nicht so richtig Sinn...
							//!! könnte aber von wichtiger Bedeutung sein wenn wieder die
							//ganzen TileLoading Pop-Up Fenster angezeigt werden!
						}
						
						mTiledViews = mTiledMap.getViews(xx + mXOffset, yy + mYOffset, mTiledViews);
						
						mLoading = false;
					}
				}
				base.setAnchor(mIntXAnchor, mIntYAnchor);
			}
			catch (System.Exception t)
			{
				throw t;
			}
			finally
			{
				// The loading lock is released and mSetAnchorLock is cleared even when the lock
				// was never taken or the fetch threw. Otherwise a failed load would leave drags
				// and keys refused for good.
				SEM.relaseLoadingLock(this);
				mLoading = false;
				mSetAnchorLock = false;
			}
		}
		
		//---------------------
		//      INTERFACE
		//---------------------
		
		/// <summary> method to clear all the tiles. This removes the initialized tiles from
		/// disk and removes all used maps from the cache and sets the tiles to
		/// null.
		/// </summary>
		public virtual void  clear()
		{
			lock (this)
			{
				mXOffset = 0;
				mYOffset = 0;
				mTiledViews = null;
				mDescDetails = null;
				mDesc = null;
				
				if (mTiledMap != null)
				{
					mTiledMap.finalizes();
				}
				
				pelvabex.apps.common.Application.gc();
				
				setScale(1);
				//IMPORTANT
				clearBuffers();
			}
		}
		
		public virtual bool hasMapView()
		{
			bool isNotNull;
			lock (this)
			{
				isNotNull = !(mTiledViews == null);
			}
			return isNotNull;
		}
		
		public virtual void  notify(int info)
		{
		}
		
		public virtual bool isMapLoading()
		{
			return mTiledMap.isLoading();
		}
		
		public override bool isBlockingMode()
		{
			return !mTiledMap.mNonBlocking;
		}
		
		public override bool isLoading()
		{
			return mLoading;
		}
		
		public virtual bool isSingle()
		{
			return mTiledMap.isSingle();
		}
		
		//--------------
		//key action
		//--------------
		public override int keyAction(int key, int key_code)
		{
			return keyAction(key, key_code, getSkip());
		}
		
		public virtual bool pointerDragged(int x, int y, bool filter)
		{
			//if first pressed...
			if (mLastDragStartX < 0)
			{
				mLastDragStartX = x;
			}
			if (mLastDragStartY < 0)
			{
				mLastDragStartY = y;
			}
			if (filter)
			{
				// While filtering, moves of 16 pixels or less and moves during an anchor change or
				// a load are ignored. The start point is kept, so small moves add up.
				if (mSetAnchorLock || mLoading || pelvabex.util.MathUtil.calcDis(mLastDragStartX, mLastDragStartY, x, y) <= 16)
				{
					return false;
				}
			}
			
			//maximum distance 10%
			int max = (mHeight > mWidth)?mHeight / 10:mWidth / 10;
			if (max == 0)
			{
				max = 100;
			}
			
			int x_old = getXLocation();
			int y_old = getYLocation();
			int lx = 0, ly = 0;
			switch (pelvabex.location.Compass.getOrientation())
			{
				
				case pelvabex.location.Compass.NORTH:
					lx = - 1 * (x - mLastDragStartX);
					ly = - 1 * (y - mLastDragStartY);
					break;
				
				case 7:
					ly = (x - mLastDragStartX);
					lx = - 1 * (y - mLastDragStartY);
					break;
				
				case 5:
					lx = (x - mLastDragStartX);
					ly = (y - mLastDragStartY);
					break;
				
				case 6:
					ly = - 1 * (x - mLastDragStartX);
					lx = (y - mLastDragStartY);
					break;
				}
			
			// now match correct direction based on map scale
			int drawingScale = getScale();
			// Integer division by the scale. At scale 4, a finger move of 3 pixels moves nothing.
			lx /= drawingScale;
			ly /= drawingScale;
			
			// maximum distance
			if (lx > max)
			{
				lx = max;
			}
			else if (lx < - max)
			{
				lx = - max;
			}
			if (ly > max)
			{
				ly = max;
			}
			else if (ly < - max)
			{
				ly = - max;
			}
			
			x_old = x_old + lx;
			y_old = y_old + ly;
			
			// Each step measures from the last handled point, not from where the press started.
			mLastDragStartX = x;
			mLastDragStartY = y;
			
			try
			{
				setLocation(x_old, y_old);
			}
			catch (System.Exception)
			{
			}
			
			return true;
		}
		
		public override bool pointerDragged(int x, int y)
		{
			return pointerDragged(x, y, true);
		}
		
		public override bool pointerReleased(int x, int y)
		{
			mSetAnchorLock = false;
			// On release the lock is cleared and the final position is applied without the 16
			// pixel filter.
			return pointerDragged(x, y, false);
		}
		
		public override bool pointerPressed(int x, int y)
		{
			mLastDragStartX = - 1;
			mLastDragStartY = - 1;
			
			return true;
		}
		
		/// <summary> rotate the map according to the last entered key.
		/// </summary>
		public virtual void  requestRotation()
		{
            if (mSetAnchorLock)
                return;
			
            int oldOrientation = pelvabex.location.Compass.getOrientation();
            int localSkip = getSkip();
			
            // Rotation is requested only after the key has been repeated long enough for the step
            // to pass SKIP, so a single short press scrolls instead of rotating.
            if (localSkip > SKIP)
            {
                switch (mLastKey)
                {
                    case 2:
                        if (oldOrientation != pelvabex.location.Compass.NORTH)
                        {
                            MapSymbols.ROT_CROSS.init(oldOrientation, pelvabex.location.Compass.NORTH, this);
                            setAnimation(MapSymbols.ROT_CROSS);
                        }
                        return ;
						
                    case 8:
                        if (oldOrientation != 7)
                        {
                            MapSymbols.ROT_CROSS.init(oldOrientation, 7, this);
                            setAnimation(MapSymbols.ROT_CROSS);
                        }
                        return ;
						
                    case 3:
                        if (oldOrientation != 5)
                        {
                            MapSymbols.ROT_CROSS.init(oldOrientation, 5, this);
                            setAnimation(MapSymbols.ROT_CROSS);
                        }
                        return ;
						
                    case 4:
                        if (oldOrientation != 6)
                        {
                            MapSymbols.ROT_CROSS.init(oldOrientation, 6, this);
                            setAnimation(MapSymbols.ROT_CROSS);
                        }
                        return ;
						
                    case 5:
                    case 6:
                    case 7: 
                    default: 
                        break;

                }
            }
		}
		
		public virtual void  setMapAtlas(MapAtlas atlas)
		{
		}
		
		/// <summary> handles keyActions and moves the anchorPosition of the tiles around
		/// according to the passed key value. Here the doScroll direction is checked
		/// by the passed key value.
		/// </summary>
		public virtual int keyAction(int key, int key_code, int skip)
		{
			if (mSetAnchorLock)
			{
				return - 1;
			}
			mLastKey = key;
			
			// A skip of -1 means scrolling is turned off; the key is recorded and -1 is returned.
			if (skip != - 1)
			{
				int correctOrientation = pelvabex.location.Compass.getOrientation();
				
				int x_old = getXLocation();
				int y_old = getYLocation();
				
				mLastKey = key;
				
				//first set correct key direction according to the orientation
				switch (key)
				{
					
					case 3: 
						switch (correctOrientation)
						{
							
							case 7: 
								key = 8;
								break;
							
							case 5: 
								key = 2;
								break;
							
							case 6: 
								key = 4;
								break;
							}
						mScrollDirection = true;
						break;
					
					
					case 4: 
						switch (correctOrientation)
						{
							
							case 7: 
								key = 3;
								break;
							
							case 5: 
								key = 8;
								break;
							
							case 6: 
								key = 2;
								break;
							}
						mScrollDirection = true;
						break;
					
					
					case 8: 
						switch (correctOrientation)
						{
							
							case 7: 
								key = 2;
								break;
							
							case 5: 
								key = 4;
								break;
							
							case 6: 
								key = 3;
								break;
							}
						mScrollDirection = true;
						break;
					
					
					case 2: 
						switch (correctOrientation)
						{
							
							case 7: 
								key = 4;
								break;
							
							case 5: 
								key = 3;
								break;
							
							case 6: 
								key = 8;
								break;
							}
						mScrollDirection = true;
						break;
					
					// Keys other than the four scroll keys clear mLastKey, so requestRotation
					// ignores them.
					default: 
						mLastKey = - 1;
						return 0;
				}
				
				switch (key)
				{
					
					case 3: 
						y_old += skip;
						break;
					
					
					case 4: 
						x_old -= skip;
						break;
					
					
					case 8: 
						x_old += skip;
						break;
					
					
					case 2: 
						y_old -= skip;
						break;
					
					default: 
						return 0;
					}
				
				try
				{
					setLocation(x_old, y_old);
				}
				catch (System.Exception)
				{
				}
				return 1;
			}
			else
			{
				return - 1;
			}
		}
		
		public override void  update()
		{
			run();
		}
		
		public virtual void  run()
		{
			try
			{
				// On the first pass, if tiles must be loaded, this only shows the loading info and
				// queues itself on the GUI thread. The queued second pass sees mToLoad and runs
				// setAnchorInt, so the loading info is drawn before any blocking load starts.
				if (mNotifyDraw && !mToLoad && hasToLoad(mIntXAnchor, mIntYAnchor))
				{
					mToLoad = true;
					notify(DRAW_LOADING_INFO);
					pelvabex.gui.GuiMaster.callSerially(this);
				}
				else
				{
					// setAnchorInt clears mSetAnchorLock in its finally block. Clearing it again
					// here covers the case where setAnchorInt threw before reaching that block.
					setAnchorInt(mIntXAnchor, mIntYAnchor);
					mSetAnchorLock = false;
					
					if (mNotifyDraw)
					{
						if (mToLoad)
						{
							notify(DRAW_NO_LOADING_INFO);
						}
						else
						{
							notify(DRAW);
						}
					}
					// Resetting mToLoad here lets the next anchor change start a new loading
					// cycle.
					mToLoad = false;
				}
				
				//Klick auf NextMap feuern
				if (mNotifyDraw && mMapNext && (mXEnd || mYEnd || mIntXAnchor <= 0 || mIntYAnchor <= 0))
				{
					// Fires at an edge or at a non-positive anchor. tryOpenNextMap sends NEXT_MAP
					// only once until the anchor leaves the edge again.
					tryOpenNextMap();
				}
				else
				{
					// Re-arms the next-map notification as soon as the view is away from every
					// edge.
					mFirstNextMap = true;
				}
			}
			catch (System.Exception t)
			{
				mSetAnchorLock = false;
				pelvabex.util.Log.logError(pelvabex.lang.StringTable.mError_0057, t);
			}
		}
		
		public virtual void  tryOpenNextMap()
		{
			// mFirstNextMap keeps repeated redraws at the same edge from sending NEXT_MAP more
			// than once.
			if (mFirstNextMap)
			{
				if (mMapNext)
				{
					notify(NEXT_MAP);
					mFirstNextMap = false;
				}
			}
		}
		
		public override pelvabex.location.Coordinate getLocation()
		{
			// An anchor of (0, 0) is taken as no location yet.
			if (mXAnchor == 0 && mYAnchor == 0)
				return null;
			if (mDesc != null)
			{
				return mDesc.toCoordinate(getXLocation(), getYLocation());
			}
			return null;
		}
		
		public override System.String getTxt()
		{
			pelvabex.location.Coordinate location = getLocation();
			if (location == null)
				return "ape@map 1.5.0";
			return location.ToString();
		}
		
		public virtual Image getTmpImage(int scale, int rotation, bool existsCheck, Image img, bool noTrans)
		{
			int localOrientation = pelvabex.location.Compass.getOrientation();
			
			//recalc this each time, scale may changed
			int width = mWidth / scale;
			// The source area shrinks by the scale and is centred. For example, 480x320 at scale 2
			// gives 240x160, offset by (120, 80).
			int height = mHeight / scale;
			
			//for the case that scale is 4,
			//this offset is used to correctly draw the image so
			//the center is 100% equivalent to the mXCenter, mYCenter
			bool applyInverseRot = false; //tmp for calcing back
			//rotation
			IGraphicsEx g2 = null;
			
			//center locations...
			int x = (mWidth - width) / 2;
			int y = (mHeight - height) / 2;
			
			//only take a screenshot if not currently loading
			TiledView[] views = mTiledViews;
			
			// With existsCheck set, no image is taken while tiles are still loading, so no
			// half-loaded frame is captured.
			if (existsCheck && views != null && mTiledMap.hasToLoad())
			{
				return null;
			}
			
			if (img == null)
			{
				if (mTmpImage == null || mTmpImage.getWidth() != width || mTmpImage.getHeight() != height)
				{
					mTmpImage = pelvabex.gui.GraphicsImage.createImage(width, height, false);
				}
				
				img = mTmpImage;
			}
			
			Graphics tmpGraphics = img.getGraphics();
			int oldColor = tmpGraphics.getColor();
			bool perspective = pelvabex.gui.GuiMaster.PERSPECTIVE_VIEW && (getScale() == 1);
			if (perspective)
			{
				pelvabex.gui.GraphicsEx.drawPerspectiveOn(tmpGraphics);
			}
			
			// The canvas does the rotation itself. Tiles are then drawn north-up, and the compass
			// orientation offset is turned off.
			if (!noTrans && (object) tmpGraphics is IGraphicsEx)
			{
				g2 = ((IGraphicsEx) (object) tmpGraphics);
				if (rotation != 0)
				{
					g2.setFilterBitmap(true);
					g2.setRotationCentered(360 - rotation);
					pelvabex.location.Compass.mUseOrientationOffset = false; //workaround for orientation
					localOrientation = pelvabex.location.Compass.NORTH;
					applyInverseRot = true;
				}
			}
			
			if (views != null)
			{
                
				//transforms the views quat in order to draw a normal map with width<height and the desired orientation
				if (!mMuliQuatTiled)
				{
					if (localOrientation != pelvabex.location.Compass.NORTH || mQuatTiled)
					{
						TiledView.transform(views, mWidth, mHeight, mOffset, localOrientation, mQuatTiled);
					}
				}
				for (int i = 0; i < views.Length; i++)
				{
					TiledView view = views[i];
					if (view != null)
					{
						if (scale != 1)
						{
							// Moves the origin by the centring offset, cancelling any translation
							// already present.
							tmpGraphics.translate(- x - tmpGraphics.getTranslateX(), - y - tmpGraphics.getTranslateY());
						}
						Image viewImage = view.mImage;
						if (viewImage != null)
						{
							
							if (mMuliQuatTiled)
							{
								tmpGraphics.drawImage(viewImage, view.mXPosition, view.mYPosition, 0);
							}
							else
							{
								tmpGraphics.drawRegion(viewImage, view.mX, view.mY, view.mWidth, view.mHeight, localOrientation, view.mXPosition, view.mYPosition, 0);
							}
						}
						else
						{
							drawCleanArea(tmpGraphics, view, localOrientation);
							tmpGraphics.setColor(oldColor);
						}
					}
				}
			}
			
			if (g2 != null && applyInverseRot != false)
			{
				g2.setFilterBitmap(false);
			} //nice to add setFilterBitmap(true); and setAntialiasing(true); afterwards for best quality
			else if (perspective)
			{
				pelvabex.gui.GraphicsEx.drawPerspectiveOff(tmpGraphics);
			}
			
			return img;
		}
		
		public virtual int getSkip()
		{
			long currentTime = System.SystemJava.currentTimeMillis();
			
			long skip = (currentTime - mLastUpdateTime);
			
			// Key repeat speeds up the scroll step. A gap over one second resets it to SKIP (2);
			// otherwise each call adds 2, up to 32. For example, eight quick presses move 2, 4, 6
			// ... 16 pixels.
			if (skip > 1000)
			{
				mSkip = SKIP;
			}
			else if (mSkip < 32)
			{
				mSkip += SKIP;
			}
			
			if (!isLoading())
			{
				// The timestamp is not moved while loading, so a press after a long load starts
				// again at the smallest step.
				mLastUpdateTime = currentTime;
			}
			
			return mSkip;
		}
		
		/// <summary> Frees the map buffers</summary>
		public virtual void  clearBuffers()
		{
			lock (this)
			{
				if (mTmpImage != null)
				{
					mTmpImage = null;
					mTmpBuffSrc = null;
					mTmpBuffDst = null;
				}
			}
		}
		
		public virtual void  drawScaled(Graphics g, int scale)
		{
			Image tmp = getTmpImage(scale, 0, false, null, true);
			if (tmp == null)
			{
				return ;
			}
			
			if ((object) g is IGraphicsEx)
			{
				IGraphicsEx g2 = ((IGraphicsEx) (object) g);
				g2.drawImageScaled(tmp, 0, 0, mWidth, mHeight, true);
				return ;
			}
			else
			{
				//manual scaling should only occur when it really necessary...
				
				int tmpWidth = tmp.getWidth();
				int scaledWidth = tmpWidth * scale;
				
				int tmpHeight = tmp.getHeight();
				int scaledHeight = tmpWidth * scale;
				
				if (mTmpBuffDst == null || mTmpBuffDst.Length != scaledHeight || mTmpBuffSrc.Length != tmpWidth)
				{
					mTmpBuffSrc = new int[tmpWidth];
					mTmpBuffDst = new int[scaledHeight];
				}
				
				//draw by hand...but hungry memory consumption...
				int localPosY = 0;
				
				for (int j = 0; j < tmpHeight; j++)
				{
					// Each source row is widened by repeating every pixel scale times, then drawn
					// scale times, which gives nearest-neighbour scaling.
					tmp.getRGB(mTmpBuffSrc, 0, tmpWidth, 0, j, tmpWidth, 1);
					int localPosX = 0;
					for (int i = 0; i < tmpWidth; i++)
					{
						int color = mTmpBuffSrc[i];
						
						for (int k = 0; k < scale; k++)
						{
							mTmpBuffDst[localPosX + k] = color;
						}
						localPosX += scale;
					}
					
					for (int k = 0; k < scale; k++)
					{
						g.drawRGB(mTmpBuffDst, 0, scaledWidth, 0, localPosY + k, scaledWidth, 1, false);
					}
					localPosY += scale;
				}
			}
		}
		
		public virtual void  drawBorder(Graphics g)
		{
			int localOrientation = pelvabex.location.Compass.getOrientation();
			if (!mQuatTiled)
			{
				if (localOrientation == 6 || localOrientation == 7)
				{
					g.setColor(0xffffff);
					if (mWidth < mHeight)
					{
						g.fillRect(0, 0, mWidth, mOffset);
						g.fillRect(0, mHeight - mOffset - 1, mWidth, mHeight);
					}
					else
					{
						g.fillRect(0, 0, mOffset, mHeight);
						g.fillRect(mWidth - mOffset, 0, mWidth, mHeight);
					}
				}
			}
		}
		
		public virtual void  drawCleanArea(Graphics g, TiledView view, int orientation)
		{
			int height = view.mHeight;
			int width = view.mWidth;
			
			// Rotations 6 and 7 swap width and height of the placeholder area.
			if (orientation == 7 || orientation == 6)
			{
				height = view.mWidth;
				width = view.mHeight;
			}
			
			
			g.setColor(unchecked((int) 0xffdddddd));
			g.fillRect(view.mXPosition, view.mYPosition, width, height);
			g.setColor(unchecked((int) 0xffb0b0b0));
			// The placeholder grid has 25 lines across the larger screen side; for example, 480
			// gives a step of 19.
			int step = (mHeight > mWidth)?mHeight / 25:mWidth / 25;
			
			height += view.mYPosition;
			width += view.mXPosition;
			// Stops half a step before the edge so no line sits right on the border.
			int tmpStop = height - (step / 2);
			for (int y = view.mYPosition; y < tmpStop; y += step)
			{
				g.drawLine(view.mXPosition, y, width, y);
			}
			
			
			tmpStop = width - (step / 2);
			for (int x = view.mXPosition; x < tmpStop; x += step)
			{
				g.drawLine(x, view.mYPosition, x, height);
			}
		}
		
		public virtual System.Object getSEM()
		{
			return SEM.lockOwner;
		}
		
		public virtual float[] transform(int orientation, TiledView view)
		{
			// Returns the shared mXY_f array. Callers must use the result before the next call.
			mXY_f[0] = view.mXPosition;
			mXY_f[1] = view.mYPosition;
			switch (orientation)
			{
				
				case 7: 
					mTrans90.transform(mXY_f, 0, mXY_f, 0, 1);
					mXY_f[0] -= view.mWidth;
					break;
				
				case 5: 
					mTrans180.transform(mXY_f, 0, mXY_f, 0, 1);
					mXY_f[0] -= view.mWidth;
					mXY_f[1] -= view.mHeight;
					break;
				
				case 6: 
					mTrans270.transform(mXY_f, 0, mXY_f, 0, 1);
					mXY_f[1] -= view.mHeight;
					break;
				
				case pelvabex.location.Compass.NORTH: 
					break;
				}
			return mXY_f;
		}
		
		public override bool draw(Graphics g)
		{
			//hack to lock the nokia devices
			if (!SEM.getLoadingLock(g) && g.getClipY() == 0)
			{
				return false;
			}
			
			int localOrientation = pelvabex.location.Compass.getOrientation();
			
			bool isImageLoaded = false;
			int oldColor = g.getColor();
			bool isGraphics2 = (object) g is IGraphicsEx;
			TiledView[] viewsLocal;
			
			TiledView viewTmp = null;
			
			int localScale;
			
			try
			{
				//get view tiles
				viewsLocal = mTiledViews;
				isImageLoaded = !(viewsLocal == null);
				localScale = getScale();
				if (isImageLoaded)
				{
					// In open-map mode nothing is drawn until every view has its image. This keeps
					// a half-filled map from showing.
					if (mOpenMapMode)
					{
						for (int i = 0; i < viewsLocal.Length; i++)
						{
							viewTmp = viewsLocal[i];
							if (viewTmp == null || viewTmp.mImage == null)
							{
								return false;
							}
						}
						mOpenMapMode = false;
					}
					//Here should the transformation be "orientation-dependent", using a simple clipping when drawing, per image
					//	Check that the image is there
					//	Sets the drawregion using the orientation for the image
					//		using information on 'x,y' position + 'width,height' dimention of the source image.
					//	Calculate positions of the tiles for a landscape layout, given quat layout
					//		by storing a 'X,Y' for each image
					//		and rearrange the tiles accordingly by a static transformation matrix set up
					
					if (mMuliQuatTiled)
					{
						// Multi-quat maps are drawn north-up. On the extended canvas, scales above
						// 1 are forced to 1.
						localOrientation = pelvabex.location.Compass.NORTH;
						if (isGraphics2 && localScale > 1)
						{
							//just a workaround until scale>1 is correctly handled
							localScale = 1;
						}
					}
					else if (localOrientation != pelvabex.location.Compass.NORTH || mQuatTiled)
					{
						TiledView.transform(viewsLocal, mWidth, mHeight, mOffset, localOrientation, mQuatTiled);
					}
					if (localScale == 1)
					{
						for (int i = viewsLocal.Length, j = 0; j < i; j++)
						{
							viewTmp = viewsLocal[j];
							// Views with zero width or height are skipped.
							if (viewTmp != null && viewTmp.mWidth > 0 && viewTmp.mHeight > 0)
							{
								Image viewTmpImage = viewTmp.mImage;
								if (viewTmpImage != null)
								{
									if (mMuliQuatTiled)
									{
										if (isGraphics2)
										{
											g.drawImage(viewTmpImage, viewTmp.mXPosition, viewTmp.mYPosition, 0);
										}
										else
										{
											mXY_f = transform(localOrientation, viewTmp);
											g.drawRegion(viewTmpImage, viewTmp.mX, viewTmp.mY, viewTmp.mWidth, viewTmp.mHeight, localOrientation, (int) mXY_f[0], (int) mXY_f[1], 0);
										}
									}
									else
									{
										g.drawRegion(viewTmpImage, viewTmp.mX, viewTmp.mY, viewTmp.mWidth, viewTmp.mHeight, localOrientation, viewTmp.mXPosition, viewTmp.mYPosition, 0);
									}
								}
								else
								{
									drawCleanArea(g, viewTmp, localOrientation);
									g.setColor(oldColor);
								}
							}
						}
					}
					else
					{
						drawScaled(g, localScale);
					}
				}
			}
			catch (System.Exception t)
			{
				System.ExceptionEx.printStackTrace(t);
				throw t; //--->loading bug von nokia...
			}
			finally
			{
				// The colour is restored and the lock released even when drawing throws.
				g.setColor(oldColor);
				//reset locking
				SEM.relaseLoadingLock(g);
			}
			
			if (isImageLoaded)
			{
				// Overlays are drawn only when the clip starts at the left edge, not on partial
				// repaints.
				if (g.getClipX() == 0)
				{
					int x = mXCenter;
					int y = mYCenter;
					
					// With a navigation offset, the marker moves along the rotated vertical axis
					// by the matching offset.
					if (mNavYOffset != 0)
					{
						switch (localOrientation)
						{
							
							case pelvabex.location.Compass.NORTH: 
								x = mXCenter;
								y = mYCenter - mYOffset;
								break;
							
							case 7: 
								x = mXCenter;
								y = mYCenter - mXOffset;
								break;
							
							case 5: 
								x = mXCenter;
								y = mYCenter + mYOffset;
								break;
							
							case 6: 
								x = mXCenter;
								y = mYCenter + mXOffset;
								break;
							}
					}

					// show map doScroll
					if (!mTiledMap.isSingle())
					{
						// At scale 4 the cross icon is drawn at double size.
						int iconScale = (getScale() == 4)?2:1;
						if (mScrollDirection)
						{
							MapSymbols.drawCross(g, x, y, mLastKey, iconScale);
						}
						else
						{
							MapSymbols.drawCross(g, x, y, 0, iconScale);
						}
					}
					
					g.setColor(unchecked((int) 0xff0000ff));
					if (mXEnd || mYEnd)
					{
						if (mXEnd)
						{
							g.drawLine(x, 0, x, mHeight);
						}
						else
						{
							g.drawLine(0, y, mWidth, y);
						}
						g.drawString("Ende", x + 7, y + 7, javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT);
					}
					
					// A target at zero or a negative coordinate counts as unset and draws nothing.
					if (mXAirway > 0 && mYAirway > 0)
					{
						drawAirway(g, x, y, isGraphics2);
					}
				}
			}
			else if (mDefaultScreen != null)
			{
				// The default screen is drawn enabled, then its earlier enabled state is restored.
				bool tmp_grabz = mDefaultScreen.isEnabled();
				mDefaultScreen.setEnabled(true);
				mDefaultScreen.draw(g);
				mDefaultScreen.setEnabled(tmp_grabz);
			}
			else
			{
				g.setColor(0x000000);
				g.fillRect(0, 0, mTiledMap.mViewWidth, mTiledMap.mViewHeight);
			}
			g.setColor(oldColor);
			
			return true;
		}
		
		public virtual void  drawAirway(Graphics g, int x, int y, bool ex)
		{
			int x_diff = (mXAirway - MapComponentAdapter.getXAnchor());
			int y_diff = (mYAirway - MapComponentAdapter.getYAnchor());
			
		    // Only need to draw if ...
			if (
                // the location is out of the current view...
                x_diff < 0 || x_diff > mWidth ||
                y_diff < 0 || y_diff > mHeight ||
                mAlways)
			{
				// The arrow is drawn only when the target lies outside the visible area, unless
				// mAlways forces it.
				float localScale = getScale();
				
				if (mArrowMode)
				{
				    // Draw an arrow from the current position to the airway position
					g.setColor(MapSymbols.COLOR_BLUE);
					mXY[0] = x_diff;
					mXY[1] = y_diff;
					if (!ex)
						transform(mXY);
					MapSymbols.drawLine(g, x, y, mXY[0], mXY[1], MapSymbols.TRACK_PEN_SIZE);
				}
				else
				{
					float diffX = x_diff - x;
					float diffY = y_diff - y;
					double dist = System.MathJava.sqrt(diffX * diffX + diffY * diffY);
					// The arrow length is capped at 48% of the width, and at two thirds of the
					// distance. For example, a width of 480 at scale 1 gives maxD 230.4; at a
					// distance of 150 the arrow is 100 long.
					float maxD = (float) (mWidth * 0.48) / localScale;
					float furtherstDrawableDist = (float) System.MathJava.min(maxD, dist * 0.667f);
					//--------------------------------------
					
					if (dist > 0 && furtherstDrawableDist > 100 / localScale)
					{
						// The difference is turned into a unit direction; (tmpX, tmpY) is its
						// perpendicular, used to spread the arrowhead.
						diffX /= (float) dist;
						diffY /= (float) dist;
						float tmpX = - diffY;
						float tmpY = diffX;
						// The arrowhead barbs lie 10% of maxD back from the tip and 10% of maxD to
						// each side.
						float mod = 0.1f * maxD;
						float l = furtherstDrawableDist;
						//--------------------------------
						
						int[] xs = new int[12];
						
						// There are six points: centre, tip, barb, tip, barb, tip. The path
						// returns to the tip after each barb.
						xs[0] = x;
						xs[1] = y;
						mXY[0] = (int) (x + (diffX * furtherstDrawableDist));
						mXY[1] = (int) (y + (diffY * furtherstDrawableDist));
						if (!ex)
							transform(mXY);
						xs[2] = mXY[0];
						xs[3] = mXY[1];
						
						xs[6] = mXY[0];
						xs[7] = mXY[1];
						
						xs[10] = mXY[0];
						xs[11] = mXY[1];
						
						float xx;
						float yy;
						
						int angle = MapUtil.getAngle(x, y, mXY[0], mXY[1]);
						xx = diffX * (l - mod) + tmpX * mod;
						yy = diffY * (l - mod) + tmpY * mod;
						mXY[0] = (int) (x + xx);
						mXY[1] = (int) (y + yy);
						if (!ex)
							transform(mXY);
						xs[4] = mXY[0];
						xs[5] = mXY[1];
						
						xx = diffX * (l - mod) - tmpX * mod;
						yy = diffY * (l - mod) - tmpY * mod;
						mXY[0] = (int) (x + xx);
						mXY[1] = (int) (y + yy);
						if (!ex)
							transform(mXY);
						xs[8] = mXY[0];
						xs[9] = mXY[1];
						
						MapSymbols.drawPath(g, xs, 6, MapSymbols.COLOR_BLUE, (int) (MapSymbols.TRACK_PEN_SIZE / localScale));
						
						
						//DRAW DISTANCE AND BEARING
						if (mDesc != null)
						{
							pelvabex.location.Coordinate point = getLocation();
							pelvabex.location.Coordinate point2 = mDesc.toCoordinate(mXAirway, mYAirway);
							
							if (point != null && point2 != null)
							{
								//workaround for getting KM in a normal distance
								double distToSrc = (pelvabex.util.MathUtil.round(point.distance(point2)/100.0)/10.0);
								int bearingToTrgt = pelvabex.util.MathUtil.round(point.azimuthTo(point2));
								
								java.lang.StringBuffer buf = new java.lang.StringBuffer();
								buf.append(distToSrc);
                                buf.append(" ");
								buf.append(pelvabex.lang.StringTable.mKilometerShort);
								buf.append(" ");
								buf.append(bearingToTrgt);
								buf.append("°");
								
								java.lang.StringBuffer text = new java.lang.StringBuffer();
								text.append(pelvabex.lang.StringTable.mDestinationPointIn);
								text.append(" ");
								text.append(buf);
								
								//override status
								pelvabex.apps.common.Application.getInstance().getGui().setInfoPaneText(text.ToString(), 1);
								// For angles between 90 and 270 the text is turned by 180 degrees
								// and moved to the other side of the line, so it is never drawn
								// upside down.
								if (90 < angle && angle < 270)
								{
									angle += 180;
									xx = diffX * 0.1f + tmpX * 0.1f;
									yy = diffY * 0.1f + tmpY * 0.1f;
								}
								else
								{
									xx = diffX * 0.1f - tmpX * 0.1f;
									yy = diffY * 0.1f - tmpY * 0.1f;
								}
								
								mXY[0] = (int) (x + xx * maxD);
								mXY[1] = (int) (y + yy * maxD);
								
								if (!ex)
									transform(mXY);
								
								// The text size follows the screen size. For example, 320 + 480 at
								// scale 1 gives 800 / 50 = 16.
								int txtScale = (int) ((mWidth + mHeight) / (50 * localScale));
								pelvabex.gui.GraphicsEx.drawString(g, buf.ToString(), txtScale, mXY[0], mXY[1], angle, javax.microedition.lcdui.Graphics.HCENTER | javax.microedition.lcdui.Graphics.VCENTER);
							}
						}
					}
				}
			}
		}
		
		public override System.String ToString()
		{
			return "Map";
		}
		
		public override bool useMapAnchor()
		{
			return true;
		}
	}
}
