using ObjectJava = java.lang.ObjectJava;

namespace pelvabex.location
{
    /// <summary> Reference ellipsoids for a ModelGeodatic.
    /// </summary>
    /// <version> 1.00
    /// </version>
    /// <since> May 2, 2006
    /// 
    /// </since>
    public class ReferenceEllipsoids : ObjectJava
    {
        internal ReferenceEllipsoids()
        {
        }

        /// <summary>
        /// Only WGS-84 is defined. The second value is the squared eccentricity.
        /// </summary>
        public static Ellipsoid[] ellipsoids = new Ellipsoid[]{
            new Ellipsoid("WGS-84", 6378137, .00669438)};

        /// <summary> Gets an ellipsoid from a constant.
        /// </summary>
        /// <param name="i">the constant of an ellipsoid.
        /// </param>
        /// <returns> the <code>Ellipsoid</code>.
        /// </returns>
        public static Ellipsoid getEllipsoid(int i)
        {
            // Only index 0 exists, so every other constant returns null.
            if (i < 0 || i > 0)
            {
                return null;
            }
            return ellipsoids[i];
        }

        /// <summary>
        /// Only "WGS84" (any case, without a hyphen) is accepted; any other name throws.
        /// </summary>
        public static Ellipsoid getEllipsoid(System.String name)
        {
            if (System.StringEx.equalsIgnoreCase(name, (System.Object) "WGS84"))
            {
                return getEllipsoid(WGS_84);
            }
            else
            {
                throw new java.lang.RuntimeException("Unkown Ellipsoid " + name);
            }
        }

        /// <summary> Gets all ellipsoids.
        /// </summary>
        public static Ellipsoid[] getEllipsoids()
        {
            return ellipsoids;
        }

        /// <summary> Constant for the WGS_84 ellipsoid.
        /// </summary>
        public const int WGS_84 = 0;
    }
}
