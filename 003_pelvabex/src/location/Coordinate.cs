/*
 * Represents a geographic point as latitude, longitude and altitude, and offers validation,
 * comparison, bounding-box tests, distance, azimuth and parsing or formatting in several
 * coordinate notations. Whether the point keeps its own values or hands every get and set to
 * another Coordinate in `This` is decided once, in the static flag `useLocApi`. The constructors
 * fill `This`: with a reflectively created CoordinateInternal when `useLocApi` is true, and with
 * the object itself otherwise. The static `STD_COORDINATE_FORMAT` is shared by every instance and
 * picks the output notation used by `ToString`, `toTab` and `toStringSegments`. The static
 * `convert` overloads turn text such as "8:30:36" into decimal degrees and back.
 */
namespace pelvabex.location {
    using System;
    using pelvabex.lang;
    using pelvabex.util;
    using java.lang;

    public class Coordinate : java.lang.ObjectJava {
        /// <summary>
        /// Format codes start at 1, so each code minus one is its index in COORDINATE_FORMATS and
        /// COORDINATE_FORMATS_COMPRESSED. For example DD_MM_SS = 1 maps to index 0, "DD:MM:SS".
        /// </summary>
        public const int DD_MM_SS = 1;
        public const int DD_MM = 2;
        public const int DD = 3;
        public const int DD_MM_SS_F = 4;
        public const int UTM = 5;
        public const int CH1903 = 6;
        public const int UTMREF_MGRS = 7;
        /// <summary>
        /// Marks an altitude that was never given. `initMembers` stores it, and the two-string
        /// constructor passes the same -1.
        /// </summary>
        public const float NOT_SET_F = -1f;
        /// <summary>
        /// `ToString` returns this text for any point that fails `isValid`, and `toStringWithAlt`
        /// checks for it before adding a height.
        /// </summary>
        public const string NOT_DEF = "Undefined";

        /// <summary>
        /// Read and written directly only when `useLocApi` is false. Because the field is public,
        /// writing it directly skips the -90..90 check that `setLatitude` applies.
        /// </summary>
        public double mLatitude;
        /** Longitude of the location, between -180.0 and 180.0 inclusive. */
        public double mLongitude;
        /** Altitude of the location, in meters above sea level. */
        public float mAltitude;

        /**
         *  if using LocAPI this is the interface for the current
         *  point coordinate. It is set by the constructors, from
         *  CoordinateInternal when the LocAPI is used, else to this object.
         *  In the generic Recorder we decouple functions for Location 
         *  and Coordinate using this:
         */
        public pelvabex.location.Coordinate This;

        public static java.lang.Class mCoordinateInternal; // used during contruction of Coordinate to hook up LocationAPI Coordinates
        
        /// <summary>
        /// Display names in format-code order, one entry per code from DD_MM_SS (1) to UTMREF_MGRS
        /// (7). `str2format` maps these same strings back to codes.
        /// </summary>
        public static string[] COORDINATE_FORMATS = { "DD:MM:SS", "DD:MM.MMMMM", "DD.DDDD", "DD:MM:SS.SSS", "UTM", "CH1903" , "UTMREF/MGRS" };
        public static string[] COORDINATE_FORMATS_COMPRESSED = { "DDMMSS", "DDMM.MMMMM", "DD.DDDD", "DDMMSS.SSS", "UTM", "CH1903" , "UTMREF/MGRS" };

        /// <summary>
        /// A single static value shared by all Coordinates; changing it changes the output of
        /// `ToString`, `toTab` and `toStringSegments` for every instance. The default 1 is
        /// DD_MM_SS.
        /// </summary>
        public static int STD_COORDINATE_FORMAT = 1; /*!< Storage for the displayformat */

        /// Bool we use to control use of LocationAPI Coordinates
        public static bool useLocApi = LocationProvider.getType() == 2;

        /// <summary>
        /// Puts the point at 0/0 with the altitude unset. Every constructor calls this, so these
        /// values hold until a setter runs; 0/0 itself does not pass `isValid`.
        /// </summary>
        private void initMembers() {
            mLatitude = 0;
            mLongitude = 0;
            mAltitude = NOT_SET_F;
        }

        /** Common. If its cruicial, this method's behavior might not be sufficient, instead implement this in classes
         *         <Win32>.Coordinate and <Wince>.Coordinate.
         *  @return One of the above INTS DD_MM_SS, ..., in Coordinate
         * */
        public static int str2format(string format) {
            // Compares the whole string exactly, with case, against the names in
            // COORDINATE_FORMATS. "CH1904" is also accepted as CH1903, and any unknown text falls
            // back to DD_MM_SS instead of failing. A null argument fails on the Equals call.
            if (format.Equals("DD:MM:SS"))
                return DD_MM_SS;
            else if (format.Equals("DD:MM.MMMMM"))
                return DD_MM;
            else if (format.Equals("DD.DDDD"))
                return DD;
            else if (format.Equals("DD:MM:SS.SSS"))
                return DD_MM_SS_F;
            else if (format.Equals("UTM"))
                return UTM;
            else if (format.Equals("CH1903") || format.Equals("CH1904"))
                return CH1903;
            else if (format.Equals("UTMREF/MGRS"))
                return UTMREF_MGRS;
            else
                return DD_MM_SS;
        }

        /// <summary>
        /// The init argument is not read; the constructor only sets up `This`. With LocAPI it loads
        /// CoordinateInternal by name once, keeps the class in the static `mCoordinateInternal` for
        /// later constructions, and uses a new instance as `This`.
        /// </summary>
        public Coordinate(bool init) {
            initMembers();

            if (useLocApi) {
                try {
                    if (mCoordinateInternal == null)
                        mCoordinateInternal = java.lang.Class.forName("pelvabex.location.CoordinateInternal");

                    This = (Coordinate)mCoordinateInternal.newInstance( );
                } catch (System.Exception ignored) {
                    // If the class cannot be loaded or instantiated, the error is logged and the
                    // constructor still returns, with `This` never assigned.
                    Log.logErrorNoUi("No CoordinateInternal found!", ignored);
                }
            }
            else {
                // Without LocAPI the point is its own interface, so code that calls through `This`
                // reaches this same object.
                This = this;
            }
        }

