/*
 * Lets the user mark a rectangle on the map with two taps, adjust it with later taps, and see it
 * drawn over the map. A tap counts only when the press and the release stay within mDIST of each
 * other. mState goes from 0 (nothing set) to 1 (first corner set) to 2 (both corners set). After
 * that, each tap moves whichever corner is nearer. Once both corners are set, CheckRectSize runs
 * after every tap and flags areas above a limit, and draw fills a flagged rectangle in a different
 * color.
 */
namespace pelvabex.map
{
	
	
	using Coordinate = pelvabex.location.Coordinate;
	using GuiMaster = pelvabex.gui.GuiMaster;
	using WmGraphics = pelvabex.gui.GraphicsEx;
	using StringTable = pelvabex.lang.StringTable;
	using Log = pelvabex.util.Log;
	
	using Graphics = javax.microedition.lcdui.Graphics;
	using Image = javax.microedition.lcdui.Image;
	
	
	/// <summary>
	/// Component which lets the user select a rectangular map area.
	/// </summary>
	public class MapRectangle : MapComponentAdapter
	{
		public Coordinate mFirstCoor;
		public Coordinate mSecondCoor;
		
		public bool mHasEvent = false;
		public bool mAreaToBig = false;
		public int mPointerX;
		public int mPointerY;
		
		/// <summary>
		/// 0 means no corner, 1 means the first corner is set, and 2 means both are set; draw and
		/// pointerReleased branch on this value.
		/// </summary>
		public int mState = 0;
		public int mColorNormal;
		
		public int COLOR_NORMAL = - 1879048192 | pelvabex.gui.GuiMaster.MENU_COLOR;
		
		private void  initMembers()
		{
            mColorNormal = COLOR_NORMAL;
		}
		
