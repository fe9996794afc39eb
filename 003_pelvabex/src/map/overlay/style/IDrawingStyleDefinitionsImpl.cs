/*
 * Holds the sentinel -1 that marks an alpha value as not set.
 */
namespace pelvabex.map.overlay.style;

public class IDrawingStyleDefinitionsImpl {
  public const int AlphaNotSet = -1;
}