        /**
         * latitude The latitude of the location, in degrees, between -90.0 and
         *            90.0 inclusive.
         *
         *  Longitude of the location, between -180.0 and 180.0 inclusive.
         */
        public Coordinate(double latitude, double longitude, float altitude) : this(true) {
            // The values go through the setters, so out-of-range or NaN latitude or longitude
            // throws here. Under LocAPI the values are stored in the object held in `This`, not in
            // the fields.
            setLatitude(latitude);
            setLongitude(longitude);
            setAltitude(altitude);
        }

        /** MAIN STRING BASED CONSTRUCTOR!
         * New external CoordinateUse: Convert String Coordinates to our internal representation and store in given Coordinate object */
        public Coordinate(string latitude, string longitude): this(Coordinate.convert(latitude), Coordinate.convert(longitude), -1) {
        }

        /// <summary>
        /// Expects "lat,lon", each half in the colon form read by `convert2`. If there is no comma,
        /// or the comma is the first character, the point stays at 0/0 with the altitude unset.
        /// Such a point is not valid, so `ToString` returns "Undefined" instead of throwing.
        /// </summary>
        public Coordinate(string latitude_longitude): this(0, 0, NOT_SET_F)  {
            int index = StringEx.indexOf(latitude_longitude, ",");
            if (index > 0) {
                string latitude = StringEx.substring(latitude_longitude, 0, index);
                string longitude = StringEx.substring(latitude_longitude, index + 1);
                setLatitude(convert2(latitude));
                setLongitude(convert2(longitude));
            }

        }

        /// <summary>
        /// Unlike the public constructors, this leaves `This` unassigned. That matters only when
        /// `useLocApi` is true, because only then do the getters and setters go through `This`.
        /// </summary>
        protected Coordinate() {
            initMembers();
        }

        /** @param c Coordinate used as the interface for this point */
        public Coordinate(Coordinate c) {
            // `c` is stored as the delegate, not copied. The object's own fields stay at their
            // initMembers defaults.
            initMembers();
            This = c;
        }

        /** Sett all coordinates from the given Coordinate*/
        public virtual void transferValues(Coordinate src) {
            // A null source is ignored. Values are copied through the getters and setters, so a
            // source altitude of NaN arrives as 0, and out-of-range values throw.
            if (src != null) {
                setLatitude(src.getLatitude());
                setLongitude(src.getLongitude());
                setAltitude(src.getAltitude());
            }
        }

        /** Coordinate regarded as Top Left Corner in the Tracksummary which is the max latitude and the min Longitude 
         *  @return True if changed
         */
        public virtual bool topleft(Coordinate other) {
            bool changed = false;
            // Widens this point toward the north-west corner. For example, this = (47, 8) and
            // other = (48, 7.5) becomes (48, 7.5) and returns true. A null or invalid other is
            // skipped.
            if (other != null && other.isValid()) {
                if (other.getLatitude() > getLatitude()) {
                    setLatitude(other.getLatitude()); changed = true;
                }
                if (other.getLongitude() < getLongitude()) {
                    setLongitude(other.getLongitude()); changed = true;
                }
            }
            return changed;
        }

        /** Coordinate regarded as Bottom Right Corner in the  Tracksummary which is the min latitude and the max Longitude*/
        public virtual bool bottomright(Coordinate other) {
            bool changed = false;
            // The mirror of `topleft`: it lowers latitude and raises longitude toward the
            // south-east corner. Called on every point of a track, the pair yields the bounding
            // box used by `contains`.
            if (other.isValid()) {
                if (other.getLatitude() < getLatitude()) {
                    setLatitude(other.getLatitude()); changed = true;
                }
                if (other.getLongitude() > getLongitude()) {
                    setLongitude(other.getLongitude()); changed = true;
                }
            }
            return changed;
        }

                
        public virtual float getAltitude() {
            if (!useLocApi) {
                // NaN is reported as 0, so later code that tests `alt != 0` or `alt > 0` treats a
                // NaN altitude as absent.
                if (java.lang.FloatJava.isNaN(mAltitude))
                {
                    return 0;
                }
                else
                {
                    return mAltitude;
                }
            }
            else {
                return This.getAltitude();
            }
        }

        /// <summary>
        /// Under LocAPI this delegates to `This`, so the public field `mLatitude` is not read in
        /// that mode; the same holds for the other getters and setters.
        /// </summary>
        public virtual double getLatitude() {
            if (!useLocApi)
                return mLatitude;
            else {
                return This.getLatitude();
            }
        }

        public virtual double getLongitude() {
            if (!useLocApi)
                return mLongitude;
            else {
                return This.getLongitude();
            }
        }

        /** Set the altitdue -- not sure in which metric... will pass it unchanged to subclasses anyway */
        public virtual void setAltitude(float altitude) {
            // No range check is applied. The value is stored as given, including NOT_SET_F and
            // NaN.
            if (!useLocApi) {
                mAltitude = altitude;
            }
            else {
                This.setAltitude(altitude);
            }
        }

        public virtual void setLatitude(double latitude) {
            // NaN and values outside -90..90 throw IllegalArgumentException, whose message is
            // formed by `StringHelper.replaceVariables` from `StringTable.mError_0052` and the
            // rejected value. Both bounds are inclusive.
            if (!java.lang.DoubleJava.isNaN(latitude) && latitude >= -90 && latitude <= 90) {
                if (!useLocApi) {
                    mLatitude = latitude;
                }
                else {
                    This.setLatitude(latitude); //Correct Set in Location Api
                }
            }
            else {
                throw new java.lang.IllegalArgumentException(pelvabex.util.StringHelper.replaceVariables(pelvabex.lang.StringTable.mError_0052, new string[] { "" + latitude }));
            }
        }

        public virtual void setLongitude(double longitude) {
            // Same contract as `setLatitude`, with the range -180..180 and `mError_0053` as the
            // message source.
            if (!java.lang.DoubleJava.isNaN(longitude) && longitude >= -180 && longitude <= 180) {
                if (!useLocApi) {
                    mLongitude = longitude;
                }
                else {
                    This.setLongitude(longitude); //Correct Set in Location Api
                }
            }
            else {
                throw new java.lang.IllegalArgumentException(pelvabex.util.StringHelper.replaceVariables(pelvabex.lang.StringTable.mError_0053, new string[] { "" + longitude }));
            }
        }

