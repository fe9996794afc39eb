/*
 * Runs the WPD file access against plain temporary folders, each folder named in the
 * WPD_DEVICE_DIRS variable counting as one device whose root is "/" plus the folder's own name.
 * Each test builds the same tree in a fresh temporary folder, sets the variable through open()
 * before it builds the implementation, and checks roots, listings, transfers, deletes and folder
 * creation against the real files. Dispose clears the variable and deletes the tree, so no test
 * sees another's devices.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using onyx.fileaccess;
using Xunit;

namespace Tests.PortableDevices
{
    /// <summary>The devices are folders named in WPD_DEVICE_DIRS (the device stand-in's setting).</summary>
    public class WpdFileAccessTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test class instance keeps each test's tree apart from every other run's.
        /// </summary>
        private readonly string mTemp = Path.Combine(Path.GetTempPath(), "wpd-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Collects whatever the implementation reports through the error callback given in open().
        /// </summary>
        private readonly List<string> mErrors = new List<string>();

        /// <summary>
        /// Two devices: a/Phone with a nested DCIM tree and a top-level file, and b/Card with one
        /// file in music and an empty folder for the delete tests.
        /// </summary>
        public WpdFileAccessTests()
        {
            write("a/Phone/DCIM/a.jpg", "jpeg");
            write("a/Phone/DCIM/sub/b.txt", "b");
            write("a/Phone/notes.txt", "notes");
            write("b/Card/music/s.mp3", "song");
            Directory.CreateDirectory(path("b/Card/empty"));
        }

        /// <summary>
        /// The variable is process-wide, so it is cleared before the tree goes; the recursive
        /// delete also takes files the tests added.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WPD_DEVICE_DIRS", null);
            Directory.Delete(mTemp, true);
        }

        private string path(string relative)
        {
            return Path.Combine(mTemp, relative);
        }

        private void write(string relative, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path(relative)));
            File.WriteAllText(path(relative), text);
        }

        /// <summary>
        /// Joins absolute device folders with the platform's path separator, e.g. "a/Phone" and
        /// "b/Card" become "&lt;temp&gt;/a/Phone;&lt;temp&gt;/b/Card" on Windows.
        /// </summary>
        private string devices(params string[] folders)
        {
            return string.Join(Path.PathSeparator.ToString(), folders.Select(path));
        }

        private WpdFileAccessImplementation open(params string[] folders)
        {
            Environment.SetEnvironmentVariable("WPD_DEVICE_DIRS", devices(folders));
            return new WpdFileAccessImplementation(mErrors.Add);
        }

        [Fact]
        public void MainPrintsEveryPathOfEveryDevice()
        {
            // Starts the current process's executable with the implementation's assembly as its
            // argument, so that assembly's entry point runs in a child process with its own
            // environment.
            string exe = new Uri(typeof(WpdFileAccessImplementation).Assembly.CodeBase).LocalPath;
            ProcessStartInfo start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + exe + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.EnvironmentVariables["WPD_DEVICE_DIRS"] = devices("a/Phone", "b/Card");
            string output;
            using (Process process = Process.Start(start))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
            // The expected lines show each device's "Root:" line before its entries, and each
            // folder before what it holds; splitting on both '\n' and '\r' while dropping empties
            // accepts either line ending.
            Assert.Equal(new[] {
                "Root: /Phone", "/Phone/DCIM", "/Phone/DCIM/a.jpg", "/Phone/DCIM/sub", "/Phone/DCIM/sub/b.txt", "/Phone/notes.txt",
                "Root: /Card", "/Card/empty", "/Card/music", "/Card/music/s.mp3" },
                output.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void GetRootsNamesEachDeviceAndNumbersARepeatedName()
        {
            // A third device whose folder is also named Phone must come out as "/Phone-2", and
            // paths under that name must reach c/Phone, not a/Phone.
            write("c/Phone/x.txt", "x");
            WpdFileAccessImplementation wpd = open("a/Phone", "b/Card", "c/Phone");
            Assert.Equal(new[] { "/Phone", "/Card", "/Phone-2" }, wpd.getRoots().Select(r => r.Name));
            Assert.Equal("x.txt", wpd.getFiles("/Phone-2").Single().Name);
        }

        [Fact]
        public void GetFilesGivesTheFullSizeOfAFileOver4GB()
        {
            // 5L << 30 is 5,368,709,120 bytes, more than the 4,294,967,295 a 32-bit count can
            // hold, so the size must come back as a full long.
            using (FileStream video = File.Create(path("a/Phone/DCIM/sub/v.mp4")))
                video.SetLength(5L << 30);
            WpdFileAccessImplementation wpd = open("a/Phone");
            Assert.Equal(5L << 30, wpd.getFiles("/Phone/DCIM/sub").Single(f => f.Name == "v.mp4").FileSize);
        }

        [Fact]
        public void GetRootsRebuildsWhenADeviceIsPluggedInOrRemoved()
        {
            // c/Tablet does not exist yet, so only one root is listed; each later getRoots call
            // has to see the folder appear and a/Phone vanish.
            WpdFileAccessImplementation wpd = open("a/Phone", "c/Tablet");
            Assert.Equal(new[] { "/Phone" }, wpd.getRoots().Select(r => r.Name));
            Directory.CreateDirectory(path("c/Tablet"));
            Assert.Equal(new[] { "/Phone", "/Tablet" }, wpd.getRoots().Select(r => r.Name));
            Directory.Delete(path("a/Phone"), true);
            Assert.Equal(new[] { "/Tablet" }, wpd.getRoots().Select(r => r.Name));
        }

        [Fact]
        public void GetFilesOfAMissingFolderIsEmptyAndOfAnUnknownDeviceThrows()
        {
            WpdFileAccessImplementation wpd = open("a/Phone");
            Assert.Empty(wpd.getFiles("/Phone/nothing"));
            // A missing folder on a known device gives an empty list, but a path whose first part
            // names no device throws.
            Exception ex = Assert.Throws<Exception>(() => wpd.getFiles("/Tablet/DCIM"));
            Assert.Contains("No device found", ex.Message);
        }

        [Fact]
        public void UploadCreatesMissingFolders()
        {
            write("local/a.txt", "a");
            WpdFileAccessImplementation wpd = open("a/Phone");
            wpd.upload(path("local/a.txt"), "/Phone/new/deep", 0, null);
            Assert.Equal("a", File.ReadAllText(path("a/Phone/new/deep/a.txt")));
        }

        [Fact]
        public void UploadReplacesAFileOfTheSameName()
        {
            WpdFileAccessImplementation wpd = open("a/Phone");
            write("local/a.txt", "first");
            wpd.upload(path("local/a.txt"), "/Phone/DCIM", 0, null);
            write("local/a.txt", "second");
            long done = 0;
            // The progress callback's total must be the length of the second upload, "second",
            // i.e. 6 bytes.
            wpd.upload(path("local/a.txt"), "/Phone/DCIM", 0, (name, total, target) => done = total);
            Assert.Equal("second", File.ReadAllText(path("a/Phone/DCIM/a.txt")));
            Assert.Equal(6, done);
        }

        [Fact]
        public void DownloadWritesToTheFileNamedOrIntoTheFolderNamed()
        {
            WpdFileAccessImplementation wpd = open("a/Phone");
            Directory.CreateDirectory(path("local"));
            wpd.download("/Phone/DCIM/a.jpg", path("local/copy.jpg"), null);
            Assert.Equal("jpeg", File.ReadAllText(path("local/copy.jpg")));
            // A target that is an existing folder receives the file under its device name, here
            // local/b.txt.
            wpd.download("/Phone/DCIM/sub/b.txt", path("local"), null);
            Assert.Equal("b", File.ReadAllText(path("local/b.txt")));
        }

        [Fact]
        public void DownloadOfAMissingFileOrAFolderThrows()
        {
            WpdFileAccessImplementation wpd = open("a/Phone");
            Assert.Throws<Exception>(() => wpd.download("/Phone/DCIM/none.jpg", path("x"), null));
            // Downloading a folder fails with an InvalidCastException rather than the plain
            // Exception a missing file gives.
            Assert.Throws<InvalidCastException>(() => wpd.download("/Phone/DCIM/sub", path("x"), null));
        }

        [Fact]
        public void DeleteRemovesAFile()
        {
            WpdFileAccessImplementation wpd = open("a/Phone");
            wpd.delete("/Phone/DCIM/a.jpg", null);
            Assert.False(File.Exists(path("a/Phone/DCIM/a.jpg")));
            Assert.Equal(new[] { "sub" }, wpd.getFiles("/Phone/DCIM").Select(f => f.Name));
        }

        [Fact]
        public void DeleteRemovesAnEmptyFolderOnlyAndIgnoresAMissingPath()
        {
            WpdFileAccessImplementation wpd = open("b/Card");
            wpd.delete("/Card/empty", null);
            // music still holds s.mp3, so deleting it must leave it alone; the missing path must
            // not throw.
            wpd.delete("/Card/music", null);
            wpd.delete("/Card/none", null);
            Assert.False(Directory.Exists(path("b/Card/empty")));
            Assert.True(File.Exists(path("b/Card/music/s.mp3")));
        }

        [Fact]
        public void CreateDirectoryMakesTheFolderAndItsMissingParents()
        {
            WpdFileAccessImplementation wpd = open("a/Phone");
            // Neither x nor y exists; both must be made on the way to z, and the entry must carry
            // the device path.
            WpdFileEntry entry = wpd.createDirectory("/Phone/DCIM/x/y", "z");
            Assert.True(Directory.Exists(path("a/Phone/DCIM/x/y/z")));
            Assert.Equal("/Phone/DCIM/x/y/z", entry.FullPathName);
            Assert.True(entry.IsDirectory);
        }

        [Fact]
        public void RenameEntryIsNotSupported()
        {
            WpdFileAccessImplementation wpd = open("a/Phone");
            // The message is compared exactly, and the file must remain untouched after the
            // refusal.
            Exception ex = Assert.Throws<Exception>(() => wpd.renameEntry("/Phone/notes.txt", "n.txt"));
            Assert.Equal("Wird nicht unterstützt!", ex.Message);
            Assert.True(File.Exists(path("a/Phone/notes.txt")));
        }
    }
}
