/*
 * Declares a receiver of a position coordinate.
 */
namespace pelvabex.track {
    public interface TrackInfo {
        void setPos(pelvabex.location.Coordinate location);
    }
}