        public virtual bool isValid() {
            double lat, lon;
            if (!useLocApi) {
                lat = mLatitude;
                lon = mLongitude;
            }
            else {
                lat = This.getLatitude();
                lon = This.getLongitude();
            }
            // A NaN in either axis makes the point invalid before the range test below is reached.
            if (java.lang.DoubleJava.isNaN(lat) || java.lang.DoubleJava.isNaN(lon))
                return false;

            // 0 in either axis counts as "no fix", so a point on the equator or on the prime
            // meridian is treated as invalid. The bounds are strict and stop just short of the
            // poles and of ±180; longitudes of exactly -179 and 179 are also rejected.
            return lon != 0 && lat != 0 && lon > -179.99999 && lon < 179.99999 && lat > -89.99999 && lat < 89.99999 && lon != -179 && lon != 179;
        }

        public override bool Equals(object o) {
            // Equality uses latitude and longitude only, with exact double comparison. Altitude is
            // ignored, so (47, 8, 500) equals (47, 8, -1).
            Coordinate c = (Coordinate)o;
            return getLatitude() == c.getLatitude() && getLongitude() == c.getLongitude();
        }

        /** Fastest method, but still not fast enough for Display.saveCoordinates.... for future mayhaps!*/
        public virtual bool hasDivSmall(Coordinate to) {
            // True when either axis differs by more than 0.00001 degrees. Each axis is tested on
            // its own, so this is a box test, not a circle.
            return MathJava.abs(getLatitude() - to.getLatitude()) > 0.00001 || MathJava.abs(getLongitude() - to.getLongitude()) > 0.00001;
        }

        /** Pretty fast method, working compared 6 meternumbers for WGS84 */
        public virtual bool hasDiv(Coordinate to) {
            // Same test as `hasDivSmall` with a per-axis tolerance of 0.00003 degrees.
            return MathJava.abs(getLatitude() - to.getLatitude()) > 0.00003 || MathJava.abs(getLongitude() - to.getLongitude()) > 0.00003;
        }

        /** Fastest method 25 m.*/
        public virtual bool hasDiv25(Coordinate to) {
            // Same test with a coarser per-axis tolerance of 0.001 degrees.
            return MathJava.abs(getLatitude() - to.getLatitude()) > 0.001 || MathJava.abs(getLongitude() - to.getLongitude()) > 0.001;
        }

        /** Returns the sum of the squared differences in micro degrees, 0 if not positive */
        public virtual int calMagicDiv(Coordinate to) {
            if (to == null)
                return 0;
            // Each difference is scaled to micro-degrees and truncated toward zero. For example,
            // 0.000003 and 0.000004 degrees become 3 and 4.
            int latMicroDiff = (int) ((getLatitude() - to.getLatitude()) * 1000000);
            int lonMicroDiff = (int) ((getLongitude() - to.getLongitude()) * 1000000);
            // With the example above this gives 9 + 16 = 25, a squared distance in micro-degree
            // units.
            int divHzMicro = latMicroDiff * latMicroDiff + lonMicroDiff * lonMicroDiff;
            // A sum that is not positive, such as 0 for identical points, is returned as 0.
            if (divHzMicro > 0) {
                return divHzMicro;
            }
            else {
                return 0;
            }
        }

        /** Returns the squared diference by simple subtracting of compass coordinate points.
        */
        public virtual double calDoubleDiv(Coordinate to) {
            if (to == null)
                return 0;
            // Plain degree differences, not scaled. The result is the squared planar distance in
            // square degrees and is only useful for ranking points by nearness.
            double latMicroDiff = (getLatitude() - to.getLatitude());
            double lonMicroDiff = (getLongitude() - to.getLongitude());
            return (latMicroDiff * latMicroDiff + lonMicroDiff * lonMicroDiff);
        }

        /** Returns the difference in direct distance without respect to altitude in meters.
        */
        public virtual double calMeterDiv(Coordinate to) {
            if (to == null)
                return 0;
            // Both axes use the same divisor. A difference of 0.001 degrees becomes about 75.2,
            // and longitude is not shrunk toward the poles.
            double latMicroDiff = (getLatitude() - to.getLatitude()) / 0.0000133;
            double lonMicroDiff = (getLongitude() - to.getLongitude()) / 0.0000133;
            return MathJava.sqrt(latMicroDiff * latMicroDiff + lonMicroDiff * lonMicroDiff);
        }

        public virtual double distance(Coordinate to) {
            double dist = 0;
            // Adds the altitude difference to the great-circle distance through
            // `calDistanceWithAltitude`. Under LocAPI the delegate computes the whole distance.
            if (!Coordinate.useLocApi) {
                dist = distanceWithoutAltitude(to);
                dist = calDistanceWithAltitude(dist, to);
            }
            else {
               // The target's delegate is passed, so both sides of the call are LocAPI objects.
               return This.distance(to.This);
            }
            return dist;
        }

        public virtual double distanceWithoutAltitude(Coordinate to) {
            double dist = 0;
            if (!Coordinate.useLocApi) {
                // Spherical law of cosines: cos(central angle) = sin φ1 sin φ2 + cos φ1 cos φ2 cos
                // Δλ.
                double angle = (MathJava.sin(MathJava.toRadians(getLatitude()))
                * MathJava.sin(MathJava.toRadians(to.getLatitude())))
                + (MathJava.cos(MathJava.toRadians(getLatitude()))
                        * MathJava.cos(MathJava.toRadians(to.getLatitude()))
                        * MathJava.cos(MathJava.toRadians(getLongitude()
                                - to.getLongitude())));

                // Rounding can push the cosine slightly past ±1, for example for two identical
                // points; acos would then be undefined, so the distance is reported as 0.
                if (angle > 1 || angle < -1)
                {
                    return 0;
                }
                // `MathUtil.acos` gives the central angle in radians, which the next line converts
                // to degrees.
                dist = pelvabex.util.MathUtil.acos(angle);
                dist = MathJava.toDegrees(dist);
                // Degrees times 60 nautical miles, then 1.1515 miles per nautical mile and
                // 1609.344 meters per mile. One degree of arc gives about 111,190 m.
                dist = (dist * 60 /* 1minute = 1Nautical mile */) * 1.1515 /*miles*/ * 1609.344 /* meters */;
            }
            else {
                return This.distance(to.This);
            }
            return dist;
        }