		public MapRectangle(IMapComponentHost mapComponentHost):base(mapComponentHost)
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
		/// Map pixel points become screen points by subtracting the anchor and then applying
		/// transform, the reverse of what pointerReleased does to taps. The rectangle gets a border
		/// by first filling a box 3 pixels larger on each side. Each corner is marked by a 30-pixel
		/// disc with a 20-pixel disc inside it.
		/// </summary>
		public override bool draw(Graphics g0)
		{
			
			Graphics g = getScaledGraphics(g0);
			
			if (mDesc != null && mFirstCoor != null && mState > 0)
			{
				int[] xy = mDesc.toXyPoint(mFirstCoor);
				int anchorX = getXAnchor();
				int anchorY = getYAnchor();
				xy[0] -= anchorX;
				xy[1] -= anchorY;
                transform(xy);
				
				int x = xy[0];
				int y = xy[1];

				int old_color = g.getColor();
				
				if (mSecondCoor != null && mState > 1)
				{
					int[] pointer_xy = mDesc.toXyPoint(mSecondCoor);
					pointer_xy[0] -= anchorX;
					pointer_xy[1] -= anchorY;
					transform(pointer_xy);
					
					int x2 = pointer_xy[0];
					int y2 = pointer_xy[1];
					
					g.setColor(- 1073741824 | pelvabex.gui.GuiMaster.MENU_COLOR);
					
					int x_real = (x < x2)?x:x2;
					int y_real = (y < y2)?y:y2;
					int dx = pelvabex.util.MathUtil.absInt(x - x2);
					int dy = pelvabex.util.MathUtil.absInt(y - y2);
					
					g.setColor(- 1059004192);
					g.fillRect(x_real - 3, y_real - 3, dx + 6, dy + 6);
					if (mAreaToBig)
					{
						g.setColor(- 1862336512);
					}
					else
					{
						g.setColor(mColorNormal);
					}
					g.fillRect(x_real, y_real, dx, dy);
					
					pelvabex.gui.GraphicsEx.setAntiAlias(g, true);
					
					g.setColor(- 1059004192);
					g.fillArc(x - 15, y - 15, 30, 30, 360, 360);
					
					g.fillArc(x2 - 15, y2 - 15, 30, 30, 360, 360);
					
					g.setColor(- 1879048192 | pelvabex.gui.GuiMaster.MENU_COLOR);
					g.fillArc(x - 10, y - 10, 20, 20, 360, 360);
					
					g.fillArc(x2 - 10, y2 - 10, 20, 20, 360, 360);
				}
				else
				{
					pelvabex.gui.GraphicsEx.setAntiAlias(g, true);
					
					g.setColor(- 1059004192);
					g.fillArc(x - 15, y - 15, 30, 30, 360, 360);
					
					g.setColor(- 1879048192 | pelvabex.gui.GuiMaster.MENU_COLOR);
					g.fillArc(x - 10, y - 10, 20, 20, 360, 360);
				}
				
				pelvabex.gui.GraphicsEx.setAntiAlias(g, false);
				
				g.setColor(old_color);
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
		
	    /// <summary>
	    /// Moving farther than mDIST from the press point turns the gesture into a drag, so the
	    /// release is not taken as a tap.
	    /// </summary>
	    public override bool pointerDragged(int x, int y)
		{
			if (mHasEvent)
			{
				bool hit_point = pelvabex.util.MathUtil.checkLowerDis(x, y, mPointerX, mPointerY, mDIST);
				if (! hit_point)
				{
					mHasEvent = false;
				}
			}
			
			return false;
		}
		
		public virtual void  CheckRectSize()
		{
			// Compares the value from MapUtil.getArea with 10000. Here the flag only changes the
			// fill color and the hint text.
			mAreaToBig = MapUtil.getArea(mFirstCoor, mSecondCoor) > 10000;
			if (mAreaToBig)
			{
				setText(pelvabex.lang.StringTable.mMapDownlTooLarge);
			}
			else
			{
				setText(pelvabex.lang.StringTable.mMapDownlChange);
			}
		}

        public override bool pointerReleased(int x, int y)
		{
			if (mHasEvent && mDesc != null)
			{
				bool hit_point = pelvabex.util.MathUtil.checkLowerDis(x, y, mPointerX, mPointerY, mDIST);
			
				if (hit_point)
				{
					// Adding the anchor turns screen coordinates into map pixel coordinates before
					// they are converted to a Coordinate.
					x += getXAnchor();
					y += getYAnchor();
					
					pelvabex.gui.GraphicsEx.click();
					
					if (mState == 0)
					{	
						mFirstCoor = mDesc.toCoordinate(x, y);
						setText(pelvabex.lang.StringTable.mMapDownlSecond);
						mState++;
					}
					else if (mState == 1)
					{
						mSecondCoor = mDesc.toCoordinate(x, y);
						CheckRectSize();
						mState++;
					}
					else
					{
						int[] first_xy = mDesc.toXyPoint(mFirstCoor);
						int[] second_xy = mDesc.toXyPoint(mSecondCoor);

                        int bigx = first_xy[0];
                        int bigy = first_xy[1];
                        int smallx = second_xy[0];
                        int smally = second_xy[1];

						// The corner closer to the tap is replaced. For example, with corners at
						// (100,100) and (300,300), a tap at (120,90) moves the first corner.
						if (pelvabex.util.MathUtil.calcDis(x, y, bigx, bigy) < pelvabex.util.MathUtil.calcDis(x, y, smallx, smally))
						{
							mFirstCoor = mDesc.toCoordinate(x, y);
						}
						else
						{
							mSecondCoor = mDesc.toCoordinate(x, y);
						}
						CheckRectSize();
					}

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
		
		/// <summary>
		/// Corners are kept in tap order, so the first corner need not be the top-left one.
		/// MapPreloader takes absolute differences and swaps its ranges, so either order works
		/// there.
		/// </summary>
		public virtual Coordinate getTopLeft()
		{
			return mFirstCoor;
		}
		
		public virtual Coordinate getBootonRight()
		{
			return mSecondCoor;
		}
		
		public virtual bool isAreaToBig()
		{
			return mAreaToBig;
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
			return "MapRectangle";
		}
		
		public override bool useMapAnchor()
		{
			return true;
		}
		
		/// <summary>
		/// An rgb of 0 selects the default COLOR_NORMAL. Disabling resets the tap state, so nothing
		/// is drawn and the next tap starts a new rectangle. Enabling sets the first-corner hint.
		/// </summary>
		public virtual void  setEnabled(bool en, int rgb)
		{
			base.setEnabled(en);
			
			mColorNormal = (rgb == 0)?COLOR_NORMAL:rgb;
			if (!en)
			{	
				mHasEvent = false;
				mState = 0;
				setText(null);
			}
			else
			{
				setText(pelvabex.lang.StringTable.mMapDownlFirst);
			}
		}
	}
}
