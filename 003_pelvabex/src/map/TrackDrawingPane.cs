/*
 * Draws a track onto the map, either by building cached Path objects or, without path mode, by
 * drawing lines straight to Graphics. setTrack resets indices and caches, initAnchor chooses the
 * visible points, and draw turns them into screen coordinates relative to an anchor, then adds
 * segment gaps, point markers, the navigation point, the highlighted stretch and the selection
 * marker. Callers move the current, next and navigation indices and the pointer position in mPosXY
 * between draws. The cached paths are thrown away whenever scale, perspective, editing, the
 * visible point count or the latest recorded point changes. Most public methods lock on the
 * instance.
 */
using System;
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.track;
using pelvabex.util;
namespace pelvabex.map
{
	public class TrackDrawingPane:MapComponentAdapter
	{
		public const int DRAW_LINES_THRESHOLD = 8;
		public Map mMap;
		/// <summary>
		/// Points to draw, from TrackClipping in non-path mode or the track's smart points in path
		/// mode.
		/// </summary>
		public VectorNS mViewPoints;
		/// <summary>
		/// Range filled by clipTrack in initAnchor.
		/// </summary>
		public int[] mRange;
		public Track mTrack;
		/// <summary>
		/// Track point count seen at the last anchor setup; -1 forces draw to run initAnchor.
		/// </summary>
		public int mTrackPointCount;
		public bool mEditable, mSelectable, mExpandMode, mMaxDistReached, mInvAngle, mInvDirection, mLastPerspectiveView;
		/// <summary>
		/// mLimit holds the view point count from the last draw; a change clears the cached paths.
		/// </summary>
		public int mLimit, mCurIdx, mNextIdx, mCurrentNaviPointIdx, mStartPathIdx, mEndPathIdx;
		/// <summary>
		/// Shared scratch buffer: every transform call overwrites it, so copy results out before
		/// the next transform.
		/// </summary>
		public int[] mXY;
		/// <summary>
		/// Pointer position as x, y and a third value given to POINTER_NAV.draw; x of -1 means no
		/// position.
		/// </summary>
		public int[] mPosXY;
		public int mStartPosX, mStartPosY;
		public bool mHasPointerLocation, mHideReticle;
		public int[] mTrackColor;
		public TrackClipping mTrackClipping;
		/// <summary>
		/// mPath holds the drawn track line; mPathCnct only gets lines across segment separators,
		/// drawn thinner with another effect.
		/// </summary>
		public Path mPath, mPathCnct;
		/// <summary>
		/// Last recorded point added to mPath, used by trackHasChanged.
		/// </summary>
		public TrackPoint mLastCurrentTrackPoint;
		private void initMembers()
		{
			mRange = new int[2];
			// -1 never equals a real point count, so the first draw with a track runs initAnchor.
			mTrackPointCount = - 1;
			mCurrentNaviPointIdx = - 1;
			mXY = new int[2];
			mPosXY = new int[]{- 1, - 1, - 1};
			mTrackColor = null;
			mTrackClipping = new TrackClipping();
			mLastCurrentTrackPoint = null;
		}

		public TrackDrawingPane(IMapComponentHost mapComponentHost, Map map, int[] track_color_reference):base(mapComponentHost)
		{
			initMembers();
			mMap = map;
			mViewPoints = new VectorNS();
			// Keeps the caller's array, and draw reads index 0 each time, so color changes made by
			// the owner show up on the next draw.
			mTrackColor = track_color_reference;
			try
			{
				// If the property cannot be read, the exception is swallowed and the reticle stays
				// shown.
				mHideReticle = PropertyManagerMe.getInstance().getPropertyInt("trk.navigation") == 0;
			}
			catch (Exception)
			{
			}
		}

		public override bool setDrawingScale(float scale)
		{
			setDrawingScaleImpl(scale);
			return true;
		}

		/// <summary>
		/// Applies a new descriptor to the current track, then resets caches through setTrack and
		/// recomputes the visible points.
		/// </summary>
		public virtual void updateMapDescriptor(MapDescriptor mapdesc)
		{
			lock (this)
			{
				if (mapdesc != null && mTrack != null)
				{
					mTrack.setMapDescriptor(mapdesc);
					setTrack(mTrack);
					initAnchor();
				}
			}
		}

