/*
 * Draws a text overlay's string in its colour, centred at the pixel position of the overlay's
 * first point, which the constructor converts once and caches.
 */
using Image = javax.microedition.lcdui.Image;
using Graphics = javax.microedition.lcdui.Graphics;

namespace pelvabex.map.overlay.draw
{
	public class TextOverlayDrawable:AOverlayDrawable
	{
		public int mX, mY;
		public TextOverlay mOverlay;

		public TextOverlayDrawable(TextOverlay ovl, IMapDescriptor pixelSpaceConverter)
			: base(pixelSpaceConverter)
		{
			this.mOverlay = ovl;
			int[] outXy = new int[2];
			OverlayCoordinate[] pts = ovl.getPoints();
			// With no points the cached position stays at 0,0.
			if (pts.Length == 0)
			{
				return ;
			}
			
			int[] xy = pixelSpaceConverter.toXyPoint(pts[0].mWorldPos, outXy);
			mX = xy[0];
			mY = xy[1];
		}

		public override void  drawToGraphics(Graphics gr, int x, int y)
		{
			// The cached position is offset by the x and y passed to each draw.
			int xx = mX + x, yy = mY + y;
			
			gr.setColor(mOverlay.mColor);
			// The text is centred on its anchor point.
			gr.drawString(mOverlay.mText, xx, yy, javax.microedition.lcdui.Graphics.HCENTER | javax.microedition.lcdui.Graphics.VCENTER);
		}
	}
}
