/*
 * A temporary root for a single use. Construction creates Root/files/root1 and sets JAVAME_ROOT to
 * Root. Dispose calls FileDB.clear(), unsets the variable and deletes the folder.
 */
using System;
using System.IO;

namespace Tests.Util
{
    /// <summary>A fresh JAVAME_ROOT whose file:///root1/ is the folder Files.</summary>
    public class FilesFixture : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "util-tests-" + Guid.NewGuid().ToString("N"));
        public readonly string Files;

        public FilesFixture()
        {
            Files = Path.Combine(Root, "files", "root1");
            Directory.CreateDirectory(Files);
            Environment.SetEnvironmentVariable("JAVAME_ROOT", Root);
        }

        public void Dispose()
        {
            // FileDB is cleared before the root goes away.
            pelvabex.io.FileDB.clear();
            Environment.SetEnvironmentVariable("JAVAME_ROOT", null);
            // Errors while deleting are swallowed, so cleanup does not fail the test.
            try { Directory.Delete(Root, true); } catch (Exception) { }
        }
    }
}