		/// <summary>
		/// Resets current, next and navigation indices to -1 and clears clipping and path caches; a
		/// null track also disables the pane.
		/// </summary>
		public virtual bool setTrack(Track track)
		{
			lock (this)
			{
				mCurIdx = - 1;
				mNextIdx = - 1;
				mCurrentNaviPointIdx = - 1;
				bool enabled = false;
				if (track != null)
				{
					mTrack = track;
				}
				else
				{
					base.setEnabled(false);
					mTrack = null;
				}
				// Path mode refills mViewPoints in initAnchor, so only non-path mode clears them
				// here; the -1 count makes the next draw clip again.
				if (!GraphicsEx.hasPathMode())
				{
					mViewPoints.removeAllElements();
					mTrackPointCount = - 1;
				}
				mTrackClipping.Reset();
				mStartPosX = 0;
				mStartPosY = 0;
				if (mPath != null)
				{
					mPath.clean();
					mPathCnct.clean();
				}
				mMap.setAirway(0, 0);
				return enabled;
			}
		}

		/// <summary>
		/// Pixel geometry changes with scale, so the cached paths are emptied and the next draw
		/// builds them again.
		/// </summary>
		public override void setScale(int scale)
		{
			base.setScale(scale);
			if (mPath != null)
			{
				mPath.clean();
				mPathCnct.clean();
			}
		}

		public override void setEnabled(bool en)
		{
			base.setEnabled(en);
			if (!en)
			{
				mMap.setAirway(0, 0);
			}
		}

		public virtual void setCurrentIdx(int idx)
		{
			lock (this)
			{
				mCurIdx = idx;
			}
		}

		public virtual int getCurrentIdx()
		{
			lock (this)
			{
				return mCurIdx;
			}
		}

		/// <summary>
		/// Returns null when there is no track, no current index, or the index is past the smart
		/// point list.
		/// </summary>
		public virtual TrackPoint getCurrentPoint()
		{
			lock (this)
			{
				if (mTrack != null && mCurIdx != - 1)
				{
					VectorNS locs = mTrack.getSmartTrackPoints();
					if (locs.size() > mCurIdx)
					{
						return (TrackPoint)locs.elementAt(mCurIdx);
					}
				}
				return null;
			}
		}

		public override void initAnchor()
		{
			lock (this)
			{
				if (mTrack == null)
				{
					return;
				}
				// Path mode takes every smart point and leaves culling to contains in draw;
				// otherwise TrackClipping keeps only points near the viewport.
				if (GraphicsEx.hasPathMode())
				{
					mViewPoints = mTrack.getSmartTrackPoints();
				}
				else
				{
					mTrackPointCount = mTrack.getTrackPointCount();
					if (mTrackPointCount > 0)
					{
						int x = MapComponentAdapter.getXAnchor(), y = MapComponentAdapter.getYAnchor();
						if (Compass.mOrientation == 4 || Compass.mOrientation == 5)
						{
							mTrackClipping.clipTrack(mTrack, x, x + MapComponentAdapter.mWidth, y, y + MapComponentAdapter.mHeight, mViewPoints, mRange);
						}
						else
						{
							// For a 240x320 view, diff is 40: x spans anchor-40 to anchor+280 and
							// y spans anchor+40 to anchor+280, so the clip box is wider and
							// shorter than the screen.
							int diff = (MapComponentAdapter.mWidth > MapComponentAdapter.mHeight ? (MapComponentAdapter.mWidth - MapComponentAdapter.mHeight) / 2 : (MapComponentAdapter.mHeight - MapComponentAdapter.mWidth) / 2);
							mTrackClipping.clipTrack(mTrack, x - diff, x + MapComponentAdapter.mWidth + diff, y + diff, y + MapComponentAdapter.mHeight - diff, mViewPoints, mRange);
						}
					}
				}
			}
		}

		public override bool draw(Graphics g)
		{
			return draw(g, false, - 1, - 1);
		}

		/// <summary>
		/// True only when a recorded point exists and differs from the one last added to mPath.
		/// </summary>
		public virtual bool trackHasChanged()
		{
			TrackPoint tp = mTrack.getCurrentRecTrackPoint();
			if (tp != null && mLastCurrentTrackPoint != tp)
			{
				return true;
			}
			return false;
		}

		public virtual void drawCurrentPath(Graphics g)
		{
			drawCurrentPathXY(g, 0, 0, false);
		}

