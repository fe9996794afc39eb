using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using pelvabex.bluetooth;
using pelvabex.gps;
using pelvabex.io;
using pelvabex.location;
using pelvabex.util;
using Tests.Util;
using Xunit;

namespace Tests.Connections
{
    /// The program's GPS receiver and its own HTTP client, on the Bluetooth GPS stand-in and a loopback server.
    public class DeviceTests
    {
        /// <summary>
        /// Collects every non-null location the receiver reports; the list is locked because the
        /// test polls it from its own thread while updates come in.
        /// </summary>
        class Fixes : ILocationListener
        {
            public readonly List<ILocation> Got = new List<ILocation>();
            public void locationUpdated(LocationProvider provider, ILocation location)
            {
                lock (Got) if (location != null) Got.Add(location);
            }
            public int getPriority() { return 0; }
        }

        /// <summary>
        /// Frames an NMEA sentence: the checksum is the XOR of every character between $ and *,
        /// written as two upper-case hex digits, so a body whose characters XOR to 10 ends in
        /// "*0A".
        /// </summary>
        static string Sentence(string body)
        {
            int cs = 0;
            foreach (char c in body) cs ^= c;
            return "$" + body + "*" + cs.ToString("X2") + "\r\n";
        }

        [Fact]
        public void BluetoothGpsGivesPositionsFromGgaAndRmc()
        {
            using (var f = new FilesFixture())
            {
                var nmea = new StringBuilder();
                // s from 10 to 19 gives the times 123510 to 123519, so each GGA and RMC pair
                // shares one time; in NMEA the GGA carries the altitude 545.4 m and the RMC the
                // speed of 22.4 knots.
                for (int s = 10; s < 20; s++)
                {
                    nmea.Append(Sentence("GPGGA,1235" + s + ",4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,"));
                    nmea.Append(Sentence("GPRMC,1235" + s + ",A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W"));
                }
                string file = Path.Combine(f.Root, "track.nmea");
                File.WriteAllText(file, nmea.ToString());
                Environment.SetEnvironmentVariable("JAVAME_NMEA", file);
                // Resets the shared property store and the receiver's static state before the run;
                // the finally block does the same afterwards.
                PropertyManagerMe.mInstance = null;
                GpsReceiver.initStatic();
                var receiver = new GpsReceiver();
                try
                {
                    // the device found by discovery, stored as the program stores the chosen reader
                    var monikers = new GpsReaderMonikerList();
                    BtGpsReaderMoniker.addAllBtGpsReaderMoniker(monikers);
                    Assert.Equal(1, monikers.size());
                    IGpsReader chosen = monikers.elementAt(0).createReader();
                    PropertyManagerMe.getInstance().setProperty(GpsReceiver.mPropertyGpsReader, MyObjectSerializer.doObject2String(chosen));
                    chosen.close();

                    var fixes = new Fixes();
                    receiver.addLocationListener(fixes);
                    receiver.start(GpsReceiver.AUTO);
                    ILocation fix = null;
                    // Polls for up to about six seconds (60 × 100 ms) until some fix has a
                    // position, a positive speed and a positive altitude.
                    for (int i = 0; i < 60 && fix == null; i++)
                    {
                        Thread.Sleep(100);
                        lock (fixes.Got) fix = fixes.Got.Find(l => l.hasLocation() && l.getSpeed() > 0 && l.getLocation().getAltitude() > 0);
                    }
                    Assert.NotNull(fix);
                    // NMEA gives degrees and minutes: 4807.038 is 48 + 7.038/60 ≈ 48.1173 and
                    // 01131.000 is 11 + 31/60 ≈ 11.5167, both compared to 4 decimals.
                    Assert.Equal(48 + 7.038 / 60, fix.getLocation().getLatitude(), 4);
                    Assert.Equal(11 + 31.0 / 60, fix.getLocation().getLongitude(), 4);
                    Assert.Equal(545f, fix.getLocation().getAltitude(), 0);
                    // The RMC speed is in knots and the fix's in metres per second: 22.4 ×
                    // 0.514444 ≈ 11.52.
                    Assert.Equal(22.4f * 0.514444f, fix.getSpeed(), 2);
                    // 23 March 1994 12:35:10-19 UTC
                    Assert.InRange(fix.getTimeStamp(), 764426110000L, 764426119000L);
                    Assert.Equal(LocationProvider.AVAILABLE, receiver.getState());
                }
                finally
                {
                    receiver.stop();
                    Environment.SetEnvironmentVariable("JAVAME_NMEA", null);
                    PropertyManagerMe.mInstance = null;
                    GpsReceiver.initStatic();
                    // mLastState is static as well; zeroing it keeps the AVAILABLE state from
                    // carrying over into another test.
                    LocationProvider.mLastState = 0;
                }
            }
        }

