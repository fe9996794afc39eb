/*
 * Converts between latitude/longitude in degrees and transverse Mercator grid coordinates in
 * metres on an ellipsoid. It also formats and parses UTM and UTMREF strings, which name 100 km
 * squares by letters. setEllipsoid precomputes the meridian-arc coefficients that calcM, ll2xy and
 * xy2ll use, so it must run before any projection. Map-projection instances take their central
 * meridian from parameters or search for it with findParameters. The static UTM helpers share one
 * lazily created WGS84 instance, mTmProjection, whose mLon0 and mFE utm2ll overwrites on every
 * call. The four formatting helpers get numbers from ll2utm and the 8° band letter from
 * calcVerticalChar.
 */
using System;
using System.Text;

namespace pelvabex.location

{
    public class TransversalMercatorProjection : MapProjectionBase
    
    {
        /// <summary>
        /// Scale factor on the central meridian; the forward series multiplies by it and xy2ll
        /// divides by it.
        /// </summary>
        public const double K0 = 0.9996;

        public const double PI = 3.141592653589793;

        /// <summary>
        /// Latitude of origin in radians, fed to calcM; it stays 0 unless set elsewhere.
        /// </summary>
        public double mLat0;

        /// <summary>
        /// Central meridian in radians; the 2-argument ll2xy and xy2ll use it, and findParameters
        /// and utm2ll overwrite it.
        /// </summary>
        public double mLon0;

        /// <summary>
        /// False easting and northing in metres, added to projected output and subtracted in xy2ll.
        /// </summary>
        public double mFE;

        public double mFN;

        public Ellipsoid mEllipsoid;

        /// <summary>
        /// Meridian-arc series coefficients derived from the ellipsoid's eccsq; they are valid only
        /// after setEllipsoid.
        /// </summary>
        public double m_factor1;

        public double m_factor2;

        public double m_factor3;

        public double m_factor4;

        /// <summary>
        /// Shared WGS84 instance for the static UTM helpers, created on first use by ll2utm or
        /// utm2ll.
        /// </summary>
        public static TransversalMercatorProjection mTmProjection;

        /// <summary>
        /// Both constructors call this first, so the projection methods throw until setEllipsoid
        /// runs; the m_factor fields are not reset here.
        /// </summary>
        private void initMembers()
        
        {
            mLat0 = 0;
            mLon0 = 0;
            mFE = 0;
            mFN = 0;
            mEllipsoid = null;
        }

        /// <summary>
        /// Degrees to radians, e.g. 180 gives PI.
        /// </summary>
        public static double grad2rad(double macro_x)
        
        {
            return macro_x * PI / 180;
        }

        public static double rad2grad(double macro_x)
        
        {
            return macro_x * 180 / PI;
        }

        public static double p2(double v)
        
        {
            return v * v;
        }

        public static double p3(double v)
        
        {
            return v * v * v;
        }

        public static double p4(double v)
        
        {
            return v * v * v * v;
        }

        public static double p5(double v)
        
        {
            return v * v * v * v * v;
        }

        public static double p6(double v)
        
        {
            return v * v * v * v * v * v;
        }

        /// <summary>
        /// Stores the ellipsoid and expands the arc-length series in powers of eccsq (e²), e.g.
        /// m_factor1 = 1 − e²/4 − 3e⁴/64 − 5e⁶/256.
        /// </summary>
        public virtual void setEllipsoid(Ellipsoid e)
        
        {
            mEllipsoid = e;
            double eccsq = mEllipsoid.eccsq;
            double eccsq2 = eccsq * eccsq;
            double eccsq3 = eccsq2 * eccsq;
            m_factor1 = 1 - eccsq / 4 - (3 * eccsq2 / 64) - (5 * eccsq3 / 256);
            m_factor2 = (3 * eccsq / 8) + (3 * eccsq2 / 32) + (45 * eccsq3 / 1024);
            m_factor3 = (15 * eccsq2 / 256) + (45 * eccsq3 / 1024);
            m_factor4 = 35 * eccsq3 / 3072;
        }

