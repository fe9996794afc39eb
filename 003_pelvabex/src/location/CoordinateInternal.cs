/*
 * Implements the app's Coordinate on top of the platform location API's Coordinates object held in
 * locCoor. Getters and setters pass through to it, and the setters reject NaN or out-of-range
 * values. Distance and bearing calls unwrap the other coordinate to use the platform's own
 * calculations, so both sides must be CoordinateInternal, and any other Coordinate subclass fails
 * the cast.
 */
namespace pelvabex.location
{

    using System;
    using pelvabex.util;
    using Coordinates = global::javax.microedition.location.Coordinates;
    using Location = global::javax.microedition.location.Location;
    using Float = global::java.lang.FloatJava;

    public class CoordinateInternal : global::pelvabex.location.Coordinate
    {

        private new void initMembers()
        {
            this.locCoor = null;
        }

        public CoordinateInternal()
        {
            this.initMembers();
            // Starts at latitude 0, longitude 0 and altitude -1, which isValid reports as not
            // valid.
            this.locCoor = new global::javax.microedition.location.Coordinates(0, 0, -1f);
            this.This = this;
        }

        public CoordinateInternal(global::javax.microedition.location.Coordinates coor)
        {
            this.initMembers();
            this.locCoor = coor;
            this.This = this;
        }

        /// <summary>
        /// Wraps the object returned by getQualifiedCoordinates.
        /// </summary>
        public CoordinateInternal(global::javax.microedition.location.Location loc) : this((global::javax.microedition.location.Coordinates)loc.getQualifiedCoordinates())
        {
        }

        public override float getAltitude()
        {
            // An unknown altitude (NaN) is reported as 0.
            global::System.Single alt = this.locCoor.getAltitude();
            if (Single.IsNaN(alt))
            {
                return 0.0f;
            }

            return alt;
        }

        public override double getLatitude()
        {
            return this.locCoor.getLatitude();
        }

        public override double getLongitude()
        {
            return this.locCoor.getLongitude();
        }

        public override void setAltitude(float altitude)
        {
            this.locCoor.setAltitude(altitude);
        }

        public override void setLatitude(double latitude)
        {
            // The range is inclusive of -90 and 90. NaN is tested on its own because every
            // comparison with NaN is false. The message is a string-table template with the value
            // substituted.
            if (Double.IsNaN(latitude) || latitude < -90 || latitude > 90)
            {
                throw new global::java.lang.IllegalArgumentException(global::pelvabex.util.StringHelper.replaceVariables(global::pelvabex.lang.StringTable.mError_0052, new global::System.String[]{latitude.ToString()}));
            }

            this.locCoor.setLatitude((float)latitude);
        }

        public override void setLongitude(double longitude)
        {
            // Same check with the bounds -180 and 180.
            if (Double.IsNaN(longitude) || longitude < -180 || longitude > 180)
            {
                throw new global::java.lang.IllegalArgumentException(global::pelvabex.util.StringHelper.replaceVariables(global::pelvabex.lang.StringTable.mError_0053, new global::System.String[]{longitude.ToString()}));
            }

            this.locCoor.setLongitude((float)longitude);
        }

        /// <summary>
        /// Latitudes within 0.1 degree of the equator count as unset, so a real position there, at
        /// any longitude, is reported as invalid.
        /// </summary>
        public override bool isValid()
        {
            return this.locCoor.getLatitude() > 0.1 || this.locCoor.getLatitude() < -0.1;
        }

        public override double distanceWithoutAltitude(global::pelvabex.location.Coordinate to)
        {
            global::pelvabex.location.CoordinateInternal intTo = (global::pelvabex.location.CoordinateInternal)to;
            // Platform distance between the two points, with altitude ignored.
            return this.locCoor.distance(intTo.locCoor);
        }

        public override double distance(global::pelvabex.location.Coordinate to)
        {
            global::pelvabex.location.CoordinateInternal intTo = (global::pelvabex.location.CoordinateInternal)to;
            double flatDistance = this.locCoor.distance(intTo.locCoor);
            // The flat distance is then passed to the inherited calDistanceWithAltitude together
            // with the other point.
            return this.calDistanceWithAltitude(flatDistance, to);
        }

        public override float azimuthTo(global::pelvabex.location.Coordinate to)
        {
            global::pelvabex.location.CoordinateInternal intTo = (global::pelvabex.location.CoordinateInternal)to;
            return this.locCoor.azimuthTo(intTo.locCoor);
        }

        public override global::pelvabex.location.Coordinate clone()
        {
            // Copies through the setters, so validation runs and a NaN altitude is stored as 0.
            global::pelvabex.location.CoordinateInternal res = new global::pelvabex.location.CoordinateInternal();
            res.setLatitude(this.getLatitude());
            res.setLongitude(this.getLongitude());
            res.setAltitude(this.getAltitude());
            return res;
        }

        public global::javax.microedition.location.Coordinates locCoor;
    }
}
