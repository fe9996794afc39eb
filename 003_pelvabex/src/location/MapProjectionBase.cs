/*
 * Converts between geographic coordinates and map image pixels. Subclasses supply ll2xy and xy2ll
 * for one projection. This base uses the first reference section: init projects its top-left and
 * bottom-right reference points, and the pixel conversions then map projected values linearly onto
 * the image range between those two points, and back. create picks the subclass from the first
 * comma-separated token of a parameter string. init must run before any pixel conversion, since
 * the conversions divide by the projected spans it fills in.
 */
namespace pelvabex.location {
    using java.lang;

    /// Base class for map projections.
    public abstract class MapProjectionBase : java.lang.ObjectJava {
        public ReferenceSection[] mRefsections;
        public ReferenceSection mRefsection;
        public double mRefTopLeftX; // easting in world coordinates
        public double mRefTopLeftY; // northing in world coordinates
        public double mRefBottomRightX; // easting in world coordinates
        public double mRefBottomRightY; // northing in world coordinates

        public abstract double[] ll2xy(double lat, double lon);

        public abstract double[] xy2ll(double E, double N);

        /// <summary>
        /// Only the first reference section is used. With a null or empty array mRefsection stays
        /// null, yet init and the pixel conversions read it.
        /// </summary>
        public MapProjectionBase(ReferenceSection[] reference_sections) {
            mRefsections = reference_sections;
            if (mRefsections != null && mRefsections.Length > 0) {
                mRefsection = mRefsections[0];
            }
        }

        protected MapProjectionBase() {
        }

        /// Calculates the world coordinates of the reference points.
        public virtual void init() {
            // Reference points 0 and 2 serve as the top-left and bottom-right corners; point 1 is
            // not read here.
            ReferencePoint mRefTopLeft = mRefsection.mRefPoints[0];
            ReferencePoint mRefBottomRight = mRefsection.mRefPoints[2];

            double[] topleft = ll2xy(mRefTopLeft.mWorldCoordinate.getLatitude(), mRefTopLeft.mWorldCoordinate.getLongitude());
            mRefTopLeftX = topleft[0];
            mRefTopLeftY = topleft[1];
            double[] bottomright = ll2xy(mRefBottomRight.mWorldCoordinate.getLatitude(),
                                      mRefBottomRight.mWorldCoordinate.getLongitude());
            mRefBottomRightX = bottomright[0];
            mRefBottomRightY = bottomright[1];
        }

        /// <summary>
        /// Truncates toward zero, then adds one when the fraction is at least 0.5. So 2.5 gives 3
        /// and 2.4 gives 2, while -2.7 truncates to -2 and, with a difference of -0.7, stays -2.
        /// </summary>
        public static int round(double val) {
            int base_ = (int)val;
            if (val - base_ >= 0.5) {
                return base_ + 1;
            }
            return base_;
        }
        /// <summary>
        /// The floats hold whole numbers, since they come from toXyPoint's rounded result.
        /// </summary>
        public virtual float[] toXyPointFloat(Coordinate point) {
            int[] xy = toXyPoint(point, null);
            float[] ret = new float[] {xy[0], xy[1]};
            return ret;
        }
        public virtual int[] toXyPoint(Coordinate point) {
            return toXyPoint(point, null);
        }

        public virtual int[] toXyPoint(Coordinate point, int[] xy) {
            // ll2xy returns projected easting and northing, which are held here in variables named
            // lat and lon.
            double[] ll = ll2xy(point.getLatitude(), point.getLongitude());
            double lat = ll[0];
            double lon = ll[1];

            ReferencePoint topleft = mRefsection.mRefPoints[0];
            ReferencePoint bottomright = mRefsection.mRefPoints[2];

            // Linear interpolation between the reference corners. With world X 1000 and 2000 at
            // image X 0 and 500, world X 1500 gives 0 + 500/1000 * 500 = 250.
            double x =
                topleft.mImageX + (lat - mRefTopLeftX) / (mRefBottomRightX - mRefTopLeftX) *
                (bottomright.mImageX - topleft.mImageX);
            double y =
                topleft.mImageY + (lon - mRefTopLeftY) / (mRefBottomRightY - mRefTopLeftY) *
                (bottomright.mImageY - topleft.mImageY);

            // A caller-supplied array is filled in place and returned, which avoids a new
            // allocation per point.
            if (xy == null) {
                xy = new int[] {round(x), round(y)};
            }
            else {
                xy[0] = round(x);
                xy[1] = round(y);
            }
            return xy;
        }

