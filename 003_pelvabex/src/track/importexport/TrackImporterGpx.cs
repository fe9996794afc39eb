namespace pelvabex.track.importexport {
    using Track = pelvabex.track.Track;
    using FileIo = pelvabex.io.FileIo;
    using TrackEntry = pelvabex.history.TrackEntry;
    using Attributes = org.xml.sax.Attributes;
    using IntegerJava = java.lang.IntegerJava;
    using NumberFormatException = java.lang.NumberFormatException;
    using ByteArrayInputStream = java.io.ByteArrayInputStream;

    /// <summary>
    /// Reads a GPX file (1.0 or 1.1) into a track: the points of one trk element with their
    /// elevation and time, each trkseg after the first as a new segment, the track's name, and the
    /// wpt elements of the file as way points. "a#2.gpx" names the second track of a.gpx; a name
    /// without "#n" reads the first track.
    /// </summary>
    public class TrackImporterGpx : AbstractImporter {
        /// <summary>the trk element to read, counted from 1</summary>
        public int mTrackNr = 1;

        /// <summary>trk elements met so far</summary>
        public int mTrackCount;

        public bool mInTrack;

        public bool mInPoint;

        public static bool isGpx(string fileName) {
            return fileName != null && fileName.EndsWith(".gpx", System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fills track from the GPX file that fileName names (with an optional "#n" track number).
        /// </summary>
        public virtual void load(Track track, string fileName) {
            int hash = fileName.indexOf('#');
            int dot = fileName.lastIndexOf('.');
            if (hash > 0 && dot > hash && !FileIo.exists(fileName)) {
                try {
                    mTrackNr = IntegerJava.parseInt(fileName.substring(hash + 1, dot));
                    fileName = TrackEntry.normalizedTrackFilename(fileName);
                }
                catch (NumberFormatException) {
                }
            }
            load(track, new ByteArrayInputStream(FileIo.getFileData(fileName)));
        }

        public override void startElement(string uri, string localName, string qName, Attributes attributes) {
            content = null;
            if ("trk".Equals(qName)) {
                mTrackCount++;
                mInTrack = mTrackCount == mTrackNr;
                if (mInTrack) {
                    startTrack();
                }
            }
            else if ("trkseg".Equals(qName) && mInTrack) {
                onTrackSegmentStart();
            }
            else if ("trkpt".Equals(qName) || "wpt".Equals(qName)) {
                mInPoint = true;
                latitude = attributes.getValue("lat");
                longitude = attributes.getValue("lon");
                altitude = DEFAULT_ALTITUDE;
                time = null;
                name = null;
                description = null;
            }
        }

        public override void endElement(string uri, string localName, string qName) {
            string text = content == null ? null : content.Trim();
            content = null;
            if ("ele".Equals(qName)) {
                altitude = text;
            }
            else if ("time".Equals(qName)) {
                time = text;
            }
            else if ("name".Equals(qName)) {
                name = text;
                if (mInTrack && !mInPoint && text != null && text.Length > 0) {
                    trackToFill.setPrintName(text);
                }
            }
            else if ("desc".Equals(qName)) {
                description = text;
            }
            else if ("trkpt".Equals(qName)) {
                mInPoint = false;
                if (mInTrack) {
                    insertTrackPoint(getTrackPoint());
                }
            }
            else if ("wpt".Equals(qName)) {
                mInPoint = false;
                addWaypoint();
            }
            else if ("trk".Equals(qName) && mInTrack) {
                mInTrack = false;
                onTrackEnd();
            }
            else if ("gpx".Equals(qName)) {
                onFileEnd();
            }
        }
    }
}
