/*
 * Base for overlays that carry both a line style and a fill style.
 */
namespace pelvabex.map.overlay
{
    using Graphics = javax.microedition.lcdui.Graphics;
    using pelvabex.map.overlay.style;
    
    public abstract class AArea:AOverlay
    {
        public LineStyle mLineStyle;
        public FillStyle mFillStyle;
    }
}
