/*
 * Exports a track as a GPX 1.1 document. saveGPX turns the track name into a .gpx file name and
 * runs a FileIo__1, whose process override calls saveToGPXStream with the output stream.
 * saveToGPXStream writes the header, then walks the track points. It splits them into trkseg
 * blocks at segment separators and moves every point carrying text into a list of waypoints. Those
 * waypoints, together with the track's own way points, are written as wpt elements after the trk
 * element. Every line is written through println with CRLF endings.
 */
using System;
using java.io;
using pelvabex.io;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.track;
using pelvabex.util;

namespace pelvabex.track.importexport
{
    public class TrackExporterGpx
    {
        /// <summary>
        /// Each line ends in CRLF, whatever the platform's line separator.
        /// </summary>
        public static void println(OutputStreamWriter writer, string str)
        {
            writer.write(str, 0, str.Length);
            writer.write("\r\n", 0, 2);
        }

        /// <summary>
        /// The ampersand is replaced first so the entities added afterwards are not escaped again:
        /// "a&lt;b&amp;c" becomes "a&amp;lt;b&amp;amp;c". Null passes through unchanged.
        /// </summary>
        private static string xmlEscape(string s)
        {
            if (s == null)
            {
                return s;
            }
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>
        /// Track points are wrapped in one trkseg block, which is written even when points is
        /// empty. Waypoints are written without a wrapper.
        /// </summary>
        public virtual void gpxWritePoints(OutputStreamWriter pstream, VectorNS points, bool is_track, bool hasAlt)
        {
            string tag = (is_track ? "trkpt" : "wpt");
            if (is_track)
            {
                println(pstream, "   <trkseg>");
            }
            for (int i = 0; i < points.elementCount; i++)
            {
                TrackPoint p = (TrackPoint)points.elementAt(i);
                println(pstream, "      <" + tag + " lon=\"" + (p.getLongitude()) + "\" lat=\"" + (p.getLatitude()) + "\">");
                if (hasAlt)
                {
                    println(pstream, "      <ele>" + (p.getAltitude()) + "</ele>");
                }
                // The time is written as the date with "-" separators, then "T", then the time
                // with ":" separators, then "Z".
                string d = DateHelper.date2str(p.getDate(), "-") + "T";
                string t = DateHelper.time2str(p.getDate(), ":") + "Z";
                println(pstream, "      <time>" + d + t + "</time>");
                // A name element is written only for points that have non-empty text.
                if (p.hasMetaInfo() && p.getMetaInfoText().Length > 0)
                {
                    println(pstream, "      <name>" + xmlEscape(p.getMetaInfoText()) + "</name>");
                }
                println(pstream, "      </" + tag + ">");
            }
            if (is_track)
            {
                println(pstream, "   </trkseg>");
            }
        }

        public virtual void saveToGPXStream(Track track, OutputStream ostream)
        {
            // Locking on the exporter keeps two exports through the same instance from running at
            // once.
            lock (this)
            {
                // A previewed track is refused with a RuntimeException before anything is written.
                if (track.isPreviewed())
                {
                    throw new java.lang.RuntimeException(StringTable.mError_0088);
                }

                // The writer's encoding matches the UTF-8 declared in the XML header.
                OutputStreamWriter pstream = new OutputStreamWriter(ostream, "UTF-8");
                TrackData td = track.mTrackData;
                int last = td.mPoints.elementCount;
                int first = 0;

                println(pstream, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                println(pstream, "<gpx xmlns=\"http://www.topografix.com/GPX/1/1\""
                                     + " creator=\"ape@map\" version=\"1.1\""
                                     + " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\""
                                     + " xmlns:dklgpx=\"http://na.na.na/GPX/1/1\""
                                     + " xsi:schemaLocation=\"http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd\">");
                println(pstream, "<metadata>");
                println(pstream, "   <name>ape@map my Phone my Guide</name>");
                println(pstream, "</metadata>");
                println(pstream, "<trk>");
                println(pstream, "   <name>" + xmlEscape(track.getPrintName()) + "</name>");

                VectorNS track_points = new VectorNS();
                VectorNS metapoints = new VectorNS();
                bool hasAlt = track.containsAltitudeInfo();

                for (int i = first; i < last; i++)
                {
                    TrackPoint point = (TrackPoint)td.mPoints.elementAt(i);

                    // A separator point first writes out the segment collected so far. A copy of
                    // it (position and time), without text, then starts the next segment. If the
                    // separator is the very first point, an empty segment is written.
                    if (point.isNewSegmentSeparator())
                    {
                        gpxWritePoints(pstream, track_points, true, hasAlt);
                        track_points.clear();

                        TrackPoint p = new TrackPoint(point, null, null);
                        track_points.addElement(p);
                    }
                    else if (point.hasMetaInfo() && point.getMetaInfoText().Length > 0)
                    {
                        metapoints.addElement(point);
                    }
                    else
                    {
                        track_points.addElement(point);
                    }
                }

                // The track's own way points join the named points.
                for (int i = 0; i < td.mWaypoints.size(); i++)
                {
                    metapoints.addElement(td.mWaypoints.elementAt(i));
                }

                // The last open segment is always written, even if it is empty.
                gpxWritePoints(pstream, track_points, true, hasAlt);
                println(pstream, "</trk>");
                // Named points are written outside the trk element, after it closes.
                gpxWritePoints(pstream, metapoints, false, hasAlt);

                println(pstream, "</gpx>");
                // Closing the writer flushes the buffered text and also closes the stream passed
                // in.
                pstream.close();
            }
        }

        /// <summary>
        /// Adapts the export to FileIo. It keeps the track and exporter so that process can write
        /// the track to the stream FileIo supplies. The constructors pass their leading arguments
        /// unchanged to the base.
        /// </summary>
        public class FileIo__1 : pelvabex.io.FileIo
        {
            private Track track;
            private TrackExporterGpx outerInstance;

            public FileIo__1(string p0, Track track, TrackExporterGpx outerInstance)
                : base(p0)
            {
                this.track = track;
                this.outerInstance = outerInstance;
            }

            public FileIo__1(string p0, int p1, Track track, TrackExporterGpx outerInstance)
                : base(p0, p1)
            {
                this.track = track;
                this.outerInstance = outerInstance;
            }

            public FileIo__1(string p0, int p1, int p2, Track track, TrackExporterGpx outerInstance)
                : base(p0, p1, p2)
            {
                this.track = track;
                this.outerInstance = outerInstance;
            }

            public FileIo__1(string p0, int p1, object p2, Track track, TrackExporterGpx outerInstance)
                : base(p0, p1, p2)
            {
                this.track = track;
                this.outerInstance = outerInstance;
            }

            /// <summary>
            /// The input stream and context are ignored. Only the output stream is used.
            /// </summary>
            public override void process(InputStream istream, OutputStream ostream, object context)
            {
                outerInstance.saveToGPXStream(track, ostream);
            }
        }

        /// <summary>
        /// Behaves like FileIo__1: process writes the held track with saveToGPXStream.
        /// </summary>
        public class FileIo__2 : pelvabex.io.FileIo
        {
            private Track track;
            private TrackExporterGpx outerInstance;

            public FileIo__2(string p0, Track track, TrackExporterGpx outerInstance)
                : base(p0)
            {
                this.track = track;
                this.outerInstance = outerInstance;
            }

            public FileIo__2(string p0, int p1, Track track, TrackExporterGpx outerInstance)
                : base(p0, p1)
            {
                this.track = track;
                this.outerInstance = outerInstance;
            }

            public FileIo__2(string p0, int p1, int p2, Track track, TrackExporterGpx outerInstance)
                : base(p0, p1, p2)
            {
                this.track = track;
                this.outerInstance = outerInstance;
            }

            public FileIo__2(string p0, int p1, object p2, Track track, TrackExporterGpx outerInstance)
                : base(p0, p1, p2)
            {
                this.track = track;
                this.outerInstance = outerInstance;
            }

            public override void process(InputStream istream, OutputStream ostream, object context)
            {
                outerInstance.saveToGPXStream(track, ostream);
            }
        }

        public virtual void saveGPX(Track track)
        {
            TrackExporterGpx This = this;
            string filename = track.getName();
            // Tracks whose name contains ".pk" cannot be exported, and an exception is thrown.
            if (filename.IndexOf(".pk", StringComparison.Ordinal) != -1)
            {
                throw new Exception("Touren sind nicht speicherbar!");
            }

            // A track without points produces no file and raises no error.
            if (track.getPointCount() > 0)
            {
                // The file name is the track name with its extension removed by FileIo.removeExt,
                // plus ".gpx".
                new FileIo__1(FileIo.removeExt(filename) + ".gpx", 3, track, This).process();
            }
        }
    }
}