        /**  Taking the altitudes into account.
         *  @param to Coordinate.
         *  @param horizontalDistance the partial horizontal distance.
         * */
        public virtual double calDistanceWithAltitude(double horizontalDistance, Coordinate to) {
            /** using the Pythagorean theorem. */
            float alt1 = getAltitude();
            float alt2 = to.getAltitude();
            // Altitude is used only when both altitudes are above 0. An unset altitude (-1) or one
            // read as 0 leaves the horizontal distance unchanged. For example, 300 m horizontal
            // with altitudes 500 and 100 gives sqrt(300² + 400²) = 500.
            if (alt1 > 0 && alt2 > 0) {
                float altd = (alt1 - alt2);
                return MathJava.sqrt(horizontalDistance * horizontalDistance + altd * altd);
            }
            return horizontalDistance;
        }

        public virtual float azimuthTo(Coordinate to) {
            if (!Coordinate.useLocApi) {
                // Despite its name, `computeDistanceAndDirection` returns only the forward azimuth
                // in degrees, which is passed on as the bearing.
                return (float) computeDistanceAndDirection(to);
            }
            else {
                return This.azimuthTo(to.This);
            }
        }

        public virtual float computeDistanceAndDirection(Coordinate to) {
            double lat1 = getLatitude();
            double lon1 = getLongitude();
            double lat2 = to.getLatitude();
            double lon2 = to.getLongitude();

            double MU1 = 0.0;
            double DZETA = 0.0;
            double COS2SIG = 0.0;
            double THETA = 0.0;
            double SILA = 0.0;
            double K4 = 0.0;
            double SILAM = 0.0;
            double COSA = 0.0;
            double COSSIG = 0.0;
            double COLAM = 0.0;
            double ALFA = 0.0;
            // FLFA is used as the ellipsoid flattening f in the terms below. FLATTERM = 1 − f
            // turns each latitude tangent into the tangent of the reduced latitude.
            double FLFA = 0.0033528106647474805; // inverseFlat;
            double DITS = -12.5;

            // 0.01745329252 is π/180, so these four values are in radians.
            double LO1 = lon1 * 0.01745329252; // * c1;
            double LA1 = lat1 * 0.01745329252; // * c1;
            double LO2 = lon2 * 0.01745329252; // * c1;
            double LA2 = lat2 * 0.01745329252; // * c1;

            double FLATTERM = 1.0 - FLFA;
            // The tangent of the reduced latitude for each point. NTerm and PNTerm are the cosines
            // of the two reduced latitudes, and CTerm and PCTerm are built from the matching sine
            // terms.
            double TUNe = FLATTERM * MathJava.sin(LA1) / MathJava.cos(LA1);
            double SUNE = FLATTERM * MathJava.sin(LA2) / MathJava.cos(LA2);
            double NTerm = 1.0 / MathJava.sqrt(1.0 + TUNe * TUNe);
            double CTerm = NTerm * TUNe;
            double PNTerm = 1.0 / MathJava.sqrt(1.0 + SUNE * SUNE);
            double ALFATERM = NTerm * PNTerm;
            double PCTerm = ALFATERM * SUNE;
            double AKTERM = PCTerm * TUNe;

            // Starts from the plain longitude difference. The loop below corrects it with the
            // ellipsoid terms MU1 and COS2SIG.
            double ForAzim = LO2 - LO1;
            double SUMI = 0.0;
            // Each pass finds the angular distance THETA on the auxiliary sphere and its cosine
            // COSSIG. It then computes SILA, the sine of the azimuth at the equator, and rebuilds
            // ForAzim from them, keeping the previous value in DZETA.
            do {
                K4 = MathJava.sin(ForAzim);
                COSA = MathJava.cos(ForAzim);
                TUNe = PNTerm * K4;
                SUNE = PCTerm - CTerm * PNTerm * COSA;
                SILAM = MathJava.sqrt(TUNe * TUNe + SUNE * SUNE);
                COSSIG = ALFATERM * COSA + AKTERM;
                THETA = pelvabex.util.MathUtil.atan2(SILAM, COSSIG);
                SILA = ALFATERM * K4 / SILAM;
                ALFA = -SILA * SILA + 1.0;
                COLAM = AKTERM + AKTERM;
                if (ALFA > 0.0)
                    COLAM = -COLAM / ALFA + COSSIG;
                COS2SIG = COLAM * COLAM * 2.0 - 1.0;
                MU1 = ((-3.0 * ALFA + 4.0) * FLFA + 4.0) * ALFA * FLFA / 16.0;
                DZETA = ForAzim;
                ForAzim = ((COS2SIG * COSSIG * MU1 + COLAM) * SILAM * MU1 + THETA) * SILA;
                ForAzim = (1.0 - MU1) * ForAzim * FLFA + LO2 - LO1;
            } while (MathJava.abs(DZETA - ForAzim) <= DITS);

            // The forward azimuth comes from the last TUNe and SUNE. atan2 gives -180..180, which
            // is converted to degrees and then moved into 0..360.
            SUMI = pelvabex.util.MathUtil.atan2(TUNe, SUNE);
            SUMI = SUMI / 0.01745329252; // / c1;
            if (SUMI < 0.0) {
                SUMI = SUMI + 360.0;
            }
            // At a pole every direction is the same one, so the bearing is fixed: 180 from the
            // north pole and 0 from the south pole.
            if (lat1 == 90) {
                SUMI = 180;
            }
            else if (lat1 == -90) {
                SUMI = 0;
            }
            return (float) SUMI;
        }

        /** If the Coordinate lies within the indata Parallelogram */
        public virtual bool contains(Coordinate topLeftPoint, Coordinate bottomRightPoint) {
            // All comparisons are strict, so a point exactly on an edge is outside. A null corner
            // gives false. The box is expected to come from `topleft`/`bottomright`: north-west
            // corner first, south-east corner second.
            double curLat = getLatitude();
            double curLon = getLongitude();
            return topLeftPoint != null && bottomRightPoint != null
                    && topLeftPoint.getLatitude() > curLat
                    && bottomRightPoint.getLatitude() < curLat
                    && topLeftPoint.getLongitude() < curLon
                    && bottomRightPoint.getLongitude() > curLon;
        }

