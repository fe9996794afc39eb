/*
 * Declares a predicate that decides whether a given map is included.
 */
namespace pelvabex.map {
    public interface IMapFilter {
        bool isMapIncluded(MapDescriptorBase map);
    }
}