        /// <summary>
        /// div has no effect on the result.
        /// </summary>
        public virtual int[] toXyPoint(Coordinate point, int[] xy, int div) {
            // at the moment we do not need a sub grid
            return toXyPoint(point, xy);
        }

        public virtual Coordinate toCoordinate(int x, int y) {
            ReferencePoint topleft = mRefsection.mRefPoints[0];
            ReferencePoint bottomright = mRefsection.mRefPoints[2];

            // Inverse of the mapping in toXyPoint. It yields projected values that xy2ll turns
            // back into latitude and longitude, and the resulting Coordinate gets altitude 0.
            double lat = mRefTopLeftX + (((double)x - (double)topleft.mImageX) /
                                         ((double)bottomright.mImageX - (double)topleft.mImageX)) *
                         (mRefBottomRightX - mRefTopLeftX);
            double lon = mRefTopLeftY + (((double)y - (double)topleft.mImageY) /
                                         ((double)bottomright.mImageY - (double)topleft.mImageY)) *
                         (mRefBottomRightY - mRefTopLeftY);

            double[] ll = xy2ll(lat, lon);
            return new Coordinate(ll[0], ll[1], 0);
        }

        // Projection Factory
        public static MapProjectionBase create(string parameters_str, ReferenceSection[] reference_sections) {
            // A null or empty string selects transverse Mercator with null parameters.
            if (parameters_str == null || parameters_str.Length == 0) {
                // Default Parameters:
                return new TransversalMercatorProjection(null, reference_sections);
            }
            else {
                // The whole token array, including the name in the first slot, goes to the chosen
                // projection's constructor.
                string[] parameters = pelvabex.util.StringHelper.split(parameters_str, ',', 99);

                if (parameters.Length < 1) {
                    throw new System.Exception("Invalid Parameterstring detected: " + parameters_str);
                }

                // Names match case-insensitively. CH1903 and CH1904 both build Ch1903Projection,
                // and any other name throws.
                if (System.StringEx.equalsIgnoreCase(parameters[0], "UTM")) {
                    // Universal Transversal Mercator Projection:
                    return new TransversalMercatorProjection(parameters, reference_sections);
                }
                else if (System.StringEx.equalsIgnoreCase(parameters[0], "CH1903") || System.StringEx.equalsIgnoreCase(parameters[0], "CH1904")) {
                    // (Swiss) CH1903 System
                    return new Ch1903Projection(parameters, reference_sections);
                }
                else if (System.StringEx.equalsIgnoreCase(parameters[0], "LEGACY")) {
                    // Bessel (WGS84) projection ("mm" coordinates)
                    return new LegacyProjection(parameters, reference_sections);
                }
                else if (System.StringEx.equalsIgnoreCase(parameters[0], "POLY")) {
                    // Polynom mapping
                    return new PolynomProjection(parameters, reference_sections);
                }
                else if (System.StringEx.equalsIgnoreCase(parameters[0], "GEO")) {
                    // Simple geographic longitude,latitude mapping
                    return new GeoProjection(parameters, reference_sections);
                }
                else if (System.StringEx.equalsIgnoreCase(parameters[0], "OSM")) {
                    // (Spherial) Mercator projection (Usually google maps)
                    return new OsmProjection(parameters, reference_sections);
                }
                else {
                    throw new System.Exception("Projection not found: " + parameters_str);
                }
            }
        }
    }
}
