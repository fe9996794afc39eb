/*
 * Draws waypoint markers on the map and picks the waypoint nearest the map anchor as the current
 * one, then shows its text and rounded distance in the info pane. initAnchor chooses the source of
 * the points: PoiProvider's POIs while the anchor is enabled, otherwise the stored mPoiTrack.
 * Scale, map-descriptor and anchor changes call initAnchor again, and draw also calls it when the
 * track's waypoint vector has been replaced. The pane listens to one property, the reach distance,
 * and keeps it squared in meters. The current waypoint can open its attached document or an info
 * alert through the menu callback.
 */
namespace pelvabex.map
{
	using System;
	using GraphicsEx = pelvabex.gui.GraphicsEx;
	using pelvabex.gui.doc;
	using WmImageItem = pelvabex.gui.WmImageItem;
	using AlertBox = pelvabex.gui.AlertBox;
	using PoiProvider = pelvabex.poi.PoiProvider;
	using TrackPoint = pelvabex.track.TrackPoint;
	using Track = pelvabex.track.Track;
	using TrackClipping = pelvabex.track.TrackClipping;
	using Icons = pelvabex.util.Icons;
	using MathUtil = pelvabex.util.MathUtil;
	using PropertyManagerMe = pelvabex.util.PropertyManagerMe;
	using PropertyTypeInfo = pelvabex.util.PropertyTypeInfo;
	using VectorNS = pelvabex.util.VectorNS;
	using pelvabex.util;
	using Image = javax.microedition.lcdui.Image;
	using Graphics = javax.microedition.lcdui.Graphics;
	using IMap = pelvabex.apps.common.IMap;
	using IMenuCallback = pelvabex.apps.common.IMenuCallback;
	using IinfoPane = pelvabex.apps.common.IinfoPane;
	using Application = pelvabex.apps.common.Application;
	using pelvabex.lang;
	
	
	/// <summary> map drawing pane for waypoints</summary>
	public class PoiDrawingPane:MapComponentAdapter, IMenuCallback, IPropertyListener
	{
		/// <summary>
		/// Property key for the reach distance; the constructor registers it with the default "300"
		/// and reads it once.
		/// </summary>
		public const System.String PROPERTY_WAYPOINT_SHOW_DISCTANCE = "wpt.show_distance";

		/// <summary>
		/// Waypoint vector taken from mPoiTrack by the last initAnchor; draw compares this
		/// reference to detect a replaced vector, and it is null while there is no track.
		/// </summary>
		public VectorNS mViewPoints;
		
		public int[] mRange;
		
		public Track mPoiTrack;
		
		public int mTrackPointCount;
		
		/// <summary>
		/// Index into mViewPoints of the selected waypoint, or -1 when none is selected.
		/// </summary>
		public int mCurrentNaviPointIdx;
		
		/// <summary>
		/// Scratch pair that drawPoi reuses to send a point through transform, so no array is
		/// allocated for each marker.
		/// </summary>
		public int[] mXY;
		
		public TrackClipping mTrackClipping;
		
		public System.Object mOverlayButtonId;
		
		/// <summary>
		/// When true, initAnchor takes the points from PoiProvider; when false, it keeps the
		/// current mPoiTrack.
		/// </summary>
		public bool mEnabledAnchor;
		
		public bool mEnabledInfoTxt;
		
		
		public int mPoiShowDistancePixelSquare;
		/// <summary>Squared WaypointDistance <see cref="PoiDrawingPane.propertyChanged"> </see> 
		/// set
		/// </summary>
		public int mWaypointDistanceM;
		
		/// <summary> will be initialized as soon as used</summary>
		public Image mPoiImage;
		
		/// <summary> will be initialized as soon as used</summary>
		public Image mPoiImageSelected;
		
		/// <summary> will be initialized as soon as used</summary>
		public int mPoiImageOffsetX;
		