        /// Answers the requests of one connection with the replies in turn; records their heads.
        static Thread Serve(TcpListener server, List<string> requests, params string[] replies)
        {
            var t = new Thread(() =>
            {
                using (TcpClient c = server.AcceptTcpClient())
                {
                    // Stopping the listener after the first accept refuses any second connection,
                    // so the client has to send all its requests on this one.
                    server.Stop();
                    NetworkStream s = c.GetStream();
                    foreach (string reply in replies)
                    {
                        var head = new StringBuilder();
                        while (!head.ToString().EndsWith("\r\n\r\n")) head.Append((char)s.ReadByte());
                        lock (requests) requests.Add(head.ToString());
                        byte[] r = Encoding.ASCII.GetBytes(reply);
                        s.Write(r, 0, r.Length);
                    }
                    // Keeps the socket open for a while after the last reply so the client can
                    // finish reading it.
                    Thread.Sleep(500);
                }
            });
            t.IsBackground = true;
            t.Start();
            return t;
        }

        [Fact]
        public void HttpClientFetchesThroughTheProxyOnOneConnection()
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            Environment.SetEnvironmentVariable("JAVAME_PROXY", "127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
            HttpConnectionEx.initStatic();
            var requests = new List<string>();
            using (new FilesFixture())
            try
            {
                // Three replies in order: a 200 with a 5-byte body and an extra header, a 404 with
                // an empty body, and a 200 whose chunked body of 3 + 2 bytes joins to "abcde".
                Serve(server, requests,
                    "HTTP/1.1 200 OK\r\nContent-Length: 5\r\nFeedbackUrl: /tiles/1.png\r\n\r\nhello",
                    "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n\r\n",
                    "HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\n\r\n3\r\nabc\r\n2\r\nde\r\n0\r\n\r\n");
                HttpConnectionEx http = HttpConnectionEx.getInstance();
                var info = new HttpConnectionEx.ResponseInfo();
                Assert.Equal("hello", Encoding.ASCII.GetString(http.getOrPost("http://tiles.example/tiles/1.png", null, null, info)));
                Assert.True(info.canKeepConnection());
                var e = Assert.Throws<HttpException>(() => http.getOrPost("/missing", null, null, null));
                Assert.Contains("404", e.Message);
                // the same connection stays in use after the error
                Assert.Equal("abcde", Encoding.ASCII.GetString(http.getOrPost("/tiles/2.png", Encoding.ASCII.GetBytes("q=1"), null, null)));

                // Even through the proxy the request line carries only the path, with the host in
                // the Host header; requests[1], the 404 request, is not checked.
                Assert.StartsWith("GET /tiles/1.png HTTP/1.1\r\nHost: tiles.example\r\n", requests[0]);
                Assert.StartsWith("POST /tiles/2.png HTTP/1.1\r\n", requests[2]);
                // 3 is the length of the body "q=1".
                Assert.Contains("Content-Length: 3\r\n", requests[2]);
            }
            finally
            {
                // Resets the client's static state, which was set up under the temporary proxy,
                // before the variable is cleared.
                HttpConnectionEx.initStatic();
                Environment.SetEnvironmentVariable("JAVAME_PROXY", null);
                server.Stop();
            }
        }
    }
}
