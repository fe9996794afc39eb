using System.IO;
using System.Text;
using javax.microedition.rms;
using pelvabex.db;
using pelvabex.db.bptree;
using pelvabex.io;
using pelvabex.util;
using Tests.Util;
using Xunit;

namespace Tests.Connections
{
    /// The program's settings, files and place index on the phone storage (a fresh JAVAME_ROOT each).
    public class StorageTests
    {
        [Fact]
        public void PropertiesSurviveAReopenOfTheirRecordStore()
        {
            using (new FilesFixture())
            {
                var pm = new PropertyManagerMe("t", "props");
                pm.setProperty("gps source", "1");
                // Setting the same name twice keeps one record, so the four calls leave three
                // records: gps source, mail and the multi-valued recent.
                pm.setProperty("gps source", "2");
                pm.setProperty("mail", "me@home");
                pm.setPropertyMulti("recent", new[] { "a", "b" });

                RecordStore store = RecordStore.openRecordStore("props", false);
                Assert.Equal(3, store.getNumRecords());
                // A raw record that is not in name@value form is added past the manager; the
                // reopen below must still read the three real properties.
                store.addRecord(Encoding.ASCII.GetBytes("broken"), 0, 6);
                store.closeRecordStore();

                var again = new PropertyManagerMe("t", "props");
                Assert.Equal("2", again.getProperty("gps source"));
                Assert.Equal("me@home", again.getProperty("mail"));
                Assert.Equal(new[] { "a", "b" }, again.getPropertyMulti("recent"));
                // a record that is not name@value is dropped from the store
                store = RecordStore.openRecordStore("props", false);
                Assert.Equal(3, store.getNumRecords());
                store.closeRecordStore();
            }
        }

        [Fact]
        public void FileIoWritesAppendsAndReadsBack()
        {
            using (var f = new FilesFixture())
            {
                FileIo.deleteCache();
                string name = "file:///root1/a/b/x.txt";
                FileIo.createDirectoryRecursive("file:///root1/a/b");
                FileIo.data2File(Encoding.ASCII.GetBytes("one"), name);
                // MODE_APPEND adds to the end, giving "one+two"; MODE_WRITE_IF_NOT_EXISTS on the
                // next line leaves the existing file alone, so "lost" never appears.
                new FileIo.DataWriter(name, FileIo.MODE_APPEND, Encoding.ASCII.GetBytes("+two")).process();
                new FileIo.DataWriter(name, FileIo.MODE_WRITE_IF_NOT_EXISTS, Encoding.ASCII.GetBytes("lost")).process();
                // The URL path a/b/x.txt under root1 is checked directly on disk under f.Files,
                // the folder that root1 maps to.
                Assert.Equal("one+two", File.ReadAllText(Path.Combine(f.Files, "a", "b", "x.txt")));
                Assert.Equal("one+two", Encoding.ASCII.GetString(FileIo.file2Data(name)));
                // Writing to an existing file replaces its whole content rather than appending.
                FileIo.data2File(Encoding.ASCII.GetBytes("new"), name);
                Assert.Equal("new", Encoding.ASCII.GetString(FileIo.file2Data(name)));
                Assert.Throws<java.lang.IllegalArgumentException>(() => FileIo.file2Data("file:///root1/a/none.txt"));
            }
        }

        [Fact]
        public void FileIoCopiesRenamesAndDeletesTrees()
        {
            using (var f = new FilesFixture())
            {
                FileIo.deleteCache();
                Directory.CreateDirectory(Path.Combine(f.Files, "t", "sub"));
                File.WriteAllText(Path.Combine(f.Files, "t", "sub", "a.gpx"), "gpx");
                FileIo.copyFile("file:///root1/t/sub/a.gpx", "file:///root1/t/b.gpx");
                // rename takes a bare new name and keeps the folder, so t/b.gpx becomes t/c.gpx.
                FileIo.rename("file:///root1/t/b.gpx", "c.gpx");
                Assert.Equal("gpx", File.ReadAllText(Path.Combine(f.Files, "t", "c.gpx")));
                Assert.False(File.Exists(Path.Combine(f.Files, "t", "b.gpx")));
                // createDirectory returns false for a folder that already exists.
                Assert.False(FileIo.createDirectory("file:///root1/t/sub/"));

                // The folder t is removed with its subfolder and files; the second delete at the
                // end throws WmException because the folder is gone.
                FileIo.delete("file:///root1/t/", false);
                Assert.False(Directory.Exists(Path.Combine(f.Files, "t")));
                Assert.False(FileIo.exists("file:///root1/t/c.gpx"));
                Assert.Throws<WmException>(() => FileIo.delete("file:///root1/t/", false));
            }
        }

