/*
 * Starts navigation between a start coordinate and an end coordinate.
 */
using onyx.services;
using pelvabex.location;

namespace onyx.services
{
	public interface INaviService
	{
		void startNavigation(Coordinate start, Coordinate end);
	}
}
