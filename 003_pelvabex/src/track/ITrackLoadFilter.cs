/*
 * Declares a per-point filter for track loading, with begin and end hooks.
 */
namespace pelvabex.track {
    public interface ITrackLoadFilter {
        void beginTrackLoadFilter();
        void endTrackLoadFilter();
        bool useTrackPoint(TrackPoint tp);
    }
}
