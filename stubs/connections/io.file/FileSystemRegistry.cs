// Replaces the JSR-75 FileSystemRegistry: the roots are the folders in JAVAME_ROOT/files.
using System;
using System.Collections.Generic;
using System.IO;

namespace javax.microedition.io.file
{
    public class FileSystemRegistry
    {
        /// <summary>Root names such as "root1/".</summary>
        public static java.util.Enumeration listRoots()
        {
            List<string> roots = new List<string>();
            foreach (string d in Directory.GetDirectories(javax.microedition.io.Settings.getFilesDir()))
            {
                roots.Add(Path.GetFileName(d) + "/");
            }
            roots.Sort(StringComparer.Ordinal);
            return new javax.microedition.io.ListEnumeration(roots);
        }
    }
}