        /// <summary>
        /// Distance along the meridian from the equator to macro_lat, which must be in radians,
        /// scaled by the ellipsoid radius; it returns 0 at latitude 0.
        /// </summary>
        public virtual double calcM(double macro_lat)
        
        {
            double a = mEllipsoid.radius;
            return a * (m_factor1 * macro_lat - m_factor2 * Math.Sin(2 * macro_lat) + m_factor3 * Math.Sin(4 * macro_lat) - m_factor4 * (Math.Sin(6 * macro_lat)));
        }

        /// <summary>
        /// With fewer than three parameters it uses ellipsoid 0 and fits the central meridian to
        /// reference_sections[0]. Otherwise parameters[1] names the ellipsoid and parameters[2]
        /// gives the central meridian in degrees, parsed with invariant culture, so "9.5" works
        /// regardless of locale.
        /// </summary>
        public TransversalMercatorProjection(string[] parameters, ReferenceSection[] reference_sections)
            : base(reference_sections)
        
        {
            initMembers();
            if (parameters == null || parameters.Length < 3)
            {
                setEllipsoid(ReferenceEllipsoids.getEllipsoid(0));
                findParameters(reference_sections[0]);
            }
            else
            {
                setEllipsoid(ReferenceEllipsoids.getEllipsoid(parameters[1]));
                mLon0 = grad2rad(double.Parse((parameters[2]), System.Globalization.CultureInfo.InvariantCulture));
            }
            init();
        }

        /// <summary>
        /// Sets mLon0 to the given whole degree (the argument is a longitude despite its name) and
        /// projects tl and tr with the instance's zero false offsets. It returns how far apart
        /// their northings are, so a small value means both points lie level on the grid.
        /// </summary>
        public virtual double findParametersOneTurn(ReferenceSection reference_section, ReferencePoint tl, ReferencePoint tr, int lat0)
        
        {
            mLon0 = grad2rad(lat0);
            double[] img_tl = ll2xy(tl.mWorldCoordinate.getLatitude(), tl.mWorldCoordinate.getLongitude());
            double[] img_tr = ll2xy(tr.mWorldCoordinate.getLatitude(), tr.mWorldCoordinate.getLongitude());
            double diff = System.Math.Abs(img_tl[1] - img_tr[1]);
            return diff;
        }

        /// <summary>
        /// Needs at least two points in mRefPoints. It tries the central meridians 9° and 15° first
        /// and accepts either if the northing gap is under 2.
        /// </summary>
        public virtual void findParameters(ReferenceSection reference_section)
        
        {
            if (mEllipsoid == null)
            {
                throw new System.Exception("No reference Ellipsoid specified!");
            }
            ReferencePoint tl, tr;
            tl = reference_section.mRefPoints[0];
            tr = reference_section.mRefPoints[1];
            double leastDiff = findParametersOneTurn(reference_section, tl, tr, 9);
            if (leastDiff < 2)
            {
                return;
            }
            leastDiff = findParametersOneTurn(reference_section, tl, tr, 15);
            if (leastDiff < 2)
            {
                return;
            }
            // Scans -177, -171 … 171, each equal to zone*6-183, and keeps the meridian with the
            // smallest gap. Each turn overwrites mLon0, so the final assignment is needed;
            // otherwise 171 would remain. If no gap falls below 1e10 (for example all are NaN),
            // lat0 stays -1 and mLon0 becomes -1°.
            leastDiff = 10000000000.0;
            int lat0 = -1;
            for (int lon0 = -177; lon0 < 177; lon0 += 6)
            {
                double diff = findParametersOneTurn(reference_section, tl, tr, lon0);
                if (diff < leastDiff)
                {
                    leastDiff = diff;
                    lat0 = lon0;
                }
            }
            mLon0 = grad2rad(lat0);
        }

        internal TransversalMercatorProjection()
        
        {
            initMembers();
        }

        public static double verticalCharToLat(char ch)
        
        {
            int index;
            index = ch - 'C';
            if (index >= 13)
            {
                index = index - 2;
            }
            else if (index >= 7)
            {
                index--;
            }
            return index * 8 - 80;
        }