        public virtual bool contains2(Coordinate topRightPoint, Coordinate bottomLeftPoint) {
            double curLat = getLatitude();
            double curLon = getLongitude();
            // The same strict box test, with the corners given as north-east then south-west.
            return topRightPoint != null && bottomLeftPoint != null
                && topRightPoint.getLatitude() > curLat
                && bottomLeftPoint.getLatitude() < curLat
                && topRightPoint.getLongitude() > curLon
                && bottomLeftPoint.getLongitude() < curLon;
        }

        /** if the Coordinate lies within the Triangle (inaccurate) */
        public virtual bool contains(Coordinate topLeftPoint, Coordinate topRightPoint, Coordinate bottomRightPoint) {
            // Starts from the box formed by the top-left and bottom-right latitudes and
            // longitudes, and slants two of its edges toward the top-right corner.
            double curLat = getLatitude();
            double curLon = getLongitude();
            double TLlat = topLeftPoint.getLatitude();
            double TLlon = topLeftPoint.getLongitude();
            double TRlat = topRightPoint.getLatitude();
            double TRlon = topRightPoint.getLongitude();
            double BRlat = bottomRightPoint.getLatitude();
            double BRlon = bottomRightPoint.getLongitude();

            // If the top-right corner lies higher than the top-left one, the top edge is raised in
            // proportion to how far the point is from TRlon along the TL–TR slope.
            if (TLlat < TRlat) {
                double dif = MathJava.abs(TLlat - TRlat) / MathJava.abs(TLlon - TRlon) * MathJava.abs(TRlon - curLon);
                TLlat += dif;
            }

            // If the bottom-right corner lies west of the top-right one, the east edge is moved
            // east in proportion to how far the point is from TRlat along the BR–TR slope.
            if (BRlon < TRlon) {
                double dif = (MathJava.abs(BRlon - TRlon)) / (MathJava.abs(TRlat - BRlat)) * MathJava.abs(TRlat - curLat);
                BRlon += dif;
            }
            // The final test uses the adjusted edges and strict comparisons, the same as the
            // two-corner `contains`.
            return TLlat > curLat && BRlat < curLat && TLlon < curLon
                    && BRlon > curLon;
        }

        /** Compare two coordinates equal. */
        public virtual bool compareTo(Coordinate geo_loc) {
            // Returns a bool, not an ordering: exact equality of latitude and longitude, the same
            // test as `Equals`.
            return geo_loc.getLatitude() == this.getLatitude()
                    && geo_loc.getLongitude() == this.getLongitude();
        }

        /** String representation of this Coordinate using the 
         *  standard output position format  for Tracklog-Summary Viewing
         *  @return String representation of this Coordinate.
         * */
        public virtual string toTab() {
            // Builds multi-line text for the track summary. An invalid point gives an empty
            // string.
            java.lang.StringBuffer buf = new java.lang.StringBuffer();
            if (isValid()) {
                // The projected formats are drawn by the projection helpers, with '\n' passed in
                // as their separator.
                if (Coordinate.STD_COORDINATE_FORMAT == UTM) {
                    buf.append(TransversalMercatorProjection.ll2utmString(getLatitude(), getLongitude(), '\n'));
                }
                else if (Coordinate.STD_COORDINATE_FORMAT == Coordinate.UTMREF_MGRS) {

                    buf.append(TransversalMercatorProjection.ll2utmrefString(getLatitude(), getLongitude(), true, '\n'));
                }
                else if (Coordinate.STD_COORDINATE_FORMAT == CH1903) {
                    buf.append(Ch1903Projection.ll2ch1903String(getLatitude(), getLongitude(), '\n'));
                }
                else {
                    // For the degree formats, longitude comes first under the
                    // `mTrackStatistic_Length` label, then latitude under `mTrackStatistic_Width`,
                    // one per line.
                    buf.append(StringTable.mTrackStatistic_Length); buf.append(" ");
                    buf.append(Coordinate.convert(getLongitude(), Coordinate.STD_COORDINATE_FORMAT));
                    buf.append("\n");
                    buf.append(StringTable.mTrackStatistic_Width); buf.append(" ");
                    buf.append(Coordinate.convert(getLatitude(), Coordinate.STD_COORDINATE_FORMAT));
                }
                //Adding also the altitude if avaliable
                int alt = (int)getAltitude();
                // The altitude is truncated to whole units. Only 0, which includes a NaN altitude,
                // leaves out the height line.
                if (alt != 0) {
                    buf.append("\n");
                    buf.append(StringTable.mTrackStatistic_Height);
                    buf.append(" ");
                    buf.append(java.lang.StringJava.valueOf(alt));
                }
            }
            return buf.ToString();
        }

        public virtual string toStringWithAlt() {
            string ret = ToString();
            // Only a point that was rendered, not "Undefined", gets the " H" suffix.
            if (NOT_DEF != ret ) {
                //Adding also the altitude if avaliable
                int alt = (int)getAltitude();
                // For example "La47:30:00 Lo8:15:00 H512".
                if (alt != 0) {
                    return ret + " H" + java.lang.StringJava.valueOf(alt);
                }
            }
            return ret;
        }

        /** String representation of this Coordinate using the standard output
         * position format.
         * @return String representation of this Coordinate.
         * */
        public virtual string[] toStringSegments() {
            // Returns the same content as `toTab`, split into separate strings instead of being
            // joined with line breaks.
            if (isValid()) {
                if (Coordinate.STD_COORDINATE_FORMAT == UTM) {
                    return TransversalMercatorProjection.ll2utmStringSegments( getLatitude(), getLongitude() );
                }
                else if (Coordinate.STD_COORDINATE_FORMAT == Coordinate.UTMREF_MGRS) {
                    return TransversalMercatorProjection.ll2utmrefStringSegments( getLatitude(), getLongitude() );
                }
                else if (Coordinate.STD_COORDINATE_FORMAT == Coordinate.CH1903) {
                    return Ch1903Projection.ll2ch1903StringSegments(getLatitude(), getLongitude() );
                }
                else {
                    // Four entries: longitude label, longitude, latitude label, latitude. The
                    // label/value order matches `toTab`.
                    return new string[] {
                            StringTable.mTrackStatistic_Length,
                            Coordinate.convert(getLongitude(), Coordinate.STD_COORDINATE_FORMAT),
                            StringTable.mTrackStatistic_Width,
                            Coordinate.convert(getLatitude(),Coordinate.STD_COORDINATE_FORMAT) };
                }
            }
            // An invalid point gives an empty array, not null.
            return new string[0];
        }

