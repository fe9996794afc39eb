/*
 * Declares a converter that maps an x, y pair to a coordinate array.
 */
namespace pelvabex.location {
    public interface ICoordinateConverter {
        double[] convertCoordinate(double x, double y);
    }
}
