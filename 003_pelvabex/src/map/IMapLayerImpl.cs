/*
 * Declares the map type enumeration: 2D, 3D and vector.
 */
using pelvabex.map;

namespace pelvabex.map
{
    public class IMapLayerImpl
    {
        public enum EMapType
        {
            MAP_TYPE_2D = 0,
            MAP_TYPE_3D = 1,
            MAP_TYPE_VECTOR = 2,
        };
    }
}
