/*
 * Drives a 2D map canvas that opens map descriptors and atlases into one shared map instance,
 * draws track, trace, POI and reticle layers over it, and routes each input event to whichever
 * component is the current action component. Pointer, gesture and key handlers use getActionComp()
 * to choose between starting key-repeat tasks, panning or flinging the map through animations, and
 * passing events on to the menu, logo or track pane. openMap and the zoom methods cooperate
 * through the atlas's current map index, and OpenZoomThread and ZoomInThread reopen a map and then
 * adjust the scale. Opening, closing and track changes share mClosed, mNoLocUpdate and mThCounter,
 * and wait under the instance lock for the mThCounter count to drain before they touch map state.
 * Nested classes hold the animations, map notifications, menus and dialog return handlers, and
 * each keeps a reference back to the canvas.
 */
namespace pelvabex.map
{
	using System;
	using apps.common;
	using gui;
	using io;
	using location;
	using track;
	using nms;
	using util;
	using javax.microedition.lcdui;

	public abstract class MapCanvas2D : MapCanvas
	{
		/// <summary>
		/// Fetcher for the next map, created in the copy constructor; close clears its mMaps list,
		/// and CanvasMap.notify sets its mLocation and starts it.
		/// </summary>
		public MapCanvas.NextMap mNextMap;
		/// <summary>
		/// Allows only one location or pan animation at a time: it is set when an animation starts
		/// and cleared again only in that animation's release().
		/// </summary>
		public bool mInSetLocationAnimation;
		/// <summary>
		/// Two-element array holding the x and y of the last pointer release that reached the end
		/// of pointerReleased, after any orientation remapping.
		/// </summary>
		public int[] mLastReleasedLocation;
		/// <summary>
		/// Re-entrancy guard for immediatelyRepaint: while it is true, a nested call returns
		/// without repainting.
		/// </summary>
		public bool exit;
		/// <summary>
		/// track object to be recorded </summary>
		public pelvabex.track.Track mCurrentlyRecordingTrack;

		/// <summary>
		/// constructor
		/// </summary>
		public MapCanvas2D() : this((MapCanvas) null)
		{
			// The default constructor first runs the copy constructor with null, so members and
			// the NMS menu exist before the key-repeat timer is created here.
			mKeyRepeatedTimer = new java.util.Timer();
		}

		/// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="other"> src object to copy </param>
		public MapCanvas2D(MapCanvas other) : base(other)
		{
			// Must run before the NMS menu is built, because it resets the animation guard, the
			// release buffer and the repaint guard that later handlers read.
			initMembers();
			mNextMap = new MapCanvas.NextMap(this);
			initNMSMenu();
		}

		/// <summary>
		/// executes selected menu action
		/// </summary>
		/// <param name="cmd"> action </param>
		/// <returns> value </returns>
		public override object execute(IAppCommand cmd)
		{
			//process own menu items, otherwise forward calls to mMenu instance
			if (cmd == mCmdZoomIn)
			{
				// Each command is compared by reference against the canvas's own command objects;
				// any other command falls through and null is returned.
				zoomIn();
			}
			else if (cmd == mCmdZoomOut)
			{
				zoomOut();
			}
			else if (cmd == mCmdSpurOnOff)
			{
				// Toggles the trace layer and repaints so the change shows at once.
				mTrackDisplay.setEnabled(!mTrackDisplay.isEnabled());
				repaint();
			}
			else if (cmd == mCmdToggleReticle)
			{
				enableReticle(!mReticle.isEnabled());
				repaint();
			}
			else if (cmd == mCmdRequestRotation)
			{
				((Map) mMap).requestRotation();
			}

			// Every branch returns null, so callers get no result value from any command.
			return null;
		}

		public override void toggleTrackStepMode()
		{
			// Runs one step of a cycle. An editable track flips both selectable and expand mode
			// together. A selectable track leaves step mode and restores the reticle state saved
			// when step mode was entered. Any other enabled track enters step mode. A disabled
			// track hands focus to the menu.
			if (mTrack.isEnabled())
			{
				if (mTrack.isEditable())
				{
					mTrack.setSelectable(!mTrack.isSelectable());
					mTrack.setExpandMode(!mTrack.isExpandMode());
				}
				else if (mTrack.isSelectable())
				{
					// mPreReticleState was recorded on entry to step mode, so the reticle returns
					// to its state from before stepping; the satellite display is turned on again
					// only when the reticle comes back.
					if (mPreReticleState == true)
					{
						setActionComp(mReticle);
						mInfoPane.setSatelliteEnabled(true);
					}
					else
					{
						setActionComp(mMap);
					}
					mReticle.setEnabled(mPreReticleState);
					mTrack.setSelectable(false);
				}
				else
				{
					// Saves the reticle state before disabling it, so the selectable branch above
					// can restore it later.
					mPreReticleState = mReticle.isEnabled();
					mReticle.setEnabled(false);
					mTrack.setSelectable(true);
					// next() followed by previousInfo() moves to a neighbouring point and back,
					// leaving the pane on its current point before it is marked as the current
					// location.
					mTrack.next();
					mTrack.previousInfo();
					mTrack.setCurrentLocation(true);
					setActionComp(mTrack);
				}
			}
			else
			{ //step mode isn't enabled
				setActionComp(mMenu);
			}
		}

		public override bool hasErrDistance()
		{
			// A canvas whose track pane does not exist yet reports no error distance instead of
			// failing.
			if (mTrack == null)
			{
				return false;
			}
			return mTrack.hasErrDistance();
		}

		//-------------------------------------------------------
		//---------------------- public (MapCanvas)----------------------------

		/// <summary>
		/// updates width,height and free gui space
		/// </summary>
		public override void initSize()
		{
			base.initSize();

			// When there is no map or the canvas is closed, the adapter is sized to the canvas
			// with no map attached.
			if (mMap == null || mClosed == true)
			{
				MapComponentAdapter.init(getWidth(), getHeight(), null);
			}

			// Enabling the reticle again re-runs its setup so it fits the new size; a disabled
			// reticle is left alone.
			if (mReticle.isEnabled())
			{
				enableReticle(true);
			}
		}

		public virtual void configureTrackDisplay()
		{
			// Defaults to visible, so an unreadable property or a value other than 0, 1 or 2
			// leaves the trace shown.
			bool visible = true;

			try
			{
				int autoType = PropertyManagerMe.getInstance().getPropertyInt("auto track mode");
				switch (autoType)
				{
					case 0:
						visible = false;
						break;
					case 1:
						// Mode 1 shows the trace only while no track is loaded: a missing pane or
						// a pane with a null track makes it visible, a loaded track hides it.
						visible = mTrack == null || mTrack.getTrack() == null;
						break;
					case 2:
						visible = true;
						break;
				}
			}
			catch (Exception)
			{
			}

			mTrackDisplay.setEnabled(visible);
		}

		/// <summary>
		/// opens and show nms dialog
		/// </summary>
		public override void showNms(Coordinate c)
		{
			// The dialog gets a return handler that sets the canvas back as the full-screen
			// display when the dialog hides.
			MapCanvas2D that = this;
			NmsSendDialog d = NmsSendDialog.create(new NmsDialogReturn(that), c);

			d.showDisplayable();

			// Leaves track selection mode, so the track pane does not stay in selection while the
			// dialog is open.
			if (mTrack != null)
			{
				mTrack.setSelectable(false);
			}
		}

		//-------------------------------------------------
		//-------------- map activity

		public override string getName()
		{
			return null;
		}

		public override string getInfo()
		{
			return null;
		}

		public override int getId()
		{
			return 0;
		}

