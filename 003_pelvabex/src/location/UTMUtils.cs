/*
 * Converts between latitude/longitude and UTM grid coordinates with transverse Mercator series on
 * an ellipsoid looked up by index in ReferenceEllipsoids. LLtoUTM derives the zone number,
 * easting, northing and band letter and packs them into a UTMPoint. UTMtoLL accepts such a point
 * or its separate fields and inverts the projection to a Coordinate. Both directions use the scale
 * factor 0.9996, the 500000 m false easting and the 10000000 m southern false northing, so each
 * offset one direction adds must match what the other removes.
 */
namespace pelvabex.location
{
    public class UTMUtils : java.lang.ObjectJava
    {
        // WGS-84 Ellipsoid UTM Reference Paths //====================================
        public const double deg2rad = 0.017453292519943295;
        /// <summary>
        /// 180/pi, the inverse of deg2rad, used to turn radian results back into degrees.
        /// </summary>
        public const double rad2deg = 57.29577951308232;

        //-----------------------------------------------------
        // UTM Coordinates from Lat/Long pair
        public static UTMPoint LLtoUTM(int reference_ellipsoid, float Lat, float Long)
        {
            // a is the ellipsoid's semi-major radius and eccSquared its squared eccentricity;
            // every series below depends on both.
            double a = ReferenceEllipsoids.getEllipsoid(reference_ellipsoid).radius;
            double eccSquared = ReferenceEllipsoids.getEllipsoid(
            reference_ellipsoid).eccsq;
            // Standard UTM scale factor on each zone's central meridian.
            double k0 = 0.9996;

            // Wraps longitude into the -180..180 range: for Long = 190 this gives 370 - 1*360 -
            // 180 = -170.
            double LongTemp = (Long + 180) - ((int)((Long + 180) / 360.0)) *
            360 - 180;
            double LatRad = (double)Lat * deg2rad;
            double LongRad = (double)LongTemp * deg2rad;
            double LongOriginRad;

            // Zones are 6 degrees wide, counted from -180. For LongTemp = 10, 190/6 truncates to
            // 31, plus 1 gives zone 32, whose central meridian below is 31*6 - 180 + 3 = 9
            // degrees.
            int ZoneNumber = (int)((LongTemp + 180) / 6) + 1;
            // Standard UTM exception: zone 32 is widened over southwestern Norway between 56 and
            // 64 N.
            if (Lat >= 56.0 && Lat < 64.0 && LongTemp >= 3.0 && LongTemp < 12.0)
                ZoneNumber = 32;

            //Special Zones for Svalbard // 
            if (Lat >= 72.0 && Lat < 84.0)
            {
                // Between 72 and 84 N only zones 31, 33, 35 and 37 are used, each stretched over
                // its even neighbour.
                if (LongTemp >= 0.0 && LongTemp < 9.0) ZoneNumber = 31;
                else if (LongTemp >= 9.0 && LongTemp < 21.0) ZoneNumber = 33;
                else if (LongTemp >= 21.0 && LongTemp < 33.0) ZoneNumber = 35;
                else if (LongTemp >= 33.0 && LongTemp < 42.0) ZoneNumber = 37;
            }
            // End of Special Zones for Svalbard // 
            LongOriginRad = ((ZoneNumber - 1) * 6 - 180 + 3) * deg2rad;
            // Second eccentricity squared, e'^2 = e^2 / (1 - e^2).
            double eccPrimeSquared = (eccSquared) / (1.0 - eccSquared);

            // N is the radius of curvature in the prime vertical at this latitude. A is the
            // longitude offset from the central meridian scaled by cos(lat); T and C are the usual
            // series terms.
            double N = a / System.MathJava.sqrt(1.0 - eccSquared * System.MathJava.sin(LatRad) *
                System.MathJava.sin(LatRad));
            double T = System.MathJava.tan(LatRad) * System.MathJava.tan(LatRad);
            double C = eccPrimeSquared * System.MathJava.cos(LatRad) * System.MathJava.cos(LatRad);
            double A = System.MathJava.cos(LatRad) * (LongRad - LongOriginRad);

            // M is the meridian arc length from the equator to this latitude, as a series in
            // eccSquared.
            double M = a *
            ((1.0 - eccSquared / 4.0 - 3.0 * eccSquared * eccSquared / 64.0
            - 5.0 * eccSquared * eccSquared * eccSquared / 256.0)
            * LatRad
            - (3.0 * eccSquared / 8.0 + 3.0 * eccSquared * eccSquared / 32.0 + 45.0 *
            eccSquared * eccSquared * eccSquared / 1024.0)
            * System.MathJava.sin(2.0 * LatRad)
            + (15.0 * eccSquared * eccSquared / 256.0 + 45.0 * eccSquared * eccSquared *
            eccSquared / 1024.0)
            * System.MathJava.sin(4.0 * LatRad)
            - (35.0 * eccSquared * eccSquared * eccSquared / 3072.0)
            * System.MathJava.sin(6.0 * LatRad));

            // The 500000 m added to easting keeps points west of the central meridian positive.
            // Results are narrowed to float, whose spacing near 10000000 m northings is about one
            // metre.
            float UTMEasting = (float)(k0 * N * (A + (1.0 - T + C) * A * A * A / 6.0 + (5.0 - 18.0 * T + T * T + 72.0 * C - 58.0 * eccPrimeSquared) * A * A * A * A * A / 120.0)+ 500000.0);

            float UTMNorthing = (float)(k0 * (M + N * System.MathJava.tan(LatRad) * (A * A / 2 +
            (5 - T + 9 * C + 4 * C * C) * A * A * A * A / 24.0
            + (61 - 58 * T + T * T + 600 * C - 330 * eccPrimeSquared)
            * A * A * A * A * A * A / 720.0)));
            if (Lat < 0.0)
                UTMNorthing += 10000000.0f; //10000000 meter offset for southern hemisphere
            
            // The band letter is taken from the input latitude; UTMPoint takes northing before
            // easting.
            return new UTMPoint(UTMNorthing, UTMEasting, ZoneNumber, UTMLetterDesignator(Lat));
        }
        //-----------------------------------------------------
        // This Routine determines the correct UTM letter designator for the given
        // latitude returns 'Z' if latitude is outside the UTM limits of 84N to 80S

