namespace pelvabex.map
{
	using Graphics = javax.microedition.lcdui.Graphics;
	using pelvabex.gui;

	/// <summary>
	/// The reticle that marks the own position in the centre of the map view while the map
	/// follows the GPS. The navigation style (a position not from a real GPS fix) draws a wider,
	/// open ring; the track view draws only the ring, so the track position under it stays
	/// visible.
	/// </summary>
	public class ReticlePane : java.lang.ObjectJava
	{
		public MapLayer2DBase mHost;
		public bool mEnabled;
		public bool mNavStyle;
		public int mScale = 1;

		public ReticlePane(MapLayer2DBase host)
		{
			mHost = host;
		}

		public virtual bool isEnabled()
		{
			return mEnabled;
		}

		public virtual void setEnabled(bool f)
		{
			mEnabled = f;
		}

		public virtual void setNavStyle(bool f)
		{
			mNavStyle = f;
		}

		/// <summary>
		/// The digital zoom of the map; the ring shrinks with it, so it keeps marking the same
		/// ground.
		/// </summary>
		public virtual void setScale(int scale)
		{
			mScale = scale < 1 ? 1 : scale;
		}

		public virtual int getRadius()
		{
			int r = (MapComponentAdapter.mWidth < MapComponentAdapter.mHeight ? MapComponentAdapter.mWidth : MapComponentAdapter.mHeight) / 12;
			if (mNavStyle)
				r *= 2;
			r /= mScale;
			return r < 6 ? 6 : r;
		}

		public virtual void draw(Graphics g)
		{
			int x = MapComponentAdapter.mXCenter;
			int y = MapComponentAdapter.mYCenter - MapComponentAdapter.mNavYOffset;
			int r = getRadius();
			int old = g.getColor();
			drawRing(g, x, y, r);
			g.setColor(MapSymbols.COLOR_RED);
			int gap = r / 3;
			GraphicsEx.drawLine(g, x - r - gap, y, x - gap, y, 2);
			GraphicsEx.drawLine(g, x + gap, y, x + r + gap, y, 2);
			GraphicsEx.drawLine(g, x, y - r - gap, x, y - gap, 2);
			GraphicsEx.drawLine(g, x, y + gap, x, y + r + gap, 2);
			GraphicsEx.setPenSize(g, 1);
			g.setColor(old);
		}

		public virtual void drawTrackView(Graphics g)
		{
			int old = g.getColor();
			drawRing(g, MapComponentAdapter.mXCenter, MapComponentAdapter.mYCenter - MapComponentAdapter.mNavYOffset, getRadius());
			g.setColor(old);
		}

		public virtual void drawRing(Graphics g, int x, int y, int r)
		{
			g.setColor(MapSymbols.COLOR_RED);
			GraphicsEx.setPenSize(g, mNavStyle ? 1 : 3);
			if (mNavStyle)
			{
				// an open ring of four arcs
				for (int a = 0; a < 360; a += 90)
					g.drawArc(x - r, y - r, 2 * r, 2 * r, a + 15, 60);
			}
			else
			{
				g.drawArc(x - r, y - r, 2 * r, 2 * r, 0, 360);
			}
			GraphicsEx.setPenSize(g, 1);
		}
	}
}