        /** String representation of this Coordinate in the standard output format. */
        public override string ToString() {
            // One-line output in `STD_COORDINATE_FORMAT`. UTM and CH1903 use a space as the
            // separator, while UTMREF/MGRS is passed '\n'.
            if (isValid()) {
                if (Coordinate.STD_COORDINATE_FORMAT == Coordinate.UTM) {
                    return TransversalMercatorProjection.ll2utmString(getLatitude(), getLongitude(), ' ');

                }
                else if (Coordinate.STD_COORDINATE_FORMAT == Coordinate.UTMREF_MGRS) {
                    return TransversalMercatorProjection.ll2utmrefString(getLatitude(), getLongitude(), true, '\n');
                }
                else if (Coordinate.STD_COORDINATE_FORMAT == Coordinate.CH1903) {
                    return Ch1903Projection.ll2ch1903String(getLatitude(), getLongitude(), ' ');
                }
                else {
                    // For the degree formats, latitude and longitude are prefixed "La" and "Lo".
                    // For example, 47.5/8.25 in DD_MM_SS gives "La47:30:00 Lo8:15:00".
                    java.lang.StringBuffer sb = new java.lang.StringBuffer(32);
                    sb.append("La" + Coordinate.convert(getLatitude(), Coordinate.STD_COORDINATE_FORMAT));
                    sb.append(" Lo" + Coordinate.convert(getLongitude(), Coordinate.STD_COORDINATE_FORMAT));
                    return sb.ToString();
                }
            }
            // Invalid points, including any at 0 latitude or 0 longitude, give this constant.
            return NOT_DEF;
        }

        public virtual string ToString(int type) {
            java.lang.StringBuffer sb = new java.lang.StringBuffer();
            try {
                // Produces a compact "a,b" form in the format asked for, whatever
                // `STD_COORDINATE_FORMAT` is set to. Validity is not checked here.
                if (type == UTM) {
                    double[] res = TransversalMercatorProjection.ll2utm(getLatitude(), getLongitude());
                    // The projection result is written as element 1 then element 0, each truncated
                    // to an int.
                    sb.append(java.lang.StringJava.valueOf((int)res[1]));
                    sb.append(",");
                    sb.append(java.lang.StringJava.valueOf((int)res[0]));
                }
                else if (type == CH1903) {
                    double[] res = Ch1903Projection.ll2ch1903(getLatitude(), getLongitude());
                    sb.append(java.lang.StringJava.valueOf((int)res[1]));
                    sb.append(",");
                    sb.append(java.lang.StringJava.valueOf((int)res[0]));
                }
                else {
                    // Any other code goes to `convert(double, int)`, latitude first. UTMREF_MGRS
                    // (7) and unknown codes make that call throw.
                    sb.append(Coordinate.convert(getLatitude(), type));
                    sb.append(",");
                    sb.append(Coordinate.convert(getLongitude(), type));
                }
            } catch (System.Exception e) {
                // Errors are logged and whatever was already appended is returned. With type 7
                // nothing has been appended yet, so the result is "".
                Log.logErrorNoUi("Format Err", e);
            }

            return sb.ToString();
        }

        /** CLONE:  Make exacat copy of this position.  */
        public virtual Coordinate clone() {
            // A new object built through the public constructor, so under LocAPI the clone gets
            // its own delegate and is not tied to this one. Values go through the getters, so a
            // NaN altitude is copied as 0.
            Coordinate clone = new Coordinate(0, 0, 0);
            clone.setLatitude(getLatitude());
            clone.setLongitude(getLongitude());
            clone.setAltitude(getAltitude());
            return clone;
        }

        public static double convert2(string coordinate_str) {
            float dir = 1;
            // A looser parser than `convert(string)`: up to three colon-separated parts, each read
            // as a float. A single part such as "12.5" is taken as decimal degrees.
            string[] coordinate = StringHelper.split(coordinate_str, ':', 3);
            float coorInt = FloatEx.floatValue(java.lang.FloatJava.valueOf(coordinate[0]));
			// The sign is taken from the text as well as from the value, because "-0:30" parses a
			// degree part of 0 and would otherwise lose its minus sign.
			if (coorInt < 0 || StringEx.startsWith(StringEx.trim(coordinate[0]), "-")) {
				coorInt *= -1;
				dir = -1;
			}
			float coorMin = 0, coorSec = 0;
			// Missing minute or second parts count as 0.
			if (coordinate.Length >= 2) {
				coorMin = FloatEx.floatValue(java.lang.FloatJava.valueOf(coordinate[1]));
			}
			if (coordinate.Length >= 3) {
				coorSec = FloatEx.floatValue(java.lang.FloatJava.valueOf(coordinate[2]));
			}
			// Example: "-8:30:36" gives -(8 + 30/60 + 36/3600) = -8.51. The arithmetic is in
			// float, so the result carries float precision.
			return dir * (coorInt + coorMin / 60.0f + coorSec / (3600f));
        }

