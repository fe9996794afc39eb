/*
 * Base SAX handler that builds a Track from an XML stream by collecting element text and string
 * fields, then turning them into TrackPoints and waypoints. load stores the target track and runs
 * the parser with this object as handler, so all callbacks happen inside that call. Derived
 * handlers are expected to fill latitude, longitude, altitude, time, name and description before
 * calling getTrackPoint or addWaypoint. onTrackStart must run before onTrackSegmentStart,
 * getTrackPoint or insertTrackPoint, since those dereference trackData. getTrackPoint only builds
 * a point; insertTrackPoint is what adds it to the track.
 */
namespace pelvabex.track.importexport {
    using Track = pelvabex.track.Track;
    using TrackPoint = pelvabex.track.TrackPoint;
    using TrackPointMetaInfo = pelvabex.track.TrackPointMetaInfo;

    using Coordinate = pelvabex.location.Coordinate;
    using StringHelper = pelvabex.util.StringHelper;
    using DateHelper = pelvabex.util.DateHelper;

    using DefaultHandler = org.xml.sax.helpers.DefaultHandler;
    using StringJava = java.lang.StringJava;
    using SAXParserFactory = javax.xml.parsers.SAXParserFactory;
    using SAXParser = javax.xml.parsers.SAXParser;
    using SAXException = javax.xml.parsers.SAXException;

    using IOException = java.io.IOException;
    using SystemJava = System.SystemJava;
    using ExceptionEx = System.ExceptionEx;
    using IllegalArgumentException = java.lang.IllegalArgumentException;
    using NumberFormatException = java.lang.NumberFormatException;
    using DoubleJava = java.lang.DoubleJava;

    using Date = java.util.Date;
    using Exception = System.Exception;
    using ObjectJava = java.lang.ObjectJava;
    using InputStream = java.io.InputStream;

    public abstract class AbstractImporter : DefaultHandler {
        public const string DEFAULT_ALTITUDE = "0";

        public Track trackToFill;

        /// <summary>
        /// Set by onTrackSegmentStart and cleared once a point in a later segment has been given
        /// the new-segment marker.
        /// </summary>
        public bool mHasNewSegment = false;

        public TrackData trackData;

        /// <summary>
        /// Accumulates character data across characters calls and stays null until the first one;
        /// nothing here resets it, so clearing it between elements is left to callers.
        /// </summary>
        public string content;

        public string name;

        public string description;

        public string category;

        /// <summary>
        /// Raw text parsed by createLocation; all three coordinate strings must be non-null or no
        /// location is produced.
        /// </summary>
        public string latitude;

        public string longitude;

        public string altitude;

        /** the time in the iso format (like xml) */
        public string time;

        public string waypointType;

        /// <summary>
        /// Per-track counters and the last point of the current segment, replaced by onTrackStart
        /// for each track.
        /// </summary>
        public class TrackData : ObjectJava {
            public Track track;
            public int numberOfSegments;
            public TrackPoint lastLocationInCurrentSegment;
            public int numberOfLocations;
            public long importTime;

            public TrackData() {
                initMembers();
            }

            private void initMembers() {
                track = new Track(false, "Trackname");
                numberOfSegments = 0;
                numberOfLocations = 0;
                importTime = SystemJava.currentTimeMillis();
            }
        }


        /// <summary>
        /// SAX may deliver one text node in several chunks, so each chunk is appended rather than
        /// replacing content.
        /// </summary>
        public override void characters(char[] ch, int start, int Length) {
            string text = StringJava.createString(ch, start, Length);
            if (content == null) {
                content = text;
            } else {
                content += text;
            }
        }

        /// <summary>
        /// Parsing is synchronous and drives every callback; an IOException is logged through
        /// handleException and then rethrown, while a SAXException passes through unchanged.
        /// </summary>
        public virtual void load(Track track, InputStream inputStream)
        {
            trackToFill = track;
            SAXParserFactory factory = SAXParserFactory.newInstance();
            SAXParser xr = factory.newSAXParser();

            try
            {
                xr.parse(inputStream,this);
            }
            catch (SAXException e)
            {
                throw e;
            }
            catch (IOException e)
            {
                handleException(e);
                throw e;
            }
        }

        public virtual void onFileEnd() {
        }

        public virtual void startTrack() {
            onTrackStart();
        }

        public virtual void onTrackStart() {
            // The fresh TrackData drops counts from any earlier track, and its placeholder track
            // is swapped for trackToFill.
            trackData = new TrackData();
            trackData.track = trackToFill;
        }

