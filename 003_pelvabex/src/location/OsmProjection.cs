/*
 * Converts coordinates to and from global pixel positions in the OpenStreetMap tile scheme (Web
 * Mercator, 256-pixel tiles) at one zoom level, read from parameters[1]. toXyPoint applies the
 * slippy-map tile formulas and scales tile numbers by 256. toCoordinate inverts them and returns
 * null when the result falls outside the valid latitude or longitude range.
 */
namespace pelvabex.location
{

    using System;
    using pelvabex.util;
    using Integer = global::java.lang.IntegerJava;

    public class OsmProjection : global::pelvabex.location.MapProjectionBase
    {

        public int mZoomLevel;
        public OsmProjection(global::System.String[] parameters, global::pelvabex.location.ReferenceSection[] reference_sections) : base(reference_sections)
        {
            this.mZoomLevel = global::System.IntegerEx.intValue(global::java.lang.IntegerJava.valueOf(parameters[1]));
        }

        public override global::System.Double[] ll2xy(global::System.Double lat, global::System.Double lon)
        {
            return null;
        }

        public override global::System.Double[] xy2ll(global::System.Double E, global::System.Double N)
        {
            return null;
        }

        public override int[] toXyPoint(global::pelvabex.location.Coordinate point, int[] xy)
        {
            double lat = point.getLatitude();
            double lon = point.getLongitude();
            double latRad = lat * 3.141592653589793 / 180;
            // 2 << this.mZoomLevel - 1 parses as 2 << (zoom - 1), which is 2 to the power zoom,
            // the tile count per axis. At zoom 15 that is 32768, and longitude 0 maps to tile
            // 16384, pixel 4194304.
            double xtile = (lon + 180) / 360 * (2 << this.mZoomLevel - 1);
            // tan(pi/4 + lat/2); its natural log divided by pi gives the Mercator y, which the
            // next line maps to a 0..1 tile fraction.
            double tan = global::System.MathJava.tan(0.7853981633974483 + latRad / 2);
            double ln = global::pelvabex.util.MathUtil.log(tan);
            double ytile = (1 - ln / 3.141592653589793) / 2 * (2 << this.mZoomLevel - 1);
            // A caller-supplied array is filled and returned; otherwise a new one is made.
            if (xy == null)
            {
                xy = new int[2];
            }

            // Adding 0.5 before truncation rounds to the nearest pixel for positive values.
            xy[0] = (int)(xtile * 256 + 0.5);
            xy[1] = (int)(ytile * 256 + 0.5);
            return xy;
        }

        public override global::pelvabex.location.Coordinate toCoordinate(int x, int y)
        {
            double x2 = (double)x / 256;
            double y2 = (double)y / 256;

            // n = 2^zoom
            double n = 2 << this.mZoomLevel - 1;
            double lon = (x2 / n) * 360.0 - 180.0;
            double latRad = (1.0 - 2.0 * y2 / n) * 3.141592653589793;
            // 2 * atan(e^y) - pi/2, the inverse Mercator, converted to degrees.
            double smallDouble = (2.0 * global::pelvabex.util.MathUtil.atan(global::pelvabex.util.MathUtil.exp(latRad)) - 1.5707963267948966) * 180.0 / 3.141592653589793;

            if (smallDouble < -90.0 || smallDouble > 90.0)
            {
                global::pelvabex.util.Log.logErrorNoUi("toCoordinate: " + x + "," + y + " Invalid Latitude: " + smallDouble);
                return null;
            }
            else
            {
                if (lon < -180 || lon > 180)
                {
                    global::pelvabex.util.Log.logErrorNoUi("toCoordinate: " + x + "," + y + " Invalid Longitude: " + lon);
                    return null;
                }
                else
                {
                    Coordinate cor = new Coordinate(smallDouble, lon, 0f);
                    return cor;
                }
            }
        }
    }
}
