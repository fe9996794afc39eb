/*
 * Converts a polygon overlay's world points into a closed pixel path once, at construction, then
 * fills and/or outlines that path with the overlay's styles on each draw.
 */
namespace pelvabex.map.overlay.draw
{
	using GraphicsEx = pelvabex.gui.GraphicsEx;
	using Path = pelvabex.gui.Path;
	

	public class PolygonOverlayDrawable : AOverlayDrawable
	{
		public Path mPath;
		public PolygonOverlay mOverlay;

		public PolygonOverlayDrawable(PolygonOverlay ovl, IMapDescriptor pixelSpaceConverter) : base(pixelSpaceConverter)
		{
			mOverlay = ovl;
			mPath = new Path();
			int[] pt = new int[2];
			OverlayCoordinate[] points = ovl.getPoints();
			// With no points the path stays empty and is never closed.
			if (points.Length == 0)
			{
				return;
			}
			pt = pixelSpaceConverter.toXyPoint(points[0].mWorldPos, pt);
			mPath.moveTo(pt[0], pt[1]);
			for (int i = 1; i < points.Length; i++)
			{
				pt = pixelSpaceConverter.toXyPoint(points[i].mWorldPos, pt);
				mPath.lineTo(pt[0], pt[1]);
			}
			mPath.closePath();
		}

		public override void drawToGraphics(javax.microedition.lcdui.Graphics gr, int x, int y)
		{
			if (mOverlay.mFillStyle != null)
			{
				// Keeps the RGB bits and sets the top bit: a fill color of 0xFF112233 becomes
				// 0x80112233.
				int css = (mOverlay.mFillStyle.mFillColor & 0x00ffffff) + int.MinValue;
				gr.setColor(css);
				mPath.fill(gr, x, y);
			}
			if (mOverlay.mLineStyle != null)
			{
				GraphicsEx.setPenSize(gr, mOverlay.mLineStyle.mLineWidth);
				gr.setColor(mOverlay.mLineStyle.mLineColor);
				mPath.draw(gr, x, y);
			}
		}
	}

}
