/*
 * Converts a line overlay's points from world coordinates to pixel positions once, at
 * construction, building a path; each later draw strokes that stored path with the overlay's line
 * width and colour, shifted by the given offset.
 */
using pelvabex.map.overlay.style;
using javax.microedition.lcdui;
using pelvabex.gui;

namespace pelvabex.map.overlay.draw
{
    public class LineOverlayDrawable : AOverlayDrawable
    {
        public Path mPath;
        public LineStyle mLineStyle;
        public LineOverlayDrawable(LineOverlay ovl, IMapDescriptor pixelSpaceConverter) : base(pixelSpaceConverter)
        {
            mLineStyle = ovl.mLineStyle;
            mPath = new Path();
            int[] xypos = new int[2];
            OverlayCoordinate[] ovlPts = ovl.getPoints();
            // With no points the path stays empty and no conversion happens.
            if (ovlPts.Length == 0)
                return;
            int[] pixelPos = pixelSpaceConverter.toXyPoint(ovlPts[0].mWorldPos, xypos);
            // The first point starts the path; each following point adds a line segment.
            mPath.moveTo(pixelPos[0], pixelPos[1]);
            for (int i = 1; i < ovlPts.Length; i++)
            {
                pixelPos = pixelSpaceConverter.toXyPoint(ovlPts[i].mWorldPos, xypos);
                mPath.lineTo(pixelPos[0], pixelPos[1]);
            }
        }

        public override void drawToGraphics(Graphics gr, int x, int y)
        {
            GraphicsEx.setPenSize(gr, mLineStyle.mLineWidth);
            gr.setColor(mLineStyle.mLineColor);
            mPath.draw(gr, x, y);
        }
    }
}
