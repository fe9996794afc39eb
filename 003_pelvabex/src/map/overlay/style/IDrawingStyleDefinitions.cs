/*
 * Declares style lookup by name, plus hooks that modify line and fill styles and return a bool.
 */
namespace pelvabex.map.overlay.style {
    public interface IDrawingStyleDefinitions {
        IDrawingStyle getStyleByName(string styleName);
        bool modifyLineStyle(LineStyle lineStyle);
        bool modifyFillStyle(FillStyle lineStyle);
    }
}
