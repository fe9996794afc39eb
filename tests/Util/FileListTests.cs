/*
 * Tests for FileList. They list a folder tree with relative names, list one folder with its sub
 * folders for the file dialog, and sort that listing by name or by date. They also compare two
 * lists parsed from text to find what a sync must upload, including deletion marks written as a --
 * prefix on the file part of the name.
 */
using System;
using System.IO;
using System.Linq;
using pelvabex.io;
using Xunit;

namespace Tests.Util
{
    [Collection("JavaMeRoot")]
    public class FileListTests
    {
        [Fact]
        public void ListsAFolderToItsDepthAndSortsByNameOrDate()
        {
            using (var fx = new FilesFixture())
            {
                string tracks = Path.Combine(fx.Files, "tracks");
                Directory.CreateDirectory(Path.Combine(tracks, "2010"));
                File.WriteAllText(Path.Combine(tracks, "b.trk"), "b");
                File.WriteAllText(Path.Combine(tracks, "A.trk"), "a");
                File.WriteAllText(Path.Combine(tracks, "2010", "c.trk"), "c");
                // A.trk gets the later date, so newest first puts it before b.trk.
                File.SetLastWriteTimeUtc(Path.Combine(tracks, "b.trk"), new DateTime(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc));
                File.SetLastWriteTimeUtc(Path.Combine(tracks, "A.trk"), new DateTime(2012, 1, 1, 0, 0, 0, DateTimeKind.Utc));

                // the whole tree, files only, names relative to the folder
                var all = new FileList(-1, new[] { "file:///root1/tracks/" });
                // Names are sorted here so the test does not depend on listing order.
                var names = Enumerable.Range(0, all.getFileCount()).Select(i => all.getFile(i).mRealtivFullFileName).OrderBy(n => n).ToArray();
                Assert.Equal(new[] { "2010/c.trk", "A.trk", "b.trk" }, names);
                // Lookup is by relative name. getFileName returns only the last part.
                Assert.Equal("c.trk", all.getFile("2010/c.trk").getFileName());

                // the file dialog's listing: this folder only, folders included, sorted
                // (the order modes start descending; the dialog picks the direction)
                var dir = new FileList(0, new[] { "file:///root1/tracks" }, 1);
                var byName = dir.getEntriesSorted(FileListOrderMode.OrderByName.getAscending(true)).Select(e => e.getFileName()).ToArray();
                Assert.Equal(new[] { "2010", "A.trk", "b.trk" }, byName);
                // Folders are keyed with a trailing slash.
                Assert.True(dir.getFile("2010/").mIsDirectory);
                // the dialog's default: newest first
                var byDate = dir.getEntriesSorted(FileListOrderMode.OrderByChangeDate.getAscending(false)).Where(e => !e.mIsDirectory).Select(e => e.getFileName()).ToArray();
                Assert.Equal(new[] { "A.trk", "b.trk" }, byDate);
            }
        }

        [Fact]
        public void ChangedFilesAndDeletionMarksAsTheSyncReadsThem()
        {
            // One name;time entry per line.
            var local = FileList.fromString("a.trk;2000\n2010/--c.trk;3000\nnew.trk;5000\n");
            var remote = FileList.fromString("a.trk;1000\n2010/c.trk;3000\n");

            // Without times, only names missing on the remote side count. The mark makes
            // 2010/--c.trk differ from 2010/c.trk, and new.trk is new. a.trk exists on both sides
            // and is left out.
            var up = FileList.changedFiles(false, false, local, remote);
            Assert.Equal(new[] { "2010/--c.trk", "new.trk" }, Enumerable.Range(0, up.getFileCount()).Select(i => up.getFile(i).mRealtivFullFileName).ToArray());
            FileList.FileListEntry deleted = up.getFile(0);
            Assert.True(deleted.isDeletedFile());
            // The -- is removed from the file part and the folder is kept.
            Assert.Equal("2010/c.trk", deleted.getUndeletedFileName());

            // with modification times the newer local a.trk counts as changed too
            var upTimed = FileList.changedFiles(false, true, local, remote);
            Assert.Equal(3, upTimed.getFileCount());
            // the other way only c.trk, which the local side holds as deleted
            Assert.Equal(1, FileList.changedFiles(false, true, remote, local).getFileCount());

            FileList.FileListEntry c = remote.getFile("2010/c.trk");
            // The mark goes before the file part only, not before the folder.
            Assert.Equal("--c.trk", c.getDeletedFileName(false));
            // The entry is renamed in place and keeps its folder prefix.
            c.markAsDeleted();
            Assert.Equal("2010/--c.trk", c.mRealtivFullFileName);
            Assert.True(c.isDeletedFile());
        }
    }
}
