using System;
using pelvabex.util;
using pelvabex.location;
using pelvabex.map.overlay.style;

namespace pelvabex.map.overlay.importexport
{
	using LineStyle = pelvabex.map.overlay.style.LineStyle;

	/// <summary>
	/// Reads an ASCII OVL overlay file: sections "[Symbol 1]", "[Symbol 2]", ... (the count is
	/// "Symbols" in "[Overlay]" when given) with Typ (2 text, 3 line, 4 area, 6 circle; other
	/// types are skipped), Col (colour number), Size (line width or text size), Punkte (number of
	/// points) and XKoord&lt;i&gt;/YKoord&lt;i&gt; (longitude/latitude; XKoord/YKoord for a text) and
	/// Text. A style named "Col&lt;n&gt;" in the style file gives the look of colour n; otherwise the
	/// default style is drawn in the OVL colour. Everything is read in the constructor.
	/// </summary>
	public class OvlLoader : java.lang.ObjectJava, IOverlayReader
	{
		public const int TYP_TEXT = 2;
		public const int TYP_LINE = 3;
		public const int TYP_AREA = 4;
		public const int TYP_CIRCLE = 6;

		/// <summary>
		/// RGB of the OVL colour numbers 1 to 9.
		/// </summary>
		public static int[] OvlColors = new int[] { 0xff0000, 0x00a000, 0x0000ff, 0xffff00, 0x000000, 0xffffff, 0x00ffff, 0xff00ff, 0x808080 };

		public IDrawingStyleDefinitions mStyleDefinitions;
		public ICoordinateConverter mCoordinateConverter;
		public VectorNS<AOverlay> mOverlays = new VectorNS<AOverlay>();
		public int mNext;

		public OvlLoader(IDrawingStyleDefinitions styles, string fileName, ICoordinateConverter coordinateConverter)
		{
			mStyleDefinitions = styles;
			mCoordinateConverter = coordinateConverter;
			InifileParser ini = new InifileParser(fileName);
			int count = -1;
			InifileParser.IniSection overlay = ini.getSection("Overlay");
			if (overlay != null)
			{
				count = overlay.getValueInt("Symbols", -1);
			}
			for (int i = 1; count < 0 || i <= count; i++)
			{
				InifileParser.IniSection sec = ini.getSection("Symbol " + i);
				if (sec == null)
				{
					if (count < 0)
						break;
					continue;
				}
				try
				{
					AOverlay o = toOverlay(sec);
					if (o != null)
						mOverlays.addElement(o);
				}
				catch (Exception e)
				{
					throw new Exception(ExceptionEx.getMessage(e) + " in [Symbol " + i + "] of \"" + fileName + "\"");
				}
			}
		}

		public virtual AOverlay toOverlay(InifileParser.IniSection sec)
		{
			int typ = sec.getValueInt("Typ", 0);
			int col = sec.getValueInt("Col", 1);
			switch (typ)
			{
				case TYP_TEXT:
				{
					TextOverlay t = new TextOverlay();
					t.mPoints = new OverlayCoordinate[] { new OverlayCoordinate(toCoordinate(sec.getValueDouble("XKoord", 0), sec.getValueDouble("YKoord", 0))) };
					t.mText = sec.getValue("Text", "");
					t.mName = t.mText;
					t.mColor = getOvlColor(col, unchecked((int)0xff000000));
					return t;
				}
				case TYP_LINE:
				{
					LineOverlay l = new LineOverlay();
					l.mPoints = readPoints(sec);
					l.mLineStyle = getLineStyle(col);
					l.mName = sec.getValue("Text", null);
					return l;
				}
				case TYP_AREA:
				{
					PolygonOverlay p = new PolygonOverlay();
					p.mPoints = readPoints(sec);
					p.mLineStyle = getLineStyle(col);
					p.mFillStyle = DrawingStyleDefinitions.getFillStyleThrow(mStyleDefinitions, "Col" + col);
					p.mName = sec.getValue("Text", null);
					return p;
				}
				case TYP_CIRCLE:
				{
					EllipseOverlay e = new EllipseOverlay();
					OverlayCoordinate[] pts = readPoints(sec);
					e.mPoints = new OverlayCoordinate[] { pts[0] };
					e.mWidth = 20;
					e.mHeight = 20;
					e.mLineStyle = getLineStyle(col);
					e.mName = sec.getValue("Text", null);
					return e;
				}
				default:
					return null;
			}
		}

		public virtual OverlayCoordinate[] readPoints(InifileParser.IniSection sec)
		{
			int n = sec.getValueInt("Punkte", 0);
			if (n <= 0)
				throw new Exception("No points (Punkte)");
			OverlayCoordinate[] pts = new OverlayCoordinate[n];
			for (int i = 0; i < n; i++)
			{
				string x = sec.getValue("XKoord" + i, null);
				string y = sec.getValue("YKoord" + i, null);
				if (x == null || y == null)
					throw new Exception("Missing XKoord" + i + "/YKoord" + i);
				pts[i] = new OverlayCoordinate(toCoordinate(parse(x), parse(y)));
			}
			return pts;
		}

		public static double parse(string s)
		{
			return double.Parse(s.Trim(), System.Globalization.CultureInfo.InvariantCulture);
		}

		public virtual Coordinate toCoordinate(double lon, double lat)
		{
			if (mCoordinateConverter != null)
			{
				double[] c = mCoordinateConverter.convertCoordinate(lon, lat);
				lon = c[0];
				lat = c[1];
			}
			return new Coordinate(lat, lon, 0f);
		}

		/// <summary>
		/// The style "Col&lt;n&gt;" when defined, otherwise a copy of the default line style in the
		/// OVL colour.
		/// </summary>
		public virtual LineStyle getLineStyle(int col)
		{
			IDrawingStyle style = mStyleDefinitions.getStyleByName("Col" + col);
			if (style != null && style.getLineStyle() != null)
				return style.getLineStyle();
			LineStyle def = DrawingStyleDefinitions.getLineStyleThrow(mStyleDefinitions, DrawingStyleDefinitions.DefaultStyleName);
			LineStyle ls = new LineStyle();
			ls.mLineWidth = def.mLineWidth;
			ls.mLineColor = getOvlColor(col, def.mLineColor);
			return ls;
		}

		public static int getOvlColor(int col, int fallback)
		{
			if (col >= 1 && col <= OvlColors.Length)
				return unchecked((int)0xff000000) | OvlColors[col - 1];
			return fallback;
		}

		public virtual AOverlay readNext()
		{
			if (mNext >= mOverlays.size())
				return null;
			return mOverlays.elementAt(mNext++);
		}

		public virtual void close()
		{
		}
	}
}
