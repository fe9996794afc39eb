/*
 * Runs the FileSync plug-in's client once against a local SyncServer whose store folder is the
 * server side. JAVAME_ROOT points the phone's file system at a temporary tree, and JAVAME_PROXY
 * routes the client's connections to the server's port. The test places files on both sides and
 * syncs in both directions. It checks that each file arrived and that a file marked as deleted on
 * the phone is removed on the server.
 */
using System;
using System.IO;
using pelvabex.plugins.FileSync;
using SyncServerStandIn;
using Xunit;

namespace Tests.Plugins
{
    /// <summary>The sync client of the FileSync plug-in against the sync server stand-in, reached through the proxy setting.</summary>
    public class FileSyncTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string mRoot = Path.Combine(Path.GetTempPath(), "sync-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string mLocalTracks;
        private readonly string mStore;
        private readonly SyncServer mServer;

        public FileSyncTests()
        {
            mLocalTracks = Path.Combine(mRoot, "files", "root1", "data", "app", "tracks");
            mStore = Path.Combine(mRoot, "store");
            Directory.CreateDirectory(mLocalTracks);
            Directory.CreateDirectory(Path.Combine(mStore, "tracks"));
            // Port 0 lets the server take a free port, which getPort reads back for the proxy
            // setting.
            mServer = new SyncServer(mStore, 0);
            mServer.start();
            Environment.SetEnvironmentVariable("JAVAME_ROOT", mRoot);
            Environment.SetEnvironmentVariable("JAVAME_PROXY", "127.0.0.1:" + mServer.getPort());
        }

        public void Dispose()
        {
            mServer.stop();
            Environment.SetEnvironmentVariable("JAVAME_PROXY", null);
            Environment.SetEnvironmentVariable("JAVAME_ROOT", null);
            // Deletes the whole temporary tree, both the phone side and the server side.
            Directory.Delete(mRoot, true);
        }

        [Fact]
        public void TracksGoBothWaysAndADeletionIsMirrored()
        {
            File.WriteAllText(Path.Combine(mLocalTracks, "phone.trk"), "recorded on the phone");
            File.WriteAllText(Path.Combine(mStore, "tracks", "web.trk"), "drawn on the web");
            // deleted on the phone (renamed with the mark), still on the server
            File.WriteAllText(Path.Combine(mLocalTracks, "--old.trk"), "old");
            File.WriteAllText(Path.Combine(mStore, "tracks", "old.trk"), "old");

            FileSyncClient client = new FileSyncClient(FileSyncDialog.FileSyncServerUrl, "file:///root1/data/app", "walker", "secret",
                FileSyncClient.SYNC_TRACKS_TOSRV | FileSyncClient.SYNC_TRACKS_TOCLT);
            client.run();

            Assert.Null(client.mLastAsyncResult);
            Assert.Equal("recorded on the phone", File.ReadAllText(Path.Combine(mStore, "tracks", "phone.trk")));
            Assert.Equal("drawn on the web", File.ReadAllText(Path.Combine(mLocalTracks, "web.trk")));
            // The "--" mark on the phone makes the server drop old.trk, and --old.trk is found in
            // its place.
            Assert.False(File.Exists(Path.Combine(mStore, "tracks", "old.trk")));
            Assert.True(File.Exists(Path.Combine(mStore, "tracks", "--old.trk")));
            Assert.Equal(1, client.getLocalModifiedFileCount());
        }
    }
}
