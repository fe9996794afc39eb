using System.IO;
using System.Text;
using pelvabex.io;
using Xunit;

namespace Tests.Util
{
    [Collection("JavaMeRoot")]
    public class FileDBTests
    {
        /// <summary>A package as FileDB reads it: count, (name, offset, length) each, then the bytes.</summary>
        private static void writePackage(string file, params string[] nameAndContent)
        {
            // Arguments come in pairs of name and content, so n is half their count.
            int n = nameAndContent.Length / 2;
            var table = new MemoryStream();
            var tw = new java.io.DataOutputStream(new OutputAdapter(table));
            // The table takes 4 bytes for the count, then for each entry 2 bytes of writeUTF
            // length, the name bytes and two 4-byte ints. One entry "a" gives 4 + 2 + 1 + 8 = 15.
            int tableSize = 4;
            for (int i = 0; i < n; i++)
                tableSize += 2 + Encoding.UTF8.GetByteCount(nameAndContent[2 * i]) + 8;
            tw.writeInt(n);
            // Contents start right after the table, so the first offset is tableSize and each
            // later one adds the previous length.
            int offset = tableSize;
            for (int i = 0; i < n; i++)
            {
                tw.writeUTF(nameAndContent[2 * i]);
                tw.writeInt(offset);
                int len = Encoding.UTF8.GetByteCount(nameAndContent[2 * i + 1]);
                tw.writeInt(len);
                offset += len;
            }
            // Contents go straight into the MemoryStream after the table bytes, in entry order, to
            // match the offsets written above.
            for (int i = 0; i < n; i++)
            {
                byte[] b = Encoding.UTF8.GetBytes(nameAndContent[2 * i + 1]);
                table.Write(b, 0, b.Length);
            }
            File.WriteAllBytes(file, table.ToArray());
        }

        private class OutputAdapter : java.io.OutputStream
        {
            private readonly Stream mStream;
            public OutputAdapter(Stream s) { mStream = s; }
            /// <summary>
            /// Only the single-byte write is overridden. java.io.OutputStream sends its array
            /// writes through it.
            /// </summary>
            public override void write(int b) { mStream.WriteByte((byte) b); }
        }

        [Fact]
        public void ReadsAFileOutOfAPackageAndItsIndex()
        {
            using (var fx = new FilesFixture())
            {
                Directory.CreateDirectory(Path.Combine(fx.Files, "touren"));
                writePackage(Path.Combine(fx.Files, "touren", "t1.pk"),
                    "@files", "2\n/tour.trk\n/tour.html\n",
                    "tour.trk", "TRACK-DATA",
                    "tour.html", "<b>Tour</b>");

                FileInputStream fis = FileDB.getFile("file:///root1/touren/t1.pk/tour.trk", null, 10);
                Assert.Equal("TRACK-DATA", Encoding.UTF8.GetString(fis.readFully()));
                fis.close();
                Assert.Equal("<b>Tour</b>", Encoding.UTF8.GetString(FileDB.getFile("file:///root1/touren/t1.pk/tour.html", null, 10).readFully()));

                // the index, line by line as NetMapDescriptors reads it
                java.util.Vector lines = FileIo.file2LinesFromEnd("file:///root1/touren/t1.pk/@files", -1);
                // The third line of the index text is /tour.html.
                Assert.Equal("/tour.html", lines.elementAt(2));

                // A name that the package does not list gives null.
                Assert.Null(FileDB.getFile("file:///root1/touren/t1.pk/missing.trk", null, 10));
                // a plain file, and one that is not there
                File.WriteAllText(Path.Combine(fx.Files, "touren", "x.trk"), "PLAIN");
                // A file outside any package is read directly.
                Assert.Equal("PLAIN", Encoding.UTF8.GetString(FileDB.getFile("file:///root1/touren/x.trk", null, 0).readFully()));
                Assert.Null(FileDB.getFile("file:///root1/touren/y.trk", null, 0));
            }
        }
    }
}
