/*
 * Declares map metadata: content id, pixel and coordinate conversion, a pixel-to-meter factor, and
 * flags for demo mode, overview levels and 3D.
 */
namespace pelvabex.map {
    public interface IMapDescriptor {
        pelvabex.license.ContentId getContentId();
        bool isOsmMap();
        int[] toXyPoint(pelvabex.location.Coordinate point, int[] result);
        pelvabex.location.Coordinate toCoordinate(int x, int y);
        bool shouldDisableDemoMode();
        bool shouldBlockOverviewMapLevels();
        bool is3dAllowed();
        double getPixel2MeterFactor();
    }
}