		/// <summary>
		/// bXY draws the cached paths placed at x, y; the connector pass uses a pen 2 thinner and
		/// restores the pen size afterwards.
		/// </summary>
		public virtual void drawCurrentPathXY(Graphics g, int x, int y, bool bXY)
		{
			g.setColor(mTrackColor[0]);
			int ps = MapSymbols.TRACK_PEN_SIZE;
			if (mPath != null && !mPath.hasLine())
			{
				return;
			}
			mPath.setEffect(1, g);
			if (bXY)
			{
				mPath.draw(g, x, y);
			}
			else
			{
				mPath.draw(g);
			}
			mPath.setEffect(0, g);
			if (mPathCnct != null && !mPathCnct.hasLine())
			{
				return;
			}
			GraphicsEx.setPenSize(g, ps - 2);
			mPathCnct.setEffect(3, g);
			if (bXY)
			{
				mPathCnct.draw(g, x, y);
			}
			else
			{
				mPathCnct.draw(g);
			}
			mPathCnct.setEffect(0, g);
			GraphicsEx.setPenSize(g, ps);
		}

		/// <summary>
		/// Returns true only on the early exit that leaves the position to the navigation pointer;
		/// every other path returns false.
		/// </summary>
		public virtual bool draw(Graphics g, bool forceInitAnchor, int ax, int ay)
		{
			lock (this)
			{
			if (!mEnabled)
			{
				return false;
			}
			int len = 0;
			g = getScaledGraphics(g);
			if (mTrack != null)
			{
				len = mTrack.getTrackPointCount();
			}
			if (len != 0)
			{
			if (mMap != null)
			{
				// A growing recorded track changes the point count, which forces the visible
				// points to be recomputed.
				if (forceInitAnchor || mTrackPointCount != len)
				{
					initAnchor();
					mTrackPointCount = len;
				}
			}
			VectorNS viewpts = mViewPoints;
			int limit = viewpts.size();
			object[] elements = viewpts.getAllElements();
			if (limit == 0)
			{
				return false;
			}
			int elements_len = elements.Length;
			TrackPoint curTrackPoint = null;
			if (mCurIdx >= 0 && elements_len > mCurIdx)
			{
				curTrackPoint = (TrackPoint)elements[mCurIdx];
			}
			TrackPoint crpTrackPoint = null;
			if (mCurrentNaviPointIdx >= 0 && elements_len > mCurrentNaviPointIdx)
			{
				crpTrackPoint = (TrackPoint)elements[mCurrentNaviPointIdx];
			}
			TrackPoint nextTrackPoint = null;
			if (mNextIdx >= 0 && elements_len > mNextIdx)
			{
				nextTrackPoint = (TrackPoint)elements[mNextIdx];
			}
			TrackPoint prevTrackPoint = null;
			int pointoff = MapSymbols.getPointSize() / 2;
			bool isSelected = false;
			int x = 0, y = 0, px = 0, py = 0, pw = MapSymbols.TRACK_PEN_SIZE, pw2 = pw / 2, col = mTrackColor[0];
			int size = GraphicsEx.setPenSize(g, pw);
			GraphicsEx.setAntiAlias(g, true);
			bool path = GraphicsEx.hasPathMode();
			bool firstPoint = true;
			TrackPoint trackpoint = null;
			if (ax == - 1)
				ax = MapComponentAdapter.getXAnchor();
			if (ay == - 1)
				ay = MapComponentAdapter.getYAnchor();
			int tempColor = g.getColor();
			g.setColor(col);
			// The first view point's transformed position also serves as the offset for drawing
			// the cached path.
			trackpoint = (TrackPoint)elements[0];
			mXY[0] = trackpoint.mPixelPosX - ax;
			mXY[1] = trackpoint.mPixelPosY - ay;
			bool perspectiveTransformed = transform(mXY);
			// The cached paths are only valid for a flat, unchanged view, so any of these
			// conditions clears them before the point loop runs.
			if (GuiMaster.PERSPECTIVE_VIEW || mLastPerspectiveView || perspectiveTransformed || mEditable || mLimit != limit || trackHasChanged())
			{
				if (mPath != null)
				{
					mPath.clean();
					mPathCnct.clean();
				}
				mLastPerspectiveView = GuiMaster.PERSPECTIVE_VIEW;
			}
			mLimit = limit;
			px = mXY[0];
			py = mXY[1];
			// A non-empty cached path is drawn again without walking the points; selection then
			// depends only on a current point existing.
			if (path && mPath != null && !mPath.isClean())
			{
				drawCurrentPathXY(g, px, py, true);
				isSelected = curTrackPoint != null;
			}
			else
			{
				for (int i = 0; i < limit; i++)
				{
					trackpoint = (TrackPoint)elements[i];
					if (trackpoint == null)
					{
						continue;
					}
					// Points whose calcDis to the last drawn point is under 16 are skipped to thin
					// dense tracks.
					if (prevTrackPoint == null || trackpoint.calcDis(prevTrackPoint) >= 16)
					{
						bool hasMetaInfo = (trackpoint.mMetaInfo != null);
						// A separator at a known position lifts the pen in mPath and records the
						// gap in mPathCnct; a separator with no position breaks the line, so the
						// next point starts fresh.
						if (hasMetaInfo && trackpoint.isNewSegmentSeparator())
						{
							if (trackpoint.mPixelPosX > 0)
							{
								mXY[0] = trackpoint.mPixelPosX - ax;
								mXY[1] = trackpoint.mPixelPosY - ay;
								transform(mXY);
								px = mXY[0];
								py = mXY[1];
								if (path && !firstPoint)
								{
									mPath.moveTo(px, py);
									mPathCnct.lineTo(px, py);
								}
							}
							else
							{
								prevTrackPoint = null;
								continue;
							}
						}
						mXY[0] = trackpoint.mPixelPosX - ax;
						mXY[1] = trackpoint.mPixelPosY - ay;
						transform(mXY);
						x = mXY[0];
						y = mXY[1];
						if (firstPoint)
						{
							firstPoint = false;
							mStartPosX = x;
							mStartPosY = y;
							if (path)
							{
								if (mPath == null)
								{
									mPath = new Path();
									mPathCnct = new Path();
								}
								else
								{
									mPath.clean();
									mPathCnct.clean();
								}
								mPath.initTo(x, y);
								mPathCnct.initTo(x, y);
							}
						}
						if (prevTrackPoint == null)
						{
							px = x;
							py = y;
							if (path)
							{
								mPath.moveTo(px, py);
								mPathCnct.moveTo(px, py);
							}
						}
						if (prevTrackPoint != null)
						{
							// In flat path mode every segment goes into the path; otherwise a
							// segment is added only when one of its ends passes contains.
							if (!GuiMaster.PERSPECTIVE_VIEW && path)
							{
								mPath.lineTo(x, y);
								mPathCnct.moveTo(x, y);
							}
							else if (contains(prevTrackPoint, ax, ay))
							{
								if (path)
								{
									mPath.lineTo(x, y);
									mPathCnct.moveTo(x, y);
								}
								else
								{
									GraphicsEx.drawLine(g, px, py, x, y);
								}
							}
							else if (contains(trackpoint, ax, ay))
							{
								if (path)
								{
									mPath.moveTo(px, py);
									mPath.lineTo(x, y);
									mPathCnct.moveTo(x, y);
								}
								else
								{
									GraphicsEx.drawLine(g, px, py, x, y);
								}
							}
						}
						if (!isSelected && curTrackPoint != null)
						{
							// A non-selectable track counts as selected when the current point is
							// this, the next or the previous point; a selectable one needs an
							// exact match.
							if ((!mSelectable && (curTrackPoint == trackpoint || nextTrackPoint == trackpoint || prevTrackPoint == trackpoint)) || (mSelectable && curTrackPoint == trackpoint))
							{
								isSelected = true;
							}
						}
						if (!GuiMaster.PERSPECTIVE_VIEW)
						{
							// Points with meta info at either end get the red marker; editing
							// shows 6x6 squares and plain line mode shows round dots.
							if (hasMetaInfo && (i == 0 || i == limit-1))
							{
								g.drawImage(MapSymbols.POINT_RED, x - pointoff, y - pointoff, Graphics.TOP | Graphics.LEFT);
							}
							else if (mEditable)
							{
								g.setColor(255);
								GraphicsEx.setScalingCenter(g, x - 2 + 3, y - 2 + 3);
								g.fillRect(x - 2, y - 2, 6, 6);
								GraphicsEx.clearScalingCenter(g);
								g.setColor(col);
							}
							else if (!path)
							{
								g.fillArc(x - pw2, y - pw2, pw, pw, 0, 360);
							}
						}
						prevTrackPoint = trackpoint;
						px = x;
						py = y;
					}
				}
				if (path)
				{
					// Extends the path to the latest recorded point and remembers it, so
					// trackHasChanged stays false until a newer point arrives.
					TrackPoint aRecTp = mTrack.getCurrentRecTrackPoint();
					if (aRecTp != null && contains(aRecTp, ax, ay))
					{
						mXY[0] = aRecTp.mPixelPosX - ax;
						mXY[1] = aRecTp.mPixelPosY - ay;
						transform(mXY);
						mPath.lineTo(mXY[0], mXY[1]);
						mPathCnct.moveTo(mXY[0], mXY[1]);
						mLastCurrentTrackPoint = aRecTp;
					}
					if (limit > 1)
					{
						drawCurrentPath(g);
					}
				}
			}
			// Restore line width
			GraphicsEx.setPenSize(g, size);
			if (crpTrackPoint != null && contains(crpTrackPoint, ax, ay))
			{
				mXY[0] = crpTrackPoint.mPixelPosX - ax;
				mXY[1] = crpTrackPoint.mPixelPosY - ay;
				transform(mXY);
				x = mXY[0];
				y = mXY[1];
				g.drawImage(MapSymbols.POINT_BLUE, x - pointoff, y - pointoff, Graphics.TOP | Graphics.LEFT);
			}
			// Cleared on every draw; set again below only while a highlighted stretch is drawn.
			mTrack.setDirectionPoint(null);
			if (isSelected)
			{
				if (mHasPointerLocation && mPosXY[0] != - 1)
				{
					// Draws the stretch from the pointer position through points mStartPathIdx to
					// mEndPathIdx, stopping at the first null, meta-info or separator point.
					if (!mEditable && mEndPathIdx > 0 && mEndPathIdx >= mStartPathIdx)
					{
						mXY[0] = mPosXY[0];
						mXY[1] = mPosXY[1];
						transform(mXY);
						px = mXY[0];
						py = mXY[1];
						VectorNS allpnts = mTrack.getSmartTrackPoints();
						int locslen = allpnts.size();
						Path cpath = null;
						g.setColor(MapSymbols.TRACE_COLOR_REFERENCE[0] | unchecked((int)(0xff000000)));
						GraphicsEx.setPenSize(g, pw - 2);
						mTrack.setDirectionPoint(((TrackPoint)allpnts.elementAt(mStartPathIdx)));
						for (int i = mStartPathIdx; i <= mEndPathIdx && i < locslen; i++)
						{
							trackpoint = (TrackPoint)allpnts.elementAt(i);
							if (trackpoint == null || trackpoint.mMetaInfo != null || trackpoint.isNewSegmentSeparator())
							{
								break;
							}
							mXY[0] = trackpoint.mPixelPosX - ax;
							mXY[1] = trackpoint.mPixelPosY - ay;
							transform(mXY);
							x = mXY[0];
							y = mXY[1];
							if (path)
							{
								if (i == mStartPathIdx)
								{
									cpath = new Path();
									cpath.initTo(px, py);
								}
								cpath.lineTo(x, y);
							}
							else
							{
								GraphicsEx.drawLine(g, px, py, x, y);
							}
							px = x;
							py = y;
						}
						if (path && cpath != null)
						{
							cpath.setEffect(2, g);
							cpath.draw(g);
							cpath.setEffect(0, g);
						}
						GraphicsEx.setPenSize(g, size);
					}
					// When the navigation pointer symbol exists and none of these flags is set,
					// the ring is skipped and true is returned.
					if (!mMaxDistReached && !mSelectable && !mEditable && MapSymbols.POINTER_NAV != null)
					{
						GraphicsEx.setAntiAlias(g, false);
						g.setColor(tempColor);
						return true;
					}
					mXY[0] = mPosXY[0];
					mXY[1] = mPosXY[1];
					transform(mXY);
				}
				else
				{
					mXY[0] = curTrackPoint.mPixelPosX - ax;
					mXY[1] = curTrackPoint.mPixelPosY - ay;
					transform(mXY);
				}
				x = mXY[0];
				y = mXY[1];
				// The ring is drawn only when strictly inside the view, so a point exactly on an
				// edge gets none.
				if (x > 0 && x < MapComponentAdapter.mWidth && y > 0 && y < MapComponentAdapter.mHeight)
				{
					g.setColor(mExpandMode ? MapSymbols.COLOR_BLUE : col);
					MapSymbols.drawKringel(g, x, y);
				}
			}
			GraphicsEx.setAntiAlias(g, false);
			g.setColor(tempColor);
			}
			// Runs even when the track is empty, so edit mode always shows the pen icon near the
			// view center.
			if (mEditable)
			{
				Image editorPen = Icons.getIcon("pen.png");
				GraphicsEx.disableScalingOnce(g);
				g.drawImage(editorPen, MapComponentAdapter.mXCenter + MapSymbols.TRACK_PEN_SIZE, MapComponentAdapter.mYCenter - (editorPen.getHeight() + MapSymbols.TRACK_PEN_SIZE), 0);
			}
			return false;
			}
		}