        /**
         * With format "0:00:00.0"
         *
         */
        public static double convert(string coordinate) {
            // A strict parser for "D:MM.MMMMM" or "D:MM:SS.SSS", where D is an integer number of
            // degrees with an optional leading minus. It returns decimal degrees or throws
            // IllegalArgumentException.
            if (coordinate == null) {
                throw new java.lang.NullPointerException();
            }
            coordinate = StringEx.trim(coordinate);
            // Four characters is the shortest accepted form, for example "8:30".
            if (StringEx.Length(coordinate) < 4) {
                throw new java.lang.IllegalArgumentException("Coordinate should have 3 parts, actual: " + StringEx.Length(coordinate) +" : " +coordinate);
            }

            /* The last character has to be between 0 and 9 !*/ 
            char lastChar = StringEx.charAt(coordinate, StringEx.Length(coordinate) - 1);
            // The string must end in a digit, so trailing hemisphere letters or a trailing '.' are
            // rejected.
            if (lastChar < '0' || lastChar > '9') {
                throw new java.lang.IllegalArgumentException("Last character is not between 0-9! "+lastChar);
            }

            //Intern function start
            //Searching for ":"
            int idx1 = StringEx.indexOf(coordinate, ':');
            // The first colon must have at least one degree character before it.
            if (idx1 < 1) {
                throw new java.lang.IllegalArgumentException( "S1");
            }
            // Degrees with a leading zero, such as "08:30" or "-08:30", are rejected, while "0:30"
            // and "-0:30" are allowed.
            if ( (idx1 >1) && (StringEx.charAt(coordinate, 0) == '0')
                    || (idx1 > 2) && (StringEx.charAt(coordinate,0)=='-' && StringEx.charAt(coordinate,1)=='0') ) {
                throw new java.lang.IllegalArgumentException( "S2");
            }
            try {
                // Any exception raised from here down to the end of the try, including the
                // IllegalArgumentExceptions thrown on purpose, is rethrown by the catch blocks
                // below as "S16" or "S17" plus the original.
                int firstInt = java.lang.IntegerJava.parseInt(StringEx.substring(coordinate, 0, idx1));
                if(firstInt > 180 || firstInt < -180) {
                    throw new java.lang.IllegalArgumentException("Value should be between -180 and 180! : "+firstInt);
                }
                int sign = 1;

                // The sign is taken from the text, not from the parsed integer, so "-0:30" still
                // gives -0.5. A parsed negative degree is made positive, and the sign is applied
                // once at the end.
                if (StringEx.startsWith(coordinate, "-")) {
                    sign = -1;
                    firstInt = -firstInt;
                }
                int fromat = 1;
                string seconds = null;
                /** First instance of colon after the one in from index idx1+1,
                * HH:MM
                * HH:MM:SS.SSS */
                int idx2 = StringEx.indexOf(coordinate, ':', idx1 + 1);

                // With only one colon the rest of the string is decimal minutes (format 2).
                // Otherwise there are two colons and the layout is degrees, whole minutes and
                // seconds (format 1).
                if (idx2 < 1) {
                    fromat = 2;
                    idx2 = StringEx.Length(coordinate);
                }
                //coordinateType 2: HH:MM.MMMMM
                if (fromat == 2) {
                    // Despite the variable name, this is the minutes part. It must be at least two
                    // digits, with a '.' only in the third position, for example "22" or
                    // "22.5000".
                    seconds = StringEx.substring(coordinate, idx1+1, StringEx.Length(coordinate));
                    if(StringEx.Length(seconds) < 2) {
                        throw new java.lang.IllegalArgumentException("Length < 2 \""+seconds+"\"");
                    }
                    if(StringEx.Length(seconds) > 2 && StringEx.charAt(seconds,2)!='.') {
                        throw new java.lang.IllegalArgumentException("Missing . at 2 " +seconds);
                    }

                    char minIntChar1 = StringEx.charAt(seconds, 0);
                    if (minIntChar1 < '0' || minIntChar1 > '9') {
                        throw new java.lang.IllegalArgumentException("minIntChar1 character is not between 0-9! " + lastChar);
                    }
                    char minIntChar2 = StringEx.charAt(seconds, 1);
                    if (minIntChar2 < '0' || minIntChar2 > '9') {
                        throw new java.lang.IllegalArgumentException("minIntChar2 character is not between 0-9! "+ lastChar);
                    }
                    /* Due to no internal parseDouble() on iOS, we limit the length of the allowed char's serving the parseDouble */
                    if(StringEx.Length(seconds) > 8) {
                        // The minutes text is limited to 8 characters, such as "22.12345".
                        throw new java.lang.IllegalArgumentException("Length>8 " + StringEx.Length(seconds));
                    }

                    // Minutes must be in 0..<60. For example "47:22.5" gives 47 + 22.5/60 =
                    // 47.375.
                    double mins = java.lang.DoubleJava.parseDouble(seconds);
                    if(mins >= 60 || mins < 0) {
                        throw new java.lang.IllegalArgumentException("Minutes and seconds must be 0-59!");
                    }
                    // This range check accepts exactly ±180, while the two-colon form below
                    // excludes +180.
                    double res = sign * (firstInt + mins/60.0);
                    if(res > 180 || res < -180) {
                        throw new java.lang.IllegalArgumentException("S3");
                    }
                    return res;
                }//format DM.MMMMM

                if (fromat == 1) {
                    // The whole-minutes part must be at least two characters. A third character
                    // must be '.', but `parseInt` then rejects such a value, so in practice
                    // exactly two digits pass.
                    if ((idx2 - (idx1 + 1)) < 2) {
                        throw new java.lang.IllegalArgumentException("S4");
                    }
                    seconds = StringEx.substring(coordinate, idx1 + 1, idx2);
                    if(StringEx.Length(seconds) > 2 && StringEx.charAt(seconds,2) != '.') {
                        throw new java.lang.IllegalArgumentException("S5");
                    }

                    char minIntChar1 = StringEx.charAt(seconds, 0);
                    if (minIntChar1 < '0' || minIntChar1 > '9') {
                        throw new java.lang.IllegalArgumentException("S6");
                    }
                    char minIntChar2 = StringEx.charAt(seconds, 1);
                    if (minIntChar2 < '0' || minIntChar2 > '9') {
                        throw new java.lang.IllegalArgumentException("S7");
                    }
                    // Whole minutes 0..59. Values such as "60" pass the digit checks but fail
                    // here.
                    int minInt = java.lang.IntegerJava.parseInt(seconds);
                    if(minInt > 59 || minInt < 0) {
                        throw new java.lang.IllegalArgumentException("S8");
                    }
                    string useconds = null;
                    double useconds2 = 0;
                    // The seconds part is optional; a string ending right after the minutes, such
                    // as "8:30:", was already rejected by the last-digit check.
                    if (idx2 != StringEx.Length(coordinate)) {
                        useconds = StringEx.substring(coordinate, idx2 + 1, StringEx.Length(coordinate));
                        if(StringEx.Length(useconds) < 2) {
                            throw new java.lang.IllegalArgumentException("S9");
                        }
                        if(StringEx.Length(useconds) > 2 && StringEx.charAt(useconds,2) != '.') {
                            throw new java.lang.IllegalArgumentException();
                        }

                        char useconds2Char1 = StringEx.charAt(useconds, 0);
                        if (useconds2Char1 < '0' || useconds2Char1 > '9') {
                            throw new java.lang.IllegalArgumentException("S10");
                        }
                        char useconds2Char2 = StringEx.charAt(useconds, 1);
                        if (useconds2Char2 < '0' || useconds2Char2 > '9') {
                            throw new java.lang.IllegalArgumentException("S11");
                        }

                        // Seconds are two digits with an optional fraction after a '.', and must
                        // be in 0..<60.
                        useconds2 = java.lang.DoubleJava.parseDouble(useconds);
                        if(useconds2 >= 60 || useconds2 < 0) {
                            throw new java.lang.IllegalArgumentException("S13");
                        }

                    }
                    // Example: "8:30:36" gives 8 + 30/60 + 36/3600 = 8.51, and "-8:30:36" gives
                    // -8.51.
                    double ret = sign * (firstInt + (minInt)/60.0 + useconds2/3600.0);
                    if(ret >= 180 || ret < -180) {
                        throw new java.lang.IllegalArgumentException("S14");
                    }
                    return ret;
                }
                throw new java.lang.IllegalArgumentException("S15");
            }
            catch (java.lang.NumberFormatException eee) {
                // Malformed numbers, for example "8:3x:00", are reported as "S16".
                throw new java.lang.IllegalArgumentException("S16");
            }
            catch (System.Exception e) {
                // Every other exception, including the specific ones thrown above, arrives here
                // and is rethrown with "S17" followed by the original exception text.
                throw new java.lang.IllegalArgumentException("S17"+e);
            }
        } //convert()