		public override bool openPerspective()
		{
			// Stays null unless the 3D map lookup succeeds; the check further down turns a null or
			// empty result into an info message and a false result.
			MapDescriptorBase[] maps = null;
			try
			{
				// Any exception from these checks, such as a non-numeric SdkVersion property,
				// leads to the false return in the catch block.
				bool unsupported = java.lang.IntegerJava.parseInt(Application.getInstance().getMidletProperty("SdkVersion")) <= 7;
				bool unsufficentScreenSize = GuiMaster.This.getHeight() < 270 || GuiMaster.This.getWidth() < 270;
				bool unsupportedHardware = unsupported || unsufficentScreenSize || !PhoneInfo.hasCpuFeature("vfp");
				// check whether perspective mode is supported
				if (unsupportedHardware || "true".Equals(PropertyManagerMe.getInstance().getProperty("perspective")))
				{
					GuiMaster.PERSPECTIVE_VIEW = true;
					GuiMaster.getInstance().initPerspective();
					// Setting the reticle to its own current state re-runs its setup for the new
					// view mode.
					mReticle.setEnabled(mReticle.isEnabled()); // hack to ensure correct values
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
			// get 3dmap
			try
			{
				// Display format 2 is refused with an info message before any map lookup is made.
				if (PropertyManagerMe.getInstance().getPropertyInt("disp.format") == 2)
				{
					AlertBox.showInfo2("Info - ", "Die 3D Karte kann nur mit der Displayausrichtung Hoch oder Quer verwedet werden jedoch nicht mit Sensor.");
					return false;
				}

				// Asks for maps of type 131 and filters them against the current point; the first
				// match is opened at that point.
				maps = MapAtlas.filterMaps(MapAtlas.getMaps(131), MapCanvas.mCurrentPoint);
			}
			catch (Exception e1)
			{
				ExceptionEx.printStackTrace(e1);
			}
			if (maps != null && maps.Length > 0)
			{
				Application.getInstance().openMap(maps[0], MapCanvas.mCurrentPoint);
			}
			else
			{
				AlertBox.showInfo2("Info - ", "keine Netz 3D Karte vorhanden,\nbitte unter Karten 'Netz-Karten' laden");
				return false;
			}

			return true;
		}

		public override bool closePerspective()
		{
			// Clears the global perspective flag; drawMap reads it on every frame.
			GuiMaster.PERSPECTIVE_VIEW = false;
			mReticle.setEnabled(mReticle.isEnabled()); // hack to ensure correct values
			return true;
		}

		//-------------------------------------------------------
		private void initMembers()
		{
			// Resets the animation guard, the release buffer and the repaint guard to their
			// starting values.
			mInSetLocationAnimation = false;
			mLastReleasedLocation = new int[2];
			exit = false;
		}

		public virtual void setLocationAnimated(int dest_x, int dest_y)
		{
			MapCanvas2D that = this;
			// A second request while an animation runs is dropped instead of queued.
			if (mInSetLocationAnimation)
			{
				return;
			}
			mInSetLocationAnimation = true;

			int px = mMap.getXLocation();
			int py = mMap.getYLocation();
			// The scale is captured here and passed to the animation, which divides the x and y
			// distances by it on every frame.
			int s = getScale();
			Map m = (Map) mMap;
			// disable poi display, since during location animation hotspot positions aren't accurate
			mPoiDisplay.setEnabledAnchor(false);
			Animation p = new LocationAnimation(0, 0, 0, 0, 40, 600, 2, true, m, py, dest_y, px, dest_x, s, that);


			// The adapter takes over driving the animation; the method returns at once without
			// waiting for it.
			MapComponentAdapter.setAnimation(p);
		}

		public virtual void moveAnimated(float dx, float dy, float xs, float ys)
		{
			MapCanvas2D that = this;
			if (mInSetLocationAnimation)
			{
				return;
			}
			mInSetLocationAnimation = true;
			mPoiDisplay.setEnabledAnchor(false); // disable poi display, since during location animation hotspot positions aren't accurate
			// Picks the axis with the larger drag distance. For example, dx=30 and dy=-10 compare
			// 900 with 100, so x leads.
			bool xFirst = dx * dx > dy * dy;
			// Speed is 0.7 times the pointer speed on the leading axis, capped at 2, then divided
			// by the map scale. For example, xs=1.0 at scale 1 gives 0.7, while xs=4.0 gives 2.8,
			// which is over the cap, so the speed becomes 2/scale.
			float speed = (((xFirst) ? xs : ys) * 0.7f > 2.0f) ? 2.0f / mMap.getScale() : ((((xFirst) ? xs : ys) * 0.7f / mMap.getScale()));
			int py = mMap.getYLocation();
			int px = mMap.getXLocation();
			// Starting 30 time units in the past makes the first frame begin partway along the
			// motion curve instead of at zero.
			long startTime = Animation.time() - 30; //the current time minus time elapsed between press and release event
			Animation p = new PanAnimation(0, 0, 0, 0, 30, 600, 2, true, xFirst, speed, py, px, startTime, dy, dx, that);

			MapComponentAdapter.setAnimation(p);
		}

		/// <summary>
		/// checks distance between two points, used to prevent invalid input from quick tapping and shifting with finger
		/// </summary>
		/// <param name="last_posX"> </param>
		/// <param name="last_posY"> </param>
		/// <param name="x"> </param>
		/// <param name="y"> </param>
		/// <param name="threshold"> </param>
		/// <returns> </returns>
		public virtual bool checkPointerDistance(int last_posX, int last_posY, int x, int y, int threshold)
		{
			// Both axes must differ by less than the threshold. With threshold 20, a press at
			// (100,100) and a release at (115,90) count as a tap, while a release at (125,100)
			// does not.
			if (MathJava.abs(last_posX - x) < threshold && MathJava.abs(last_posY - y) < threshold)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Processes the given gestures and initiates a key repeated task.
		/// </summary>
		/// <param name="comp"> the used UI-component instance </param>
		/// <param name="gesture"> the gesture to process </param>
		public virtual void processGesture(Component comp, int gesture)
		{
			// While releases are being ignored, for example after a drag or a menu switch,
			// gestures start no repeat task.
			if (!mIngnorReleased)
			{
				// A track pane that is editable or selectable handles input itself, so only a
				// plain track, the map or the reticle gets repeated movement.
				if (comp == mReticle || comp == mMap || (comp == mTrack && !mTrack.isEditable() && !mTrack.isSelectable()))
				{
					startKeyRepeatedTask(gesture, 750);
				}
			}
		}

		public override void pointerGesture(int gesture)
		{
			Component comp = getActionComp();

			switch (gesture)
			{
			case 3:
				processGesture(comp, gesture);
				break;
			case 4:
				processGesture(comp, gesture);
				break;
			case 8:
				processGesture(comp, gesture);
				break;
			case 2:
				processGesture(comp, gesture);
				break;
			case 1:
				// With click events on, a type 1 gesture opens the menu when the menu is not
				// focused and ignores the next release; when the menu is already focused it only
				// records that a click happened.
				if (hasPointerClickEvents())
				{
					if (mMenu != getActionComp())
					{
						mIngnorReleased = true;
						mMenu.showHidePopup(false);
						setActionComp(mMenu);
						Executor.exec(this);
					}
					else
					{
						mClickEvent = true;
					}
					break;
				}

				// Unlike the other gesture types, type 1 does not start a repeat task when the
				// reticle is the action component.
				if (comp == mMap || (comp == mTrack && !mTrack.isEditable() && !mTrack.isSelectable()))
				{
					startKeyRepeatedTask(gesture, 750);
				}
				break;
			}
		}

		public override bool pointerReleased(int x, int y)
		{
			// Events the base class consumes stop here.
			if (base.pointerReleased(x, y))
			{
				return true;
			}

			Component comp = getActionComp();

			// Turns POI hotspots back on, since dragging and animations disable them.
			if (mPoiDisplay != null)
			{
				mPoiDisplay.setEnabledAnchor(true);
			}

			// A true result means a repeat task was running and has been stopped, so the release
			// ends that repeated movement instead of acting as a tap.
			bool ok = stopKeyRepeatedTask();

			if (ok || mIngnorReleased)
			{
				mIngnorReleased = false;
				// Only a release after a drag can start a fling: a pointer speed above 0.1 on
				// either axis pans the map further in the drag direction.
				if (!ok && mMap != null && comp == mMap)
				{
					//check map panning
					float xs = MathJava.abs(pointerXSpeed());
					float ys = MathJava.abs(pointerYSpeed());
					if (xs > 0.1f || ys > 0.1f)
					{
						//start panning animation
						float dx = x - mLastPointerPressedLocationX;
						float dy = y - mLastPointerPressedLocationY;
						moveAnimated(dx, dy, xs, ys);
					}
				}
				return true;
			}

			//reset map info bar only if not menu key pressed
			if (comp != mMenu)
			{
				// When the info pane handles the release, the method returns false and skips every
				// later step.
				if (mInfoPane.pointerReleased(x, y) == true)
				{
					return false;
				}
			}

			if (comp != null)
			{
				if (comp == mMenu)
				{
					// The menu takes the release when click events are off, or when the click
					// gesture has already arrived.
					if (!hasPointerClickEvents() || mClickEvent)
					{
						if (comp.pointerReleased(x, y))
						{
							requestDisableMenu();
							repaint();
							return true;
						}
					}
				}

				if (mMap != null)
				{
					if (comp == mMap || comp == mReticle)
					{
						// A release within 20 of the press counts as a tap; a longer movement goes
						// to the else branch.
						if (checkPointerDistance(mLastPointerPressedLocationX, mLastPointerPressedLocationY, x, y, 20))
						{
							int oldX = x;
							// Maps the screen coordinates into the map's unrotated frame for
							// orientation values 7, 5 and 6. For example, under 5 a tap at (10,20)
							// on a 240x320 view becomes (230,300); other values leave the point
							// unchanged.
							switch (Compass.getOrientation())
							{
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

							if (mPoiDisplay.isWaypointSelectedAndClicked(x, y))
							{
								mPoiDisplay.requestShowWaypoint();
							}
							else
							{
							    // A tap that hits no waypoint centres the map on the tapped point
							    // with an animation, but only while the reticle is off and a
							    // descriptor is loaded.
							    if (!mReticle.isEnabled() && mDesc != null)
							    {
							        setLocationAnimated(MapComponentAdapter.getXAnchor() + x, MapComponentAdapter.getYAnchor() + y);
							    }
							}
						}
						else
						{
							// After a longer movement the map component receives the release
							// itself, while the reticle is switched off.
							if (comp == mMap)
							{
								//short key repeated pressed
								comp.pointerReleased(x, y);
							}
							else if (comp == mReticle)
							{
								//short key repeated pressed
								enableReticle(false);
							}
						}
					}
				}

				if (comp == mTrack)
				{
					comp.pointerReleased(x, y);
				}

				mLastReleasedLocation[0] = x;
				mLastReleasedLocation[1] = y;
				// Schedules the canvas on the executor to process the new state.
				Executor.exec(this);

			}
			return true;
		}

		public override void pointerPressed(int x1, int y1, int x2, int y2)
		{
			// Only the map or reticle can start a logo zoom; other action components ignore the
			// multi-touch press.
			Component comp = getActionComp();

			if (mMap != null)
			{
				if (comp == mMap || comp == mReticle)
				{
					// The POI, track and trace enabled flags are cleared only for the logo check
					// and image capture, then restored below whatever the outcome.
					bool poiStatus = mPoiDisplay.mEnabled;
					bool trackStatus = mTrack.mEnabled;
					bool trackDisplayStatus = mTrackDisplay.mEnabled;
					mPoiDisplay.mEnabled = false;
					mTrack.mEnabled = false;
					mTrackDisplay.mEnabled = false;
					//check if the map logo was pressed
					if (mLogo != null && mLogo.hasPointerDiv(x1, y1, x2 ,y2))
					{
						// Without a temporary image no zoom animation is set up and the action
						// component stays unchanged.
						Image img = ((Map) mMap).getTmpImage(1, false, mLogo.mAnimation.mImg, false);
						if (img != null)
						{
							mLogo.mHasAnimation = true;
							mLogo.setCallback(mLogoDelay);
							float[] zs = getCurrentMapScales();
							// Stores the current scale and map index, so the logo animation starts
							// from the current view and can report a chosen index back through
							// mMapIdx.
							mLogo.mPreScale = getScale();
							mLogo.mMapIdx = getCurrentMapIdx();
							mLogo.setAnimation(img, zs);
							setActionComp(mLogo);
							mLogo.pointerPressed(x1, y1, x2, y2);
						}
					}
					mPoiDisplay.mEnabled = poiStatus;
					mTrack.mEnabled = trackStatus;
					mTrackDisplay.mEnabled = trackDisplayStatus;
				}
			}
		}

		public override void pointerReleased(int x1, int y1, int x2, int y2)
		{
			Component comp = getActionComp();

			//abort the current short key repeat task if that runs
			stopKeyRepeatedTask();
			// A multi-touch release always clears the ignore flag, so the next single release is
			// handled normally.
			mIngnorReleased = false;

			if (comp == mLogo)
			{
				mLogo.pointerReleased(x1, y1, x2, y2);
				//open requested map idx
				openZoom(mLogo.mMapIdx);
			}
		}

		public override void pointerDragged(int x1, int y1, int x2, int y2)
		{
			// Multi-touch drags go straight to the logo component, whichever component is active.
			mLogo.pointerDragged(x1, y1, x2, y2);
		}

		public override bool pointerPressed(int x, int y)
		{
			return base.pointerPressed(x, y);
		}

		public override bool pointerDragged(int x, int y)
		{
			Component comp = getActionComp();

			// The menu always consumes drags; if it does not handle the drag itself and the
			// pointer is more than 2500 from the press by calcDis, the menu is closed.
			if (comp == mMenu)
			{
				if (!comp.pointerDragged(x, y) && 2500 < pelvabex.util.MathUtil.calcDis(mLastPointerPressedLocationX, mLastPointerPressedLocationY, x, y))
				{
					requestDisableMenu();
				}
				return true;
			}

			if (comp == mHotMenu)
			{
				// Dragging out of the hot menu area closes it and gives focus back to the
				// component that had it before.
				if (!mHotMenu.contains(x, y))
				{
					mHotMenu.setEnabled(false);
					setActionComp(mPrevActionComp);
				}
			}

			if (mInfoPane.contains(x, y) == false)
			{
				if (comp == mMap || comp == mTrack)
				{
					//disable poi display during panning, since otherwise hotspots may be dislocated
					mPoiDisplay.setEnabledAnchor(false);

					// The map or track handles the drag only when the scale overlay's contains
					// result is 0. A handled drag farther than 2500 from the press stops any
					// repeat task and ignores the next release, so pointerReleased checks for a
					// fling instead of a tap.
					if (mScaleOverlay.contains(x, y) == 0 && comp.pointerDragged(x, y) && 2500 < pelvabex.util.MathUtil.calcDis(mLastPointerPressedLocationX, mLastPointerPressedLocationY, x, y))
					{
						if (mKeyRepeatedTask != null)
						{
							stopKeyRepeatedTask();
						}
						mIngnorReleased = true;
					}
					return true;
				}

			}
			return false;
		}

		public override void enableReticle(bool f)
		{
			// On a closed canvas the only effect is enabling the satellite display.
			if (!mClosed)
			{
				mMenu.showHidePopup();
				mHotMenu.setEnabled(false);

				// Switching is allowed once valid location data exists, or to turn off a reticle
				// that is already on.
				if ((mValidDataExists) || mReticle.isEnabled())
				{
					// A true argument, or a missing map, takes the else branch and enables the
					// reticle.
					if (!f && mMap != null)
					{
						mReticle.setEnabled(false);
						setActionComp(mMap);
						mInfoPane.setSatelliteEnabled(false);
						mTrack.setCurrentIdx(0);
						Map map = (Map) mMap;
						// always reset rotation upon model position updates
						int orientation = Compass.getOrientation();

						// Any orientation other than 4 is first applied to the rotation cross and
						// then reset to 4, before the anchor is set up again.
						if (orientation != 4)
						{
							MapSymbols.ROT_CROSS.init(orientation, 4, map);
							// reset rotation to NONE so that setLocation works correctly
							Compass.setOrientation(4);
						}
						map.initAnchor();
					}
					else
					{
						setActionComp(mReticle);
						mInfoPane.setSatelliteEnabled(true);
						// Registers the canvas for location updates whenever the reticle takes
						// focus.
						LocationProvider.This.addLocationListener(This);
					}
					// Records the resulting reticle state for toggleTrackStepMode to restore.
					mPreReticleState = mReticle.isEnabled();
				}
				else
				{
					// Without valid data, the logo's map info is shown and the next release is
					// ignored, so the tap that triggered this is not treated as a map tap.
					mIngnorReleased = true;
					mLogo.setMapInfo(true);
					mLogo.setEnabledAnimation(false);
					mInfoPane.setSatelliteEnabled(true);
					setActionComp(mLogo);
				}
				// Every path on an open canvas ends track selection mode.
				mTrack.setSelectable(false);
			}
			else
			{
				mInfoPane.setSatelliteEnabled(true);
			}
		}

		public override void initNMSMenu()
		{
			MapCanvas2D that = this;

			if (mNmsSupport)
			{
				// Menu item 5 holds the emergency submenu; it is created and attached once and
				// then reused on later calls.
				WmMenuList emergencyMenu = (WmMenuList) mMenu.getItem(5).getMenu();
				if (emergencyMenu == null)
				{
					emergencyMenu = new EmergencyMenuList(that);
					mMenu.getItem(5).setMenu(emergencyMenu);
				}

				try
				{
					NMS[] nms_list = NMS.load(NMS.TYPE_TEMPLATE);
					// Existing entries are removed only when the list reports a selection, so an
					// empty list is not cleared.
					if (emergencyMenu.getSelectedIndex() != -1)
					{
						emergencyMenu.removeAll();
					}

					if (nms_list != null)
					{
						for (int i = 0; i < nms_list.Length; i++)
						{
							// Only stored templates that are also marked as emergencies are
							// listed, each carrying its NMS object as context.
							if (nms_list[i].isTemplate() && nms_list[i].isEmergency())
							{
								emergencyMenu.@add(Icons.getIcon("a_enms.png"), nms_list[i].getName(), nms_list[i]);
							}
						}
					}

					// With no template listed, an entry with null context is added in first place;
					// EmergencyMenuList treats index 0 with null context as the emergency dialog.
					if (emergencyMenu.getSelectedIndex() == -1)
					{
						emergencyMenu.@add(Icons.getIcon("a_enms.png"), "Hilferuf erstellen", null);
					}

					// These two entries are always added last, and EmergencyMenuList relies on
					// that order: the last one opens NMS management and the one before it sends
					// the position.
					emergencyMenu.@add(Icons.getIcon("a_nms.png"), "Position versenden", null);
					emergencyMenu.@add(Icons.getIcon("file.png"), "NMS Verwaltung", null);
				}
				catch (Exception ex)
				{
					Log.logErrorNoUi("NMS not found!", ex);
				}
				// The list is resized even when loading the templates failed.
				emergencyMenu.doItemAutoSize();
			}
			else
			{
				// Without NMS support, flag 1 of menu item 5 is cleared.
				mMenu.clearFlag(5, 1);
			}
		}

		/// <summary>
		/// requests a (re-) download of map tiles in a certain background thread
		/// </summary>
		/// <param name="atlas"> a tile based map atlas </param>
		/// <param name="curMapIdx"> the index of the requested map scale </param>
		public virtual bool requestDownloadTileds(MapAtlas atlas, int curMapIdx, Track trk)
		{
			// Passes the track, true and 3000 to the loader and returns its result; the download
			// itself runs in the background.
			return MapLoader.downloadTrackTiledsAsync(atlas, curMapIdx, trk, true, 3000);
		}

		public override void zoomIn()
		{
			MapCanvas2D that = this;
			int scale = getScale();
			// only if we are not in perspective view
			if (scale < 4 && mDescBase is MapAtlas)
			{
				MapAtlas atlas = (MapAtlas) mDescBase;
				int idx = atlas.getCurrentMapIdx();
				ThreadLight trd = new ZoomInThread("Open Zoom Map", atlas, scale, that);
				// For a tiled atlas, tiles for the next finer map index (idx - 1) are requested
				// before the zoom runs, provided that index exists.
				if (idx > 0 && (atlas.mType & 8) != 0)
				{
					requestDownloadTileds(atlas, idx - 1, getTrack());
				}
				trd.run();
			}
		}

		public override void zoomOut()
		{
			if (getScale() > 1)
			{
			    // Halves the scale while it is above 1, for example 4 to 2. Only at scale 1 does
			    // zooming out switch the atlas to the next map index.
			    setScale(getScale() / 2);
			}
			else
			{
			    // on hybrid map, step down in resolution
			    if (mDescBase is MapAtlas)
			    {
			        MapAtlas atlas = (MapAtlas) mDescBase;
			        int old_idx = atlas.getCurrentMapIdx();
			        if ((atlas.mType & 8) != 0)
			        {
			            atlas.incCurrentMapIndex(1);
			            openMap(true, atlas.getMapDescriptor(), getLocation(), 1);
			            // The menu index counts from the other end of the atlas. For example, 5
			            // maps with current index 1 give 5 - 1 - 1 = 3.
			            mMenu.zoomIdx(atlas.size() - atlas.getCurrentMapIdx() - 1);
			        }
			        else if (Permissions.getPERMISSION_ZOOM_BIGGER_THAN_TWO(old_idx + 1, true))
			        {
			            atlas.incCurrentMapIndex(1);
			            openMap(true, atlas.getMapDescriptor(), getLocation(), 1);
			            mMenu.zoomIdx(atlas.size() - atlas.getCurrentMapIdx() - 1);
			        }
			    }
			}
		}

		public override bool openZoom(int idx)
		{
			MapCanvas2D that = this;
			if (mDescBase is MapAtlas)
			{
				MapAtlas atlas = (MapAtlas) mDescBase;
				int old_idx = atlas.getCurrentMapIdx();

				// create invokation which needs to be run
				ThreadLight trd = new OpenZoomThread(idx, atlas, that);

				// Tiled atlases download tiles for non-negative indices. Negative indices mean a
				// scale factor at index 0, so they skip the download.
				if ((atlas.mType & 8) != 0)
				{ // tiled map atlas
					if (idx >= 0)
					{
						requestDownloadTileds(atlas, idx, getTrack());
					}
				}
				else
				{ // vector map
					// Moving to a higher index on a vector atlas without permission returns false
					// before any thread starts.
					if (old_idx < idx && Permissions.getPERMISSION_ZOOM_BIGGER_THAN_TWO(idx, true) == false)
					{
						return false;
					}
				}

				// The thread does the setScale and openMap work; openZoom returns true as soon as
				// the thread is started, and also returns true when the base is not an atlas.
				trd.start();
			}
			return true;
		}

		public override void initHotMenu()
		{
			// The track and statistics items are always shown, 3D only on an open canvas, and
			// night, sensor and compass are always hidden.
			MapCanvas.mHotTrack.setEnabled(true);
			MapCanvas.mHotStat.setEnabled(true);
			MapCanvas.mHot3D.setEnabled(!mClosed);
			MapCanvas.mNight.setEnabled(false);
			MapCanvas.mSensor.setEnabled(false);
			//hot menu updates
			MapCanvas.mCompass.setEnabled(false);
			mHotMenu.initSize();
		}

		//-----------------------------------------------------
		//------- internal use (MapCanvas2D)
		public override bool openMap(bool internal2, MapDescriptorBase dc, Coordinate point, int dscale)
		{
			MapCanvas2D that = this;
			setFg(null);
			// A true result from lockOpen means another open holds the lock, so this call returns
			// false without changing anything.
			if (lockOpen(true) == true)
			{
				return false;
			}

			MapCanvas.mHot3D.setEnabled(true);
			mHotMenu.initSize();
			mLogo.setLogo(null, null);
			MapDescriptor curMD = null;
			bool isIdenticalAtlas = false;
			bool prev_valid = mValidDataExists;
			// Saved before mDescBase may be replaced by the new atlas.
			mPrevDescBase = mDescBase;

			if (dc is MapDescriptor)
			{
				curMD = (MapDescriptor) dc;
			}
			else if (dc is MapAtlas)
			{
				// check if both atlases are identical
				if (mDescBase != null && dc.getName().Equals(mDescBase.getName()))
				{
					isIdenticalAtlas = true;
				}

				// clear current loadable map for easy/fast switching raw/satellite/..., it will be set again after reticle was enabled
				if (mCurrentPoint == null && point == null)
				{
					((MapAtlas) dc).setCurrentMapIdx(999999);
				}
				mDescBase = (MapAtlas) dc;
				curMD = mDescBase.getMapDescriptor();
			}
			else
			{
				return false;
			}

			MapCanvas canvas = this;
			// Track points have their pixel position computed against the new descriptor before
			// they are used for positioning.
			if (point is pelvabex.track.TrackPoint)
			{
				pelvabex.track.TrackPoint tp = (pelvabex.track.TrackPoint) point;
				Track.fillPixelPos(tp, curMD);
			}

			// The full reopen runs only when the descriptor differs from the loaded one; otherwise
			// the else branch at the end only moves the map.
			if (!curMD.Equals(mDesc))
			{
				Image openAnimationImage = null;
				float ddsc = 0.0f;
				mInfoPane.setText(null, 1);

				// An external open resets scales, valid data, menu and reticle, while an internal
				// open, such as a zoom step, keeps them.
				if (!internal2)
				{
					mScales = null;
					mValidDataExists = false;
					mMenu.setEnabled(false);
					mReticle.setEnabled(false);
					MapComponentAdapter.initScale();
				}
				else
				{
					if (mLogo.mAnimation != null)
					{
						// A scale animation runs only when the descriptor difference is outside
						// 0.7 to 1.3. For example, a result of 2.0 animates, while 1.1 does not.
						ddsc = (float) mDesc.getDiff(curMD);
						if (ddsc > 1.3f || ddsc < 0.7f)
						{
							if (!mLogo.isEnabled() && !mLogo.mHasAnimation)
							{
								Map map = (Map) mMap;
								openAnimationImage = map.getTmpImage(1, true, mLogo.mAnimation.mImg, false);
								if (openAnimationImage != null)
								{
									map.mOpenMapMode = true;
									mLogo.mHasAnimation = true;
									mLogo.setCallback(mLogoDelay);
									mLogo.setAnimation(openAnimationImage, 1.0f, ddsc);
									setActionComp(mLogo);
								}
								else
								{
									mLogo.setMapInfo(true);
									mLogo.setEnabledAnimation(false);
									repaint();
								}

							}
						}
					}

				}
				// Location updates are suppressed from here until the new map is fully set up
				// further down.
				mNoLocUpdate = true;
				// close everything
				if (!mClosed)
				{
					if (mTrack != null)
					{
						Coordinate curLoc = mTrack.getCurrentPoint();
						// The loaded track is kept when the track pane's current point lies inside
						// the new map; otherwise close also closes the track.
						if (curLoc != null && curMD.containsLocation(curLoc))
						{
							close(internal2, false);
						}
						else
						{
							close(internal2, true);
						}
					}
					else
					{
						close(internal2, true);
					}
				}

				mDesc = curMD;
				if (isIdenticalAtlas)
				{
					// Restores the valid-data flag that close cleared when the same atlas is
					// reopened.
					mValidDataExists = prev_valid;
				}

				// set title
				MapDescriptor.Details dt = curMD.getDetail();
				if (mDescBase is MapAtlas)
				{
					MapAtlas atlas = (MapAtlas) mDescBase;
					mLogo.setLogo(curMD.getMapIconName(), dt.mMapName + " " + atlas.getCurrentMapName());
					// Atlases with bit 4 set in mType receive HTTP progress callbacks on the
					// canvas; others clear any listener on an existing connection instance.
					if ((atlas.mType & 4) != 0)
					{
						HttpConnectionEx.getInstance().setProgressListener(that);
					}
					else
					{
						if (HttpConnectionEx.mInstance != null)
						{
							HttpConnectionEx.getInstance().setProgressListener(null);
						}
					}
				}
				else
				{
					mLogo.setLogo(curMD.getMapIconName(), dt.mMapName);
				}

				// When no opening animation is running, the logo takes focus and a repaint is
				// requested at once.
				if (openAnimationImage == null)
				{
					setActionComp(mLogo);
					repaint();
				}

				// update scaleoverlay, UI component is initialized during instance initialization
				mScaleOverlay.requestUpdateScaleOverlay(mDescBase, 1);

				// init map instance runtime data
				Map m = (Map) mMap;
				// The map, track pane, track menu, trace pane and POI pane are created only on the
				// first open; later opens only hand the new descriptor to the existing map.
				if (m == null)
				{
					m = new CanvasMap(curMD, mLogo, that);
					mMap = m;
					WmMenuList trackMenu = new TrackMenuList(canvas, that);
					mTrack = new EditableTrackPane(m, MapSymbols.TRACK_COLOR_REFERENCE, trackMenu, that);
					trackMenu.@add(new WmImageItem(WmImageItem.imageOnlyIfLargeIcons("file.png"), "Speichern", null), 0);
					trackMenu.@add(new WmImageItem(WmImageItem.imageOnlyIfLargeIcons("exit.png"), "Zurück", null), 0);

					mTrackDisplay = new TrackDrawingPane(m, MapSymbols.TRACE_COLOR_REFERENCE, true);
					configureTrackDisplay();
					mPoiDisplay = new PoiDrawingPane();
				}
				else
				{
					mMap.setMap(curMD);
				}

				if (!internal2)
				{
					mMap.setEnabled(true);
					mInfoPane.setSatelliteEnabled(true);
				}

				// A movable map centres on the requested point, or else on the current point, when
				// it lies inside the map and its pixel position is within bounds; in every other
				// case it centres on the middle of the map.
				if (!m.isSingle())
				{ // movable map
					if (point != null && curMD.containsLocation(point))
					{
						int[] pix_ = curMD.toXyPoint(point);

						if (pix_[0] < curMD.mMapWidth && pix_[1] < curMD.mMapHeight)
						{
							// do animation only in zoom out case
							bool doAnim = false;
							// The location change animates only for internal opens while the logo
							// has a scale animation.
							if (mLogo.hasScaleAnimation())
							{
								if (internal2)
								{
									doAnim = true;
								}
							}
							m.waitForLocation(point, doAnim);
							// The requested point becomes the shared current point only in this
							// branch.
							mCurrentPoint = point;
						}
						else
						{
							m.waitForLocation(curMD.mMapWidth / 2, curMD.mMapHeight / 2);
						}
					}
					else if (mCurrentPoint != null && curMD.containsLocation(mCurrentPoint))
					{
						int[] pix_ = curMD.toXyPoint(mCurrentPoint);

						if (pix_[0] < curMD.mMapWidth && pix_[1] < curMD.mMapHeight)
						{
							m.waitForLocation(mCurrentPoint);
						}
						else
						{
							m.waitForLocation(curMD.mMapWidth / 2, curMD.mMapHeight / 2);
						}
					}
					else
					{
						m.waitForLocation(curMD.mMapWidth / 2, curMD.mMapHeight / 2);
					}
					mLogo.setEnabledAnimation(false);
					mClosed = false;
					// The scale can be set only after mClosed is cleared and the map has a
					// location.
					setScale(dscale);
					repaint();
				}
				else
				{    // single map, no scaling avail.
					mLogo.setEnabledAnimation(false);
					// A single map has no scaling, so it is placed at (0,0) and keeps its scale.
					m.waitForLocation(0, 0);
					mClosed = false;
				}

				if (mTrack != null && mTrack.getTrack() != null)
				{
					// The track is re-applied to the new descriptor while its pane is disabled,
					// and the pane's previous enabled state is restored afterwards.
					bool enbl = mTrack.isEnabled();
					mTrack.setEnabled(false);
					setTrackInternal(mTrack.getTrack(), true, false);
					mTrack.setEnabled(enbl);
				}

				if (mTrackDisplay != null)
				{
					mTrackDisplay.updateMapDescriptor(mDesc);
				}

				if (mPoiDisplay != null)
				{
					mPoiDisplay.updateMapDescriptor(mDesc);
				}


				// NMS flag 1 is set on menu item 5 unless an editable track is loaded.
				if (mTrack == null || mTrack.mTrack == null || !mTrack.isEditable())
				{
					if (mNmsSupport)
					{
						mMenu.setFlag(5, 1);
					}
				}
				if (mTrack != null && mTrack.mTrack != null)
				{
					pelvabex.track.TrackPoint startPoint = mTrack.mTrack.getWayPoint(0);
					// When the first waypoint lies inside the map and its meta text matches the
					// marker string, ignoring case, setAirway is called with it.
					if (startPoint != null && curMD.containsLocation(startPoint))
					{
						string an = startPoint.getMetaInfoText();
						if (StringEx.equalsIgnoreCase(an, "Zielpunkt"))
						{
							setAirway(startPoint, true);
						}
					}
				}

				mMenu.setFlag(2, 1);

				mPoiDisplay.initAnchor();
				m.mOpenMapMode = false;
				// Focus goes to the reticle if it is on, then to the track if it had focus, then
				// to the map when the previous component was missing, the menu or the logo, and
				// otherwise back to the previous component.
				if (mReticle.isEnabled())
				{
					setActionComp(mReticle);
				}
				else if (mCurActionUIComp == mTrack)
				{
					setActionComp(mTrack);
				}
				else if (mPrevActionComp == null || mPrevActionComp == mMenu || mPrevActionComp == mLogo)
				{
					setActionComp(mMap);
				}
				else
				{
					setActionComp(mPrevActionComp);
				}

				repaint();

				// Location updates resume and the open lock is released only after focus and
				// drawing are settled.
				mNoLocUpdate = false;
				lockOpen(false);

				if (!internal2)
				{
					//start logo animation if no graphic transitionin is in progress
					mLogo.initAnimation();
					// The result is not used here; the call only runs getCurrentMapScales.
					getCurrentMapScales();
				}
				return true;
			}
			else
			{ // dc.equals( mDesc )
				// The same descriptor only moves to the point when it lies inside the map, and the
				// method still returns false.
				if (point != null && curMD.containsLocation(point))
				{
					mPoiDisplay.initAnchor();
					mMap.setLocation(point);
				}
			}
			lockOpen(false);
			return false;
		}

		public virtual void immediatelyRepaint()
		{
			if (!exit)
			{
				// The flag stays set during serviceRepaints, so a repaint request arriving in that
				// time returns at once.
				exit = true;
				repaint();
				serviceRepaints();
				exit = false;
			}
		}

		public override void close()
		{
			close(true);
		}

		public override void close(bool closeTrackE)
		{
			mInfoPane.setText(null, 1);
			// Runs a full, non-internal close, so menus, reticle and the logo state are reset.
			close(false, closeTrackE);
			mInfoPane.setSatelliteEnabled(true);

			//abort the current short key repeat task if that runs
			if (mKeyRepeatedTask != null)
			{
				// Cancelling the timer ends the running repeat task and any other task on the same
				// timer.
				mKeyRepeatedTimer.cancel();
				mKeyRepeatedTask = null;
			}
			mNoLocUpdate = false;
			MapCanvas.mHot3D.setEnabled(false);
			mHotMenu.initSize();
		}

		public virtual void close(bool internal2, bool closeTrackE)
		{
			lock (this)
			{
				// mClosed is set first, under the lock, so that CanvasMap.notify and
				// setTrackInternal see the closed state while the cleanup below runs.
				mClosed = true;
				mNextMap.mMaps = null;
				if (!internal2)
				{
					mMenu.clearFlag(2, 1);
					mMenu.clearFlag(5, 1);
					HttpConnectionEx.getInstance().setProgressListener(null);
				}
				// Waits in steps of 100 for the running map work in mThCounter to finish, at most
				// 40 times. If the counter is still positive after 40 waits, i ends at -1, the
				// counter is forced to 0 and an error is logged.
				int i = 40;
				while (mThCounter > 0 && i-- > 0)
				{
					try
					{
						this.wait(100L);
					}
					catch (java.lang.InterruptedException)
					{
					}
				}
				if (i <= 0)
				{
					mThCounter = 0;
					Log.logErrorNoUi("MapCanvas sync. Error!");
				}

				if (mMap != null)
				{ // map may be null, in case canvas has been closed
					((Map)mMap).clear();
				}
				mDesc = null;
				// An internal close keeps menus, focus and track so an internal reopen can
				// continue from them.
				if (!internal2)
				{
					mValidDataExists = false;
					mPrevActionComp = null;
					mCurActionUIComp = null;
					mLogo.setLogo(null, null);
					mLogo.setMapInfo(true);
					setActionComp(mLogo);
					if (mMap != null)
					{
						mMap.setEnabled(false);
					}
					mMenu.setEnabled(false);
					mReticle.setEnabled(false);
					// The track is closed only when the caller asked for it and a track pane
					// exists.
					if (closeTrackE && mTrack != null)
					{
						mTrack.setEnabled(false);
						closeTrack();
					}
					mInfoPane.setText(APE_MAP_STR);
				}
			}
		}

		public override pelvabex.track.Track getTrack()
		{
			// Returns null when no track pane exists yet, since the pane is created on the first
			// open.
			if (mTrack != null)
			{
				return mTrack.mTrack;
			}
			else
			{
				return null;
			}
		}

		public override void setTrackRecording(Track track)
		{
			mCurrentlyRecordingTrack = track;
			// The track is bound to the loaded descriptor and shown only while both a descriptor
			// and a trace pane exist; the track itself is stored in any case.
			if (mDesc != null && mTrackDisplay != null)
			{
			    // always display track
			    if (track != null)
			    {
			        track.setMapDescriptor(mDesc);
			    }
			    mTrackDisplay.setTrack(track);
			    mTrackDisplay.initAnchor();
			}
			// Recording unpauses the satellite state info, even when no track was passed.
			mSatelliteStateInfo.mPause = false;
		}

		/// <summary>
		/// set track to display, add track to this map
		/// </summary>
		/// <param name="track"> </param>
		public override void setTrackInternal(Track track, bool internal2, bool editable)
		{
			MapCanvas2D that = this;
			// Nothing happens before the first open, because the track pane is created together
			// with the map.
			if (mMap == null)
			{ // map may be null, in case canvas has been closed
				return; // ignore
			}

			// ignore in case map has been closed
			if (mClosed)
			{
				// A closed canvas accepts only clearing the track, which also disables the pane.
				if (track == null && mTrack != null)
				{
					mTrack.setTrack(null);
					mTrack.setEnabled(false);
				}
				return;
			}

			mNoLocUpdate = true;
			lock (this)
			{
				// Uses the same bounded wait as close for running map work before the track is
				// swapped.
				int i = 40;
				while (mThCounter > 0 && i-- > 0)
				{
					try
					{
						this.wait(100L);
					}
					catch (java.lang.InterruptedException)
					{
					}
				}
				if (i <= 0)
				{
					mThCounter = 0;
					Log.logErrorNoUi("MapCanvas sync. Error!");
				}
			}

			if (mDesc != null && track != null)
			{
				track.setMapDescriptor(mDesc);
			}
			else
			{
				mInfoPane.setText(null, 1);
			}

			// A false result from setTrack takes the first branch. When this is not internal and
			// the track had focus or was selectable, the pane is disabled and focus moves to the
			// map or the previous component; editing is always turned off.
			if (!mTrack.setTrack(track))
			{
				if (!internal2)
				{
					if (getActionComp() == mTrack || mTrack.isSelectable() || mPrevActionComp == mTrack)
					{
						mTrack.setEnabled(false);
						if (mPrevActionComp == mMenu || mPrevActionComp == mTrack)
						{
							setActionComp(mMap);
						}
						else
						{
							setActionComp(mPrevActionComp);
						}
					}
				}
				mTrack.setEditable(false);
			}
			else if (mDesc != null && track.getTrackPointCount() > 0 && mDesc.containsLocation(track.getTrackPoints()))
			{
				Executor.exec(new ShowTrackRunnable(track, editable, internal2, that));
			}

			if (track != null && track.isSinglePoint())
			{
				mPoiDisplay.mCurrentNaviPointIdx = 0;
			}
			// POIs are reloaded and the trace visibility is recomputed after every track change.
			Application.getInstance().getPois().enforceReloadPois();
			Executor.exec(this);
			mNoLocUpdate = false;
			configureTrackDisplay();
		}

		public override bool drawMap(Graphics g)
		{
			if (mMap != null)
			{
				Map cmap = (Map) mMap;
				int x = MapComponentAdapter.getXAnchor();
				int y = MapComponentAdapter.getYAnchor();
				// Perspective drawing is used only at scale 1, and it is switched off again before
				// every return that follows.
				bool drawPerspectiveView = GuiMaster.PERSPECTIVE_VIEW && getScale() == 1;
				if (drawPerspectiveView)
				{
					GraphicsEx.drawPerspectiveOn(g);
				}
				// While the map cannot draw, only the logo animation and the info pane are drawn
				// and the method returns false.
				if (!cmap.draw(g))
				{
					if (mLogo.mAnimation != null)
					{
						mLogo.mAnimation.draw(g);
					}
					mInfoPane.draw(g);
					if (drawPerspectiveView)
					{
						GraphicsEx.drawPerspectiveOff(g);
					}
					return false;
				}
				if (cmap.hasMapView())
				{
					bool trackWasdrawn = false;
					bool reticle_is_on = mReticle.isEnabled();
					bool edit_mode_is_on = mTrack.isEnabled();
					// Layers are drawn in order: the track in edit mode, then the trace, then POIs
					// (skipped while editing), then the track position, then the reticle, then the
					// border.
					if (edit_mode_is_on == true)
					{ // edit track mode drawing attributes are modified
						trackWasdrawn = mTrack.draw(g, false, x, y);
					}
					if (mTrackDisplay != null && mTrackDisplay.isEnabled())
					{
						// With the reticle on, the whole trace is drawn; otherwise only its last
						// position.
						if (reticle_is_on)
						{
							mTrackDisplay.draw(g, false, x, y);
						}
						else
						{
							mTrackDisplay.drawLastPosition(g, x, y);
						}
					}
					if (mPoiDisplay != null && mPoiDisplay.isEnabled() && !mTrack.isEditable())
					{
						mPoiDisplay.draw(g, x, y);
					}
					if (trackWasdrawn == true)
					{
						mTrack.drawPosition(g);
						// When the track pane asks to hide the reticle, it is skipped for this
						// frame only, without changing its enabled state.
						if (mTrack.mHideReticle == true)
						{
							reticle_is_on = false;
						}
					}
					if (reticle_is_on == true)
					{
						ReticlePane rpn = (ReticlePane) mReticle;
						if (drawPerspectiveView)
						{
							// In perspective view the reticle's enabled state is set again before
							// it draws, which re-runs its setup.
							mReticle.setEnabled(true);
						}
						if (edit_mode_is_on == true && trackWasdrawn != false)
						{
							rpn.drawTrackView(g);
						}
						else
						{
							rpn.draw(g);
						}
					}
					cmap.drawBorder(g);
					if (drawPerspectiveView)
					{
						GraphicsEx.drawPerspectiveOff(g);
					}
					// Set only after a complete map frame has been drawn.
					MapComponentAdapter.mIsShown = true;
					return true;
				}
				if (drawPerspectiveView)
				{
					GraphicsEx.drawPerspectiveOff(g);
				}
			}

			return false;
		}

		/// <summary>
		/// starts a new key repeated timer task for the given key
		/// </summary>
		/// <param name="k"> the used key </param>
		public virtual void processKeyRepeated(int k)
		{
			Component comp = getActionComp();
			// Key repeats move only the map or the track; the reticle and menus ignore them here.
			if (comp == mMap || comp == mTrack)
			{
				startKeyRepeatedTask(k, 0);
			}
		}

		/// <summary>
		/// processes key repeated events
		/// </summary>
		/// <param name="keyCode"> </param>
		public override void keyRepeated(int keyCode)
		{
			int k = getGameAction(keyCode);
			// Only game actions 2, 3, 4 and 8 start a repeat; other keys are ignored.
			switch (k)
			{
			case 3:
				processKeyRepeated(k);
				break;
			case 4:
				processKeyRepeated(k);
				break;
			case 8:
				processKeyRepeated(k);
				break;
			case 2:
				processKeyRepeated(k);
				break;
			}
		}

		public override void keyReleased(int keyCode)
		{
			// Any key release ends the repeat task, whichever key started it.
			stopKeyRepeatedTask();
		}

		/// <summary>
		/// process key pressed event
		/// </summary>
		/// <param name="keyCode"> </param>
		public override void keyPressed(int keyCode)
		{
			//abort if state is invalid
			if ((mMap != null && this.mMap.isLoading()) || mDuringOpen)
			{
				// Keys are dropped while the map loads or an open is in progress.
				return;
			}
			int x = -1;
			if (mKeyHandler != null)
			{
				// allow dynamic key handling via plugin
				if (mKeyHandler.keyAction(keyCode) != 0)
				{
					return;
				}
			}

			int k = getGameAction(keyCode);
			Component comp = getActionComp();

			resetUpdateDelay();

			// The component's result decides what happens next: any value of 0 or more disables
			// the menu, 0 may open it, and -1 on the map skips the serial repaint.
			x = comp.keyAction(k, keyCode);
			// is the key action outside the component?
			if (x >= 0)
			{
				mMenu.setEnabled(false);
				switch (x)
				{
				case 0:
					// Because of short-circuit evaluation, a waypoint is tried only for keys other
					// than the soft keys while POI display is enabled; the menu opens when no
					// waypoint could be shown.
					if (keyCode == CanvasLayer.SOFT1 || keyCode == CanvasLayer.SOFT2 || mPoiDisplay == null || !mPoiDisplay.isEnabled() || !mPoiDisplay.requestShowWaypoint())
					{
						mMenu.showHidePopup();
						setActionComp(mMenu);
					}
					break;
				}
			}
			if (comp != mMap || x != -1)
			{
				mPaintSerially = true;
				Executor.exec(this);
			}
		}

		public override void setScale(int scale)
		{
			try
			{
				// A failure updating the scale overlay is logged but does not stop the scale
				// reaching the layers below.
				mScaleOverlay.requestUpdateScaleOverlay(null, scale);
			}
			catch (Exception e)
			{
				Log.logErrorNoUi("setScale", e);
			}
			// All five layers must exist here, since each receives the new scale without a null
			// check.
			mMap.setScale(scale);
			mTrack.setScale(scale);
			mTrackDisplay.setScale(scale);
			mPoiDisplay.setScale(scale);
			mReticle.setScale(scale);
			repaint();
		}

		public override int getCurrentTrackPointIdx()
		{
			if (mTrack != null)
			{
				return mTrack.getCurrentIdx();
			}
			// -1 means no track pane exists.
			return -1;
		}

		public override void finalizes()
		{
			// Closes an open canvas first, then cancels the key-repeat timer.
			if (!mClosed)
			{
				close();
			}

			if (mKeyRepeatedTimer != null)
			{
				mKeyRepeatedTimer.cancel();
				mKeyRepeatedTask = null;
			}
		}

		/// <summary>
		/// Dialog return handler whose hide() makes the canvas the full-screen current display
		/// again.
		/// </summary>
		public class NmsDialogReturn : Viewable
		{
			private readonly MapCanvas2D outerInstance;

			public NmsDialogReturn(MapCanvas2D outerInstance)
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
		/// Moves the map along a cosine-shaped path from the start location to the destination,
		/// repainting the canvas on every frame; release() clears the canvas's animation guard and
		/// turns POI hotspots back on.
		/// </summary>
		public class LocationAnimation : Animation
		{
			private Map m;
			private int py;
			private int dest_y;
			private int px;
			private int dest_x;
			private int s;
			private MapCanvas2D outerInstance;

			public LocationAnimation(int p0, int p1, int p2, int p3, int p4, int p5, int p6, bool p7, Map m, int py, int dest_y, int px, int dest_x, int s, MapCanvas2D outerInstance) : base(p0, p1, p2, p3, p4, p5, p6, p7)
			{
				this.m = m;
				this.py = py;
				this.dest_y = dest_y;
				this.px = px;
				this.dest_x = dest_x;
				this.s = s;
				this.outerInstance = outerInstance;
			}

			public LocationAnimation(int p0, int p1, int p2, int p3, int p4, Map m, int py, int dest_y, int px, int dest_x, int s, MapCanvas2D outerInstance) : base(p0, p1, p2, p3, p4)
			{
				this.m = m;
				this.py = py;
				this.dest_y = dest_y;
				this.px = px;
				this.dest_x = dest_x;
				this.s = s;
				this.outerInstance = outerInstance;
			}

			public LocationAnimation(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, bool p8, Map m, int py, int dest_y, int px, int dest_x, int s, MapCanvas2D outerInstance) : base(p0, p1, p2, p3, p4, p5, p6, p7, p8)
			{
				this.m = m;
				this.py = py;
				this.dest_y = dest_y;
				this.px = px;
				this.dest_x = dest_x;
				this.s = s;
				this.outerInstance = outerInstance;
			}

			public override void draw(Graphics g)
			{
				double value = getProgressCos();
				// The distance is divided by the scale in integer arithmetic before the progress
				// factor is applied. For example, px=100, dest_x=300, s=2 and progress 0.5 give
				// (200/2)*0.5 + 100 = 150.
				int x = (int)((dest_x - px) / s * value) + px;
				int y = (int)((dest_y - py) / s * value) + py;
				m.setLocation(x, y);
				outerInstance.This.paint(g);
			}

			public override java.lang.Runnable release()
			{
				java.lang.Runnable r = base.release();
				outerInstance.mInSetLocationAnimation = false;
				outerInstance.mPoiDisplay.setEnabledAnchor(true);
				return r;
			}
		}

		/// <summary>
		/// Fling animation that slows at a constant rate, moving the map along the drag line
		/// opposite to the drag's sign.
		/// </summary>
		public class PanAnimation : Animation
		{
			private bool xx;
			private float speed;
			private int py;
			private int px;
			private long mStartTime;
			private float dy;
			private float dx;
			private MapCanvas2D outerInstance;

			public PanAnimation(int p0, int p1, int p2, int p3, int p4, int p5, int p6, bool p7, bool xx, float speed, int py, int px, long mStartTime, float dy, float dx, MapCanvas2D outerInstance) : base(p0, p1, p2, p3, p4, p5, p6, p7)
			{
				this.xx = xx;
				this.speed = speed;
				this.py = py;
				this.px = px;
				this.mStartTime = mStartTime;
				this.dy = dy;
				this.dx = dx;
				this.outerInstance = outerInstance;
			}

			public PanAnimation(int p0, int p1, int p2, int p3, int p4, bool xx, float speed, int py, int px, long mStartTime, float dy, float dx, MapCanvas2D outerInstance) : base(p0, p1, p2, p3, p4)
			{
				this.xx = xx;
				this.speed = speed;
				this.py = py;
				this.px = px;
				this.mStartTime = mStartTime;
				this.dy = dy;
				this.dx = dx;
				this.outerInstance = outerInstance;
			}

			public PanAnimation(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, bool p8, bool xx, float speed, int py, int px, long mStartTime, float dy, float dx, MapCanvas2D outerInstance) : base(p0, p1, p2, p3, p4, p5, p6, p7, p8)
			{
				this.xx = xx;
				this.speed = speed;
				this.py = py;
				this.px = px;
				this.mStartTime = mStartTime;
				this.dy = dy;
				this.dx = dx;
				this.outerInstance = outerInstance;
			}

			/// <summary>
			/// The largest distance reached so far; it starts at 0.
			/// </summary>
			public float v;

			public override void draw(Graphics g)
			{
				float elapsed = time() - mStartTime;
				//float x(t) = v0 * t - a * (1/2) * t * t
				//float dx/dt(t) = v0 - a * t;
				float x = speed * elapsed - 0.002f * (elapsed * elapsed / 2);
				// Rendering stops once the distance falls below the previous frame's value, that
				// is, just after the peak.
				if (x < v)
				{
					// dragging phase over
					stopRendering();
					outerInstance.This.paint(g);
					return;
				}
				v = x;

				if (xx)
				{
					// The other axis moves in proportion to the drag direction. For example, dx=40
					// and dy=20 give ny = 0.5*nx.
					float prop = dy / dx; // 0 <= |prop| <= 1
					float nx = x;
					float ny = prop * nx;

					// The offset is applied against the drag sign, so a drag in the positive
					// direction moves the location the opposite way from the start.
					if (dx > 0)
					{
						outerInstance.mMap.setLocation((int) -nx + px, (int) -ny + py, false);
					}
					else
					{
						outerInstance.mMap.setLocation((int) nx + px, (int) ny + py, false);
					}
				}
				else
				{
					float prop = dx / dy; // 0 <= |prop| <= 1
					float ny = x;
					float nx = prop * ny;

					if (dy > 0)
					{
						outerInstance.mMap.setLocation((int) -nx + px, (int) -ny + py, false);
					}
					else
					{
						outerInstance.mMap.setLocation((int) nx + px, (int) ny + py, false);
					}
				}

				outerInstance.This.paint(g);
			}

			public override java.lang.Runnable release()
			{
				java.lang.Runnable r = base.release();
				outerInstance.mInSetLocationAnimation = false;
				outerInstance.mPoiDisplay.setEnabledAnchor(true);
				return r;
			}
		}

		/// <summary>
		/// Emergency submenu whose actions depend on an entry's position and context: the last
		/// entry opens management, template entries send their NMS, and the rest open a send
		/// dialog.
		/// </summary>
		public class EmergencyMenuList : WmMenuList
		{
			private readonly MapCanvas2D outerInstance;

			public EmergencyMenuList(object p0, MapCanvas2D outerInstance) : base(p0)
			{
				this.outerInstance = outerInstance;
			}

			public EmergencyMenuList(MapCanvas2D outerInstance) : base()
			{
				this.outerInstance = outerInstance;
			}

			public override bool onItemSelected(bool executed, object item, int selected_item)
			{
				WmImageItem ai = (WmImageItem)item;
				if (executed)
				{
					// The last entry opens NMS management with no location set.
					if (selected_item == size() - 1)
					{
						NmsManagementDialog d = NmsManagementDialog.getInstance();
						d.setLocation(null);
						d.showDisplayable();

					}
					else if (ai.mContext != null && ai.mContext is NMS)
					{
						NMS nmsn = (NMS) ai.mContext;
						Coordinate loc = outerInstance.getLocation();
						// A template is sent only when the canvas location is valid; otherwise an
						// info box is shown.
						if (loc != null && loc.isValid())
						{
							NmsSendDialog nmsd = NmsSendDialog.create(new TemplateDialogReturn(outerInstance), loc);
							nmsd.setNMS(nmsn);
							nmsd.showDisplayable();
						}
						else
						{
							AlertBox.showInfo("NMS", "Keine gültige Position zum Versenden vorhanden!");
						}
					}
					else
					{
						Viewable hideScreen = null;
						Coordinate loc = null;

						// Index 0 opens the emergency dialog without a location. Higher indices
						// send the position: the shared current point is used when the canvas is
						// closed, or when the reticle is on with valid data, and the map location
						// otherwise.
						if (selected_item > 0)
						{
							loc = outerInstance.mClosed || (outerInstance.mReticle.isEnabled() && outerInstance.mValidDataExists) ? mCurrentPoint : outerInstance.mMap.getLocation();
							hideScreen = new PositionDialogReturn(outerInstance);
						}
						else
						{
							hideScreen = new EmergencyDialogReturn(outerInstance);
						}

						NmsSendDialog nmsd = NmsSendDialog.create(hideScreen, loc);
						nmsd.showDisplayable();
					}
				}

				// Every selection returns true, whether or not it was executed.
				return true;
			}

			public override void setEnabled(bool en)
			{
				base.setEnabled(en);
			}

			public class TemplateDialogReturn : Viewable
			{
				private readonly MapCanvas2D outerInstance;

				public TemplateDialogReturn(MapCanvas2D outerInstance)
				{
					this.outerInstance = outerInstance;
				}

				public override void hide()
				{
					outerInstance.This.setFullScreenMode(GuiMaster.FULL_DISPLAY);
					GuiMaster.getDefaultDisplay().setCurrent(outerInstance.This);
				}

				public override void showDisplayable()
				{
					outerInstance.This.setFullScreenMode(GuiMaster.FULL_DISPLAY);
					GuiMaster.getDefaultDisplay().setCurrent(outerInstance.This);
				}
			}

			public class PositionDialogReturn : Viewable
			{
				private readonly MapCanvas2D outerInstance;

				public PositionDialogReturn(MapCanvas2D outerInstance)
				{
					this.outerInstance = outerInstance;
				}

				public override void hide()
				{
					outerInstance.This.setFullScreenMode(GuiMaster.FULL_DISPLAY);
					GuiMaster.getDefaultDisplay().setCurrent(outerInstance.This);
				}
			}

			public class EmergencyDialogReturn : Viewable
			{
				private readonly MapCanvas2D outerInstance;

				public EmergencyDialogReturn(MapCanvas2D outerInstance)
				{
					this.outerInstance = outerInstance;
				}

				public override void hide()
				{
					outerInstance.This.setFullScreenMode(GuiMaster.FULL_DISPLAY);
					GuiMaster.getDefaultDisplay().setCurrent(outerInstance.This);
					// After an emergency dialog closes, the emergency menu is rebuilt, so a
					// template created in the dialog appears in the list.
					outerInstance.initNMSMenu();
				}
			}
		}

		public class ZoomInThread : ThreadLight
		{
			private MapAtlas atlas;
			private int scale;
			private MapCanvas2D outerInstance;

			public ZoomInThread(string p0, bool p1, MapAtlas atlas, int scale, MapCanvas2D outerInstance) : base(p0, p1)
			{
				this.atlas = atlas;
				this.scale = scale;
				this.outerInstance = outerInstance;
			}

			public ZoomInThread(MapAtlas atlas, int scale, MapCanvas2D outerInstance) : base()
			{
				this.atlas = atlas;
				this.scale = scale;
				this.outerInstance = outerInstance;
			}

			public ZoomInThread(string p0, MapAtlas atlas, int scale, MapCanvas2D outerInstance) : base(p0)
			{
				this.atlas = atlas;
				this.scale = scale;
				this.outerInstance = outerInstance;
			}

			public ZoomInThread(bool p0, MapAtlas atlas, int scale, MapCanvas2D outerInstance) : base(p0)
			{
				this.atlas = atlas;
				this.scale = scale;
				this.outerInstance = outerInstance;
			}

			/// <summary>
			/// Reopens the map after the atlas index moves down by one, at scale 1. When the index
			/// step returns false, the scale is then doubled from its value before the zoom, for
			/// example 2 to 4.
			/// </summary>
			public override void runProtected()
			{
				bool idxChanged = !atlas.incCurrentMapIndex(-1);
				outerInstance.openMap(true, atlas.getMapDescriptor(), outerInstance.getLocation(), 1);
				if (idxChanged == true)
				{
				    outerInstance.setScale(scale * 2);
				}
				// Syncs the menu's zoom index from the atlas, counted from the other end.
				outerInstance.mMenu.zoomIdx(atlas.size() - atlas.getCurrentMapIdx() - 1);
			}
		}

		public class OpenZoomThread : ThreadLight
		{
			private int idx;
			private MapAtlas atlas;
			private MapCanvas2D outerInstance;

			public OpenZoomThread(string p0, bool p1, int idx, MapAtlas atlas, MapCanvas2D outerInstance) : base(p0, p1)
			{
				this.idx = idx;
				this.atlas = atlas;
				this.outerInstance = outerInstance;
			}

			public OpenZoomThread(int idx, MapAtlas atlas, MapCanvas2D outerInstance) : base()
			{
				this.idx = idx;
				this.atlas = atlas;
				this.outerInstance = outerInstance;
			}

			public OpenZoomThread(string p0, int idx, MapAtlas atlas, MapCanvas2D outerInstance) : base(p0)
			{
				this.idx = idx;
				this.atlas = atlas;
				this.outerInstance = outerInstance;
			}

			public OpenZoomThread(bool p0, int idx, MapAtlas atlas, MapCanvas2D outerInstance) : base(p0)
			{
				this.idx = idx;
				this.atlas = atlas;
				this.outerInstance = outerInstance;
			}

			public override void runProtected()
			{
				// A negative index means a scale factor at map index 0. For example, -4 gives
				// scale 4 at index 0, while 3 gives scale 1 at index 3.
				int zoom = 1;
				int count = idx;
				if (count < 0)
				{
					zoom = -1 * count;
					count = 0;
				}

				// Zoom factors of 8 or more do nothing.
				if (zoom < 8)
				{
					outerInstance.setScale(zoom);
					if (MapCanvas.mDescBase is MapAtlas)
					{
						MapAtlas currentAtlas = (MapAtlas) MapCanvas.mDescBase;
						int old_idx = currentAtlas.getCurrentMapIdx();
						try
						{
							currentAtlas.setCurrentMapIdx(count);
							MapDescriptor mapDescriptor = currentAtlas.getMapDescriptor();
							outerInstance.openMap(true, mapDescriptor, outerInstance.getLocation(), zoom);
						}
						catch (Exception e1)
						{
							Log.logError(StringHelper.replaceVariables("0128 Öffnen der Karte \"@\" aus Atlas fehlgeschlagen!", new string[] {"zoom_" + old_idx}), e1);
							// If opening fails, the error is logged and the atlas index is set
							// back, so the atlas state matches the map still shown.
							currentAtlas.setCurrentMapIdx(old_idx);
						}
					}
					outerInstance.mMenu.zoomIdx(atlas.size() - atlas.getCurrentMapIdx() - 1);
				}
			}
		}

		public class CanvasMap : Map
		{
			private MapCanvas2D outerInstance;

			public CanvasMap(MapDescriptor p0, Component p1, MapCanvas2D outerInstance) : base(p0, p1)
			{
				this.outerInstance = outerInstance;
			}

			/// <summary>
			/// Turns map notifications into canvas actions: 1 repaints, 2 shows the loading text
			/// and repaints at once, 3 clears the text, and 4 may start fetching the next map.
			/// </summary>
			public override void notify(int info)
			{
				switch (info)
				{
				case 1:
					outerInstance.This.repaint();
					break;
				case 2:
					if (!outerInstance.mClosed)
					{
						outerInstance.This.mInfoPane.setText("Laden...", 1);
						outerInstance.immediatelyRepaint();
					}
					break;
				case 3:
					if (!outerInstance.mClosed)
					{
						outerInstance.This.mInfoPane.setText(null, 1);
						outerInstance.This.repaint();
					}
					break;
				case 4:
					bool startNextMap;
					lock (outerInstance.This)
					{
						// The conditions are read under the canvas lock, so they stay consistent
						// with close and setTrackInternal, which change the same state under that
						// lock.
						startNextMap = outerInstance.mThCounter <= 1 && !outerInstance.mClosed && !outerInstance.mDuringOpen && outerInstance.mReticle.isEnabled();
					}
					if (startNextMap)
					{
						outerInstance.mNextMap.mLocation = getLocation();
						outerInstance.mNextMap.start();
					}
					break;
				}
			}
		}

		public class TrackMenuList : WmMenuList
		{
			private MapCanvas canvas;
			private MapCanvas2D outerInstance;

			public TrackMenuList(object p0, MapCanvas canvas, MapCanvas2D outerInstance) : base(p0)
			{
				this.canvas = canvas;
				this.outerInstance = outerInstance;
			}

			public TrackMenuList(MapCanvas canvas, MapCanvas2D outerInstance) : base()
			{
				this.canvas = canvas;
				this.outerInstance = outerInstance;
			}

			public override bool onItemSelected(bool executed, object item, int selected_item)
			{
				if (outerInstance.mTrack != null)
				{
					// Only entry 0 of an editable track starts a save, on its own thread. Every
					// selection then leaves editing, clears the pointer, resets the index and
					// focuses the map.
					if (outerInstance.mTrack.isEditable() && selected_item == 0)
					{
						ThreadLight trd = new SaveTrackThread("", outerInstance);
						trd.start();
					}

					outerInstance.mIngnorReleased = true;
					outerInstance.mMenu.setEnabled(false);
					outerInstance.mTrack.setEditable(false);
					outerInstance.mTrack.clearPointer();
					outerInstance.mTrack.setCurrentIdx(0);
					if (outerInstance.mTrack.getTrack() != null)
					{
						outerInstance.mTrack.getTrack().initStartEndSegment();
					}

					canvas.setActionComp(outerInstance.mMap);
					Application.getInstance().getPois().enforceReloadPois();
				}
				return true;
			}

			public class SaveTrackThread : ThreadLight
			{
				private MapCanvas2D outerInstance;

				public SaveTrackThread(string p0, bool p1, MapCanvas2D outerInstance) : base(p0, p1)
				{
					this.outerInstance = outerInstance;
				}

				public SaveTrackThread(MapCanvas2D outerInstance) : base()
				{
					this.outerInstance = outerInstance;
				}

				public SaveTrackThread(string p0, MapCanvas2D outerInstance) : base(p0)
				{
					this.outerInstance = outerInstance;
				}

				public SaveTrackThread(bool p0, MapCanvas2D outerInstance) : base(p0)
				{
					this.outerInstance = outerInstance;
				}

				public override void runProtected()
				{
					// Tracks without a name are not saved. Start and end info is removed before
					// saving and restored afterwards.
					string name = outerInstance.mTrack.getTrack().getName();
					if (name != null)
					{
						outerInstance.mTrack.resetStartEndInfo();
						outerInstance.mTrack.getTrack().save(4);
						outerInstance.mTrack.setStartEndInfo();
					}
				}
			}
		}

		public class EditableTrackPane : TrackPane
		{
			private WmMenuList mainSubMenu;
			private MapCanvas2D outerInstance;

			public EditableTrackPane(Map p0, int[] p1, WmMenuList mainSubMenu, MapCanvas2D outerInstance) : base(p0, p1)
			{
				this.mainSubMenu = mainSubMenu;
				this.outerInstance = outerInstance;
				// Must run after outerInstance is assigned, since it reads the canvas's main menu.
				initMembers();
			}

			public MenuBarItem item;
			public WmMenuList preMainMenu;

			private void initMembers()
			{
				// Remembers the hide menu item and its original submenu, so setEditable can swap
				// the track menu in and put the original back.
				item = outerInstance.getMainMenu().getHideMenuItem();
				preMainMenu = (WmMenuList) item.getMenu();
			}

			public override void setEditable(bool editable)
			{
				base.setEditable(editable);
				// Entering edit mode focuses the track, disables the reticle, shows options and
				// installs the track submenu. Leaving it restores the saved submenu and sets the
				// NMS flag again when NMS is supported.
				if (editable)
				{
					outerInstance.setActionComp(outerInstance.This.mTrack);

					setCurrentLocation(true);
					outerInstance.mReticle.setEnabled(false);
					outerInstance.mMenu.showOptions(true);
					item.setMenu(mainSubMenu);
				}
				else
				{
					outerInstance.mMenu.showOptions(false);
					if (outerInstance.mNmsSupport)
					{
						outerInstance.mMenu.setFlag(5, 1);
					}

					item.setMenu(preMainMenu);
				}
			}
		}

		public class ShowTrackRunnable : java.lang.Runnable
		{
			private Track track;
			private bool editable;
			private bool internal2;
			private MapCanvas2D outerInstance;

			public ShowTrackRunnable(pelvabex.track.Track track, bool editable, bool internal2, MapCanvas2D outerInstance)
			{
				this.track = track;
				this.editable = editable;
				this.internal2 = internal2;
				this.outerInstance = outerInstance;
			}

			/// <summary>
			/// Runs on the executor after setTrackInternal has checked that the track has points
			/// and lies on the map, so reading point 0 below is covered.
			/// </summary>
			public virtual void run()
			{
				if (!internal2)
				{
					outerInstance.mInfoPane.setSatelliteEnabled(false);
					outerInstance.mReticle.setEnabled(false);
					outerInstance.mMenu.setEnabled(false);
					outerInstance.mTrack.setSelectable(false);

					object n = this.track.getTrackPoint(0).getMetaInfoItem(0);

					// An editable request opens editing; a single point with meta info opens
					// selection; anything else focuses the map with the track shown.
					if (editable)
					{
						outerInstance.setActionComp(outerInstance.mTrack);
						outerInstance.mTrack.setEditable(true);
					}
					else if (this.track.isSinglePoint() && n != null)
					{

						outerInstance.setActionComp(outerInstance.mTrack);
						outerInstance.mTrack.setSelectable(true);
					}
					else
					{
						outerInstance.setActionComp(outerInstance.mMap);
						outerInstance.mTrack.setEnabled(true);
					}
				}
				// The track's anchor is reset and the canvas repainted in every case, internal
				// ones included.
				outerInstance.mTrack.initAnchor();
				outerInstance.repaint();
			}
		}
	}

}
