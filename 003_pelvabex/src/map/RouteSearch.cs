/*
 * Collects points the user taps on the map and draws a ring-and-cross marker at each one. It can
 * also start a route search between the last two points. Taps are recognised as in MapRectangle:
 * the press and the release must stay within mDIST of each other. Every accepted tap adds a point,
 * and mState only records that the first point was taken. Disabling clears all points.
 */
namespace pelvabex.map
{
	
	using Coordinate = pelvabex.location.Coordinate;
	using VectorNS = pelvabex.util.VectorNS;
	using GuiMaster = pelvabex.gui.GuiMaster;
	using WmGraphics = pelvabex.gui.GraphicsEx;
	using StringTable = pelvabex.lang.StringTable;
	using MathUtil = pelvabex.util.MathUtil;
	
	using Graphics = javax.microedition.lcdui.Graphics;
	using Image = javax.microedition.lcdui.Image;
	
	
	/// <summary>
	/// Component which collects tour points tapped on the map.
	/// </summary>
	public class RouteSearch : MapComponentAdapter
	{
		public VectorNS mCoords;
		public Coordinate mPoint;
		
		public bool mHasEvent = false;
		public int mPointerX;
		public int mPointerY;
		
		public int mState = 0;
		
		private void  initMembers()
		{
			mCoords = new VectorNS();
		}
		
		public RouteSearch(IMapComponentHost mapComponentHost):base(mapComponentHost)
		{
			initMembers();
		}

		public override void  initAnchor()
		{
			// empty
		}
		
		public virtual void  setText(System.String str)
		{
		}
		
		public override bool setDrawingScale(float scale)
		{
			setDrawingScaleImpl(scale);
			return true;
		}
		
		/// <summary>
		/// Draws four line segments running from 20 to 40 pixels out from the point, plus a circle
		/// of radius 20, which leaves the centre open.
		/// </summary>
		public virtual void  drawPoint(int x, int y, int i, Graphics g)
		{
			int cross_size = 40;
			int small_cross_size = cross_size / 2;
			
			g.drawLine(x + small_cross_size, y, x + cross_size, y);
			g.drawLine(x - small_cross_size, y, x - cross_size, y);
			g.drawLine(x, y + small_cross_size, x, y + cross_size);
			g.drawLine(x, y - small_cross_size, x, y - cross_size);
			g.drawArc(x - small_cross_size, y - small_cross_size, cross_size, cross_size, 0, 360);
		}

        public override bool draw(Graphics g0)
		{
			Graphics g = getScaledGraphics(g0);
			
			// Nothing is drawn until the first tap has moved mState to 1 and at least one point
			// exists. Pen size and anti-aliasing are set once for all the markers.
			if (mDesc != null && mState > 0 && mCoords.size() > 0)
			{
				pelvabex.gui.GraphicsEx.setPenSize(g, 8);
				g.setColor(- 805371649);
				int anchorX = getXAnchor();
				int anchorY = getYAnchor();
				
				pelvabex.gui.GraphicsEx.setAntiAlias(g, true);
				
				for (int i = 0; i < mCoords.size(); i++)
				{
					Coordinate point = (Coordinate) mCoords.elementAt(i);
					int[] xy = mDesc.toXyPoint(point);
					xy[0] -= anchorX;
					xy[1] -= anchorY;
                    transform(xy);
					
					
					int x = xy[0];
					int y = xy[1];
					drawPoint(x, y, i, g);
				}
				
				pelvabex.gui.GraphicsEx.setAntiAlias(g, false);
			}
			
			return true;
		}
		
        public override bool pointerPressed(int x, int y)
		{
			mPointerX = x;
			mPointerY = y;
			mHasEvent = true;
			
			return false;
		}
		
        public override bool pointerDragged(int x, int y)
		{
			if (mHasEvent)
			{
				// A move farther than mDIST from the press point marks the gesture as a drag, so
				// its release adds no point.
				bool hit_point = pelvabex.util.MathUtil.checkLowerDis(x, y, mPointerX, mPointerY, mDIST);
				if (! hit_point)
				{
					mHasEvent = false;
				}
			}
			
			return false;
		}
		
        public override bool pointerReleased(int x, int y)
		{
			if (mHasEvent && mDesc != null)
			{
				bool hit_point = pelvabex.util.MathUtil.checkLowerDis(x, y, mPointerX, mPointerY, mDIST);
			
				if (hit_point)
				{
					// Adding the anchor turns the screen tap into map pixel coordinates before
					// toCoordinate, the reverse of the subtraction in draw.
					x += getXAnchor();
					y += getYAnchor();
					
					pelvabex.gui.GraphicsEx.click();
					
					// Only the first tap changes mState and the hint, but every accepted tap,
					// including the first, adds a point.
					if (mState == 0)
					{	
						setText("Nächsten Punkt der Tour wählen.");
						mState++;
					}
					
					pelvabex.util.Log.println("TRACK SEARCH Point added: " + mCoords.size());
					mPoint = mDesc.toCoordinate(x, y);
					mCoords.addElement(mPoint);
						
					return true;
				}
				else
				{
					mHasEvent = false;
				}
			}
			else
			{
				mHasEvent = false;
			}
			return false;
		}

        public override System.String getTxt()
		{
			return null;
		}
		
        public override int keyAction(int key, int key_code)
		{
			return 0;
		}
		
		public override System.String ToString()
		{
			return "TrackSearch";
		}
		
		public override bool useMapAnchor()
		{
			return true;
		}
		
		/// <summary>
		/// Disabling drops all collected points and resets the state, so a later doTourSearch needs
		/// two new taps.
		/// </summary>
		public override void  setEnabled(bool en)
		{
			base.setEnabled(en);
			
			if (! en)
			{
				mHasEvent = false;
				mState = 0;
				mCoords.clear();
				setText(null);
			}
			else
			{
				setText("Ersten Punkt der Tour wählen.");
			}
		}
		
		/// <summary>
		/// Needs at least two points and routes only between the last two; with four points, for
		/// example, it routes from point 3 to point 4, with a speed argument of 25.0. The native*
		/// methods have empty bodies in this class, so the call has no effect unless a subclass
		/// overrides them.
		/// </summary>
		public virtual void  doTourSearch(System.String str_mappath)
		{
			int num = mCoords.size();
			if (num >= 2)
			{
				Coordinate start = (Coordinate) mCoords.elementAt(num - 2);
				Coordinate end = (Coordinate) mCoords.elementAt(num - 1);
				nativeOpenRouts(str_mappath);
				nativeSearchRouts(start.getLatitude(), start.getLongitude(), end.getLatitude(), end.getLongitude(), 25.0);
			}
		}
		
		public virtual void  nativeOpenRouts(System.String map_file)
		{
		}
		
		public virtual void  nativeCloseRouts()
		{
		}
		
		public virtual void  nativeSearchRouts(double startLat, double startLon, double targetLat, double targetLon, double speed)
		{
		}
	}
}
