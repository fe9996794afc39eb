// Replaces the phone's file system behind file:/// URLs: each URL maps to a real file or folder under JAVAME_ROOT/files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using javax.microedition.io;

namespace javax.microedition.io.file
{
    internal class FileConnectionImpl : ConnectionBase, FileConnection
    {
        private readonly string mPrefix;   // "file://" and the host, if any
        private string mRawPath;           // the URL's path as given, beginning with '/'

        public FileConnectionImpl(string url)
        {
            string rest = url.Substring(5);
            if (!rest.StartsWith("//")) throw new java.lang.IllegalArgumentException("Bad file URL: " + url);
            rest = rest.Substring(2);
            int slash = rest.IndexOf('/');
            if (slash < 0) throw new java.lang.IllegalArgumentException("Bad file URL: " + url);
            mPrefix = url.Substring(0, 7) + rest.Substring(0, slash);
            mRawPath = rest.Substring(slash);
        }

        private string decodedPath()
        {
            return Uri.UnescapeDataString(mRawPath);
        }

        private string local()
        {
            string rel = decodedPath().Trim('/');
            string files = Settings.getFilesDir();
            return rel.Length == 0 ? files : Path.Combine(files, rel.Replace('/', Path.DirectorySeparatorChar));
        }

        public bool exists()
        {
            string l = local();
            return File.Exists(l) || Directory.Exists(l);
        }

        public bool isDirectory()
        {
            return Directory.Exists(local());
        }

        public bool isHidden()
        {
            string l = local();
            if (!exists()) return false;
            return Path.GetFileName(l.TrimEnd(Path.DirectorySeparatorChar)).StartsWith(".") || (File.GetAttributes(l) & FileAttributes.Hidden) != 0;
        }

        public bool canRead()
        {
            // Any existing file or folder counts as readable here. The JSR-75 method reports the
            // file's own readable attribute instead.
            return exists();
        }

        /// <summary>-1 when the file does not exist; a folder throws.</summary>
        public long fileSize()
        {
            string l = local();
            if (Directory.Exists(l)) throw new java.io.IOException("Is a directory: " + getURL());
            if (!File.Exists(l)) return -1;
            return new FileInfo(l).Length;
        }

