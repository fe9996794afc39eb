/*
 * Builds a routing request from two or more coordinates, fetches it and turns the GPX answer into
 * a Track. getRoute builds the address with createUrl and gives it to a RouteLoader. The loader's
 * process override hands the response stream to a SAX parser with a GpxHandler. The handler
 * appends one point per wpt element to the Track that getRoute created and passed down. A route
 * with no points becomes an IOException.
 */
using System;
using pelvabex.location;
using pelvabex.track;
using pelvabex.util;

namespace onyx.services
{
    /// <summary>
    /// Routing through the online routing service: one GET request with start, via and end points,
    /// the routing mode and the language; the answer is GPX whose wpt elements are the points of the
    /// route, in order.
    /// </summary>
    public class RoutingCloudMade : java.lang.ObjectJava, IRoutingService
    {
        public const string SERVICE_ID = "CloudMade";

        /// <summary>
        /// createUrl appends the points straight after this value, so it has to end with a slash.
        /// </summary>
        public static string BaseUrl = "http://routes.example/api/0.3/";

        public virtual string getRoutingServiceId()
        {
            return SERVICE_ID;
        }

        /// <summary>the route type of the service for a routing mode</summary>
        public static string getRouteType(RoutingMode routingMode)
        {
            if (routingMode == RoutingMode.Bike)
            {
                return "bicycle";
            }
            if (routingMode == RoutingMode.Car)
            {
                return "car";
            }
            // Every mode other than Bike or Car is routed on foot.
            return "foot";
        }

        /// <summary>start,[via,...],end with lat,lon in degrees</summary>
        public static string createUrl(Coordinate[] positions, string langCode, RoutingMode routingMode)
        {
            // This check runs before any request is made, so fewer than two points never reach the
            // network.
            if (positions == null || positions.Length < 2)
            {
                throw new java.lang.IllegalArgumentException("A route needs a start and an end point");
            }
            java.lang.StringBuffer sb = new java.lang.StringBuffer(BaseUrl);
            appendPoint(sb, positions[0]);
            sb.append(",");
            // Only inner points go inside brackets. For start A, via B and C, and end D this gives
            // "A,[B,C],D". Two points give just "A,B".
            if (positions.Length > 2)
            {
                sb.append("[");
                for (int i = 1; i < positions.Length - 1; i++)
                {
                    // The comma goes between via points only, never before the first one.
                    if (i > 1)
                    {
                        sb.append(",");
                    }
                    appendPoint(sb, positions[i]);
                }
                sb.append("],");
            }
            appendPoint(sb, positions[positions.Length - 1]);
            // This ends the address like "…/car.gpx", followed by the optional language query.
            sb.append("/").append(getRouteType(routingMode)).append(".gpx");
            // A null or empty language code leaves out the query part.
            if (langCode != null && langCode.Length > 0)
            {
                sb.append("?lang=").append(langCode);
            }
            return sb.ToString();
        }

        public static void appendPoint(java.lang.StringBuffer sb, Coordinate c)
        {
            // Invariant culture keeps a decimal point, since a decimal comma would clash with the
            // comma separators. The fixed format turns 52.5 into "52.500000".
            sb.append(c.getLatitude().ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture));
            sb.append(",");
            sb.append(c.getLongitude().ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture));
        }

        public virtual Track getRoute(Coordinate[] positions, string langCode, RoutingMode routingMode)
        {
            Track route = new Track(false);
            new RouteLoader(createUrl(positions, langCode, routingMode), route).process();
            // An answer without any wpt element counts as a failure, not as an empty route.
            if (route.getTrackPointCount() == 0)
            {
                throw new java.io.IOException("No route found");
            }
            return route;
        }

        /// <summary>reads the answer of the service into the route</summary>
        public class RouteLoader : pelvabex.io.FileIo
        {
            private readonly Track mRoute;

            public RouteLoader(string url, Track route)
                : base(url)
            {
                mRoute = route;
            }

            public override void process(java.io.InputStream istream, java.io.OutputStream ostream, object context)
            {
                javax.xml.parsers.SAXParserFactory.newInstance().newSAXParser().parse(istream, new GpxHandler(mRoute));
            }
        }

        public class GpxHandler : org.xml.sax.helpers.DefaultHandler
        {
            private readonly Track mRoute;

            public GpxHandler(Track route)
            {
                mRoute = route;
            }

            public override void startElement(string uri, string localName, string qName, org.xml.sax.Attributes attributes)
            {
                // Only the literal qualified name "wpt" matches. Other elements, such as trkpt or
                // rtept, add nothing.
                if ("wpt".Equals(qName))
                {
                    // An unparsable coordinate throws out of the parser, so the route is not
                    // returned.
                    double lat = java.lang.DoubleJava.parseDouble(attributes.getValue("lat"));
                    double lon = java.lang.DoubleJava.parseDouble(attributes.getValue("lon"));
                    // The altitude is left as NOT_SET_F, and the other two fields of the point are
                    // null.
                    mRoute.addTrackPointNativ(new TrackPoint(new Coordinate(lat, lon, Coordinate.NOT_SET_F), null, null));
                }
            }
        }
    }
}
