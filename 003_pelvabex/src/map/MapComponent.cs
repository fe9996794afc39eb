/*
 * Declares a map GUI component that holds a map, a location in coordinates or pixels, a scale, an
 * airway flag and int-keyed modes.
 */
namespace pelvabex.map {
    public interface MapComponent : pelvabex.gui.Component {
        bool useMapAnchor();
        void setAirway(int x, int y, bool a);
        void setMap(MapDescriptor desc);
        int[] setLocation(pelvabex.location.Coordinate point);
        /// <summary>
        /// The pixel overload returns a bool, unlike the coordinate overload, which returns an int
        /// array.
        /// </summary>
        bool setLocation(int x, int y, bool useId);
        int getXLocation();
        int getYLocation();
        void setScale(int scale);
        int getScale();
        pelvabex.location.Coordinate getLocation();
        bool isLoading();
        bool hasOffset();
        bool isBlockingMode();
        void setMode(int mode, int value);
        int getMode(int mode);
    }
}
