// Replaces the JSR-179 coordinate types (javax.microedition.location): Coordinates with WGS84 distance and azimuth, QualifiedCoordinates, Location.
using System;

namespace javax.microedition.location
{
    public class Coordinates
    {
        private double mLatitude;
        private double mLongitude;
        private float mAltitude;

        /// <summary>Degrees; altitude in metres above the WGS84 ellipsoid, NaN when unknown.</summary>
        public Coordinates(double latitude, double longitude, float altitude)
        {
            setLatitude(latitude);
            setLongitude(longitude);
            mAltitude = altitude;
        }

        public double getLatitude() { return mLatitude; }
        public double getLongitude() { return mLongitude; }
        public float getAltitude() { return mAltitude; }

        public void setLatitude(double latitude)
        {
            if (double.IsNaN(latitude) || latitude < -90 || latitude > 90) throw new java.lang.IllegalArgumentException("Latitude out of range: " + latitude);
            mLatitude = latitude;
        }

        public void setLongitude(double longitude)
        {
            if (double.IsNaN(longitude) || longitude < -180 || longitude >= 180) throw new java.lang.IllegalArgumentException("Longitude out of range: " + longitude);
            mLongitude = longitude;
        }

        public void setAltitude(float altitude)
        {
            mAltitude = altitude;
        }

        /// <summary>Metres along the WGS84 ellipsoid, altitude left out.</summary>
        public double distance(Coordinates to)
        {
            double dist, az;
            inverse(this, to, out dist, out az);
            return dist;
        }

        /// <summary>Degrees clockwise from north, 0 to 360, to the other point; 0 for the same point.</summary>
        public float azimuthTo(Coordinates to)
        {
            double dist, az;
            inverse(this, to, out dist, out az);
            return (float)az;
        }

        // Vincenty's inverse formula on WGS84; near antipodal points it falls back to the sphere.
        private static void inverse(Coordinates p1, Coordinates p2, out double distance, out double azimuth)
        {
            if (p2 == null) throw new java.lang.NullPointerException();
            const double a = 6378137.0, f = 1 / 298.257223563, b = a * (1 - f);
            double L = toRad(p2.mLongitude - p1.mLongitude);
            double U1 = Math.Atan((1 - f) * Math.Tan(toRad(p1.mLatitude)));
            double U2 = Math.Atan((1 - f) * Math.Tan(toRad(p2.mLatitude)));
            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1), sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);
            double lambda = L, lambdaP, sinSigma, cosSigma, sigma, cosSqAlpha, cos2SigmaM, sinLambda, cosLambda;
            int iter = 100;
            do
            {
                sinLambda = Math.Sin(lambda);
                cosLambda = Math.Cos(lambda);
                sinSigma = Math.Sqrt((cosU2 * sinLambda) * (cosU2 * sinLambda) + (cosU1 * sinU2 - sinU1 * cosU2 * cosLambda) * (cosU1 * sinU2 - sinU1 * cosU2 * cosLambda));
                if (sinSigma == 0)
                {
                    distance = 0;
                    azimuth = 0;
                    return;
                }
                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                double sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
                cosSqAlpha = 1 - sinAlpha * sinAlpha;
                cos2SigmaM = cosSqAlpha == 0 ? 0 : cosSigma - 2 * sinU1 * sinU2 / cosSqAlpha;
                double C = f / 16 * cosSqAlpha * (4 + f * (4 - 3 * cosSqAlpha));
                lambdaP = lambda;
                lambda = L + (1 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
            } while (Math.Abs(lambda - lambdaP) > 1e-12 && --iter > 0);

            if (iter == 0)
            {
                sphere(p1, p2, out distance, out azimuth);
                return;
            }
            double uSq = cosSqAlpha * (a * a - b * b) / (b * b);
            double A = 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
            double B = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));
            double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM) - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
            distance = b * A * (sigma - deltaSigma);
            azimuth = normalize(toDeg(Math.Atan2(cosU2 * sinLambda, cosU1 * sinU2 - sinU1 * cosU2 * cosLambda)));
        }

        private static void sphere(Coordinates p1, Coordinates p2, out double distance, out double azimuth)
        {
            const double R = 6371008.8;
            double la1 = toRad(p1.mLatitude), la2 = toRad(p2.mLatitude), dLon = toRad(p2.mLongitude - p1.mLongitude);
            double c = Math.Sin(la1) * Math.Sin(la2) + Math.Cos(la1) * Math.Cos(la2) * Math.Cos(dLon);
            distance = R * Math.Acos(Math.Max(-1, Math.Min(1, c)));
            azimuth = normalize(toDeg(Math.Atan2(Math.Sin(dLon) * Math.Cos(la2), Math.Cos(la1) * Math.Sin(la2) - Math.Sin(la1) * Math.Cos(la2) * Math.Cos(dLon))));
        }

        private static double normalize(double deg)
        {
            deg %= 360;
            return deg < 0 ? deg + 360 : deg;
        }

        private static double toRad(double d) { return d * Math.PI / 180; }
        private static double toDeg(double r) { return r * 180 / Math.PI; }
    }

    public class QualifiedCoordinates : Coordinates
    {
        private readonly float mHorizontalAccuracy;
        private readonly float mVerticalAccuracy;

        public QualifiedCoordinates(double latitude, double longitude, float altitude)
            : this(latitude, longitude, altitude, float.NaN, float.NaN)
        {
        }

        /// <summary>Accuracies in metres, NaN when unknown.</summary>
        public QualifiedCoordinates(double latitude, double longitude, float altitude, float horizontalAccuracy, float verticalAccuracy)
            : base(latitude, longitude, altitude)
        {
            // Negative accuracies are stored as given, whereas JSR-179 rejects them with
            // IllegalArgumentException and allows only non-negative values or NaN.
            mHorizontalAccuracy = horizontalAccuracy;
            mVerticalAccuracy = verticalAccuracy;
        }

        public float getHorizontalAccuracy() { return mHorizontalAccuracy; }
        public float getVerticalAccuracy() { return mVerticalAccuracy; }
    }

    /// <summary>A fix as a location provider reports it.</summary>
    public class Location
    {
        /// <summary>Location method bits: satellite, measured by the terminal, unassisted.</summary>
        public const int MTE_SATELLITE = 0x00000001;
        public const int MTY_TERMINALBASED = 0x00010000;
        public const int MTY_NETWORKBASED = 0x00020000;
        public const int MTA_UNASSISTED = 0x00080000;

        private readonly QualifiedCoordinates mCoordinates;
        private readonly float mSpeed;
        private readonly float mCourse;
        private readonly long mTimestamp;
        private readonly int mMethod;

        protected Location(QualifiedCoordinates coordinates)
            : this(coordinates, float.NaN, float.NaN, 0, 0)
        {
        }

        /// <summary>Speed in m/s and course in degrees (NaN when unknown), time in ms since 1970.</summary>
        internal Location(QualifiedCoordinates coordinates, float speed, float course, long timestamp, int method)
        {
            mCoordinates = coordinates;
            mSpeed = speed;
            mCourse = course;
            mTimestamp = timestamp;
            mMethod = method;
        }

        public QualifiedCoordinates getQualifiedCoordinates()
        {
            return mCoordinates;
        }

        /// <summary>A location without coordinates is invalid (the provider lost the position).</summary>
        public bool isValid()
        {
            return mCoordinates != null;
        }

        public float getSpeed() { return mSpeed; }
        public float getCourse() { return mCourse; }
        public long getTimestamp() { return mTimestamp; }
        public int getLocationMethod() { return mMethod; }
    }
}
