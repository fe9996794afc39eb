/*
 * Location extended with a quality value, flags for new GPRMC and GPGGA data, and cloning.
 */
using pelvabex.gps;

namespace pelvabex.gps
{
	public interface IGpsInformation : pelvabex.location.ILocation
	{
		int getQuality();
		bool isNewGpRmc();
		bool isNewGpGga();
		IGpsInformation clone();
	}
}