		/// <summary> will be initialized as soon as used</summary>
		public int mPoiImageOffsetY;
		
		
		private void  initMembers()
		{
			mRange = new int[2];
			mTrackPointCount = - 1;
			mCurrentNaviPointIdx = - 1;
			mXY = new int[2];
			mTrackClipping = new TrackClipping();
			mOverlayButtonId = null;
			mEnabledAnchor = (true);
		}
		
		/// <summary>
		/// Registers the property type, then calls propertyChanged so the threshold is set before
		/// the first initAnchor; if this throws, the threshold stays 0 and only points within 40 px
		/// count as in reach.
		/// </summary>
		public PoiDrawingPane(IMapComponentHost mapComponentHost):base(mapComponentHost)
		{
			initMembers();
			try
			{
				setEnabled(true);
				
				PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_WAYPOINT_SHOW_DISCTANCE, "300", new PropertyTypeInfo(4, 3, 2, StringTable.mTrackProp_WaypointDistance, StringTable.mTrackProp_WaypointDistance_Desc, PropertyTypeInfo.NoValidator, this));
				propertyChanged(PROPERTY_WAYPOINT_SHOW_DISCTANCE);
			}
			catch (System.Exception t)
			{
				Log.logErrorNoUi("PoiDrawingPane creation failed " + t);
			}
		}
		
		/// <summary>
		/// Squared so it can be compared with squared distances without a square root, e.g. a
		/// setting of 300 is stored as 90000.
		/// </summary>
		public virtual void  propertyChanged(System.String name)
		{
			mWaypointDistanceM = PropertyManagerMe.getInstance().getPropertyInt(name);
			//we gonna use this squared
			mWaypointDistanceM *= mWaypointDistanceM;
		}
		
		public override bool setDrawingScale(float scale)
		{
			setDrawingScaleImpl(scale);
			return true;
		}
		
		/// <summary>update your data that depends on angle and scale </summary>
		/// <param name="mapdesc">
		/// </param>
		public virtual void  updateMapDescriptor(MapDescriptor mapdesc)
		{
			if (mapdesc != null && mPoiTrack != null)
			{
				initAnchor();
			}
		}
		
		public virtual void  setEnabledAnchor(bool en)
		{
			// Recomputes only when switching from disabled to enabled; disabling keeps the current
			// selection until the next initAnchor.
			bool recompute = en && !(en == mEnabledAnchor);
			mEnabledAnchor = en;
			if (recompute)
				initAnchor();
		}
		
		public virtual TrackPoint getCurrentWaypoint()
		{
			// The bounds check keeps a stale index from reading past a vector that has shrunk.
			if ((mCurrentNaviPointIdx >= 0) && (mViewPoints.size() > mCurrentNaviPointIdx))
			{
				return (TrackPoint) mViewPoints.elementAt(mCurrentNaviPointIdx);
			}
			return null;
		}
		
		public override void  initAnchor()
		{
			PoiProvider pp = PoiProvider.getInstance();
			if (mEnabledAnchor)
			{
				initAnchor(pp.getPois());
			}
			else
			{
				initAnchor(mPoiTrack);
			}
		}
		
