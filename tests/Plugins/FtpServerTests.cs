using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using onyx.ftp;
using onyx.ftp.server;
using Xunit;

namespace Tests.Plugins
{
    /// <summary>The program's FTP server (data exchange with a PC) answering Python's ftplib on loopback.</summary>
    public class FtpServerTests : IDisposable
    {
        private readonly string mRoot = Path.Combine(Path.GetTempPath(), "ftp-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string mTracks;

        public FtpServerTests()
        {
            mTracks = Path.Combine(mRoot, "files", "root1", "data", "tracks");
            Directory.CreateDirectory(mTracks);
            Environment.SetEnvironmentVariable("JAVAME_ROOT", mRoot);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("JAVAME_ROOT", null);
            Directory.Delete(mRoot, true);
        }

        /// <summary>
        /// Prints the login and STOR replies as they are, since the test looks for their codes 230
        /// and 226. The LIST, RETR and MISSING results are prefixed. The upload is "&lt;gpx&gt;"
        /// repeated 3000 times, which is 15000 bytes.
        /// </summary>
        private const string Client = @"
import ftplib, io, sys
f = ftplib.FTP()
f.connect('127.0.0.1', int(sys.argv[1]), timeout=20)
print(f.login('pc', 'secret'))
f.cwd('tracks')
lines = []
f.retrlines('LIST', lines.append)
print('LIST ' + '|'.join(lines))
b = io.BytesIO()
f.retrbinary('RETR tour.trk', b.write)
print('RETR ' + b.getvalue().decode())
print(f.storbinary('STOR up.gpx', io.BytesIO(b'<gpx>' * 3000)))
try:
    f.retrbinary('RETR missing.trk', b.write)
except ftplib.error_perm as e:
    print('MISSING ' + str(e))
f.quit()
";

        [Fact]
        public void ListingOneFileShowsOnlyThatFile()
        {
            File.WriteAllText(Path.Combine(mTracks, "tour.trk"), "track data");
            File.WriteAllText(Path.Combine(mTracks, "other.trk"), "other");
            VirtualDirectory dir = new FtpConfig(0, "file:///root1/data").createVirtualDirectory();
            java.io.ByteArrayOutputStream bytes = new java.io.ByteArrayOutputStream();
            java.io.OutputStreamWriter listing = new java.io.OutputStreamWriter(bytes);
            // A path to one file lists just that entry, and printList returns true.
            Assert.True(dir.printList("tracks/tour.trk", listing));
            listing.flush();
            string text = System.Text.Encoding.UTF8.GetString(bytes.toByteArray());
            Assert.Contains("tour.trk", text);
            Assert.DoesNotContain("other.trk", text);
        }

        [Fact]
        public void ClientLogsInListsDownloadsAndUploads()
        {
            File.WriteAllText(Path.Combine(mTracks, "tour.trk"), "track data");
            FtpServer server = new FtpServer();
            server.startAsync(new FtpConfig(0, "file:///root1/data"));
            try
            {
                // Polls getLocalPort for up to about 5 s (100 times 50 ms) until the asynchronous
                // start reports a nonzero port.
                for (int i = 0; i < 100 && server.getLocalPort() == 0; i++) Thread.Sleep(50);

                string script = Path.Combine(mRoot, "client.py");
                File.WriteAllText(script, Client);
                ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + script + "\" " + server.getLocalPort());
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                Process p = Process.Start(psi);
                // stdout and stderr are both redirected and joined, so a failing assertion shows
                // the script's errors too.
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                // Gives the script up to 60 s and uses its output as the assertion message.
                Assert.True(p.WaitForExit(60000), output);

                Assert.Contains("230 ", output);
                // The listing line has fixed permissions, owner and group, and size 10, the length
                // of "track data".
                Assert.Matches(@"LIST -rw------- +1 user group +10 .* tour\.trk", output);
                Assert.Contains("RETR track data", output);
                Assert.Contains("226 ", output);
                // The missing file is refused with 550, which ftplib raises as error_perm.
                Assert.Contains("MISSING 550", output);
                // The upload lands in full, 15000 bytes, in the tracks folder that the client
                // changed into.
                Assert.Equal(15000, new FileInfo(Path.Combine(mTracks, "up.gpx")).Length);
            }
            finally
            {
                // Stops the server even when an assertion fails.
                server.stop();
            }
        }
    }
}
