/*
 * Declares a routing service that returns a track for positions, a language code and a routing
 * mode, and reports its id.
 */
namespace pelvabex.track {
    public interface IRoutingService {
        Track getRoute(pelvabex.location.Coordinate[] positions, string langCode, RoutingMode routingMode);
        string getRoutingServiceId();
    }
}
