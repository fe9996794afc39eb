/*
 * Draws a track on the map, follows a pointer position along it and lets the user step through,
 * open and edit its points with undo. setAnchor does most of the work: it clips the track to the
 * view, finds the point nearest the pointer, picks the segment the pointer lies on, derives a
 * heading, raises a distance alarm and marks a short path window ahead. keyAction and the pointer
 * handlers send input either to edit (edit or single-point mode) or to stepping between points
 * that carry meta info, which recenters the map through run. When a routing mode is set, new
 * points start a Runnable__1 on the Executor that fetches a route and splices it into the track.
 * Most methods that change mCurIdx, mNextIdx, mEditIdx or mPosXY lock the pane, and the routing
 * task takes the same lock.
 */
using System;
using pelvabex.track;
using pelvabex.lang;
using pelvabex.util;
using pelvabex.track.tour;
using onyx.services;
using pelvabex.location;
using pelvabex.gui.doc;
using java.lang;
using pelvabex.gui;
using MapCanvas = pelvabex.map.MapBase; // the key codes (MapBase)


namespace pelvabex.map
{
	/// <summary>
	/// Implements java.lang.Runnable so the pane itself can be handed to Executor.exec to recenter
	/// the map off the calling thread.
	/// </summary>
	abstract public class TrackPane:TrackDrawingPane, CallbackRunnable, java.lang.Runnable, IPropertyListener, ITrackDrawingSettingsHost
	{
		/// <summary>
		/// Track error distance name
		/// </summary>
		public const string PROPERTY_TRACK_ERR_DISTANCE = "trk.error_distance";
		/// <summary>
		/// Edit state values stored in mEditState: the track is still empty and waiting for its
		/// first point, or points already exist and a drag edits them.
		/// </summary>
		public const int EDIT_START_POINT = 0;
		public const int EDIT_NEXT_POINT = 1;

		public CommandStack mUndoStack;
		public int mEditState;
		public int mEditIdx;
		public bool mSinglePoint;
		public int mPointerX;
		public int mPointerY;
		public int mLastPosX;
		public int mLastPosY;
		/// <summary>
		/// Squared error distance in the property's units, set by propertyChanged; for example a
		/// property value of 100 is stored as 10000.
		/// </summary>
		public int mErrDistance;
		/// <summary>
		/// Squared threshold for the path window built in setAnchor; the constructor sets it to
		/// (view height / 16) squared, so a 320 pixel high view gives 20 * 20 = 400.
		/// </summary>
		public int mPathDistance;
		public int mAngle;
		/// <summary>
		/// Starts at -1 from initMembers; the track-lost sound in setAnchor plays only when this is
		/// above 2.
		/// </summary>
		public int mLevel;
		public int mDirCount;
		/// <summary>
		/// A non-null value makes edit start a background route request for each new point.
		/// </summary>
		public RoutingMode mUsedRoutingMode;

		private void	initMembers()
		{
			mUndoStack = new CommandStack(4);
			mLevel = -1;
		}

		/// <summary>
		/// Calls the base setEnabled directly, so the override below, which refreshes mSinglePoint,
		/// is skipped here.
		/// </summary>
		public override void finish()
		{
			base.setEnabled(true);
		}

		/// <summary>
		/// When enabling with a track loaded, mSinglePoint is taken from the track again, because
		/// the track may have changed while the pane was disabled.
		/// </summary>
		public override void setEnabled(bool en)
		{
			if (mTrack != null && en)
			{
				base.setEnabled(en);
				mSinglePoint = mTrack.isSinglePoint();
				return;
			}

			base.setEnabled(en);
		}

		public TrackPane(IMapComponentHost mapComponentHost, Map map, int[] track_color_reference):base(mapComponentHost, map, track_color_reference)
		{
			// initMembers must run first, because propertyChanged below only writes mErrDistance,
			// and the undo stack has to exist before setEditable or edit are called.
			initMembers();

			// Register track error distance property
			PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_TRACK_ERR_DISTANCE, "100", new PropertyTypeInfo(2, 3, 2, StringTable.mTrackPropMaxErrorDistance, StringTable.mTrackPropMaxErrorDistanceInfo, PropertyTypeInfo.NoValidator, this));
			// Loads the current property value into mErrDistance immediately instead of waiting
			// for the first change event.
			propertyChanged(PROPERTY_TRACK_ERR_DISTANCE);

			// Register maximum speed property
			PropertyManagerMe.getInstance().setPropertyTypeInfo("trk.error_speed", "100", new PropertyTypeInfo(2, 3, 2, StringTable.mTrackPropMaxSpeed, StringTable.mTrackPropMaxSpeedInfo, PropertyTypeInfo.NoValidator, this));
			// Squared below so it can be compared with the summed distances in setAnchor.
			mPathDistance = MapComponentAdapter.mHeight/16;
			mPathDistance *= mPathDistance;
		}

		#region route editing

		public virtual void setUsedRoutingMode(RoutingMode routingMode)
		{
			mUsedRoutingMode = routingMode;
		}

		public virtual RoutingMode getUsedRoutingMode()
		{
			return mUsedRoutingMode;
		}
		#endregion

		#region click & drag

		/// <summary>
		/// Append-only is the same flag as expand mode, in which setAnchor only picks the first or
		/// last point, so new points attach at an end.
		/// </summary>
		public virtual void setTrackAppendOnly(bool flag)
		{
			setExpandMode(flag);
		}

		public virtual bool getTrackAppendOnly()
		{
			return isExpandMode();
		}

		#endregion

		#region tour detail

		public virtual void setTrackNameFullPath(string name)
		{
			mTrack.setName(name);
		}

		#endregion