        /// <summary>
        /// Inverse of verticalCharToLat. For lat 48.5, (128.5/8) truncates to 16, which becomes 18,
        /// giving 'U'. The index is capped at 19, so every latitude from 72 upward gives 'X'. The
        /// cast truncates toward zero.
        /// </summary>
        public static char calcVerticalChar(double lat)
        
        {
            int indx = (int)(((lat) + 80) / 8);
            if (indx > 19)
            {
                indx = 19;
            }
            if (indx >= 11)
            {
                indx = indx + 2;
            }
            else if (indx >= 6)
            {
                indx = indx + 1;
            }
            return (char)('C' + indx);
        }

        /// <summary>
        /// Produces zone, band, then the truncated easting and northing, e.g. "32U" + sep +
        /// "512345E" + sep + "5373456N". Any exception yields "ERR-UTM!" instead of propagating.
        /// </summary>
        public static string ll2utmString(double lat, double lon, char sep_char)
        
        {
            try
            {
                char c = calcVerticalChar(lat);
                double[] values = ll2utm(lat, lon);
                StringBuilder result = new StringBuilder();
                result.Append((int) (values[2]));
                result.Append((char)c);
                result.Append((char)sep_char);
                result.Append((int) (values[0]));
                result.Append("E");
                result.Append((char)sep_char);
                result.Append((int) (values[1]));
                result.Append('N');
                return result.ToString();
            }
            catch (System.Exception)
            {
                return "ERR-UTM!";
            }
        }

        /// <summary>
        /// Returns label/value pairs: "E", easting, "N", northing, "Zone", zone plus band. On error
        /// the array has only two elements.
        /// </summary>
        public static string[] ll2utmStringSegments(double lat, double lon)
        
        {
            try
            {
                char c = calcVerticalChar(lat);
                double[] values = ll2utm(lat, lon);
                String[] results =
                    {
						"E",
                        (int)(values[0]) + "",
						"N",
                        (int)(values[1]) + "",
						"Zone",
                        ((int)(values[2]))+""+c,
					};
                return results;
            }
            catch (System.Exception)
            {
                return new String[]{
					"ERR-UTM(2)!",
					""
				};
            }
        }

        /// <summary>
        /// Expects, after spaces are removed, two zone digits, then band, column and row letters,
        /// then exactly five easting digits and five northing digits. Any shorter input throws from
        /// Substring or Parse.
        /// </summary>
        public static double[] parseUtmrefString(String str)
        
        {
            str = pelvabex.util.StringHelper.replaceCharWithString(str, ' ', "");
            int zone = int.Parse(str.Substring(0, 2));
            char c1 = str[2];
            char c2 = str[3];
            char c3 = str[4];
            double easting = double.Parse(str.Substring(5, 5), System.Globalization.CultureInfo.InvariantCulture);
            double northing = double.Parse(str.Substring(10, 5), System.Globalization.CultureInfo.InvariantCulture);
            if (c2 < 'A' || c2 > 'Z' || c2 == 'I' || c2 == 'O')
            {
                throw new System.Exception("Invalid easting character: \"" + c2 + "\"!");
            }
            if (c3 < 'A' || c3 > 'V' || c3 == 'I' || c3 == 'O')
            {
                throw new System.Exception("Invalid northing character: \"" + c3 + "\"!");
            }
            // Column letters repeat every three zones. The 'J'…'R' set skips 'O', so letters after
            // it step back one. For zone 32 and 'P': 'P'-'J' = 6, minus 1 gives 5, which adds
            // 600,000.
            int zonemod3 = zone % 3;
            int idx = c2 - CharactersEsting[zonemod3][0];
            if (zonemod3 == 2 && 'O' < c2)
            {
                idx--;
            }
            easting = easting + (idx + 1) * 100000;
            // Row letters repeat every 2,000 km, so the band's southern edge, converted at 10,000
            // km per 90°, picks the 2,000,000 m block. For 'U', 48° gives 5,333,333, which floors
            // to 4,000,000. Row 'T' in even zone 32 is index 17, and (17-5+20)%20 = 12, giving
            // 5,200,000.
            double lat = verticalCharToLat(c1);
            double bigN = lat * 40000000 / 360;
            double mod2Milion = System.Math.Floor(bigN / 2000000);
            mod2Milion = 2000000 * mod2Milion;
            int idx2 = c3 - 'A';
            if (c3 > 'I')
            {
                idx2--;
            }
            if (c3 > 'O')
            {
                idx2--;
            }
            int offset = (zone % 2 == 0) ? 5 : 0;
            double northing2 = mod2Milion + (((idx2 - offset + 20) % 20) * 100000);
            if (northing2 < 0)
            {
                northing2 = 10000000 + northing2;
            }
            northing = northing2 + northing;
            // utm2ll works in the frame of ll2utm, where southern northings are negative.
            return utm2ll(easting, (lat < 0) ? northing - 10000000 : northing, zone);
        }

