/*
 * Tests that build a track point by point, save it as a .trk file under a temporary JAVAME_ROOT,
 * read it back with the file-name constructor, and compare its points, waypoints, name and
 * recomputed statistics. The constructor creates the root with its files/root1/tracks folder and
 * sets JAVAME_ROOT before any test body runs. Dispose undoes both. The second test records with a
 * pause and checks that the time between the two segments is left out of the duration.
 */
using System;
using System.IO;
using pelvabex.location;
using pelvabex.track;
using Xunit;

namespace Tests.Track
{
    /// <summary>.trk files written and read back through the program's Track (files under JAVAME_ROOT).</summary>
    public class TrackFileTests : IDisposable
    {
        /// <summary>
        /// A new folder name for each test class instance, so repeated runs do not share files.
        /// </summary>
        private readonly string mRoot = Path.Combine(Path.GetTempPath(), "trk-tests-" + Guid.NewGuid().ToString("N"));

        public TrackFileTests()
        {
            Directory.CreateDirectory(Path.Combine(mRoot, "files", "root1", "tracks"));
            Environment.SetEnvironmentVariable("JAVAME_ROOT", mRoot);
        }

        public void Dispose()
        {
            // The variable is cleared before the folder is removed, so later code does not resolve
            // paths into a deleted root.
            Environment.SetEnvironmentVariable("JAVAME_ROOT", null);
            Directory.Delete(mRoot, true);
        }

        /// <summary>
        /// Places point i 0.001 degree north per step from 47.0 at altitude alt. The time stamp t
        /// counts seconds here, since 11 steps of 60 give the 660 s duration asserted below.
        /// </summary>
        private static TrackPoint point(int i, float alt, long t)
        {
            TrackPoint tp = new TrackPoint(new Coordinate(47.0 + i * 0.001, 11.0, alt), null, null);
            tp.mTimeStamp = t;
            return tp;
        }

        [Fact]
        public void TrackIsSavedAndReadBackWithItsStatistics()
        {
            const string file = "file:///root1/tracks/climb.trk";
            // false makes a track that is not being recorded, unlike the recording track of the
            // next test.
            pelvabex.track.Track track = new pelvabex.track.Track(false, file);
            // 12 points 0.001 degree (about 111 m) apart, climbing 5 m per step, one minute apart
            for (int i = 0; i < 12; i++)
            {
                track.addTrackPoint(point(i, 500 + 5 * i, 1300000000 + 60 * i));
            }
            // A point with meta info text is kept as a waypoint, not a track point, so the track
            // point count stays 12. The text before ';' is the name, and doc= gives the document
            // link.
            track.addTrackPoint(new TrackPoint(new Coordinate(47.003, 11.0005, 520), "Hütte;doc=info.html", null));
            track.setPrintName("Climb");
            track.save(0);

            pelvabex.track.Track back = new pelvabex.track.Track(file);
            Assert.Equal(12, back.getTrackPointCount());
            Assert.Equal(1, back.getWayPoints().size());
            TrackPoint wp = back.getWayPoint(0);
            Assert.Equal("Hütte", wp.getMetaInfoText());
            Assert.Equal("info.html", wp.getMetaInfoDocumentUrl());
            Assert.Equal("Climb", back.getPrintName());
            // The last point is 500 + 5 * 11 = 555 m.
            Assert.Equal(555f, back.getTrackPoint(11).getAltitude());

            // Straight-line length from the first to the last point, 11 steps north with altitude
            // ignored, is accepted within 3 percent either way.
            double expected = new Coordinate(47.0, 11.0, 0).distanceWithoutAltitude(new Coordinate(47.011, 11.0, 0));
            Assert.InRange(back.mTrackStatistic.getTrackLength(), expected * 0.97, expected * 1.03);
            // 11 climbs of 5 m give 55 m. Any gain from 45 to 55 is accepted.
            Assert.InRange(back.mTrackStatistic.mAltitudeGain, 45f, 55f);
            Assert.Equal(0f, back.mTrackStatistic.mAltitudeLoss);
            // 11 intervals of 60 s from the first to the last point.
            Assert.Equal(660, back.mTrackStatistic.getTrackDurationSeconds());
        }

        [Fact]
        public void RecordingWithPauseStartsNewSegmentAndLeavesThePauseOut()
        {
            const string file = "file:///root1/tracks/rec.trk";
            // true starts a recording track, which pause, resume and stop act on.
            pelvabex.track.Track track = new pelvabex.track.Track(true, file);
            for (int i = 0; i < 3; i++)
            {
                track.addTrackPoint(point(i, 600, 1300000000 + 60 * i));
            }
            track.pauseRecording();
            Assert.True(track.getRecordingPausedTimeStamp() > 0);
            // the pause began 100 s ago
            track.mRecordingPausedTimeStamp -= 100000;
            // The pause start was moved back 100000 units, which resume reports as about 100 s.
            // The range of 99 to 101 allows for the clock moving on.
            track.resumeRecording();
            Assert.Equal(0, track.getRecordingPausedTimeStamp());
            Assert.InRange(track.getRecordingPauseDurationSeconds(), 99, 101);

            for (int i = 3; i < 6; i++)
            {
                // Point 3 lands at +780 s, 660 s after point 2 at +120 s.
                track.addTrackPoint(point(i, 600, 1300000000 + 60 * i + 600));
            }
            // The first point added after resume opens the second segment.
            Assert.True(track.getTrackPoint(3).isNewSegmentSeparator());
            track.stopRecording();
            Assert.False(track.isRecordingTrack());

            pelvabex.track.Track back = new pelvabex.track.Track(file);
            Assert.Equal(6, back.getTrackPointCount());
            Assert.Equal(2, back.mTrackData.mSegmentCounter);
            // two segments of 120 s each; the 660 s gap between them does not count
            Assert.Equal(240, back.mTrackStatistic.getTrackDurationSeconds());
        }
    }
}