		public virtual bool undoOneDrawingStep()
		{
			// Pops one command and executes it, which reverts one add, delete or route step;
			// returns false when popCommand yields null.
			ICommand cmd = mUndoStack.popCommand();

			if (cmd != null)
			{
				cmd.execute();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Status text hook; edit and pointer code call it with the current drawing hint, and this
		/// version ignores it.
		/// </summary>
		public virtual void setText(string str){}

		/** Events called after a property was changed */
		public virtual void propertyChanged(string name)
		{
			// Only the error-distance property is handled; the speed property registered in the
			// constructor has no effect here.
			if (PROPERTY_TRACK_ERR_DISTANCE.Equals(name))
			{
				int value = PropertyManagerMe.getInstance().getPropertyInt(name);
				// Values from 1 to 29 are raised to 30, while 0 and negative values are kept; the
				// result is squared, so 10 becomes 900, and 900 is not above the hasErrDistance
				// threshold, which leaves the alarm inactive.
				value = value < 30 && value > 0?30:value;
				mErrDistance = value * value;
			}
		}

		///<summary> True if error distance is active </summary>
		public virtual bool hasErrDistance() {return mErrDistance > 900;}

		/// <summary>
		/// Allow editing for this track
		///</summary>
		public virtual void setEditable(bool editable)
		{
			// The undo history is dropped on every mode change, so undo never crosses an edit
			// session.
			mUndoStack.reset();
			if (editable && mTrack != null)
			{
				// A track with at least two points is edited in place; otherwise it is emptied and
				// drawing starts again from a start point in expand mode.
				if (mTrack.getTrackPointCount()>1)
				{
					mExpandMode = false;
					mSelectable = false;
					mSinglePoint = false;
					mEditState	= EDIT_NEXT_POINT;
					setText(StringTable.mTrackDraw_EditPoint);
				}
				else
				{
					mExpandMode = true;
					mSelectable = true;
					mSinglePoint = true;
					mTrack.mHandMade = true;
					mTrack.getTrackPoints().clear(); // Empty track
					mEditState	= EDIT_START_POINT;
					setText(StringTable.mTrackDraw_StartPoint);
				}
				mEditable = true;
				// Resets the airway to 0,0 so no stale line from an earlier current point stays on
				// the map.
				mMap.setAirway(0,0);
			}
			else
			{
				// Leaving edit mode keeps mSinglePoint as it is.
				mEditable = false;
				mExpandMode = false;
				mSelectable = false;
			}
		}

    public virtual bool isEditable(){return mEditable;}
    ///<summary>
    /// Sets the current track
    ///</summary>
    public override bool setTrack(Track track)
    {
    	lock (this)
    	{
    		// Same track again: start/end info is refreshed only while not editing and the cached
    		// path is cleaned, and the indices are left as they are.
    		if (track == mTrack)
    		{
    			if (!mEditable)
    		    setStartEndInfo();

		      if (mPath != null)
		        mPath.clean ();

          return true;
		    }

	    	base.setTrack(track);
				// A new track always restarts at index 0, and single-point tracks open in expand
				// mode.
				mCurIdx = 0;
				mNextIdx = 0;
				if (mTrack != null)
				{
					setStartEndInfo();
					mSinglePoint = mTrack.isSinglePoint();
					mExpandMode = mSinglePoint;
					return true;
				}
				else
				{
					// Without a track, expand mode is kept only while editing; the method returns
					// false in this case.
					if (!mEditable)
						mExpandMode = false;
					return false;
				}
    	}
		}

    public virtual void setStartEndInfo()
    {
    	// Called after scale changes, track changes and edits; it returns early when no track is
    	// set.
    	if (mTrack == null)
    		return;

    	VectorNS vtrack = mTrack.getTrackPoints();
			int count = vtrack.size();
			object[] allElements = vtrack.getAllElements();
    }

    public override void	setScale(int scale)
    {
    	base.setScale(scale);
			setStartEndInfo();
    }

    /// <summary>
    /// Requires a track. Only tracks with at least two points have their first and last point meta
    /// info cleared.
    /// </summary>
    public virtual void resetStartEndInfo()
    {
    	// Reset start/end info for track
    	int count = (mTrack.getTrackPointCount());
    	if (count > 1)
    	{
				TrackPoint first = mTrack.getTrackPoint(0);
    		first.setMetaInfo(null);
				TrackPoint last = mTrack.getTrackPoint(count - 1);
    		last.setMetaInfo(null);
			}
    }
		#region thread stuff
		/// <summary>
		/// True while run recenters the map; keyAction ignores arrow keys during that time so steps
		/// don't pile up.
		/// </summary>
		public bool mMapInProgress = false;

		/// <summary>
		/// Centers the map and this pane on the current point, skipping points whose pixel position
		/// is 0 or negative. Exceptions are caught, so the flag is reset in either case.
		/// </summary>
		public virtual void	run()
		{
			mMapInProgress = true;
			try
			{
				TrackPoint currentPoint = getCurrentPoint();

				if (currentPoint != null && currentPoint.mPixelPosX > 0 && currentPoint.mPixelPosY > 0)
				{
					mMap.setLocation(currentPoint.mPixelPosX, currentPoint.mPixelPosY);
					this.setLocation(currentPoint.mPixelPosX, currentPoint.mPixelPosY, false);
				}
			}
			catch(System.Exception e)
			{
				Log.logError(StringTable.mError_0072, e);
			}



			mMapInProgress = false;
		}
		#endregion

    ///<summary>
    /// Returns the slot number
    ///</summary>
    public override int	getTxtSlotNr()
    {
      // Always slot 1 for this pane's text.
      return 1;
    }

		///<summary>
		/// Returns the text for the view
		///</summary>
    public override string	getTxt()
    {
			if (mTrack != null)
			{ // If selectable, show tp info
				// While browsing a selectable track, the text is the meta info of the point at
				// mEditIdx, falling back to the map's own text when that is null or empty; editing
				// or non-selectable panes give null.
				if (mSelectable && !mEditable)
				{
					string	ret = mTrack.getTrackPoint(mEditIdx).getMetaInfoText();

					if (ret == null || ret.Length <= 0)
					{ // Display map default
						return mMap.getTxt();
					}

					return ret;
				}
				else
				{
					return null;
				}
			}
			else
        return "ape@map 1.5.0";
    }

    public virtual void setSelectable(bool s){mSelectable = s;}

    public virtual bool isSelectable(){return mSelectable;}

    public virtual void setExpandMode(bool s){mExpandMode = s;}

    public virtual bool isExpandMode(){return mExpandMode;}

    /// <summary>
    /// Passing -1,-1 means no pointer location, so setAnchor only updates clipping and the airway
    /// and then clears the pointer.
    /// </summary>
    public override bool setAnchor(int x, int y)
    {
    	return setAnchor(x,y,-1,-1);
    }

    public virtual bool setCurrentLocation(bool noBlocking)
    {
    	lock (this)
    	{
	    	try
				{
					TrackPoint	crp = getCurrentPoint();

					// Recentering happens only when the current point lies outside this pane; it
					// returns true when it was run inline or handed to the Executor, false
					// otherwise or when an exception is logged.
					if (crp != null && !contains(crp))
					{
						if (noBlocking)
						{
							Executor.exec(this);
						}
						else
						{
							run();
						}

						return true;
					}
				}
				catch(System.Exception e)
				{
					Log.logErrorNoUi("TrackPane.setCurrentLocation() "+e);
				}

				return false;
    	}
    }

    public override void initAnchor()
    {
    	// Uses the map's current location as the pointer location, so the pointer follows the map
    	// center after arrow keys move the map.
    	setAnchor(MapComponentAdapter.getXAnchor(), MapComponentAdapter.getYAnchor(), mMap.getXLocation(), mMap.getYLocation());
    }

    /// <summary>
    /// Returns false when there is no track, the pane is disabled, no points exist or no pointer
    /// location applies. Otherwise it updates mCurIdx, mNextIdx, mPosXY, mAngle, mInvAngle,
    /// mMaxDistReached and the path window, and returns true.
    /// </summary>
    public virtual bool setAnchor(int ax, int ay, int xl, int yl)
		{
			lock (this)
			{
				// Nothing is computed and the airway is left unchanged in this case.
				if (this.mTrack == null || !this.isEnabled())
					return false;

				// Nearest point overall, and separately the nearest point in the lower and upper
				// half of the visible index range; the halves let the code tell apart two passes
				// of the track through the same area.
				int minDis = System.Int32.MaxValue;
				int minIdx = -1;
				int minDisLimitHalf = System.Int32.MaxValue;
				int minDisHalf = System.Int32.MaxValue;
				int minIdxHalf = -1;
				int minIdxLimitHalf = -1;

				// Midpoint index of the visible range that splits the two halves.
				int hhh;

				int minDisMetaTrackPoints = System.Int32.MaxValue;

				// Track disp != null and enabled, use original pointer coor
				if (mHasPointerLocation = (xl != -1 && yl != -1 && !mSelectable))
				{ // To be sure not to select 0,0
					xl ++;
					yl ++;
				}

				// Without a pointer location, mEditIdx keeps the current index, so the airway
				// below starts at the current point.
				mEditIdx			= mCurIdx;

				VectorNS	trackPointSmart		= null;

				if (mEditable)
					mTrackClipping.Reset();

				mTrack.mEditable = mEditable;
				trackPointSmart = this.mTrack.getSmartTrackPoints();

				// In path mode every smart point counts as visible and the range covers all of
				// them; otherwise the track is clipped to the view rectangle, which is height by
				// height for orientations 4 and 5 and otherwise widened by mOffset on both sides.
				if (GraphicsEx.hasPathMode())
				{
					mViewPoints = trackPointSmart;

					mRange[0] = 0;
					mRange[1] = mViewPoints.size() - 1;
				}
				else if (Compass.mOrientation == 4 || Compass.mOrientation == 5)
				{
					mTrackClipping.clipTrack(this.mTrack, ax, ax + MapComponentAdapter.mHeight, ay, ay + MapComponentAdapter.mHeight, mViewPoints, mRange);
				}
				else
					mTrackClipping.clipTrack(this.mTrack, ax - MapComponentAdapter.mOffset, ax + MapComponentAdapter.mWidth + MapComponentAdapter.mOffset, ay, ay + MapComponentAdapter.mHeight - MapComponentAdapter.mOffset, mViewPoints, mRange);

				object[] allTrackPointSmart = trackPointSmart.getAllElements();

				int trackPointSmartSize = trackPointSmart.size();

				// An empty smart list returns before the airway is updated.
				if (trackPointSmartSize == 0)
					return false;

				// Search the min distance point in this track
				if (mHasPointerLocation)
				{
					int limitStart = mRange[0];
					int limitEnd = mRange[1];
					int step = 1;

					// threshold to prevent cpu power consumption
					if (trackPointSmartSize > 100 && mViewPoints.size() == 0)
					{
						step = 10;
					}

					// For example range 10..30 gives 20; a midpoint of 0 or at or beyond the size
					// falls back to size / 2.
					hhh = (limitEnd - limitStart) / 2 + limitStart;
					if (hhh <= 0 || hhh >= trackPointSmartSize)
						hhh = trackPointSmartSize / 2;

					for (int jj = limitStart; jj <= limitEnd && jj < trackPointSmartSize; jj += step)
					{
						TrackPoint	ctp = (TrackPoint)allTrackPointSmart[jj];

						int dis = MathUtil.calcDis(xl, yl, ctp.mPixelPosX, ctp.mPixelPosY);

						if (minDis > dis)
						{
							// In expand mode only the first or last point may become the nearest
							// one, so drawing always continues from an end.
							if (!mExpandMode || jj == 0 || jj == trackPointSmartSize - 1)
							{
								minDis = dis;
								minIdx = jj;
								mEditIdx = minIdx;
								mCurIdx = minIdx;
							}
						}

						if (jj < hhh)
						{
							if (minDisHalf > dis)
							{
								minDisHalf = dis;
								minIdxHalf = jj;
							}
						}
						else if (minDisLimitHalf > dis)
						{
							minDisLimitHalf = dis;
							minIdxLimitHalf = jj;
						}

						if (ctp.mMetaInfo != null && minDisMetaTrackPoints > dis)
							minDisMetaTrackPoints = dis;
					}

				}

				// Current point and its successor, or the current point twice when it is the last
				// one.
				TrackPoint	ctrp	= (TrackPoint)trackPointSmart.elementAt(mEditIdx),
					ntrp	= trackPointSmartSize > (mEditIdx + 1)?(TrackPoint)trackPointSmart.elementAt(mEditIdx+1):ctrp;

				// A segment separator at either point stops pointer tracking, so no heading is
				// computed across a gap.
				if ((ctrp != null && ctrp.isNewSegmentSeparator()) || (ntrp != null && ntrp.isNewSegmentSeparator()))
				{
					mHasPointerLocation = false;
				}

				mTrack.isSinglePoint();
				bool	hasDirection = false;

				// The airway is drawn from the current point except while a start point is being
				// selected.
				if (!isSelectable() || mEditState == EDIT_NEXT_POINT)
				{
					if (ctrp != null)
					{
						mMap.setAirway(ctrp.mPixelPosX, ctrp.mPixelPosY, true, isEditable());
					}
					else
					{
						mMap.setAirway(0,0);
					}
				}
				else
				{
					mMap.setAirway(0,0);
				}

				if (!mHasPointerLocation)
				{ // Clear pointer
					clearPointer();
					return false;
				}

				// When nothing was found, minIdx stays -1, preIdx becomes -2 and the guard below
				// fails. For the last point of a closed loop, where the last point lies less than
				// 50 from the first, the next index wraps to 1: with 8 points and minIdx 7 this
				// gives nxtIdx 1.
				int preIdx = ((minIdx == 0)?minIdx:(minIdx - 1)),
					nxtIdx;

				if (minIdx == (trackPointSmartSize - 1))
				{
					if (50 > ((TrackPoint)trackPointSmart.elementAt(minIdx))
						.calcDis((TrackPoint)trackPointSmart.elementAt(0)))
						nxtIdx = 1;
					else
						nxtIdx = minIdx;
				}
				else
					nxtIdx = minIdx + 1;

				if (minDis != System.Int32.MaxValue && preIdx >= 0 && nxtIdx < trackPointSmartSize)
				{ // track track display

					mCurIdx = minIdx;

					TrackPoint	ctpD1	= (TrackPoint)trackPointSmart.elementAt(preIdx),
						ctp		= (TrackPoint)trackPointSmart.elementAt(minIdx),
						ctpD2	= (TrackPoint)trackPointSmart.elementAt(nxtIdx);

					int	dist1FromCur = MathUtil.calcDis(xl, yl, ctpD1.mPixelPosX, ctpD1.mPixelPosY),
						dist2FromCur = MathUtil.calcDis(xl, yl, ctpD2.mPixelPosX, ctpD2.mPixelPosY);

					int maxDist = 0;

					int	cdn			= 0,
						cdp			= 0,
						cdl			= 0,
						angle		= 0,
						pldn		= 0;

					// The pointer sitting exactly on a point would give a zero side in the angle
					// formula, so the pointer is cleared instead.
					if (dist1FromCur == 0 || dist2FromCur == 0 || minDis == 0)
					{
						clearPointer();
						return false;
					}

					// A jump of more than four points from the previous next index counts as a new
					// direction, and the reversal check below is skipped.
					hasDirection = MathUtil.absInt(mNextIdx - mCurIdx) > 4;

					double		angle12 = 0, angle13 = 0;

					// Calculate triangle for distance
					int d23 = ctpD1.calcDis(ctp), d24 = ctpD2.calcDis(ctp);

					// The cosine theorem is used with squared distances: a and b are square roots
					// of the squared distances from the pointer, and the angle at the pointer is
					// acos((a² + b² - side²) / (2ab)). The variable dist1FromCur is reused for the
					// second triangle.
					if (d23 != 0 && d24 != 0)
					{
						// Cosinus theorem
						int	c = minDis, d = d23;
						double a = System.MathJava.sqrt(c), b = System.MathJava.sqrt(dist1FromCur);
						angle12 = MathUtil.acos((double)(c + dist1FromCur - d) / (2*a*b));

						dist1FromCur		= dist2FromCur;
						d		= d24;
						b	= System.MathJava.sqrt(dist1FromCur);
						angle13 = MathUtil.acos((double)(c + dist1FromCur - d) / (2*a*b));
					}
					else
					{
						// A zero-length neighbor segment is avoided: d24 == 0 sets angle12 to 1 so
						// the previous segment wins, and otherwise angle13 = 1 makes the next
						// segment win.
						if (d24 == 0)
							angle12 = 1;
						else
							angle13 = 1;
					}

					// Smaller angle --> better direction choise
					if (angle12 > angle13)
					{
						mCurIdx = preIdx;
						mNextIdx	= minIdx;
						MapUtil.getNearestPos(xl, yl, ctp, ctpD1, mPosXY);

						angle			= Compass.getOrientationAngle(MapUtil.getAngle(ctpD1.mPixelPosX, ctpD1.mPixelPosY, ctp.mPixelPosX, ctp.mPixelPosY));

						cdn				= MathUtil.calcDis(ctpD1.mPixelPosX, ctpD1.mPixelPosY, ctp.mPixelPosX, ctp.mPixelPosY);
						cdp				= MathUtil.calcDis(mLastPosX, mLastPosY, ctp.mPixelPosX, ctp.mPixelPosY);
						cdl				= MathUtil.calcDis(mLastPosX, mLastPosY, ctpD1.mPixelPosX, ctpD1.mPixelPosY);

						pldn			= MathUtil.calcDis(mPosXY[0], mPosXY[1], ctp.mPixelPosX, ctp.mPixelPosY);
					}
					else
					{
						mCurIdx = minIdx;
						mNextIdx	= nxtIdx;
						MapUtil.getNearestPos(xl, yl, ctp, ctpD2, mPosXY);

						angle			= Compass.getOrientationAngle(MapUtil.getAngle(ctp.mPixelPosX, ctp.mPixelPosY, ctpD2.mPixelPosX, ctpD2.mPixelPosY));

						cdn				= MathUtil.calcDis(ctp.mPixelPosX, ctp.mPixelPosY, ctpD2.mPixelPosX, ctpD2.mPixelPosY);
						cdp				= MathUtil.calcDis(mLastPosX, mLastPosY, ctpD2.mPixelPosX, ctpD2.mPixelPosY);
						cdl				= MathUtil.calcDis(mLastPosX, mLastPosY, ctp.mPixelPosX, ctp.mPixelPosY);

						pldn			= MathUtil.calcDis(mPosXY[0], mPosXY[1], ctpD2.mPixelPosX, ctpD2.mPixelPosY);
					}

					// if it is a invertion, hold current angle (no major direction change)
					if (cdp != pldn && !hasDirection)
					{
						if (pldn > cdp || cdn < cdl)
						{
							mInvAngle	= true;
						}
						else
						{
							mInvAngle	= false;
						}

						mLastPosX = mPosXY[0];
						mLastPosY = mPosXY[1];
						mAngle		= mInvAngle?(angle + 180) %  360:angle;
					}

					// Transmitting angle and current index
					mPosXY[2] = mAngle;
					mTrack.setCurrentDisplIdx(mInvAngle, mCurIdx);

					// Error safe for current point
					if (mPosXY[0] != -1)
					{
            // Both the projected position and the pointer are made relative to the anchors before
            // their distance is measured.
            mPosXY[0] -= ax;
						mPosXY[1] -= ay;
						xl -= MapComponentAdapter.getXAnchor();
						yl -= MapComponentAdapter.getYAnchor();

						// Check for max distance
						double imageToDist2Pixel = (MapComponentAdapter.mDistProPx*MapComponentAdapter.mDistProPx);
						double posXYZ = TrackDrawingPane.calcDis(mPosXY[0], mPosXY[1], xl, yl) * imageToDist2Pixel;

						// The alarm uses hysteresis: it is set above mErrDistance and cleared only
						// below half of it, so it does not flicker at the border. The sound plays
						// only under 1000000, with a compass, and at a level above 2.
						if (!mMaxDistReached && posXYZ > mErrDistance)
						{
							mMaxDistReached = true;

							if (posXYZ < 1000000)
							{
								if (Compass.hasCompass() && mLevel > 2)
								{
									pelvabex.sound.SoundManager.me.TrackLost.play();
								}
							}
						}
						else if (mMaxDistReached && posXYZ < (mErrDistance >> 1))
						{
							mMaxDistReached = false;
						}
					}

					// The path window stays 0..0 whenever the alarm is active or no projected
					// position exists.
					mEndPathIdx = 0;
					mStartPathIdx = 0;

					if (!mMaxDistReached && mPosXY[0] != -1)
					{
						// When travelling backwards with interior minima in both halves, a nearest
						// point in one half is swapped for the other half's minimum if the last
						// position lies on a segment around it; the bound checks keep the -1 and
						// +1 indices valid.
						if (mInvAngle && minIdxHalf > 0 && minIdxLimitHalf > 0 && minIdxHalf < trackPointSmartSize - 1 && minIdxLimitHalf < trackPointSmartSize - 1)
						{
							if (minIdx == minIdxHalf)
							{
								ctrp = (TrackPoint)allTrackPointSmart[minIdxLimitHalf - 1];
								ntrp = (TrackPoint)allTrackPointSmart[minIdxLimitHalf];
								TrackPoint ntrp2 = (TrackPoint)allTrackPointSmart[minIdxLimitHalf + 1];
								if (isPointNearLineSegent(mLastPosX, mLastPosY, ctrp, ntrp) || isPointNearLineSegent(mLastPosX, mLastPosY, ntrp, ntrp2))
								{
									minIdx = minIdxLimitHalf;
								}
							}
							else if (minIdx == minIdxLimitHalf)
							{
								ctrp = (TrackPoint)allTrackPointSmart[minIdxHalf - 1];
								ntrp = (TrackPoint)allTrackPointSmart[minIdxHalf];
								TrackPoint ntrp2 = (TrackPoint)allTrackPointSmart[minIdxHalf + 1];
								if (isPointNearLineSegent(mLastPosX, mLastPosY, ctrp, ntrp) || isPointNearLineSegent(mLastPosX, mLastPosY, ntrp, ntrp2))
								{
									minIdx = minIdxHalf;
								}
							}
						}

						if (minIdx > 0 && minIdx < trackPointSmartSize - 1)
						{
							ntrp = (TrackPoint)allTrackPointSmart[minIdx];
							TrackPoint ntrp2 = (TrackPoint)allTrackPointSmart[minIdx + 1];

							// edit is not allowed for reverse mode
                            if (mInvAngle && !hasDirection)
                            {
                                angle = Compass.getOrientationAngle(MapUtil.getAngle(ntrp.mPixelPosX, ntrp.mPixelPosY, ntrp2.mPixelPosX, ntrp2.mPixelPosY));
                                if (Compass.minAngle(mPosXY[2], angle) > 120)
                                {
                                    mInvDirection = true;
                                    return true;
                                }
                            }

							// The buffer 16 / mScale uses integer division, so mScale 2 gives 8
							// and any scale above 16 gives 0. When the last position already lies
							// on the next segment, the window starts one point later.
							if (isPointNearLineSegent(mLastPosX, mLastPosY, 16 / mScale, ntrp, ntrp2))
							{
								mStartPathIdx = minIdx + 1;
								maxDist = MathUtil.calcDis(mLastPosX, mLastPosY, ntrp2.mPixelPosX, ntrp2.mPixelPosY) * mScale;
								ntrp = ntrp2;
							}
							else
							{
								mStartPathIdx = minIdx;
								maxDist = MathUtil.calcDis(mLastPosX, mLastPosY, ntrp.mPixelPosX, ntrp.mPixelPosY) * mScale;
							}

							// Scaled segment lengths are added until their sum exceeds
							// mPathDistance; the index where that happens becomes the window end.
							for (int jj = mStartPathIdx + 1; jj < trackPointSmartSize; jj ++)
							{
				    			if (maxDist > mPathDistance)
				    			{
									mEndPathIdx = jj;
				    				break;
				    			}

								ctrp = ntrp;
								ntrp = (TrackPoint)allTrackPointSmart[jj];


								maxDist += MathUtil.calcDis(ctrp.mPixelPosX, ctrp.mPixelPosY, ntrp.mPixelPosX, ntrp.mPixelPosY) * mScale;
							}

				    		// A track that ends before the threshold is reached ends the window at
				    		// its last point.
				    		if (mPathDistance > maxDist)
				    		{
				    			mEndPathIdx = trackPointSmartSize - 1;
				    		}

							if (mStartPathIdx > mEndPathIdx) {mStartPathIdx = mEndPathIdx;}
						}
					}
				}

				if (!hasDirection)
					mInvDirection = false;

				return true;


			}
		}

    /// <summary>
    /// Squared pick and tap threshold, computed once when the type is initialized from the
    /// adapter's mDIST; edit and pointerReleased compare against it.
    /// </summary>
    public static int DIS = MapComponentAdapter.mDIST * MapComponentAdapter.mDIST;

    public virtual bool isPointNearLineSegent(int x,int y,TrackPoint t1,TrackPoint t2)
		{
			// The default buffer shrinks with scale, for example 100 / 4 = 25, and is 0 for scales
			// above 100.
			return this.isPointNearLineSegent(x, y, 100 / mScale, t1, t2);
		}

		public virtual bool isPointNearLineSegent(int x, int y, int buffer, TrackPoint t1, TrackPoint t2)
		{
			int p1x = t1.mPixelPosX;
			int p1y = t1.mPixelPosY;
			int p2x = t2.mPixelPosX;
			int p2y = t2.mPixelPosY;

			int dis1	= TrackDrawingPane.calcDis(x,y,p1x,p1y),
				dis2	= TrackDrawingPane.calcDis(x,y,p2x,p2y),
				distTp	= TrackDrawingPane.calcDis(p1x,p1y,p2x,p2y);

			// A point within the buffer of either end counts as on the segment. Otherwise both end
			// distances must be shorter than the segment and their sum may exceed it by at most
			// the buffer: with a segment of 100, distances 40 and 65 and a buffer of 8, 105 <= 108
			// gives true.
			if (dis1 <= buffer || dis2 <= buffer)
				return true;

			if ((dis1 < distTp && dis2 < distTp))
	    		if (((dis1+dis2) <= (distTp+buffer)))
	    		{
					return true;
				}
			return false;
		}
		#region key / navigation / detail / soft_key

		/// <summary>
		/// Starts one past the current index, wrapping to 0 at the end, then scans forward without
		/// wrapping again. A point with meta info becomes the current, edit and navigation index;
		/// if none is found, the original index is restored.
		/// </summary>
		public virtual int		nextInfo()
		{
			lock (this)
			{
				int orig = mCurIdx;
				int max = mTrack.getTrackPointCount();

				for (int jj = incrementCurIdx(1); jj < max; jj++)
				{
					TrackPoint ctp = mTrack.getTrackPoint(jj);
					if (ctp.hasMetaInfo())
					{
						mCurIdx = jj;
						mEditIdx = mCurIdx;
						mCurrentNaviPointIdx = mCurIdx;
						return mCurIdx;
					}
				}

				mCurIdx = orig;
				mEditIdx = mCurIdx;
				return orig;
			}
		}

		/// <summary>
		/// The same search backwards, starting one before the current index and wrapping to the
		/// last point from 0.
		/// </summary>
		public virtual int		previousInfo()
		{
			lock (this)
			{
				int orig = mCurIdx;

				for (int jj = incrementCurIdx(-1); jj >= 0; jj--)
				{
					TrackPoint ctp = mTrack.getTrackPoint(jj);

					if (ctp.hasMetaInfo())
					{
						mCurIdx = jj;
						mEditIdx = mCurIdx;
						mCurrentNaviPointIdx = mCurIdx;
						return mCurIdx;
					}
				}

				mCurIdx = orig;
				mEditIdx = mCurIdx;
				return orig;
			}
		}

		///<summary>
		/// Show curret navigation point information
		///</summary>
		public virtual int		showNavigationPointInfo()
		{
			lock (this)
			{

				// The last navigation point is preferred and mCurIdx is the fallback; a negative
				// result returns 0.
				int curIdx = mCurrentNaviPointIdx;

				if (curIdx < 0)
				{
					curIdx = mCurIdx;
				}

				if (curIdx < 0)
				{
					return 0;
				}

				try
				{
					VectorNS	tsp = mTrack.getSmartTrackPoints();
					TrackPoint	ctp = (TrackPoint)tsp.elementAt(curIdx);
					string	url = ctp.getMetaInfoDocumentUrl();

					if (url != null)
					{
						// The document URL is resolved against the track's folder: the name
						// "tours/a/t.trk" and the URL "info.html" give "tours/a/info.html". A name
						// without '/' makes Substring throw, which is logged, and 0 is returned.
						string	trackNameStr = mTrack.getName(),
							trackPathStr = trackNameStr.Substring(0, (trackNameStr.LastIndexOf('/')));

						string	urlStr = StringHelper.ensureSlashAtTheEnd(trackPathStr) + url;

						int	locatebottom;

						// start screen show position
						locatebottom = (ctp.mPixelPosY - MapComponentAdapter.mYAnchor);

						int	showButtom = 1;

						// Passes 2 when the point lies in the upper half of the screen and 1
						// otherwise.
						if (locatebottom < (MapComponentAdapter.mHeight / 2))
							showButtom = 2;
						Document.buildAndShowDocumentAsync(urlStr, showButtom, TrackDB.getTypeIcon(mTrack.mTypeIdx), TrackDB.getTypeString(mTrack.mTypeIdx));

						// -1 tells the caller that the key was consumed.
						return -1;
					}
				}
				catch(System.Exception e)
				{
					Log.logErrorNoUi(StringTable.mError_0150, e);
				}

				return 0;
			}
		}

		/// <summary>
		/// Inclusive range test that accepts the borders in either order, so isBetween(10, 2, 5) is
		/// true.
		/// </summary>
		public static bool isBetween(int border1, int border2, int value)
		{
			if (border1 < border2)
			{
				return border1 <= value && value <= border2;
			}
			else
			{
				return border2 <= value && value <= border1;
			}
		}

		///<summary>
		/// Locate the current position. Updates te map follows the pin
		///</summary>
		public override int keyAction(int key, int key_code)
		{
			// Returns -1 when the key was consumed and 0 when it should pass on.
			if (mTrack == null)
			  return 0;

			// Editable/Single point visit
			if (mEditable || mSinglePoint)
			{
				// In edit or single-point mode a drag key edits at the map's location and arrow
				// keys move the map; a single-point track that is not editable ignores the drag
				// key.
				if (key == MapCanvas.KEY_DRAG)
				{
					if (mEditable)
					{
						int	xl = mMap.getXLocation(),
							yl = mMap.getYLocation();

						switch(mEditState)
						{
							// The first drag on an empty track inserts the start point at the map
							// location and switches to the next-point state.
							case EDIT_START_POINT:
								mEditState = EDIT_NEXT_POINT;
								TrackPoint	ctp	= new TrackPoint(mMap.getLocation(),null,null);
								ctp.setPixelXYPos(xl,yl);
								mTrack.insertTrackPointNativ(ctp, 0);
								break;
							default:
								edit(xl, yl);
								break;
						}

						if (mExpandMode)
						{
							setText(StringTable.mTrackDraw_NextPoint);
						}
						else
						{
							setText(StringTable.mTrackDraw_EditPoint);
						}

						// Re-anchoring at the map location recomputes the nearest point and
						// indices for the next edit.
						setAnchor(MapComponentAdapter.getXAnchor(),MapComponentAdapter.getYAnchor(),xl,yl);
						return -1;
					}
				}
				else
				if (key == MapCanvas.KEY_LEFT
					|| key == MapCanvas.KEY_RIGHT
					|| key == MapCanvas.KEY_UP
					|| key == MapCanvas.KEY_DOWN)
				{
					mMap.keyAction(key, key_code);
					// The map moved, so the anchor and the nearest point are recomputed from its
					// new center.
					initAnchor();
					return -1;
				}
				return 0;
			}
			else
			{
				// Soft keys are left to the caller while browsing.
				if (key_code == ICanvasLayerImpl.SOFT1 || key_code == ICanvasLayerImpl.SOFT2)
				{
					return 0;
				}

				switch (key)
				{
					case MapCanvas.KEY_UP:
					case MapCanvas.KEY_LEFT:
						// Steps to the previous or next point with meta info and recenters on it
						// off the calling thread.
						if (!mMapInProgress)
						{
							previousInfo();
							setCurrentLocation(true);
						}
						break;
					case MapCanvas.KEY_DOWN:
					case MapCanvas.KEY_RIGHT:
						if (!mMapInProgress)
						{
							nextInfo();
							setCurrentLocation(true);
						}
						break;
					case MapCanvas.KEY_DRAG:
						return showNavigationPointInfo();

					default:
						break;
				}
				return -1;
			}

		}

		#endregion

		#region navigation

		public virtual TrackPoint getNextPoint()
		{
			if (mTrack == null)
				return null;

			// Returns the point at mNextIdx, the end of the segment chosen by setAnchor.
			return mTrack.getTrackPoint(nextMatch());
		}

		///<summary>
		/// Increment current position. Allow overflow
		///</summary>
		public virtual int incrementCurIdx(int offset)
		{
			// Wraps to the opposite end instead of taking a modulo: with 5 points, 4 + 1 gives 0
			// and 0 - 1 gives 4, but 4 + 3 also gives 0. mEditIdx follows only on a wrap, and a
			// track must be set.
			mCurIdx += offset;

			if (offset > 0 && mCurIdx >= mTrack.getTrackPointCount())
			{ // Overflow, set to start position
				mCurIdx = 0;
				mEditIdx = mCurIdx ; // Along for operation
			}

			if (offset < 0 && mCurIdx < 0)
			{ // Overflow, set to start position
				mCurIdx = mTrack.getTrackPointCount() - 1;
				mEditIdx = mCurIdx ; // Along for operation
			}

			return mCurIdx;
		}

		public virtual int	next()
		{
			lock (this)
			{
				if (mTrack == null)
				{
				    return mCurIdx;
				}
				return incrementCurIdx(1);
			}
		}

		public virtual int	previous()
		{
			lock (this)
			{
				if (mTrack == null)
				{
				    return mCurIdx;
				}
				return incrementCurIdx(-1);
			}
		}

		public virtual int	current(){return mCurIdx;}

		public virtual int	nextMatch(){return mNextIdx;}

    #endregion

    #region edit

    /// <summary>
    /// Track point copied together with its meta info that remembers the route it came from, so
    /// deleting one such point in expand mode can remove the whole route.
    /// </summary>
    public class TrackPointWithRoute:TrackPoint
    {
			public Track mRoute;

			public TrackPointWithRoute(Track track, TrackPoint tp):base(tp,null,null)
			{
				mMetaInfo = tp.mMetaInfo;
				mRoute = track;
			}
    }

		/// <summary>
		/// Appending keeps the route order; inserting each point at index 0 puts the route at the
		/// start in reverse, so A,B,C becomes C,B,A followed by the old points.
		/// </summary>
		public static void	addRouteToTrack(Track targetTrack, Track routeTrack, bool appendAtEnd)
		{
			int tpc = routeTrack.getTrackPointCount();

			for (int jj = 0; jj < tpc; jj ++)
			{
				TrackPointWithRoute tp = new TrackPointWithRoute(routeTrack,routeTrack.getTrackPoint(jj));

				if (appendAtEnd)
					targetTrack.addTrackPointNativ(tp);
				else
					targetTrack.insertTrackPointNativ(tp, 0);
			}
		}

		/// <summary>
		/// Deletes from the target each point object held in the route's own point list, last point
		/// first.
		/// </summary>
		public static void	deleteRouteFromTrack(Track targetTrack, Track route)
		{
			int limitStop = (route.mTrackData.mPoints.size());

			for (int jj = limitStop - 1; jj >= 0; jj--)
			{
				targetTrack.delTrackPointNativ((TrackPoint)route.mTrackData.mPoints.elementAt(jj));
			}
		}

		public virtual void	startRouting(int startIdx, int limit, pelvabex.location.Coordinate[] pointsToRoute)
		{
			TrackPane	tp = this, tpane = this;
			
			// A route is appended when the track has a single point (limit 0) or routing starts
			// past the first point; only routing from the first point of a longer track prepends.
			bool appendAtEnd = limit == 0 || startIdx > 0;

			Executor.exec(new Runnable__1(tpane, mMapComponentHost, pointsToRoute, mTrack, mCurIdx, appendAtEnd, tp), 981);
		}

		public virtual void	deleteTrackPoint(TrackPoint tp)
		{
			if (isExpandMode() && tp is TrackPointWithRoute)
			{
				Track	route = ((TrackPointWithRoute)tp).mRoute;

				if (route != null)
				{
					// The route's extent in the track is found through its last point; a position
					// above 0 means the route was appended, and that flag is stored in the undo
					// command.
					int			limit = mTrack.mTrackData.mPoints.lastIndexOf(
						route.mTrackData.mPoints.elementAt(route.mTrackData.mPoints.size() - 1));

					if (limit >= 0)
					{
						bool appendAtEnd = (limit > 0);

						mUndoStack.pushCommand(new UndoDeleteRouteCommand(this, mTrack, route, appendAtEnd));
					}
	
					deleteRouteFromTrack(mTrack, route);

					return;
				}
			}

			// Counted from the end, so the most recent copy of a point that appears twice is
			// found.
			int	index = mTrack.indexOfTrackPointFromLast(tp),
				tpc = mTrack.getTrackPointCount();

			// no point allowed to delete last one
			if ((tpc - index) == 1) index = -1;

			// The undo command receives -1 as the index when tp is the final point.
			mUndoStack.pushCommand(new UndoDeletePointCommand(this, mTrack, tp, index));

			mTrack.delTrackPointNativ(tp);
		}

    ///<summary>
    /// Edit
    ///</summary>
    public virtual void	edit(int x, int y)
    {
    	lock (this)
    	{
				// Edits at the pixel position x,y around the point at mEditIdx and returns without
				// change when that index is past the end.
				int	mTrackPointCount	= mTrack.getTrackPointCount(),
					limit			= mTrackPointCount - 1;

				if (mEditIdx >= mTrackPointCount)
					return;
			    TrackPoint	cTrkPoint		= mTrack.getTrackPoint(mEditIdx);
			    int			scale			= mMap.getScale();
			    // The map scale is squared and multiplied onto the distances before they are
			    // compared with DIS.
			    scale *= scale;

					// An inner point outside expand mode is edited against its segment to
					// mNextIdx: a tap near the point deletes it, a tap near either end of the
					// projected position moves the nearer of the two points, and any other tap
					// inserts a new point at mNextIdx.
					if (this.mEditIdx > 0 && this.mEditIdx < limit && limit > 0 && !this.mExpandMode)
					{
						TrackPoint	nTrackPoint		= mTrack.getTrackPoint(mNextIdx);

						// Calculate distance between nearest pos and
						if (mPosXY[0] != -1)
						{
							// mPosXY was made relative to the anchor in setAnchor, so the track
							// points are shifted by the anchor too before comparing.
							int		dist1FromCur	= MathUtil.calcDis(mPosXY[0],mPosXY[1],cTrkPoint.mPixelPosX - MapComponentAdapter.getXAnchor(),cTrkPoint.mPixelPosY - MapComponentAdapter.getYAnchor()) * scale,
								dist2FromCur	= MathUtil.calcDis(mPosXY[0],mPosXY[1],nTrackPoint.mPixelPosX - MapComponentAdapter.getXAnchor(),nTrackPoint.mPixelPosY - MapComponentAdapter.getYAnchor()) * scale,
								distFromCur		= MathUtil.calcDis(x, y,cTrkPoint.mPixelPosX,cTrkPoint.mPixelPosY) * scale;

							if (limit > 0 && DIS > distFromCur)
							{ // Remove point
								deleteTrackPoint(cTrkPoint);

								if (mNextIdx > 0)
									mNextIdx --;

								if (mCurIdx > 0)
									mCurIdx --;

								mEditIdx = mCurIdx;
							}
							else if (dist1FromCur < DIS || dist2FromCur < DIS)
							{
								if (dist2FromCur > dist1FromCur)
								{ // Update x,y
									cTrkPoint.setPixelXYPos(x, y);
								}
								else
								{ // Update x,y
									nTrackPoint.setPixelXYPos(x, y);
								}
							}
							else
							{ // Insert new point
								cTrkPoint = new TrackPoint(mMap.getLocation(),null,null,cTrkPoint.mTimeStamp);
								cTrkPoint.setPixelXYPos(x, y);
								mTrack.insertTrackPointNativ(cTrkPoint, mNextIdx);
							}
						}
						else
						{
							// Remove point
							deleteTrackPoint(cTrkPoint);

							if (mNextIdx > 0)
								mNextIdx --;

							if (mCurIdx > 0)
								mCurIdx --;

							mEditIdx = mCurIdx;
						}
					}
					else
					{
						// At an end of the track or in expand mode, a tap near the current point
						// deletes it, and any other tap adds a new point.
						if (limit > 0 && DIS > MathUtil.calcDis(x, y, cTrkPoint.mPixelPosX, cTrkPoint.mPixelPosY) * scale)
						{ // Remove point

							deleteTrackPoint(cTrkPoint);

							if (mNextIdx > 0)
								mNextIdx --;

							if (mCurIdx > 0)
								mCurIdx --;

							mEditIdx = mCurIdx;
						}
						else
						{ // Insert/Add point
							// Meta info moves from the old end point to the new one, which also
							// takes over the old timestamp.
							cTrkPoint.setMetaInfo(null);

							cTrkPoint = new TrackPoint(mMap.getLocation(),null,null,cTrkPoint.mTimeStamp);
							cTrkPoint.setPixelXYPos(x, y);

							if (mUsedRoutingMode != null)
							{
								// With routing, the new point is tagged as a segment command and a
								// route from the edit point to it is requested in the background.
								cTrkPoint.mMetaInfo = TrackPointMetaInfo.createCommandMetaInfo("#CMDNewSegment");

								TrackPoint	tp1 = mTrack.getTrackPoint(mEditIdx);

								startRouting(mEditIdx, limit, new pelvabex.location.Coordinate[]{tp1, cTrkPoint});
							}

							// Editing the first point of a longer track prepends; otherwise the
							// point is appended and the indices advance onto it.
							if (mEditIdx == 0 && limit > 0)
							{ // Add first
								mTrack.insertTrackPointNativ(cTrkPoint, 0);
							}
							else
							{ // Add after
								mTrack.addTrackPointNativ(cTrkPoint);

	              if (mNextIdx <= limit)
	           		  mNextIdx ++;

							  mCurIdx ++;
							  mEditIdx = mCurIdx;
							}

							// edit holds the pane lock until after this push, so the routing task,
							// which pops this entry and replaces it with the route's undo command,
							// can only do so afterwards.
							mUndoStack.pushCommand(new UndoAddPointCommand(this, mTrack, cTrkPoint));
						}

						setStartEndInfo();
					}
    	}
		}

		#endregion

		#region input / painting etc. stuff

		///<summary>
		/// Clears the pointer on the screen
		///</summary>
		public virtual void	clearPointer()
		{
			lock (this)
			{
				// -1 marks that no pointer position exists; setAnchor and edit test for it.
				mPosXY[0] = -1;
				mPosXY[1] = -1;
			}
		}

		///<summary>
		/// Track drag event occured, use this to partly move track
		///</summary>
		/// x, y position of drag
		public override bool pointerPressed(int x, int y)
		{
			// Stores the press position; pointerReleased compares against it to tell a tap from a
			// swipe.
			mPointerX = x;
			mPointerY = y;
			return false;
		}

		public override bool pointerReleased(int x, int y)
		{
			if (mTrack != null)
			{
				if (mSinglePoint && !mEditable)
				{ // Single point track display, only info
				}
				else
				{
					// Squared deltas are compared with DIS: a short move on both axes is a tap
					// that acts like the drag key.
					int		xD = mPointerX - x,
						yD = mPointerY - y,
						x2 = xD * xD,
						y2 = yD * yD;

					if ( x2 < DIS && y2 < DIS )
					{ // single select
						keyAction(MapCanvas.KEY_DRAG, 0);
					}
					else if (x2 > y2 && !mEditable)
					{ // move track track_points
						if (xD > 0)
						{
							keyAction(MapCanvas.KEY_RIGHT, 0);
						}
						else
						{
							keyAction(MapCanvas.KEY_LEFT, 0);
						}
					}
					else if (!mEditable)
					{
						if (yD > 0)
						{
							keyAction(MapCanvas.KEY_DOWN, 0);
						}
						else
						{
							keyAction(MapCanvas.KEY_UP, 0);
						}
					}
				}
			}

			return false;
		}

		///<summary>
		/// Track drag event occured, use this to partly move track
		///</summary>
		/// x, y position of drag
		public override bool pointerDragged(int x, int y)
		{
			// In edit or single-point mode the drag goes to the map; other modes leave it
			// unhandled and return false.
			if(mEditable || mSinglePoint)
			{
				if(mTrack != null && mEditable)
				{
					int	count = mTrack.getTrackPointCount();

					if (mEditIdx < count)
					{
						TrackPoint	current	= mTrack.getTrackPoint(mEditIdx);
						int			scale = mMap.getScale();
						mMap.setAirway(current.mPixelPosX, current.mPixelPosY, true, true);
						int			x2 = mMap.getXLocation(), y2=mMap.getYLocation();
						scale *= scale;

						// In expand mode the hint tells whether a release at the current map
						// location would delete the end point, using the same DIS test as edit.
						if (mExpandMode)
						{
							if (DIS > MathUtil.calcDis(x2, y2, current.mPixelPosX,current.mPixelPosY) * scale)
								setText(StringTable.mTrackDraw_ClearPoint);
							else
								setText(StringTable.mTrackDraw_NextPoint);
						}
						else
						{
							setText(StringTable.mTrackDraw_EditPoint);
						}
					}
				}

				return this.mMap.pointerDragged(x, y);
			}

			return false;
		}

		#endregion


		public override string	ToString()
		{
			return "TrackPane";
		}

		/** Sets the track pane level */
		public virtual void	setLevel(int level){mLevel = level;}

		/// <summary>
		/// Subclasses end the edit session and decide from save whether to keep the changes.
		/// </summary>
		public abstract void finishTrackEditing(bool save);

		/// <summary>
		/// Background route request started by startRouting; the track, points and append flag are
		/// fixed when it is created.
		/// </summary>
		public class Runnable__1:java.lang.Runnable
		{
			public Runnable__1(TrackPane This, IMapComponentHost mMapComponentHost,pelvabex.location.Coordinate[] pointsToRoute, Track mTrack, int mCurIdx, bool appendAtEnd, TrackPane outerInstance)
			{
				InitBlock(This,mMapComponentHost,pointsToRoute,mTrack,mCurIdx,appendAtEnd, outerInstance);
			}
			private void InitBlock(TrackPane This, IMapComponentHost mMapComponentHost,pelvabex.location.Coordinate[] pointsToRoute, Track mTrack, int mCurIdx, bool appendAtEnd, TrackPane outerInstance)
			{
				this.This = This;
				this.mMapComponentHost = mMapComponentHost;
				this.pointsToRoute = pointsToRoute;
				this.mTrack = mTrack;
				this.mCurIdx = mCurIdx;
				this.appendAtEnd = appendAtEnd;
				this.outerInstance = outerInstance;
			}
			private TrackPane This;
			private IMapComponentHost mMapComponentHost;
			private pelvabex.location.Coordinate[] pointsToRoute;
			private Track mTrack;
			private int mCurIdx;
			private bool appendAtEnd;
			private TrackPane outerInstance;
			public virtual void run()
			{
				// Without a routing service nothing happens and no progress ticker is shown.
				IRoutingService rs = ServiceManager.me().getRoutingService();

				if (rs != null)
				{
					try
					{
                        mMapComponentHost.setProgressTicker(StringTable.mTrackPane_GetRoute);
						// The route request runs outside the pane lock so drawing and input
						// continue meanwhile.
						Track		route = rs.getRoute(pointsToRoute,StringTable.mLanguage,
                            outerInstance.mUsedRoutingMode);

						// remove index one
                        ((TrackPoint)pointsToRoute[1]).mMetaInfo = null;

                        lock(outerInstance)
                        {
							// index one to be sure not deleted
	                        int		tpIdx = mTrack.indexOfTrackPointFromLast((TrackPoint)pointsToRoute[1]);

	                        if (tpIdx >= 0)
	                        {
	        					route.addTrackPointNativ((TrackPoint)new TrackPointWithRoute(route, (TrackPoint)pointsToRoute[1]));

	                            mTrack.mTrackData.mPoints.removeElementAt(tpIdx);
	                        }

						  addRouteToTrack(mTrack, route, appendAtEnd);
                            mMapComponentHost.repaintMap();

                            mCurIdx = mTrack.getTrackPointCount() - 1;

            		        // Replaces the add-point undo entry pushed by edit with one that
            		        // removes the whole route.
            		        outerInstance.mUndoStack.popCommand();

            		        outerInstance.mUndoStack.pushCommand(new UndoAddRouteCommand(This, mTrack, route));
                        }
					}
					catch(System.Exception e)
					{
						mMapComponentHost.repaintMap();
						Log.logErrorNoUi("startRouting",e);
					}
					finally
					{
                        // The progress ticker is cleared whether the route succeeded or failed.
                        mMapComponentHost.setProgressTicker(null);
					}
				}
			}
		}
	}
}