        /**
         * Convert decimal coordinate to string.
         * */
        public static string convert(double coordinateE, int outputType) {
            double coordinate = coordinateE;
            // +180 itself is rejected, -180 is allowed, and any value not below 180 fails before
            // the NaN check.
            if (coordinate >= 180.0 || coordinate < -180) {
                throw new java.lang.IllegalArgumentException();
            }
            if (java.lang.DoubleJava.isNaN(coordinate)) {
                throw new java.lang.IllegalArgumentException();
            }
            java.lang.StringBuffer sb = new java.lang.StringBuffer(16);
            // The sign is printed separately and the digits are built from the magnitude, so
            // negative values round the same way as positive ones.
            bool neg = (coordinate < 0.0);
            coordinate = MathJava.abs(coordinate);

            if (outputType == DD_MM) {// DD_MM_MMM

                // Scales to units of 1/100000 minute (6,000,000 per degree) and rounds half up.
                // For example, 12.51 gives 75,060,000.
                int intCoordinate = (int)MathJava.floor(coordinate * 10000.0 * 600.0 + 0.5);
                int intDeg = intCoordinate / (10000 * 600);
                int intMin = intCoordinate / (10000 * 10) - 60 * intDeg;
                // For 12.51: intDeg = 12, intMin = 750 − 720 = 30, and fractionMin = 75,060,000 −
                // 75,000,000 = 60,000.
                int fractionMin = intCoordinate - 100000 * (60 * intDeg + intMin);
                sb.append(neg ? "-" : "");
                sb.append(intDeg);
                sb.append(":");
                sb.append(intMin < 10 ? "0" : "");
                sb.append(intMin);
                sb.append(".");
                // The fraction is padded to five digits and trailing zeros are removed, so 60,000
                // becomes "6" and the result is "12:30.6". A zero fraction prints as ".0", for
                // example "12:30.0".
                if (fractionMin != 0) {
                    if (fractionMin < 10) {
                        sb.append("0000");
                    }
                    else if (fractionMin < 100) {
                        sb.append("000");
                    }
                    else if (fractionMin < 1000) {
                        sb.append("00");
                    }
                    else if (fractionMin < 10000) {

                        sb.append("0");
                    }

                    // Runs only for a non-zero fraction, so it always ends.
                    while (fractionMin % 10 == 0) {
                        fractionMin /= 10;
                    }
                }
                sb.append(fractionMin);
                return sb.ToString();
            }
            else if (outputType == DD_MM_SS || outputType == DD_MM_SS_F) {

                // integer calculation to avoid rounding errors
                int intCoordinate = (int)MathJava.floor(coordinate * 3600.0 * 1000.0 + 0.5);
                // Works in milliseconds of arc (3,600,000 per degree). For example, 12.5125 gives
                // 45,045,000, so intDeg = 12 and intMin = 30.
                int intDeg = intCoordinate / (3600 * 1000);
                int intMin = intCoordinate / (1000 * 60) - 60 * intDeg;
                int intSec = intCoordinate / 1000
                        - (3600 * intDeg + 60 * intMin);
                // For 12.5125: intSec = 45,045 − 45,000 = 45 and fractionSec = 0, giving
                // "12:30:45".
                int fractionSec = intCoordinate - 1000
                        * (3600 * intDeg + 60 * intMin + intSec);
                sb.append(neg ? "-" : "");
                sb.append(intDeg);
                sb.append(":");
                sb.append(intMin < 10 ? "0" : "");
                sb.append(intMin);
                sb.append(":");
                sb.append(intSec < 10 ? "0" : "");
                sb.append(intSec);
                // Only DD_MM_SS_F shows a fraction, and only when it is non-zero. It is padded to
                // three digits and trailing zeros are dropped, so 50 ms prints as ".05".
                sb.append(outputType == DD_MM_SS_F && fractionSec != 0 ? "." : "");
                if (fractionSec != 0 && outputType == DD_MM_SS_F) {
                    if (fractionSec < 10) {
                        sb.append("00");
                    }
                    else if (fractionSec < 100) {
                        sb.append("0");
                    }
                    while (fractionSec % 10 == 0) {
                        fractionSec /= 10;
                    }
                    sb.append(fractionSec);
                }
                return sb.ToString();
            }
            else if (outputType == DD) {
                // Uses the signed input directly and truncates toward zero to four decimals. For
                // example, -12.34567 gives -12.3456.
                int tmpCoordinate = (int)(coordinateE * 10000);
                coordinateE = tmpCoordinate / 10000.0;
                return java.lang.DoubleJava.ToString(coordinateE);
            }
            // DD, DD_MM, DD_MM_SS and DD_MM_SS_F are the only codes handled; UTM, CH1903 and
            // UTMREF_MGRS end up here.
            throw new java.lang.IllegalArgumentException("OutputType " + outputType);
        }


    } // class Coordintate
}
