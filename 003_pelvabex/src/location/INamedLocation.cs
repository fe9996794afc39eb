/*
 * Declares a location with a coordinate, a name and an info URL string.
 */
namespace pelvabex.location {
    public interface INamedLocation {
        Coordinate getLocation();
        string getName();
        string getInfoUrl();
    }
}