		public virtual void drawPosition(Graphics g)
		{
			g = getScaledGraphics(g);
			mXY[0] = mPosXY[0];
			mXY[1] = mPosXY[1];
			transform(mXY);
			GraphicsEx.setAntiAlias(g, true);
			// With color switching, mInvDirection picks a fixed red and otherwise the trace color;
			// without it the pointer gets color 0.
			if (MapComponentAdapter.mColorSwitch)
			{
				if (mInvDirection)
				{
					MapSymbols.POINTER_NAV.draw(g, mXY[0], mXY[1], mPosXY[2], true, 0xf00000);
				}
				else
				{
					MapSymbols.POINTER_NAV.draw(g, mXY[0], mXY[1], mPosXY[2], true, MapSymbols.TRACE_COLOR_REFERENCE[0]);
				}
			}
			else
			{
				MapSymbols.POINTER_NAV.draw(g, mXY[0], mXY[1], mPosXY[2], true, 0);
			}
			GraphicsEx.setAntiAlias(g, false);
		}

		/// <summary>
		/// Forces an anchor update for the given anchor before drawing; the blue dot only appears
		/// with color switching and a recorded point.
		/// </summary>
		public virtual void drawLastPosition(Graphics g, int ax, int ay)
		{
			draw(g, true, ax, ay);
			g = getScaledGraphics(g);
			if (mTrack != null && MapComponentAdapter.mColorSwitch)
			{
				TrackPoint aRecTp = mTrack.getCurrentRecTrackPoint();
				if (aRecTp != null)
				{
					mXY[0] = aRecTp.mPixelPosX - ax;
					mXY[1] = aRecTp.mPixelPosY - ay;
					transform(mXY);
					MapSymbols.drawBlueDot(g, mXY[0], mXY[1]);
				}
			}
		}