        /// <summary>
        /// Splits the easting into a 100 km column and a remainder, e.g. 512,345 → idx1 5, letter
        /// CharactersEsting[zone%3][4], remainder 12,345. Eastings outside 100,000–899,999 index
        /// outside the 8-letter set and produce "ERR-UTMREF(2)!".
        /// </summary>
        public static string ll2utmrefString(double lat, double lon, bool add_zone, char sep_char)
        
        {
            try
            {
                char zoneLetter = calcVerticalChar(lat);
                double[] values = ll2utm(lat, lon);
                int easting = (int)(values[0]);
                int northing = (int)(values[1]);
                int zoneNumber = (int)(values[2]);
                int idx1 = easting / 100000;
                char c_easting = CharactersEsting[zoneNumber % 3][idx1 - 1];
                int easting2 = easting - idx1 * 100000;
                // ll2utm gives southern points a negative northing, so this adds 10,000,000 before
                // taking row letters; parseUtmrefString undoes the shift.
                if (northing < 0)
                {
                    northing = northing + 10000000;
                }
                // For northing 5,373,456 in an even zone, idx2 = 53 and (53+5)%20 = 18, giving 'U'
                // with remainder 73,456.
                int idx2 = ((int)(northing / 100000));
                int offset = (zoneNumber % 2 == 0) ? 5 : 0;
                char c_northing = CharactersNorthing[((idx2 + offset) % 20)];
                int northing2 = northing - idx2 * 100000;
                StringBuilder result = new StringBuilder();
                if (add_zone)
                {
                    result.Append((int)(values[2]));
                    result.Append(zoneLetter);
                    result.Append((char)(sep_char));
                }
                result.Append(" ");
                result.Append(c_easting);
                result.Append(c_northing);
                result.Append(" ");
                // parseUtmrefString reads exactly five characters for each number, so these
                // remainders must come out five wide.
                result.Append(pelvabex.util.StringHelper.padEx(easting2 + "", 5, true, "0000"));
                result.Append(" ");
                result.Append(pelvabex.util.StringHelper.padEx(northing2 + "", 5, true, "0000"));
                return result.ToString();
            }
            catch (System.Exception)
            {
                return "ERR-UTMREF(2)!";
            }
        }

        /// <summary>
        /// Same computation as ll2utmrefString, returned as "Pos" with letters and digits run
        /// together, plus "Zone" with zone and band. On error it returns two elements.
        /// </summary>
        public static string[] ll2utmrefStringSegments(double lat, double lon)
        
        {
            try
            {
                char zoneLetter = calcVerticalChar(lat);
                double[] values = ll2utm(lat, lon);
                int easting = (int)(values[0]);
                int northing = (int)(values[1]);
                int zoneNumber = (int)(values[2]);
                int idx1 = easting / 100000;
                char c_easting = CharactersEsting[zoneNumber % 3][idx1 - 1];
                int easting2 = easting - idx1 * 100000;
                if (northing < 0)
                {
                    northing = northing + 10000000;
                }
                int idx2 = (int)(northing / 100000);
                int offset = (zoneNumber % 2 == 0) ? 5 : 0;
                char c_northing = CharactersNorthing[(idx2 + offset) % 20];
                int northing2 = northing - idx2 * 100000;
                String[] results =
                {
                    "Pos",
                        c_easting+""+c_northing+
                        pelvabex.util.StringHelper.padEx(easting2+"",5,true,"0000")+
                        pelvabex.util.StringHelper.padEx(northing2+"",5,true,"0000"),
						"Zone",
                        ((int)(values[2]))+""+zoneLetter
				};
                return results;
            }
            catch (System.Exception)
            {
                return new String[]{
					"ERR-UTMREF(2)!",
					""
				};
            }
        }