        /// <summary>
        /// Writes prev as an int, then items[0] as an int, then each further item: a string with
        /// writeUTF, a byte array as its length followed by its bytes, anything else as an int. For
        /// example, Node(-1, 1, "Matrei", Leaf1, Leaf2) writes -1, 1, the key, then the two leaf
        /// numbers.
        /// </summary>
        static byte[] Node(int prev, params object[] items)
        {
            var bytes = new java.io.ByteArrayOutputStream();
            var d = new java.io.DataOutputStream(bytes);
            d.writeInt(prev);
            d.writeInt((int)items[0]);
            for (int i = 1; i < items.Length; i++)
            {
                if (items[i] is string s) d.writeUTF(s);
                else if (items[i] is byte[] b) { d.writeInt(b.Length); d.write(b, 0, b.Length); }
                else d.writeInt((int)items[i]);
            }
            return bytes.toByteArray();
        }

        /// <summary>
        /// Leaf numbers are shifted left by Protocol.THIRD_LEVELSHIFT; WritePlaces stores these two
        /// leaves as 0/1.bin and 0/2.bin.
        /// </summary>
        private static readonly int Leaf1 = 1 << Protocol.THIRD_LEVELSHIFT, Leaf2 = 2 << Protocol.THIRD_LEVELSHIFT;

        private static byte[] V(string s) => Encoding.ASCII.GetBytes(s);

        /// <summary>The place index "Tirol": a root with keys up to "Matrei" in leaf 1, the rest in the given leaf 2.</summary>
        private static void WritePlaces(string files, byte[] secondLeaf)
        {
            string dir = Path.Combine(files, "places");
            Directory.CreateDirectory(Path.Combine(dir, "0"));
            // X.bin holds the index's properties, read back as Name at the start of the first
            // place-index test.
            File.WriteAllText(Path.Combine(dir, "X.bin"), "Name=Tirol\r\n");
            File.WriteAllBytes(Path.Combine(dir, "0.bin"), Node(-1, 1, "Matrei", Leaf1, Leaf2));
            // Leaf 1 passes Leaf2 as its last value; WritePlaces' callers end leaf 2 with -1.
            File.WriteAllBytes(Path.Combine(dir, "0", "1.bin"), Node(-1, 2, "Innsbruck", V("(47.26;11.39)"), "Matrei", V("(47.0;12.53)"), Leaf2));
            File.WriteAllBytes(Path.Combine(dir, "0", "2.bin"), secondLeaf);
        }

        [Fact]
        public void PlaceIndexFindsAKeyAcrossLeaves()
        {
            using (var f = new FilesFixture())
            {
                FileRecordStore.initStatic();
                WritePlaces(f.Files, Node(Leaf1, 3, "Mayrhofen", V("(47.16;11.86)"), "Otztal", V("(47.10;10.86)"), "Zell", V("(47.23;11.88)"), -1));
                try
                {
                    // The prefix "Ma" matches Matrei, the last key of leaf 1, and Mayrhofen, the
                    // first key of leaf 2, so the enumeration crosses into the second leaf and
                    // stops before Otztal.
                    FileRecordEnumeration e = FileRecordEnumerationFactory.create("file:///root1/places/", "Ma");
                    Assert.Equal("Tirol", FileRecordStore.open("file:///root1/places/").getProperty("Name"));
                    Assert.Equal("Matrei", e.getNextRecord().getKey());
                    FileRecord second = e.getNextRecord();
                    Assert.Equal("Mayrhofen", second.getKey());
                    Assert.Equal("(47.16;11.86)", Encoding.ASCII.GetString(second.getValue()));
                    Assert.False(e.hasNextElement());
                    // A prefix that sorts after every stored key yields no record.
                    Assert.False(FileRecordEnumerationFactory.create("file:///root1/places/", "Zz").hasNextElement());
                    // the stored keys are written without umlauts
                    Assert.Equal("Otztal", FileRecordEnumerationFactory.create("file:///root1/places/", "Ötz").getNextRecord().getKey());
                }
                finally
                {
                    FileRecordStore.initStatic();
                }
            }
        }

        [Fact]
        public void PlaceIndexReadsALeafOfOneRecord()
        {
            using (var f = new FilesFixture())
            {
                FileRecordStore.initStatic();
                // the last leaf holds a single place, then its (empty) next pointer
                WritePlaces(f.Files, Node(Leaf1, 1, "Zell", V("(47.23;11.88)"), -1));
                try
                {
                    // "Ze" finds Zell as the only record of the second leaf.
                    FileRecordEnumeration e = FileRecordEnumerationFactory.create("file:///root1/places/", "Ze");
                    FileRecord zell = e.getNextRecord();
                    Assert.Equal("Zell", zell.getKey());
                    Assert.Equal("(47.23;11.88)", Encoding.ASCII.GetString(zell.getValue()));
                    Assert.False(e.hasNextElement());
                }
                finally
                {
                    FileRecordStore.initStatic();
                }
            }
        }
    }
}