		/// <summary>
		/// Finds the waypoint nearest the screen centre and, if it is in reach, selects it and
		/// fills the info pane; in all other cases the selection becomes -1 and this pane's info
		/// text and button are removed.
		/// </summary>
		public virtual void  initAnchor(Track track)
		{
			mPoiTrack = track;
            IinfoPane info = Application.getInstance().getInfoPane();
			if (mPoiTrack != null)
			{
				mViewPoints = mPoiTrack.getWayPoints();
				
				int anchoroffset_square_min = System.Int32.MaxValue;
				int anchor_min_i = - 1;
				TrackPoint prevPointUsedForComparison = null;
				int cnt = mViewPoints.size();
				int xCenter = MapComponentAdapter.mXCenter;
				int yCenter = MapComponentAdapter.mYCenter;
				// The anchor plus the centre offset gives the screen-centre point in the same
				// pixel space as mPixelPosX and mPixelPosY.
				int xAnchor = MapComponentAdapter.getXAnchor() + xCenter;
				int yAnchor = MapComponentAdapter.getYAnchor() + yCenter;
				
				// Keeps the first point with a strictly smaller squared distance, so on equal
				// distances the earlier point wins.
				for (int i = 0; i < cnt; i++)
				{
					TrackPoint poi = (TrackPoint) mViewPoints.elementAt(i);
					int anchoroffset_square = MathUtil.calcDis(xAnchor, yAnchor, poi.mPixelPosX, poi.mPixelPosY);
					if (anchoroffset_square < anchoroffset_square_min)
					{
						// A closer candidate is skipped when it lies within 20 px (400 squared) of
						// the previous candidate and its meta text is "END".
						if (prevPointUsedForComparison != null)
						{
							int squareOfDisFromPrevPoint = MathUtil.calcDis(prevPointUsedForComparison.mPixelPosX, prevPointUsedForComparison.mPixelPosY, poi.mPixelPosX, poi.mPixelPosY);
							
							if (squareOfDisFromPrevPoint < 20 * 20 && poi.hasMetaInfo() && poi.getMetaInfoText().Equals("END"))
							{
								// 400... a little "hysteresis-loop":
								// don't mess around with points that are too near
								continue;
							}
						}
						anchoroffset_square_min = anchoroffset_square;
						anchor_min_i = i;
						prevPointUsedForComparison = poi;
					}
				}
				
				if (anchor_min_i >= 0)
				{
					// Uses the squared pixel distance of the winner; isWaypointWithinReach may
					// also reset mCurrentNaviPointIdx itself.
					if (isWaypointWithinReach(anchoroffset_square_min))
					{
						mCurrentNaviPointIdx = anchor_min_i;
						
						TrackPoint waypoint = getCurrentWaypoint();
						IMap map = Application.getInstance().getMap();
						System.String distance = "";
						// Rounds the distance to the nearest 10, e.g. 1234.4 gives 123.44 + 0.5 =
						// 123.94, truncated to 123, times 10 = 1230.
						int iDistance = (int) (map.getLocation().distance(waypoint) / 10d + .5) * 10;
						// Values above 1000 are shown in km as a double, e.g. 1230 gives "
						// (1.23km)"; exactly 1000 stays " (1000m)".
						if (iDistance > 1000)
						{
							distance = " (" + ((double) iDistance / 1000) + "km)";
						}
						else
						{
							distance = " (" + iDistance + "m)";
						}
						if (info != null)
						{
							info.setText(waypoint.getMetaInfoText() + distance, 1);
							mEnabledInfoTxt = true;
						}
                        System.String docUrl = null;

                        docUrl = waypoint != null ? waypoint.getMetaInfoDocumentUrl() : null;
						
						if (info != null)
						{
							// The button is shown only when the waypoint has a document, and it
							// leads to onMenuItemSelected.
							if (docUrl != null)
							{
								info.addButton(this);
							}
							else
							{
								info.removeButton();
							}
						}
					}
					else
					{
						mCurrentNaviPointIdx = - 1;
					}
				}
				else
				{
					mCurrentNaviPointIdx = - 1;
				}
			}
			else
			{
				mViewPoints = null;
				mCurrentNaviPointIdx = - 1;
			}
			
			// Clears the text only if this pane set it, but always removes the button when nothing
			// is selected.
			if (mCurrentNaviPointIdx < 0 && info != null)
			{
				if (mEnabledInfoTxt)
				{
					info.setText(null, 1);
					mEnabledInfoTxt = false;
				}
				info.removeButton();
			}
		}
        
        
		/// <summary> Draw track at specified anchor position.</summary>
		public override bool draw(Graphics g)
		{
			// The -1 pair tells the other overload to use the current map anchor.
			return draw(g, - 1, - 1);
		}
		