        public virtual void onTrackEnd() {
        }

        public virtual void onTrackSegmentStart() {
            // The segment count decides in insertTrackPoint whether this segment's first point
            // gets a marker.
            trackData.numberOfSegments++;
            mHasNewSegment = true;
            trackData.lastLocationInCurrentSegment = null;
        }

        public virtual void addWaypoint() {
            // Without a time the data is treated as route information and skipped silently instead
            // of raising an error.
            if (time == null) {
                // its a route info, no waypoint
                return;
            }
            TrackPoint tp = createLocation();
            if (tp == null || !tp.isValid()) {
                throw new SAXException(createErrorMessage("Invalid location detected: " + tp));
            }

            // Name and description are joined with " - " to form the waypoint's text.
            string info = StringHelper.concatStrings2(name, description, " - ");
            TrackPoint waypoint = new TrackPoint((Coordinate) tp, info, trackToFill.getName());
            trackToFill.mTrackData.mWaypoints.addElement(waypoint);
        }

        public virtual TrackPoint getTrackPoint() {
            TrackPoint tp = createLocation();
            if (tp == null || !tp.isValid()) {
                throw new SAXException(createErrorMessage("Invalid location detected: " + tp));
            }

            // Records the point as the segment's latest but does not add it to the track.
            trackData.lastLocationInCurrentSegment = tp;
            return tp;
        }

        public virtual void insertTrackPoint(TrackPoint tp) {
            trackData.numberOfLocations++;
            // Example: in the first segment numberOfSegments is 1, so no marker; in the second it
            // is 2, so that segment's first point is tagged and the flag cleared, leaving later
            // points untagged.
            if (mHasNewSegment && trackData.numberOfSegments > 1) {
                tp.mMetaInfo = TrackPointMetaInfo.createCommandMetaInfo("#CMDNewSegment");
                mHasNewSegment = false;
            }
            // Widens the track's bounding corners to include the new point.
            trackToFill.mTrackData.mTopLeft.topleft(tp);
            trackToFill.mTrackData.mBottomRight.bottomright(tp);
            trackToFill.mTrackData.mPoints.addElement(tp);
        }

        /// <summary>
        /// The exception is ignored here; overriding this lets an importer add context such as
        /// position in the file.
        /// </summary>
        public virtual string createErrorMessage(string message, Exception e) {
            return message;
        }

        public virtual string createErrorMessage(string message) {
            return createErrorMessage(message, null);
        }

        public virtual TrackPoint createLocation() {
            // A null result makes getTrackPoint and addWaypoint throw an invalid-location
            // SAXException.
            if (latitude == null || longitude == null || altitude == null) {
                return null;
            }

            double longitudeValue;
            double latitudeValue;
            double altitudeValue;
            try {
                longitudeValue = DoubleJava.parseDouble(longitude);
                latitudeValue = DoubleJava.parseDouble(latitude);
                altitudeValue = DoubleJava.parseDouble(altitude);
            }
            catch (NumberFormatException) {
                throw new SAXException(createErrorMessage(("Unable to parse longitude latitude altitude: " + longitude) + "," + latitude + "," + altitude));
            }

            long timeValue;
            // A missing time gives timestamp 0 instead of failing.
            if (time == null) {
                timeValue = 0L;
            }
            else {
                try {
                    Date date = DateHelper.createDateFromXml(time);
                    // A null date is turned into IllegalArgumentException so it reaches the same
                    // SAXException as a parse failure.
                    if (date == null) {
                        throw new IllegalArgumentException("createDateFromXml()==null");

                    }
                    timeValue = date.getTime();
                }
                catch (IllegalArgumentException e) {
                    throw new SAXException(createErrorMessage(("Unable to parse time: " + time), e));
                }
            }
            return createLocation(latitudeValue, longitudeValue, altitudeValue, timeValue);
        }

        public virtual TrackPoint createLocation(double latitudeValue, double longitudeValue, double altitudeValue, long timeValue) {
            // Altitude is narrowed from double to float for the Coordinate.
            Coordinate tmp = new Coordinate(latitudeValue, longitudeValue, (float) altitudeValue);
            TrackPoint tp = new TrackPoint(tmp, (string)null, (string)null);
            tp.setTimeStamp(timeValue);
            return tp;
        }

        public virtual void handleException(Exception e) {
            ExceptionEx.printStackTrace(e);
        }
    }
}