        public static char UTMLetterDesignator(double d)
        {
            char LetterDesignator = 'Z';
            if ((84 >= d) && (d >= 72)) LetterDesignator = 'X';
            else if ((72 > d) && (d >= 64)) LetterDesignator = 'W';
            else if ((64 > d) && (d >= 56)) LetterDesignator = 'V';
            else if ((56 > d) && (d >= 48)) LetterDesignator = 'U';
            else if ((48 > d) && (d >= 40)) LetterDesignator = 'T';
            else if ((40 > d) && (d >= 32)) LetterDesignator = 'S';
            else if ((32 > d) && (d >= 24)) LetterDesignator = 'R';
            else if ((24 > d) && (d >= 16)) LetterDesignator = 'Q';
            else if ((16 > d) && (d >= 8)) LetterDesignator = 'P';
            else if ((8 > d) && (d >= 0)) LetterDesignator = 'N';
            else if ((0 > d) && (d >= -8)) LetterDesignator = 'M';
            else if ((-8 > d) && (d >= -16)) LetterDesignator = 'L';
            else if ((-16 > d) && (d >= -24)) LetterDesignator = 'K';
            else if ((-24 > d) && (d >= -32)) LetterDesignator = 'J';
            else if ((-32 > d) && (d >= -40)) LetterDesignator = 'H';
            else if ((-40 > d) && (d >= -48)) LetterDesignator = 'G';
            else if ((-48 > d) && (d >= -56)) LetterDesignator = 'F';
            else if ((-56 > d) && (d >= -64)) LetterDesignator = 'E';
            else if ((-64 > d) && (d >= -72)) LetterDesignator = 'D';
            else if ((-72 > d) && (d >= -80)) LetterDesignator = 'C';
           
            return LetterDesignator;
        }

        //-----------------------------------------------------
        //Lat/Long from UTM coordinates

        public static Coordinate UTMtoLL(int i, UTMPoint utmpoint)
        {
            // Unpacks the point's fields; i selects the reference ellipsoid.
            return UTMtoLL(i, utmpoint.northing, utmpoint.easting, utmpoint.zone_number,
            utmpoint.zone_letter);
        }

