/*
 * Declares an overlay that draws itself at x, y on a graphics context and names its map.
 */
namespace pelvabex.map.overlay {
    public interface IDrawableOverlay {
        void drawToGraphics(javax.microedition.lcdui.Graphics gr, int x, int y);
        IMapDescriptor getMapDescriptor();
    }
}
