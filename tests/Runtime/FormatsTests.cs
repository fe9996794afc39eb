/*
 * Tests the program's tar parser, StringHelper.split and the UTF-8 reader and writer. Tar builds
 * small archives in memory. Each file gets a 512-byte header with only its name and octal size,
 * then its data, then zero padding up to the next 512 boundary, and the archive optionally ends
 * with two zero blocks. CollectingTar keeps each file handed to processOneFile by name, so tests
 * can compare contents, see that a folder is not passed on, and see that a stream cut short
 * throws.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using pelvabex.io;
using pelvabex.util;
using Xunit;

namespace Tests.Runtime
{
    /// The program's own readers of its file formats, over the Java runtime replacement.
    public class FormatsTests
    {
        /// <summary>
        /// Reads all fileSize bytes with readFully. An empty file is stored as an empty array.
        /// </summary>
        class CollectingTar : TarStreamParser
        {
            public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
            public override void processOneFile(java.io.DataInputStream is2, string fileName, long fileSize)
            {
                var data = new byte[fileSize];
                is2.readFully(data, 0, data.Length);
                Files[fileName] = data;
            }
        }

        /// <summary>
        /// Puts the name at offset 0 and the size as 11 octal digits at offset 124. For 700 bytes
        /// that is "00000001274". No checksum or type flag is written, so a folder is marked only
        /// by the trailing slash of its name.
        /// </summary>
        static byte[] Header(string name, long size)
        {
            var h = new byte[512];
            Encoding.ASCII.GetBytes(name).CopyTo(h, 0);
            Encoding.ASCII.GetBytes(System.Convert.ToString(size, 8).PadLeft(11, '0')).CopyTo(h, 124);
            return h;
        }

        static byte[] Tar(bool complete, params (string name, byte[] data)[] files)
        {
            var tar = new MemoryStream();
            foreach (var f in files)
            {
                tar.Write(Header(f.name, f.data.Length), 0, 512);
                tar.Write(f.data, 0, f.data.Length);
                // Padding is (512 - len % 512) % 512. For 700 bytes, 700 % 512 = 188, giving 324
                // bytes of padding; 5 bytes get 507; 0 bytes get none.
                tar.Write(new byte[(512 - f.data.Length % 512) % 512], 0, (512 - f.data.Length % 512) % 512);
            }
            // The two zero blocks of 512 bytes end the archive. Without them the parser runs out
            // of input.
            if (complete)
                tar.Write(new byte[1024], 0, 1024);
            return tar.ToArray();
        }

        [Fact]
        public void TarStreamParserHandsOnEveryFileAcrossThePadding()
        {
            // At 700 bytes the file spans two blocks, so the second file begins only after
            // padding.
            var big = new byte[700];
            for (int i = 0; i < big.Length; i++) big[i] = (byte)i;
            var parser = new CollectingTar();
            parser.process(new java.io.ByteArrayInputStream(Tar(true, ("a/big.bin", big), ("small.txt", Encoding.ASCII.GetBytes("hello")))));
            Assert.Equal(big, parser.Files["a/big.bin"]);
            Assert.Equal("hello", Encoding.ASCII.GetString(parser.Files["small.txt"]));
        }

        [Fact]
        public void TarStreamParserGoesOnAfterAnEmptyFileAndAFolder()
        {
            var parser = new CollectingTar();
            parser.process(new java.io.ByteArrayInputStream(Tar(true, ("empty.txt", new byte[0]), ("d/", new byte[0]), ("d/x.txt", Encoding.ASCII.GetBytes("x")))));
            // A zero-length file is still handed on, with no data block of its own.
            Assert.Empty(parser.Files["empty.txt"]);
            Assert.Equal("x", Encoding.ASCII.GetString(parser.Files["d/x.txt"]));
            Assert.False(parser.Files.ContainsKey("d/"));
        }

        [Fact]
        public void TarStreamCutShortAfterAFileNamesTheLastFileRead()
        {
            var parser = new CollectingTar();
            // With the end blocks left off, the exception carries the name of the last file read.
            var e = Assert.Throws<TarStreamParser.TarEofReachedException>(() =>
                parser.process(new java.io.ByteArrayInputStream(Tar(false, ("one.txt", new byte[] { 1, 2, 3 })))));
            Assert.Equal("one.txt", e.mLastReadFile);
            // 100 zero bytes, shorter than one header, give a plain EOFException instead.
            Assert.Throws<java.io.EOFException>(() => new CollectingTar().process(new java.io.ByteArrayInputStream(new byte[100])));
        }

        [Fact]
        public void StringHelperSplitKeepsTheTailInTheLastPart()
        {
            // A limit of 2 leaves the rest of the string, separators included, in the last part;
            // -1 means no limit.
            Assert.Equal(new[] { "a", "b,c" }, StringHelper.split("a,b,c", ',', 2));
            Assert.Equal(new[] { "a", "b", "c" }, StringHelper.split("a,b,c", ',', -1));
            Assert.Equal(new[] { "abc" }, StringHelper.split("abc", ',', 2));
            var parts = new string[2];
            // The array overload fills at most parts.Length entries and returns how many it
            // filled; "z" is not stored.
            Assert.Equal(2, StringHelper.split("x;y;z", ';', parts));
            Assert.Equal(new[] { "x", "y" }, parts);
        }

        [Fact]
        public void Utf8ReaderDecodesWhatTheWriterEncodes()
        {
            string text = "Zürich Straße ÄÖÜ 3000m";
            byte[] bytes = InputStreamReaderUtf8.getBytesUtf8(text);
            // The writer's bytes must equal .NET's UTF-8 encoding of the same text, umlauts and ß
            // included.
            Assert.Equal(Encoding.UTF8.GetBytes(text), bytes);
            Assert.Equal(text, InputStreamReaderUtf8.getStringUtf8(bytes));
            var reader = new InputStreamReaderUtf8(new java.io.ByteArrayInputStream(bytes));
            var sb = new StringBuilder();
            // read returns one char at a time and a negative value at the end.
            for (int c; (c = reader.read()) >= 0; ) sb.Append((char)c);
            Assert.Equal(text, sb.ToString());
        }
    }
}
