/*
 * Exposes a local folder as a file sync endpoint, so sync code can read, write, rename and list
 * files by names relative to mBasePath. Each method turns the relative name into a full path
 * through CreateFullPath, which rejects any ".." segment. Writes go through the nested PutFileIo,
 * which copies the given stream into the target file and can set its modification time.
 */
using System;
using java.io;
using pelvabex.io;
using pelvabex.util;

namespace pelvabex.plugins.FileSync
{
    public class LocalFileSyncEndpoint : java.lang.ObjectJava, IFileSyncEndpoint
    {
        public string mBasePath;
        public LocalFileSyncEndpoint(string localBasePath)
        {
            mBasePath = localBasePath;
        }

        public virtual string getName()
        {
            // Only the last component of the base path is shown, wrapped as "Lokal(...)".
            return "Lokal(" + FileIo.getFileFromPath(mBasePath) + ")";
        }

        public virtual void isAlive()
        {
        }

        public virtual InputStreamContainer getFile(string relativFilename)
        {
            return FileIo.getFile(CreateFullPath(relativFilename));
        }

        public virtual bool supportsLastModifiedTime()
        {
            return FileIo.supportsLastModifiedTime();
        }

        public virtual void putFile(InputStream istream, string relativFilename, long lastModifiedTime)
        {
            // The parent folders are created only when a '/' appears after the first character; a
            // name with no folder part, or one starting with '/', skips this step.
            if (relativFilename.IndexOf('/') > 0)
            {
                string dir = CreateFullPath(FileIo.getDirectoryFromPath(relativFilename));
                FileIo.createDirectoryRecursive(dir);
            }
            new PutFileIo(CreateFullPath(relativFilename), 3, lastModifiedTime, istream).process();
        }

        public virtual void renameFile(string relativFilename, string newFilename)
        {
            // Backslashes are turned into forward slashes so the folder of the source file can be
            // taken from this full path.
            string fileFullname = CreateFullPath(relativFilename).Replace('\\', '/');
            EnsureWithinBase(newFilename);
            string newFileFullname = FileIo.combinePath(FileIo.getDirectoryFromPath(fileFullname), newFilename);
            // An existing file with the new name in the same folder is removed before the rename.
            if (FileIo.exists(newFileFullname))
            {
                FileIo.delete(newFileFullname);
            }
            FileIo.rename(fileFullname, newFilename);
        }

        public virtual void markAsDeleted(string relativFilename)
        {
            string filename = FileIo.getFileFromPath(relativFilename);
            // Because of the "--" prefix check, marking twice changes nothing: "docs/a.txt"
            // becomes "docs/--a.txt", and a second call leaves it as it is.
            if (!filename.StartsWith("--", StringComparison.Ordinal))
            {
                renameFile(relativFilename, "--" + filename);
            }
        }

        public virtual void deleteFile(string relativFilename)
        {
            string fileFullname = CreateFullPath(relativFilename).Replace('\\', '/');
            // A file that does not exist is ignored, so no error is raised.
            if (FileIo.exists(fileFullname))
            {
                FileIo.delete(fileFullname);
            }
        }

        public virtual FileList getFileList(string folder, int maxDepth)
        {
            return new FileList(maxDepth, new string[] { CreateFullPath(folder) });
        }

        public virtual string getBasePath()
        {
            return mBasePath;
        }

        public virtual string CreateFullPath(string folderOrFile)
        {
            // A null name passes the check, and concatenating it with a string yields just the
            // base path.
            EnsureWithinBase(folderOrFile);
            string basepath = StringHelper.ensureSlashAtTheEnd(getBasePath());
            return basepath + folderOrFile;
        }

        private static void EnsureWithinBase(string relativePath)
        {
            if (relativePath == null)
            {
                return;
            }
            // Both slash kinds split the path, so "a/..\\b" yields the segments "a", "..", "b" and
            // throws; a segment such as "..." is accepted.
            foreach (string segment in relativePath.Split('/', '\\'))
            {
                if (segment == "..")
                {
                    throw new ArgumentException("Path leaves the base folder: " + relativePath);
                }
            }
        }

        public class PutFileIo : FileIo
        {
            private long lastModifiedTime;
            private InputStream istream;

            public PutFileIo(string path, int mode, long lastModifiedTime, InputStream istream) : base(path, mode)
            {
                this.lastModifiedTime = lastModifiedTime;
                this.istream = istream;
            }

            /// <summary>
            /// The istr argument is not used; the stream given to the constructor is copied into
            /// ostream, and a time of zero or less leaves the modification time unchanged.
            /// </summary>
            public override void process(InputStream istr, OutputStream ostream, object context)
            {
                if (lastModifiedTime > 0L)
                {
                    this.setLastModified(lastModifiedTime);
                }
                FileIo.copyStreamContent(istream, ostream);
            }
        }
    }
}
