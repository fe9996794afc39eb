/*
 * Declares a host that can repaint the map and set a progress ticker text.
 */
namespace pelvabex.map {
    public interface IMapComponentHost {
        void repaintMap();
        void setProgressTicker(string text);
    }
}
