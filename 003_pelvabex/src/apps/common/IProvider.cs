/*
 * Contract for adding and removing location listeners and GPS timers.
 */
using pelvabex.apps.common;
using pelvabex.location;

namespace pelvabex.apps.common
{
	public interface IProvider
	{
		void addLocationListener(ILocationListener listener);
		void removeLocationListener(ILocationListener listener);
		void addGpsTimer(GpsTimer timer);
		void removeGpsTimer(GpsTimer timer);
	}
}
