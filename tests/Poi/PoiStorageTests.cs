using System;
using System.IO;
using pelvabex.location;
using pelvabex.poi;
using pelvabex.track;
using pelvabex.util;
using Xunit;

namespace Tests.Poi
{
    /// <summary>Global way points stored in the pois folder and read back.</summary>
    public class PoiStorageTests : IDisposable
    {
        private readonly string mRoot = Path.Combine(Path.GetTempPath(), "poi-tests-" + Guid.NewGuid().ToString("N"));

        public PoiStorageTests()
        {
            Directory.CreateDirectory(Path.Combine(mRoot, "files", "root1", "pois"));
            Environment.SetEnvironmentVariable("JAVAME_ROOT", mRoot);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("JAVAME_ROOT", null);
            Directory.Delete(mRoot, true);
        }

        [Fact]
        public void WaypointsAreStoredFoundByDistanceAndRemoved()
        {
            const string dir = "file:///root1/pois/";
            PoiStorage storage = new PoiStorage(dir);
            // The query point is 0.001° of latitude away, roughly 111 m. The point at 48, 12 is a
            // degree off in both directions, far beyond 10000.
            TrackPoint near = new TrackPoint(new Coordinate(47.0, 11.0, 0), "Gipfel", null);
            storage.storePoi(near);
            storage.storePoi(new TrackPoint(new Coordinate(48.0, 12.0, 0), "Weit weg", null));

            // A new storage reads what the first one wrote, so this checks the stored files rather
            // than memory.
            PoiStorage again = new PoiStorage(dir);
            VectorNS found = new VectorNS();
            again.getPois(new Coordinate(47.001, 11.0, 0), 10000, found);
            Assert.Equal(1, found.size());
            Assert.Equal("Gipfel", ((TrackPoint)found.elementAt(0)).getMetaInfoText());
            // Moving the centre a further 0.001° is expected not to need a reload.
            Assert.False(again.requiresReload(new Coordinate(47.002, 11.0, 0)));

            // A new TrackPoint with the same coordinate and name is enough to match; it is not the
            // stored object.
            Assert.True(again.removePoi(new TrackPoint(new Coordinate(47.0, 11.0, 0), "Gipfel", null)));
            VectorNS after = new VectorNS();
            // With a null centre, the point at 48, 12 is returned too, so no distance filter
            // applies.
            new PoiStorage(dir).getPois(null, 10000, after);
            Assert.Equal(1, after.size());
            Assert.Equal("Weit weg", ((TrackPoint)after.elementAt(0)).getMetaInfoText());
        }
    }
}