        /// <summary>Milliseconds since 1970; 0 when it does not exist.</summary>
        public long lastModified()
        {
            string l = local();
            if (!exists()) return 0;
            DateTime t = Directory.Exists(l) ? Directory.GetLastWriteTimeUtc(l) : File.GetLastWriteTimeUtc(l);
            return (long)(t - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        /// <summary>The last name of the path; a folder's ends with '/'.</summary>
        public string getName()
        {
            string p = decodedPath().TrimEnd('/');
            string name = p.Substring(p.LastIndexOf('/') + 1);
            return (isDirectory() || mRawPath.EndsWith("/")) && name.Length > 0 ? name + "/" : name;
        }

        /// <summary>The path without the name, as "/root1/dir/".</summary>
        public string getPath()
        {
            string p = decodedPath().TrimEnd('/');
            return p.Substring(0, p.LastIndexOf('/') + 1);
        }

        /// <summary>The URL as opened; a folder's ends with '/'.</summary>
        public string getURL()
        {
            string url = mPrefix + mRawPath;
            if (!url.EndsWith("/") && isDirectory()) url += "/";
            return url;
        }

        public java.util.Enumeration list()
        {
            return list("*", false);
        }

        /// <summary>Names in the folder, folders with a trailing '/'; filter takes '*' wildcards.</summary>
        public java.util.Enumeration list(string filter, bool includeHidden)
        {
            string l = local();
            if (!Directory.Exists(l)) throw new java.io.IOException("Not a directory: " + getURL());
            Regex match = new Regex("^" + Regex.Escape(filter).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase);
            List<string> names = new List<string>();
            foreach (string e in Directory.GetFileSystemEntries(l))
            {
                string name = Path.GetFileName(e);
                if (!match.IsMatch(name)) continue;
                if (!includeHidden && (name.StartsWith(".") || (File.GetAttributes(e) & FileAttributes.Hidden) != 0)) continue;
                names.Add(Directory.Exists(e) ? name + "/" : name);
            }
            names.Sort(StringComparer.Ordinal);
            return new ListEnumeration(names);
        }

        public void mkdir()
        {
            string l = local();
            if (exists()) throw new java.io.IOException("Already exists: " + getURL());
            checkParent(l);
            Directory.CreateDirectory(l);
        }

        public void create()
        {
            string l = local();
            if (mRawPath.EndsWith("/")) throw new java.io.IOException("Is a directory URL: " + getURL());
            if (exists()) throw new java.io.IOException("Already exists: " + getURL());
            checkParent(l);
            try
            {
                File.Create(l).Dispose();
            }
            catch (IOException e)
            {
                throw new java.io.IOException(e.Message);
            }
        }

        /// <summary>A folder must be empty.</summary>
        public void delete()
        {
            // Streams already opened from this connection are left open here. The JSR-75 delete
            // flushes and closes them first, and later use of them gives an IOException.
            string l = local();
            try
            {
                if (Directory.Exists(l))
                {
                    if (Directory.GetFileSystemEntries(l).Length > 0) throw new java.io.IOException("Directory not empty: " + getURL());
                    Directory.Delete(l);
                }
                else if (File.Exists(l))
                {
                    File.Delete(l);
                }
                else
                {
                    throw new java.io.IOException("Does not exist: " + getURL());
                }
            }
            catch (IOException e)
            {
                throw new java.io.IOException(e.Message);
            }
        }

        /// <summary>Renames in the same folder; this connection then names the new file.</summary>
        public void rename(string newName)
        {
            if (newName == null) throw new java.lang.NullPointerException();
            string n = newName.TrimEnd('/');
            if (n.Length == 0 || n.IndexOf('/') >= 0) throw new java.lang.IllegalArgumentException("Bad name: " + newName);
            string l = local();
            if (!exists()) throw new java.io.IOException("Does not exist: " + getURL());
            string target = Path.Combine(Path.GetDirectoryName(l.TrimEnd(Path.DirectorySeparatorChar)), n);
            if (File.Exists(target) || Directory.Exists(target)) throw new java.io.IOException("Already exists: " + newName);
            bool dir = Directory.Exists(l);
            try
            {
                // As in delete, streams open on the old name are not closed before the move,
                // unlike JSR-75's rename, which flushes and closes them.
                if (dir) Directory.Move(l, target);
                else File.Move(l, target);
            }
            catch (IOException e)
            {
                throw new java.io.IOException(e.Message);
            }
            string raw = mRawPath.TrimEnd('/');
            mRawPath = raw.Substring(0, raw.LastIndexOf('/') + 1) + n + (dir ? "/" : "");
        }

        public java.io.InputStream openInputStream()
        {
            string l = local();
            if (!File.Exists(l)) throw new java.io.IOException("No such file: " + getURL());
            try
            {
                return newInputStream(new FileStream(l, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete), true);
            }
            catch (IOException e)
            {
                throw new java.io.IOException(e.Message);
            }
        }

        public java.io.DataInputStream openDataInputStream()
        {
            return new java.io.DataInputStream(openInputStream());
        }

        /// <summary>Writes from the start over the existing bytes (the file is not cut); the file must exist.</summary>
        public java.io.OutputStream openOutputStream()
        {
            return openOutputStream(0);
        }

        /// <summary>Writes from byteOffset, or from the end when the file is shorter.</summary>
        public java.io.OutputStream openOutputStream(long byteOffset)
        {
            string l = local();
            if (!File.Exists(l)) throw new java.io.IOException("No such file: " + getURL());
            try
            {
                FileStream fs = new FileStream(l, FileMode.Open, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
                // A negative byteOffset is treated as 0 here. The JSR-75 method throws
                // IllegalArgumentException for it; like that method, it places an offset past the
                // end at the end of the file.
                fs.Position = Math.Min(Math.Max(0, byteOffset), fs.Length);
                return newOutputStream(fs, true);
            }
            catch (IOException e)
            {
                throw new java.io.IOException(e.Message);
            }
        }

        public java.io.DataOutputStream openDataOutputStream()
        {
            return new java.io.DataOutputStream(openOutputStream());
        }

        protected override void release()
        {
        }

        private void checkParent(string l)
        {
            string parent = Path.GetDirectoryName(l.TrimEnd(Path.DirectorySeparatorChar));
            if (!Directory.Exists(parent)) throw new java.io.IOException("No such directory: " + getPath());
        }
    }
}
