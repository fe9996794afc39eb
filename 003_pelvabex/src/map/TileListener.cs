/*
 * Declares a listener with one parameterless notification about tiling.
 */
namespace pelvabex.map {
    public interface TileListener {
        void notifyTiled();
    }
}