        /// <summary>
        /// Six-degree zones counted from -180. For lon 9.5, ceil(189.5/6) = 32. A longitude exactly
        /// on a boundary such as 6 falls in the lower zone (31), and -180 gives 0.
        /// </summary>
        public static int lon2zone(double lon)
        
        {
            int val = (int) (System.Math.Ceiling((lon + 180) / 6));
            return val;
        }

        /// <summary>
        /// The false easting is 500,000 and the false northing 0, so southern latitudes get
        /// negative northings. The central meridian is zone*6-183, e.g. 9° for zone 32. This
        /// overload does not read or change mLon0 on the shared instance. It returns [easting,
        /// northing, zone].
        /// </summary>
        public static double[] ll2utm(double lat, double lon)
        
        {
            if (mTmProjection == null)
            {
                mTmProjection = new TransversalMercatorProjection();
                mTmProjection.setEllipsoid(ReferenceEllipsoids.getEllipsoid("WGS84"));
            }
            double[] result = new double[3];
            int zone = lon2zone(lon);
            double lon0 = zone * 6 - 183;
            double[] tm = mTmProjection.ll2xy(500000, 0, 0, grad2rad(lon0), lat, lon);
            result[0] = tm[0];
            result[1] = tm[1];
            result[2] = zone;
            return result;
        }

        /// <summary>
        /// Must set mLon0 and mFE on the shared instance before xy2ll, because ll2utm never stores
        /// them. mFN stays 0, so N follows ll2utm's signed convention. It returns [lat, lon] in
        /// degrees.
        /// </summary>
        public static double[] utm2ll(double E, double N, int zone)
        
        {
            if (mTmProjection == null)
            {
                mTmProjection = new TransversalMercatorProjection();
                mTmProjection.setEllipsoid(ReferenceEllipsoids.getEllipsoid("WGS84"));
            }
            mTmProjection.mLon0 = grad2rad(zone * 6 - 183);
            mTmProjection.mFE = 500000;
            return mTmProjection.xy2ll(E, N);
        }

        /// <summary>
        /// lat and lon are in degrees, while lat0 and lon0 must already be radians. The result adds
        /// odd powers of A (longitude offset times cos lat) to the easting and even powers to the
        /// northing, with T = tan² lat and ny2 = e′² cos² lat.
        /// </summary>
        public virtual double[] ll2xy(double FE, double FN, double lat0, double lon0, double lat, double lon)
        
        {
            if (mEllipsoid == null)
            {
                throw new System.Exception("No reference Ellipsoid specified!");
            }
            double img_x, img_y;
            double a = mEllipsoid.radius;
            double eccsq = mEllipsoid.eccsq;
            double e2 = eccsq / (1 - eccsq);
            lat = grad2rad(lat);
            lon = grad2rad(lon);
            double sin_lat = Math.Sin(lat);
            double cos_lat = Math.Cos(lat);
            double tan_lat = Math.Tan(lat);
            double k0 = K0;
            double A = (lon - lon0) * cos_lat;
            double ny2 = (eccsq / (1 - eccsq)) * p2(cos_lat);
            double T = p2(tan_lat);
            double N = a / Math.Sqrt(1 - eccsq * p2(sin_lat));
            double M = calcM(lat);
            double M0 = calcM(lat0);
            double easting = FE + k0 * N * (A + (1 - T + ny2) * p3(A) / 6 + (5 - 18 * T + p2(T) + 72 * ny2 - 58 * e2) * p5(A) / 120);
            double northing = FN + k0 * (M - M0 + N * tan_lat * (p2(A) / 2 + (5 - T + 9 * ny2 + 4 * p2(ny2)) * p4(A) / 24 + (61 - 58 * T + p2(T) + 600 * ny2 - 330 * e2) * p6(A) / 720));
            img_x = easting;
            img_y = northing;
            return new double[]{
					img_x,
					img_y
				};
        }