		/// <summary> Draw track at specified anchor position.</summary>
		public virtual bool draw(Graphics g, int ax, int ay)
		{
			// Compares by reference, so a track whose waypoint vector was replaced gets a fresh
			// selection before drawing.
			if (mPoiTrack != null && mViewPoints != mPoiTrack.getWayPoints())
			{
				// new track with new waypoints
				initAnchor(mPoiTrack);
			}
			
			// Only ax is checked for the sentinel; ay is replaced together with it.
			if (ax == - 1)
			{
				ax = MapComponentAdapter.getXAnchor();
				ay = MapComponentAdapter.getYAnchor();
			}
			
			if (mViewPoints == null)
			{
				return false;
			}
			
			try
			{
				int cnt = mViewPoints.size();
				if (cnt == 0)
				{
					return false;
				}
				
				VectorNS lViewPoints = mViewPoints;
				// Works on an array snapshot of the vector for the rest of the pass.
				object[] points = lViewPoints.getAllElements();
				GraphicsEx.setAntiAlias(g, true);
				
				g.setColor(- 1);
				
				TrackPoint selectedPoint = null;
				if (mCurrentNaviPointIdx >= 0 && mCurrentNaviPointIdx < cnt)
				{
					selectedPoint = (TrackPoint) points[mCurrentNaviPointIdx];
				}
				// The selected point is skipped here and drawn last, so its marker lies on top of
				// the others.
				for (int i = 0; i < cnt; i++)
				{
					TrackPoint lTrackPoint = (TrackPoint) points[i];
					if (lTrackPoint != selectedPoint)
					{
						drawPoi(g, false, lTrackPoint.mPixelPosX - ax, lTrackPoint.mPixelPosY - ay);
					}
				}
				// draw Selected Point !
				if (selectedPoint != null)
				{
					drawPoi(g, true, selectedPoint.mPixelPosX - ax, selectedPoint.mPixelPosY - ay);
				}
			}
			catch (System.Exception t)
			{
			}
			finally
			{
				// Runs even when drawing throws, so anti-aliasing is always switched off again;
				// the method reports false in every case.
				GraphicsEx.setAntiAlias(g, false);
			}
			return false;
		}
		
		/// <summary> Draw a waypoint symbol.</summary>
		/// <param name="g">Graphics Object wheron we draw
		/// </param>
		/// <param name="selected">draw the symbol of the selected waypoint ?
		/// </param>
		/// <param name="px">x-position on the display
		/// </param>
		/// <param name="py">y-position on the display
		/// </param>
		public virtual void  drawPoi(Graphics g, bool selected, int px, int py)
		{
			// Sends the anchor-relative point through transform before using it as screen
			// position.
			mXY[0] = px;
			mXY[1] = py;
			transform(mXY);
			px = mXY[0];
			py = mXY[1];
			
			// Icons load on first use; the fallback symbols are centred on the point, while the
			// icons are aligned with their bottom centre on it, e.g. a 16x20 icon gets offsets 7
			// and 20.
			if (mPoiImage == null)
			{
				mPoiImage = Icons.getIcon("poi.png");
				mPoiImageSelected = Icons.getIcon("poi_selected.png");
				if (mPoiImage == null)
				{
					mPoiImage = MapSymbols.POINT_RED;
					mPoiImageSelected = MapSymbols.POINT_BLUE;
					mPoiImageOffsetX = mPoiImage.getWidth() / 2;
					mPoiImageOffsetY = mPoiImage.getHeight() / 2;
				}
				else
				{
					mPoiImageOffsetX = mPoiImage.getWidth() / 2 - 1;
					mPoiImageOffsetY = mPoiImage.getHeight();
				}
			}
			// The scaling centre is set at the marker so that any scaling happens around it, and
			// it is cleared after each marker.
			GraphicsEx.setScalingCenter(g, px, py);
			if (selected)
			{
				g.drawImage(mPoiImageSelected, (px - mPoiImageOffsetX), (py - mPoiImageOffsetY), javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT);
			}
			else
			{
				g.drawImage(mPoiImage, (px - mPoiImageOffsetX), (py - mPoiImageOffsetY), javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT);
			}
			GraphicsEx.clearScalingCenter(g);
		}
		
		public override System.String getTxt()
		{
			return "";
		}
		