		public static int calcDis(TrackPoint tp1, TrackPoint tp2)
		{
			return calcDis(tp1.mPixelPosX, tp1.mPixelPosY, tp2.mPixelPosX, tp2.mPixelPosY);
		}

		/// <summary>
		/// Returns the squared distance, capped at 2000000000; for example points (0,0) and (3,4)
		/// give 25.
		/// </summary>
		public static int calcDis(int x1, int y1, int x2, int y2)
		{
			long a = x1 - x2;
			long b = y1 - y2;
			long c = a * a + b * b;
			if (c > 2000000000)
			{
				// Prevent integer overflow when casting back to int
				return 2000000000;
			}
			return (int)c;
		}

		/// <summary>
		/// Returns outtp's position relative to the anchor, scaled to screen coordinates.
		/// </summary>
		public virtual int[] getOuterPoint(TrackPoint intp, TrackPoint outtp)
		{
			int[] res = new int[]{scaleX(outtp.mPixelPosX - MapComponentAdapter.getXAnchor()), scaleY(outtp.mPixelPosY - MapComponentAdapter.getYAnchor())};
			return res;
		}

		public virtual bool contains(TrackPoint tp)
		{
			return contains(tp, MapComponentAdapter.getXAnchor(), MapComponentAdapter.getYAnchor());
		}

