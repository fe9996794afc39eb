/*
 * Declares a receiver of location updates that also reports an int priority.
 */
namespace pelvabex.location {
    public interface ILocationListener {
        void locationUpdated(LocationProvider provider, ILocation location);
        int getPriority();
    }
}
