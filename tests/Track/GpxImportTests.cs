using System;
using System.IO;
using pelvabex.track;
using pelvabex.track.importexport;
using Xunit;

namespace Tests.Track
{
    /// <summary>A .gpx file chosen in the track list, read as the list's load task reads it, and written again as GPX.</summary>
    public class GpxImportTests : IDisposable
    {
        private readonly string mRoot = Path.Combine(Path.GetTempPath(), "gpx-tests-" + Guid.NewGuid().ToString("N"));

        public GpxImportTests()
        {
            Directory.CreateDirectory(Path.Combine(mRoot, "files", "root1", "tracks"));
            Environment.SetEnvironmentVariable("JAVAME_ROOT", mRoot);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("JAVAME_ROOT", null);
            Directory.Delete(mRoot, true);
        }

        /// <summary>
        /// Point i lies at latitude 47.0 + i·0.001 and longitude 11.0, timed 07:(10+i):00Z. For
        /// example, i = 5 gives 47.005 at 07:15. The invariant culture keeps the decimal point in
        /// the XML.
        /// </summary>
        private static string trkpt(int i, int ele)
        {
            return "<trkpt lat=\"" + (47.0 + i * 0.001).ToString(System.Globalization.CultureInfo.InvariantCulture)
                + "\" lon=\"11.0\"><ele>" + ele + "</ele><time>2011-03-13T07:" + (10 + i) + ":00Z</time></trkpt>";
        }

        [Fact]
        public void GpxOpensWithPointsSegmentsElevationsAndWaypointsAndIsWrittenAgain()
        {
            // The first track holds points 0–2 and 5–6 in two segments, the second track points
            // 7–8; the waypoint sits apart at 47.002, 11.001.
            File.WriteAllText(Path.Combine(mRoot, "files", "root1", "tracks", "tour.gpx"),
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<gpx xmlns=\"http://www.topografix.com/GPX/1/1\" version=\"1.1\">\n"
                + "<wpt lat=\"47.002\" lon=\"11.001\"><ele>640</ele><time>2011-03-13T07:20:00Z</time><name>Hütte</name><desc>Einkehr</desc></wpt>\n"
                + "<trk><name>Aufstieg</name><trkseg>" + trkpt(0, 600) + trkpt(1, 610) + trkpt(2, 620) + "</trkseg>\n"
                + "<trkseg>" + trkpt(5, 650) + trkpt(6, 660) + "</trkseg></trk>\n"
                + "<trk><name>Abstieg</name><trkseg>" + trkpt(7, 600) + trkpt(8, 590) + "</trkseg></trk>\n</gpx>\n");

            // The task is only initialised here; the track it loaded is read from its track field.
            TrackManagementDialog.LoadTrackTask task = new TrackManagementDialog.LoadTrackTask(false, "file:///root1/tracks/tour.gpx", 0, null, null);
            task.init();
            pelvabex.track.Track track = task.track;
            // 5 is the first track only: 3 points plus 2.
            Assert.Equal(5, track.getTrackPointCount());
            Assert.Equal(2, track.mTrackData.mSegmentCounter);
            // Index 3 is point 5, the first of the second segment, so it carries the separator.
            Assert.True(track.getTrackPoint(3).isNewSegmentSeparator());
            Assert.Equal(620f, track.getTrackPoint(2).getAltitude());
            // 2011-03-13T07:10:00Z
            Assert.Equal(1300000200L, track.getTrackPoint(0).mTimeStamp);
            // two segments of 2 and 1 minutes; the gap between them does not count
            Assert.Equal(180, track.mTrackStatistic.getTrackDurationSeconds());
            // Three steps of 0.001° latitude, about 111 m each, give about 333 m, which lies in
            // 300–360. The step across the segment gap is not added.
            Assert.InRange(track.mTrackStatistic.getTrackLength(), 300f, 360f);
            Assert.Equal("Aufstieg", track.getPrintName());
            Assert.Equal(1, track.getWayPoints().size());
            // The waypoint's name and description are joined with " - ".
            Assert.Equal("Hütte - Einkehr", track.getWayPoint(0).getMetaInfoText());
            Assert.Equal(640f, track.getWayPoint(0).getAltitude());

            // "tour#2.gpx" names the second track of the file
            pelvabex.track.Track second = new pelvabex.track.Track("file:///root1/tracks/tour#2.gpx");
            // Only the second track's two points and its own name are loaded.
            Assert.Equal(2, second.getTrackPointCount());
            Assert.Equal("Abstieg", second.getPrintName());

            java.io.ByteArrayOutputStream gpx = new java.io.ByteArrayOutputStream();
            // The export goes to memory and is written as again.gpx. Reopening it checks that the
            // segment break, last timestamp, altitude, name and waypoint all survive.
            new TrackExporterGpx().saveToGPXStream(track, gpx);
            File.WriteAllBytes(Path.Combine(mRoot, "files", "root1", "tracks", "again.gpx"), gpx.toByteArray());
            pelvabex.track.Track again = new pelvabex.track.Track("file:///root1/tracks/again.gpx");
            Assert.Equal(5, again.getTrackPointCount());
            Assert.Equal(2, again.mTrackData.mSegmentCounter);
            Assert.Equal(track.getTrackPoint(4).mTimeStamp, again.getTrackPoint(4).mTimeStamp);
            Assert.Equal(660f, again.getTrackPoint(4).getAltitude());
            Assert.Equal("Aufstieg", again.getPrintName());
            Assert.Equal("Hütte - Einkehr", again.getWayPoint(0).getMetaInfoText());
        }

        [Fact]
        public void ANameWithAnAmpersandIsExportedAsGpxThatOpensAgain()
        {
            // A track built in memory from three unnamed points 0.001° apart.
            pelvabex.track.Track track = new pelvabex.track.Track(false, "file:///root1/tracks/tal.trk");
            for (int i = 0; i < 3; i++)
            {
                track.addTrackPoint(new TrackPoint(new pelvabex.location.Coordinate(47.0 + i * 0.001, 11.0, 600), null, null));
            }
            track.setPrintName("Berg & Tal");

            java.io.ByteArrayOutputStream gpx = new java.io.ByteArrayOutputStream();
            new TrackExporterGpx().saveToGPXStream(track, gpx);
            File.WriteAllBytes(Path.Combine(mRoot, "files", "root1", "tracks", "tal.gpx"), gpx.toByteArray());
            // Getting "Berg & Tal" back shows the "&" went through the GPX XML and was read back
            // as the same character.
            pelvabex.track.Track again = new pelvabex.track.Track("file:///root1/tracks/tal.gpx");
            Assert.Equal(3, again.getTrackPointCount());
            Assert.Equal("Berg & Tal", again.getPrintName());
        }
    }
}
