/*
 * Declares a geocoder that finds named locations by name or by coordinate.
 */
namespace pelvabex.location {
    public interface IGeocodingService {
        INamedLocation[] searchByName(string searchName);
        INamedLocation[] searchByLocation(Coordinate location);
    }
}
