/*
 * Starts a route between a start coordinate and an end coordinate.
 */
using onyx.services;
using pelvabex.location;

namespace onyx.services
{
	public interface IRouteService
	{
		void startRoute(Coordinate start, Coordinate end);
	}
}
