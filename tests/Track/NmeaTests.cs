/*
 * Checks how ProtocolHandler parses NMEA 0183 sentences: the signs of southern and western
 * positions, checksum failures counted in mChecksumCounter, and fixes read from a stream that
 * mixes RMC and GSV sentences. Every sentence is built by sentence(), which appends a correct
 * checksum, so a test breaks only the checksum it means to break.
 */
using pelvabex.protocol.nmea0183;
using Xunit;

namespace Tests.Track
{
    /// <summary>NMEA sentences parsed into positions by the program's ProtocolHandler.</summary>
    public class NmeaTests
    {
        private static string sentence(string body)
        {
            // The NMEA checksum is the XOR of every character between '$' and '*', written as two
            // upper-case hex digits.
            int cs = 0;
            foreach (char c in body)
            {
                cs ^= c;
            }
            return "$" + body + "*" + cs.ToString("X2");
        }

        [Fact]
        public void SouthWestAndBadChecksum()
        {
            ProtocolHandler handler = new ProtocolHandler();
            SentenceBase s = handler.readSentence(new string[] { sentence("GPRMC,010203,A,3351.000,S,07038.000,W,0.0,0.0,010120,,") });
            // 3351.000 S means 33 degrees 51 minutes south, giving -(33 + 51/60) = -33.85; W makes
            // the longitude negative in the same way.
            Assert.Equal(-(33 + 51.0 / 60), s.getLocation().getLatitude(), 4);
            Assert.Equal(-(70 + 38.0 / 60), s.getLocation().getLongitude(), 4);

            string bad = sentence("GPRMC,010203,A,1000.000,N,01000.000,E,0.0,0.0,010120,,");
            // The two checksum digits are replaced with "00", so the sentence fails its check and
            // the counter becomes 1.
            bad = bad.Substring(0, bad.Length - 2) + "00";
            handler.readSentence(new string[] { bad });
            Assert.Equal(1, handler.mChecksumCounter);
        }

        [Fact]
        public void EachGpsReadingWaitsForAFixParsedAfterTheLastOne()
        {
            string gsv = sentence("GPGSV,1,1,01,01,40,083,46") + "\r\n";
            string text = sentence("GPRMC,010203,A,1000.000,N,01000.000,E,0.0,0.0,010120,,") + "\r\n" + gsv + gsv + gsv +
                sentence("GPRMC,010204,A,2000.000,N,01000.000,E,0.0,0.0,010120,,") + "\r\n" + gsv + gsv + gsv + gsv + gsv;
            ProtocolHandler handler = new ProtocolHandler();
            handler.setInputStream(new java.io.ByteArrayInputStream(System.Text.Encoding.ASCII.GetBytes(text)));
            // The first call returns the first RMC (1000.000 N = 10.0 degrees). The second call
            // passes over the GSV lines and returns the later RMC at 20.0 degrees, marked as a new
            // fix.
            Assert.Equal(10.0, ((SentenceBase)handler.readGpsInformation()).getLocation().getLatitude(), 4);
            SentenceBase next = (SentenceBase)handler.readGpsInformation();
            Assert.True(next.isNewGpRmc());
            Assert.Equal(20.0, next.getLocation().getLatitude(), 4);
        }

        [Fact]
        public void ATruncatedChecksumIsCountedAndTheNextSentenceIsRead()
        {
            ProtocolHandler handler = new ProtocolHandler();
            string cut = sentence("GPRMC,010203,A,1000.000,N,01000.000,E,0.0,0.0,010120,,");
            // A checksum with one digit cut off is also counted as a failure, and the handler
            // still parses the next complete sentence: 4716.152 N gives 47 + 16.152/60 ≈ 47.2692.
            handler.readSentence(new string[] { cut.Substring(0, cut.Length - 1) });
            Assert.Equal(1, handler.mChecksumCounter);

            SentenceBase s = handler.readSentence(new string[] { sentence("GPRMC,010203,A,4716.152,N,01124.246,E,0.0,0.0,010120,,") });
            Assert.Equal(47 + 16.152 / 60, s.getLocation().getLatitude(), 4);
        }
    }
}
