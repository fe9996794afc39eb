/*
 * Declares a drawing style made of a fill style and a line style.
 */
namespace pelvabex.map.overlay.style {
    public interface IDrawingStyle {
        FillStyle getFillStyle();
        LineStyle getLineStyle();
    }
}