		/// <summary>
		/// Orientations 4 and 5 test the plain view rectangle; other orientations widen x by
		/// mOffset and narrow y by mOffset, as initAnchor does with diff.
		/// </summary>
		public virtual bool contains(TrackPoint tp, int ax, int ay)
		{
			if (Compass.mOrientation == 4 || Compass.mOrientation == 5)
			{
				return tp != null && (tp.mPixelPosX >= ax && tp.mPixelPosX <= ax + MapComponentAdapter.mWidth && tp.mPixelPosY >= ay && tp.mPixelPosY <= ay + MapComponentAdapter.mHeight);
			}
			else
			{
				return tp != null && (tp.mPixelPosX >= ax - MapComponentAdapter.mOffset && tp.mPixelPosX <= ax + MapComponentAdapter.mWidth + MapComponentAdapter.mOffset && tp.mPixelPosY >= ay + MapComponentAdapter.mOffset && tp.mPixelPosY <= ay + MapComponentAdapter.mHeight - MapComponentAdapter.mOffset);
			}
		}

		public override string getTxt()
		{
			return "";
		}

		public override int keyAction(int key, int key_code)
		{
			return 0;
		}

		public virtual void finish()
		{
		}

		public virtual Track getTrack()
		{
			return mTrack;
		}

		public override bool useMapAnchor()
		{
			return true;
		}
	}
}
