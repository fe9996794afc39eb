/*
 * Draws an ellipse overlay centred on the overlay's first point, which is converted from world to
 * pixel coordinates once, at construction.
 */
namespace pelvabex.map.overlay.draw
{
	public class EllipseOverlayDrawable : AOverlayDrawable
	{
		public EllipseOverlay mOverlay;
		public int mX;
		public int mY;
		public EllipseOverlayDrawable(EllipseOverlay ovl, IMapDescriptor pixelSpaceConverter) : base(pixelSpaceConverter)
		{
			mOverlay = ovl;
			int[] buffer = new int[2];
			OverlayCoordinate[] points = ovl.getPoints();
			// With no points the centre stays at 0,0.
			if (points.Length == 0)
			{
				return;
			}
			int[] xy = pixelSpaceConverter.toXyPoint(points[0].mWorldPos, buffer);
			mX = xy[0];
			mY = xy[1];
		}

		public override void drawToGraphics(javax.microedition.lcdui.Graphics g, int x, int y)
		{
			int width = mOverlay.mWidth;
			int height = mOverlay.mHeight;
			// Centres the box on the point: mX 100 and width 40 give left 80 plus x, and an odd
			// size rounds its half down.
			int left = mX - width / 2 + x;
			int top = mY - height / 2 + y;
			if (mOverlay.mFillStyle != null)
			{
				g.setColor(mOverlay.mFillStyle.mFillColor);
				// The fill goes first so the outline is drawn on top.
				g.fillArc(left, top, width, height, 0, 360);
			}
			if (mOverlay.mLineStyle != null)
			{
				pelvabex.gui.GraphicsEx.setPenSize(g, mOverlay.mLineStyle.mLineWidth);
				g.setColor(mOverlay.mLineStyle.mLineColor);
				g.drawArc(left, top, width, height, 0, 360);
			}
		}
	}
}