        /// <summary>
        /// Projects with the instance's own origin and offsets; findParametersOneTurn relies on
        /// this after changing mLon0.
        /// </summary>
        public override double[] ll2xy(double lat, double lon)
        
        {
            if (mEllipsoid == null)
            {
                throw new System.Exception("No reference Ellipsoid specified!");
            }
            return ll2xy(mFE, mFN, mLat0, mLon0, lat, lon);
        }

        /// <summary>
        /// Inverts ll2xy. It turns the northing into a meridian distance M, divides by a·m_factor1
        /// (recomputed inline) to get mi, and uses a series in n to reach the footpoint latitude
        /// latitude_f1. It then corrects latitude and longitude with powers of D, the scaled
        /// easting offset. The output is in degrees.
        /// </summary>
        public override double[] xy2ll(double E, double N)
        
        {
            if (mEllipsoid == null)
            {
                throw new System.Exception("No reference Ellipsoid specified!");
            }
            double latitude, longitude;
            double a = mEllipsoid.radius;
            double eccsq = mEllipsoid.eccsq;
            double eccsq2 = p2(eccsq);
            double eccsq3 = eccsq2 * eccsq;
            double e2 = eccsq / (1 - eccsq);
            double FE = mFE;
            double FN = mFN;
            double M0 = calcM(mLat0);
            double n = (1 - Math.Sqrt(1 - eccsq)) / (1 + Math.Sqrt(1 - eccsq));
            double n2 = p2(n);
            double n3 = p2(n) * n;
            double n4 = p3(n) * n;
            double M = M0 + (N - FN) / K0;
            double mi = M / (a * (1 - eccsq / 4 - 3 * eccsq2 / 64 - 5 * eccsq3 / 256));
            double latitude_f1 = mi + (3 * n / 2 - 27 * n3 / 32) * Math.Sin(2.0 * mi) + (21 * n2 / 16 - 55 * n4 / 32) * Math.Sin(4 * mi) + 151 * n3 / 96 * Math.Sin(6 * mi) + 1097 * n4 / 512 * Math.Sin(8 * mi);
            double sin_latf = Math.Sin(latitude_f1);
            double cos_latf = Math.Cos(latitude_f1);
            double tan_latf = Math.Tan(latitude_f1);
            double sin_latf2 = p2(sin_latf);
            double W = 1 - eccsq * sin_latf2;
            double Nf = a / Math.Sqrt(W);
            double r = a * (1 - eccsq) / Math.Sqrt(p3(W));
            double ny2 = e2 * p2(cos_latf);
            double tan_latf2 = p2(tan_latf);
            double D = (E - FE) / (Nf * K0);
            latitude = latitude_f1 - (Nf * tan_latf / r) * (p2(D) / 2 - (5 + 3 * tan_latf2 + 10 * ny2 - 4 * p2(ny2) - 9 * e2) * p4(D) / 24 + (61 + 90 * tan_latf2 + 298 * ny2 - 3 * p2(ny2) - 252 * e2 + 45 * p2(tan_latf2)) * p6(D) / 720);
            longitude = mLon0 + (D - (1 + ny2 + 2 * tan_latf2) * p3(D) / 6 + (5 - 2 * ny2 + 28 * tan_latf2 - 3 * p2(ny2) + 8 * e2 + 24 * p2(tan_latf2)) * p5(D) / 120) / cos_latf;
            latitude = rad2grad(latitude);
            longitude = rad2grad(longitude);
            return new double[]{
					latitude,
					longitude
				};
        }

        /// <summary>
        /// Column letters for 100 km eastings 1–8, chosen by zone % 3: remainder 0 uses S–Z, 1 uses
        /// A–H, and 2 uses J–R without O.
        /// </summary>
        public static char[][] CharactersEsting = 
            {
               new char[]{'S','T','U','V','W','X','Y','Z'},
               new char[]{'A','B','C','D','E','F','G','H'},
               new char[]{'J','K','L','M','N','P','Q','R'}
            };
        
        public static char[] CharactersNorthing = { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'J', 'K', 'L', 'M', 'N', 'P', 'Q', 'R', 'S', 'T', 'U', 'V' };

    }
}
