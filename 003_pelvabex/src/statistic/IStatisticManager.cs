/*
 * Declares a manager that is fed location updates and exposes a track.
 */
namespace pelvabex.statistic {
    public interface IStatisticManager {
        void update(pelvabex.location.ILocation _location);
        pelvabex.apps.common.ITrack getTrack();
    }
}
