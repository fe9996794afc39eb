/*
 * Declares a location fix with coordinate, time stamp, horizontal and vertical precision, course,
 * speed, quality, satellite count and method.
 */
namespace pelvabex.location {
    public interface ILocation {
        Coordinate getLocation();
        long getTimeStamp();
        float getPrecision();
        float getPrecisionVertical();
        bool isComplete();
        bool hasLocation();
        float getCourse();
        float getSpeed();
        int getQualityLevel();
        int getSatelliteCount();
        int getLocationMethod();
    }
}
