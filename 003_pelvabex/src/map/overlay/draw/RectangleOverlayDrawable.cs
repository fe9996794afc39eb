/*
 * Draws a rectangle overlay centred on the pixel position of its first point, which is converted
 * once when the drawable is built. Each draw shifts it by the given offset, fills it if a fill
 * style is set and outlines it if a line style is set.
 */
using pelvabex.gui;
using javax.microedition.lcdui;
using pelvabex.map.overlay;
using pelvabex.map.overlay.style;
namespace pelvabex.map.overlay.draw
{
    public class RectangleOverlayDrawable : AOverlayDrawable
    {
        public RectangleOverlay mOverlay;
        public int mX;
        public int mY;
        
        public RectangleOverlayDrawable(RectangleOverlay ovl, IMapDescriptor pixelSpaceConverter) : base(pixelSpaceConverter)
        {
            mOverlay = ovl;
            
            int[] unusedXy = new int[2];
            OverlayCoordinate[] coords = ovl.getPoints();
            // With no points, mX and mY stay 0, so the rectangle is centred on the draw offset.
            if(coords.Length == 0)
            {
                return;
            }
            int[] xy = pixelSpaceConverter.toXyPoint(coords[0].mWorldPos, unusedXy);
            mX = xy[0];
            mY = xy[1];
        }
        
        public override void drawToGraphics(Graphics gr, int x, int y)
        {
            int w = mOverlay.mWidth;
            int h = mOverlay.mHeight;
            // Example: a 40 by 20 rectangle at (100, 50) with offset 0 has its top-left corner at
            // (80, 40).
            int x2 = mX -w/2 + x;
            int y2 = mY - h/2 + y;
            
            if(mOverlay.mFillStyle != null)
            {
                gr.setColor(mOverlay.mFillStyle.mFillColor);
                gr.fillRect(x2, y2, w, h);
            }
            if(mOverlay.mLineStyle != null)
            {
                // The pen is three times the style's line width.
                GraphicsEx.setPenSize(gr, mOverlay.mLineStyle.mLineWidth*3);
                gr.setColor(mOverlay.mLineStyle.mLineColor);
                gr.drawRect(x2, y2, w, h);
            }
            
        }
    }
}