		public override int keyAction(int key, int key_code)
		{
			return 0;
		}
		
		public virtual void  finish()
		{
		}
		
		public virtual Track getTrack()
		{
			return mPoiTrack;
		}
		
		public override bool useMapAnchor()
		{
			return true;
		}

		/// <summary>
		/// With a document URL, resolves it against the folder of the waypoint's track file and
		/// opens it, returning true; otherwise it shows the waypoint text in an alert and returns
		/// false.
		/// </summary>
		static public bool requestShowWaypoint(TrackPoint tp)
		{
			try
			{
				if (tp != null)
				{
					System.String docUrl = tp.getMetaInfoDocumentUrl();

					if (docUrl != null)
					{
						string trackPath = tp.getMetaInfo().mTrackPath;
						// Drops the last '/' and the file name, e.g. "/a/b/t.gpx" becomes "/a/b",
						// and the next line adds the ending slash back.
						string docBaseDir = trackPath.Substring(0, (trackPath.LastIndexOf('/') - (0))); // del inc. fname
						docBaseDir = StringHelper.ensureSlashAtTheEnd(docBaseDir);

						string docFullPath = docBaseDir + docUrl;

						int relAnchorY = tp.mPixelPosY - MapComponentAdapter.mYAnchor;
						// vpos becomes 2 when the waypoint sits less than half the map height
						// below the anchor row, and 1 otherwise.
						int vpos = 1;
						if (relAnchorY < MapComponentAdapter.mHeight / 2)
						{
							vpos = 2;
						}

						Document.buildAndShowDocumentAsync(docFullPath, vpos, null, "");
						return true;
					}
					else
					{
						System.String description = tp.getMetaInfoText();
						AlertBox.showInfo2(description, tp.toTab());
					}
				}
			}
			catch (System.Exception t)
			{
				Log.logErrorNoUi(StringTable.mError_0150, t);
			}
			return false;
		}

		public virtual bool requestShowWaypoint()
		{
			return requestShowWaypoint(this.getCurrentWaypoint());
		}
		
		public virtual void  onMenuItemSelected(System.Object context)
		{
			this.requestShowWaypoint();
		}
		
		/// <summary>
		/// Rejects every point while mNavYOffset is nonzero and also clears the selection, a side
		/// effect callers rely on.
		/// </summary>
		public virtual bool isWaypointWithinReach(int distance_square_px)
		{
			//disallow if rotated - too strange if the wp still appears.
			if (MapComponentAdapter.mNavYOffset != 0)
			{
				mCurrentNaviPointIdx = - 1;
				return false;
			}
			// Points within 40 px (1600 squared) are in reach at any scale.
			if (distance_square_px < 40 * 40)
			{
				return true;
			}
			double factor = 1;
			if (MapComponentAdapter.mDesc != null)
			{
				factor = MapComponentAdapter.mDesc.getDetail().mPixelMeterFactor;
			}
			// Squared pixels times the squared factor give squared meters, e.g. 100 px is 10000,
			// and with factor 2 it becomes 40000, which passes a threshold of 90000.
			int distance_square_m = (int) (distance_square_px * factor * factor);	
			return (distance_square_m <= mWaypointDistanceM);
		}
		
		/// <summary>
		/// Tests a click in screen coordinates against the selected waypoint, using the minimum
		/// image item height as hit radius, e.g. a height of 30 accepts clicks within 30 px.
		/// </summary>
		public virtual bool isWaypointSelectedAndClicked(int x, int y)
		{
			TrackPoint waypoint = getCurrentWaypoint();
			if (waypoint != null)
			{
				int distSq = MathUtil.calcDis(x
						, y
						, waypoint.mPixelPosX - MapComponentAdapter.getXAnchor()
						, waypoint.mPixelPosY - MapComponentAdapter.getYAnchor());
				int wmImageMinItemHeight = WmImageItem.getMinItemHeight();
				return distSq < (wmImageMinItemHeight * wmImageMinItemHeight);
			}
			return false;
		}
	}
}
