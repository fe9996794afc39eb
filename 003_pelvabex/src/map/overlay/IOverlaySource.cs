/*
 * Declares a source of overlay sets for a cluster level and a latitude and longitude box.
 */
namespace pelvabex.map.overlay {
    public interface IOverlaySource {
        OverlaySet[] getOverlays(int clusterlevel, double latStart, double latEnd, double lonStart, double lonEnd);
    }
}