        public static Coordinate UTMtoLL(int ReferenceEllipsoid, float northing, float easting, int zoneNumber, char zoneLetter)
        {
           
            // Zone numbers above 60, or negative, return null before any ellipsoid lookup.
            if (zoneNumber < 0 || zoneNumber > 60)
            {
                return null;
            }

            double k0 = 0.9996;

            double a = ReferenceEllipsoids.getEllipsoid(ReferenceEllipsoid).radius;
            double eccSquared = ReferenceEllipsoids.getEllipsoid(ReferenceEllipsoid).eccsq;
            // e1 is the series parameter that recovers footpoint latitude from the rectifying
            // latitude mu.
            double e1 = (1.0 - System.MathJava.sqrt(1.0 - eccSquared)) / (1.0 + System.MathJava.sqrt(1.0 - eccSquared));
            double x, y;
            double LongOrigin;
            double eccPrimeSquared;
            double M, LatRad, mu;
            double N1, T1, C1, R1, D;
            double Lat, Long;

            x = easting - 500000.0; //remove 500,000 meter offset for longitude
            y = northing;

            // Letters before 'N' are the southern bands C through M, so their 10000000 m false
            // northing is removed; 'N' and later letters count as northern.
            if (zoneLetter < 'N') y -= 10000000.0; //remove 10,000,000 meter offset used for southernhemisphere

            LongOrigin = (zoneNumber - 1) * 6 - 180 + 3; // +3 puts origin in middle of zone
            eccPrimeSquared = (eccSquared) / (1 - eccSquared);

            // Dividing by the scale factor recovers the meridian arc length. mu divides that arc
            // by the same leading coefficient LLtoUTM uses in its M.
            M = y / k0;
            mu = M / (a *
            (1.0 - eccSquared / 4.0 - 3.0 * eccSquared * eccSquared / 64.0
            - 5.0 * eccSquared * eccSquared * eccSquared / 256.0));

            // LatRad is the footpoint latitude: the latitude on the central meridian whose arc
            // length is M. N1, T1, C1 and the meridian radius of curvature R1 are all evaluated
            // there.
            LatRad = mu + (3.0 * e1 / 2.0 - 27.0 * e1 * e1 * e1 / 32.0)
            * System.MathJava.sin(2.0 * mu) + (21.0 * e1 * e1 / 16.0
            - 55.0 * e1 * e1 * e1 * e1 / 32.0)
            * System.MathJava.sin(4.0 * mu) +
            (151.0 * e1 * e1 * e1 / 96.0) * System.MathJava.sin(6.0 * mu);
            
            N1 = a / System.MathJava.sqrt(1.0 - eccSquared * System.MathJava.sin(LatRad) * System.MathJava.sin(LatRad));

            T1 = System.MathJava.tan(LatRad) * System.MathJava.tan(LatRad);
            C1 = eccPrimeSquared * System.MathJava.cos(LatRad) * System.MathJava.cos(LatRad);

            R1 = a * (1.0 - eccSquared) /
            System.MathJava.sqrt(
            (1.0 - eccSquared * System.MathJava.sin(LatRad) * System.MathJava.sin(LatRad))
            * (1.0 - eccSquared * System.MathJava.sin(LatRad) * System.MathJava.sin(LatRad))
            * (1.0 - eccSquared * System.MathJava.sin(LatRad) * System.MathJava.sin(LatRad)));
            // D is the easting offset measured in scaled N1. Both Lat and Long below are series in
            // D that correct away from the footpoint.
            D = x / (N1 * k0);

            Lat = LatRad - ((N1 * System.MathJava.tan(LatRad)) / R1)
            * (D * D / 2 - (5.0 + 3.0 * T1 + 10.0 * C1 - 4.0 * C1 * C1
            - 9.0 * eccPrimeSquared) *
            D * D * D * D / 24 + (61.0 + 90.0 * T1 + 298.0 * C1 + 45.0 * T1 * T1
            - 252.0 * eccPrimeSquared - 3.0 * C1 * C1) * D * D * D * D *
            D * D / 720.0);
            Lat = Lat * rad2deg;

            Long = (D - (1 + 2 * T1 + C1) * D * D * D / 6 + (5.0 - 2.0 * C1 + 28.0
            * T1 - 3.0 * C1 * C1 + 8.0 * eccPrimeSquared + 24.0 * T1 * T1)
            * D * D * D *
            D * D / 120.0) / System.MathJava.cos(LatRad);

            // The series gives longitude relative to the zone's central meridian, so LongOrigin is
            // added back; for zone 32 that is 9 degrees.
            Long = LongOrigin + Long * rad2deg;

            // Altitude is not derived from UTM input; a fixed -1 is stored.
            double Alt = -1;

            // Casting through float rounds latitude and longitude to single precision before they
            // are stored as double.
            return new Coordinate((double)(float)Lat, (double)(float)Long, (float)Alt);
        }
    }
}
