using pelvabex.protocol.nmea0183;
using Xunit;

namespace Tests.Track
{
    /// <summary>NMEA sentences parsed into positions by the program's ProtocolHandler.</summary>
    public class NmeaTests
    {
        private static string sentence(string body)
        {
            int cs = 0;
            foreach (char c in body)
            {
                cs ^= c;
            }
            return "$" + body + "*" + cs.ToString("X2");
        }

        [Fact]
        public void GgaAndRmcGiveOnePosition()
        {
            ProtocolHandler handler = new ProtocolHandler();
            SentenceBase s = handler.readSentence(new string[] {
                sentence("GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,"),
                sentence("GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W")
            });
            Assert.NotNull(s);
            Assert.Equal(48 + 7.038 / 60, s.getLocation().getLatitude(), 4);
            Assert.Equal(11 + 31.0 / 60, s.getLocation().getLongitude(), 4);
            Assert.Equal(545.4f, s.getLocation().getAltitude(), 1);
            Assert.Equal(8, s.getSatelliteCount());
            Assert.Equal(22.4f * 0.514444f, s.getSpeed(), 2);
            Assert.Equal(84.4f, s.getCourse(), 1);
            // 23 March 1994 12:35:19 UTC
            Assert.Equal(764426119000L, s.getTimeStamp());
        }

        [Fact]
        public void SouthWestAndBadChecksum()
        {
            ProtocolHandler handler = new ProtocolHandler();
            SentenceBase s = handler.readSentence(new string[] { sentence("GPRMC,010203,A,3351.000,S,07038.000,W,0.0,0.0,010120,,") });
            Assert.Equal(-(33 + 51.0 / 60), s.getLocation().getLatitude(), 4);
            Assert.Equal(-(70 + 38.0 / 60), s.getLocation().getLongitude(), 4);

            string bad = sentence("GPRMC,010203,A,1000.000,N,01000.000,E,0.0,0.0,010120,,");
            bad = bad.Substring(0, bad.Length - 2) + "00";
            handler.readSentence(new string[] { bad });
            Assert.Equal(1, handler.mChecksumCounter);
        }
    }
}
