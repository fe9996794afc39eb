namespace pelvabex.map
{
	using System;
	using Graphics = javax.microedition.lcdui.Graphics;
	using Image = javax.microedition.lcdui.Image;
	using pelvabex.gui;

	/// <summary>
	/// The symbols drawn on the map (scroll cross, position dots, track and trace pens, the
	/// navigation pointer) sized for the display by init, and the shared track and trace colours.
	/// </summary>
	public class MapSymbols : java.lang.ObjectJava
	{
		public const int COLOR_BLUE = unchecked((int)0xff0000ff);
		public const int COLOR_RED = unchecked((int)0xffff0000);

		/// <summary>
		/// Colours of the opened track and of the recording trace. The panes keep these arrays, so
		/// a colour set in [0] reaches them.
		/// </summary>
		public static int[] TRACK_COLOR_REFERENCE = new int[] { unchecked((int)0xffff0000) };
		public static int[] TRACE_COLOR_REFERENCE = new int[] { unchecked((int)0xff0000ff) };

		public static int TRACK_PEN_SIZE = 3;
		public static int mPointSize = 8;
		public static int mCrossSize = 10;
		public static Image POINT_BLUE;
		public static Image POINT_RED;
		public static NavPointer POINTER_NAV = new NavPointer();
		public static RotCrossAnimation ROT_CROSS = new RotCrossAnimation();

		/// <summary>
		/// size is a PhoneInfo.MAP_SYMBOLS_SIZE_MODE_* value (0 middle, 1 large, 2 very large).
		/// </summary>
		public static void init(int size)
		{
			int f = size + 1;
			TRACK_PEN_SIZE = 2 + f;
			mPointSize = 6 + 4 * f;
			mCrossSize = 8 + 4 * f;
			POINTER_NAV.mSize = 10 + 6 * f;
			POINT_BLUE = createDot(mPointSize, COLOR_BLUE);
			POINT_RED = createDot(mPointSize, COLOR_RED);
		}

		/// <summary>
		/// A filled dot with a white ring on a transparent square.
		/// </summary>
		public static Image createDot(int size, int color)
		{
			int[] argb = new int[size * size];
			double r = size / 2.0;
			for (int y = 0; y < size; y++)
			{
				for (int x = 0; x < size; x++)
				{
					double dx = x + 0.5 - r, dy = y + 0.5 - r;
					double d = Math.Sqrt(dx * dx + dy * dy);
					argb[y * size + x] = d <= r - 1.5 ? color : (d <= r ? unchecked((int)0xffffffff) : 0);
				}
			}
			return Image.createRGBImage(argb, size, size, true);
		}

		public static int getPointSize()
		{
			return mPointSize;
		}

		/// <summary>
		/// The scroll cross at (x, y); key is the scroll key held (MapBase.KEY_*), whose arm is
		/// drawn longer, 0 for none.
		/// </summary>
		public static void drawCross(Graphics g, int x, int y, int key, int scale)
		{
			int s = mCrossSize * scale;
			int old = g.getColor();
			g.setColor(0x000000);
			g.drawLine(x - s, y, x + s, y);
			g.drawLine(x, y - s, x, y + s);
			int l = 2 * s;
			switch (key)
			{
				case MapBase.KEY_UP:
					g.drawLine(x, y - s, x, y - l);
					break;
				case MapBase.KEY_DOWN:
					g.drawLine(x, y + s, x, y + l);
					break;
				case MapBase.KEY_LEFT:
					g.drawLine(x - s, y, x - l, y);
					break;
				case MapBase.KEY_RIGHT:
					g.drawLine(x + s, y, x + l, y);
					break;
			}
			g.setColor(old);
		}

		public static void drawBlueDot(Graphics g, int x, int y)
		{
			if (POINT_BLUE == null)
				init(0);
			g.drawImage(POINT_BLUE, x, y, Graphics.HCENTER | Graphics.VCENTER);
		}

		/// <summary>
		/// A ring around (x, y) in the current colour, marking an edit point.
		/// </summary>
		public static void drawKringel(Graphics g, int x, int y)
		{
			int s = mPointSize;
			GraphicsEx.setPenSize(g, 2);
			g.drawArc(x - s, y - s, 2 * s, 2 * s, 0, 360);
			GraphicsEx.setPenSize(g, 1);
		}

		public static void drawLine(Graphics g, int x1, int y1, int x2, int y2, int penSize)
		{
			GraphicsEx.drawLine(g, x1, y1, x2, y2, penSize);
			GraphicsEx.setPenSize(g, 1);
		}

		/// <summary>
		/// A polyline through the first n points of xy (x0, y0, x1, y1, ...).
		/// </summary>
		public static void drawPath(Graphics g, int[] xy, int n, int color, int penSize)
		{
			int old = g.getColor();
			g.setColor(color);
			for (int i = 1; i < n; i++)
			{
				GraphicsEx.drawLine(g, xy[2 * i - 2], xy[2 * i - 1], xy[2 * i], xy[2 * i + 1], penSize);
			}
			GraphicsEx.setPenSize(g, 1);
			g.setColor(old);
		}

		/// <summary>
		/// The navigation pointer: an arrow head at the position pointing along the heading.
		/// </summary>
		public class NavPointer : java.lang.ObjectJava
		{
			public int mSize = 16;

			/// <summary>
			/// angle in degrees clockwise from north; filled draws a solid arrow.
			/// </summary>
			public virtual void draw(Graphics g, int x, int y, int angle, bool filled, int color)
			{
				double a = angle * Math.PI / 180.0;
				double sin = Math.Sin(a), cos = Math.Cos(a);
				int s = mSize;
				// tip, left and right corner of the arrow around (x, y)
				int tx = x + (int)(sin * s), ty = y - (int)(cos * s);
				int lx = x + (int)(-sin * s / 2 - cos * s / 2), ly = y + (int)(cos * s / 2 - sin * s / 2);
				int rx = x + (int)(-sin * s / 2 + cos * s / 2), ry = y + (int)(cos * s / 2 + sin * s / 2);
				int old = g.getColor();
				g.setColor(color);
				if (filled)
				{
					g.fillTriangle(tx, ty, lx, ly, x, y);
					g.fillTriangle(tx, ty, rx, ry, x, y);
				}
				g.setColor(0xffffff);
				g.drawLine(tx, ty, lx, ly);
				g.drawLine(lx, ly, x, y);
				g.drawLine(x, y, rx, ry);
				g.drawLine(rx, ry, tx, ty);
				g.setColor(old);
			}
		}

		/// <summary>
		/// Turns the scroll cross from one map orientation to another; when it ends the map takes
		/// the new orientation and is drawn again.
		/// </summary>
		public class RotCrossAnimation : Animation
		{
			public int mFrom;
			public int mTo;
			public MapBase mMap;

			public RotCrossAnimation() : base(0, 0, 0, 0, 0, 30, 300, MODE_DURATION_MILLISECONDS, true)
			{
			}

			public virtual void init(int fromOrientation, int toOrientation, MapBase map)
			{
				mFrom = fromOrientation;
				mTo = toOrientation;
				mMap = map;
				setDuration(300, MODE_DURATION_MILLISECONDS);
			}

			/// <summary>
			/// Compass orientations 4 (north), 7, 5, 6 are quarter turns 0, 1, 2, 3.
			/// </summary>
			public static int quarterTurns(int orientation)
			{
				switch (orientation)
				{
					case 7: return 1;
					case 5: return 2;
					case 6: return 3;
					default: return 0;
				}
			}

			public override void draw(Graphics g)
			{
				int from = quarterTurns(mFrom) * 90;
				int to = quarterTurns(mTo) * 90;
				int diff = to - from;
				if (diff > 180) diff -= 360;
				if (diff < -180) diff += 360;
				double a = (from + diff * getProgressCos()) * Math.PI / 180.0;
				int s = 2 * mCrossSize;
				int x = MapComponentAdapter.mXCenter, y = MapComponentAdapter.mYCenter;
				int dx = (int)(Math.Sin(a) * s), dy = (int)(Math.Cos(a) * s);
				g.setColor(0x000000);
				g.drawLine(x - dy, y - dx, x + dy, y + dx);
				g.drawLine(x + dx, y - dy, x - dx, y + dy);
				g.drawLine(x, y, x + dx, y - dy);
			}

			public override java.lang.Runnable release()
			{
				java.lang.Runnable r = base.release();
				if (mMap != null)
				{
					pelvabex.location.Compass.setOrientation(mTo);
					mMap.refresh();
				}
				return r;
			}
		}
	}
}
