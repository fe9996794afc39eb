/*
 * Synchronises one folder in both directions between a local and a remote file endpoint. syncFiles
 * fetches both file lists and builds one change set per direction. It propagates deletions both
 * ways first and then copies files both ways. Finally it records whether either change set was
 * non-empty. Each step reports progress through progressCurrentItemInternal, which also checks the
 * cancel flag and aborts the sync by throwing. Names containing a ".." segment are skipped. run is
 * the Runnable entry point that wraps any failure in a RuntimeException.
 */
using System;
using java.lang;
using pelvabex.io;
namespace pelvabex.plugins.FileSync
{
    public class FileSyncLogic : ObjectJava, Runnable
    {
        private void initMembers()
        {
            mDebugOutput = false;
            // One remembered progress text per level, indexed 0 to LEVEL_MAX-1.
            lastProgressItem = new System.String[LEVEL_MAX];
        }
        
        public const int LEVEL_TEXT = 0;
        /// <summary>
        /// LEVEL_FINISHED is the one level that progressCurrentItemInternal does not check for
        /// cancellation.
        /// </summary>
        public const int LEVEL_FINISHED = 3;
        public const int LEVEL_MAX = 4;
        
        /// <summary>
        /// Set by cancel(). It takes effect at the next progress report, which throws and ends the
        /// sync.
        /// </summary>
        public bool mCancel;
        public bool mDebugOutput;
        public System.String mFolderToSync;
        public IFileSyncEndpoint mEndpointLocal;
        public IFileSyncEndpoint mEndpointRemote;
        
        /// <summary>
        /// Written only after all four transfer passes complete, so a failed sync leaves the
        /// previous value in place.
        /// </summary>
        public bool mNothingChanged;
        
        public System.String[] lastProgressItem;
        
        public FileSyncLogic(IFileSyncEndpoint endpointLocal, IFileSyncEndpoint endpointRemote, System.String folder)
        {
            initMembers();
            mEndpointLocal = endpointLocal;
            mEndpointRemote = endpointRemote;
            mFolderToSync = folder;
        }
        
        public virtual void cancel()
        {
            mCancel = true;
        }
        
        public virtual void isAlive()
        {
            mEndpointLocal.isAlive();
            mEndpointRemote.isAlive();
        }
        
        /// <summary>
        /// The exception is printed and rethrown as a RuntimeException built from its text only.
        /// </summary>
        public virtual void run()
        {
            try
            {
                syncFiles(mFolderToSync);
            }
            catch (System.Exception e)
            {
                ExceptionEx.printStackTrace(e);
                throw new RuntimeException(e.ToString());
            }
        }
        /// <summary>
        /// For each entry in files that is marked deleted, it looks up the same name in otherFiles.
        /// The deletion is carried to `to` only when that entry exists and hasChanged(fileEntry,
        /// false) returns 0. The endpoint receives the name combined with folder, and the other
        /// list's entry is marked deleted as well.
        /// </summary>
        public virtual void transferDeletions(System.String folder, FileList files, FileList otherFiles, IFileSyncEndpoint to)
        {
            int n = files.getFileCount();
            for (int i = 0; i < n; i++)
            {
                FileList.FileListEntry fileEntry = files.getFile(i);
                if (fileEntry.isDeletedFile())
                {
                    System.String file = fileEntry.getUndeletedFileName();
                    if (!isRelativeInsideFolder(file))
                        continue;
                    FileList.FileListEntry otherFileEntry = otherFiles.getFile(file);
                    if (otherFileEntry != null)
                        if (otherFileEntry.hasChanged(fileEntry, false) == 0)
                        {
                            file = FileIo.combinePath(folder, file);
                            
                            {
                                System.String arg = ("loesche " + file + " auf " + to.getName());
                                
                                // Progress is reported before markAsDeleted, so a pending cancel
                                // throws before the endpoint is touched.
                                progressCurrentItemInternal(0, arg);
                                to.markAsDeleted(file);
                                otherFileEntry.markAsDeleted();
                                progressCurrentItemFinished();
                            }
                        }
                }
            }
        }
        /// <summary>
        /// Copies every non-deleted entry from `from` to `to` and passes along the entry's
        /// last-modified time.
        /// </summary>
        public virtual void transferFiles(System.String folder, FileList files, IFileSyncEndpoint from, IFileSyncEndpoint to)
        {
            int n = files.getFileCount();
            for (int i = 0; i < n; i++)
            {
                FileList.FileListEntry fileEntry = files.getFile(i);
                if (!fileEntry.isDeletedFile())
                {
                    if (!isRelativeInsideFolder(fileEntry.mRealtivFullFileName))
                        continue;
                    System.String file = FileIo.combinePath(folder, fileEntry.mRealtivFullFileName);
                    
                    {
                        System.String arg = (file + " von " + from.getName() + " nach " + to.getName());
                        
                        progressCurrentItemInternal(0, arg);
                        InputStreamContainer istream = null;
                        try
                        {
                            // If getFile throws, istream stays null and the finally block skips
                            // close. If putFile throws, the container is still closed, but
                            // progressCurrentItemFinished is not reached.
                            istream = from.getFile(file);
                            to.putFile(istream.getInputStream(), file, fileEntry.mLastModified);
                        }
                        finally
                        {
                            if (istream != null)
                                istream.close();
                        }
                        progressCurrentItemFinished();
                    }
                }
            }
        }
        public virtual void syncFiles(System.String folder)
        {
            FileList localFiles = mEndpointLocal.getFileList(folder, - 1);
            FileList remoteFiles = mEndpointRemote.getFileList(folder, - 1);
            
            // Modification times are used only when both endpoints support them.
            bool haveModifiedTime = mEndpointLocal.supportsLastModifiedTime() && mEndpointRemote.supportsLastModifiedTime();
            
            // The two change sets come from calling changedFiles with the lists in both orders.
            // localUploadFiles is later copied local to remote, and remoteDownloadFiles remote to
            // local.
            FileList localUploadFiles = FileList.changedFiles(mDebugOutput, haveModifiedTime, localFiles, remoteFiles);
            FileList remoteDownloadFiles = FileList.changedFiles(mDebugOutput, haveModifiedTime, remoteFiles, localFiles);
            
            bool nothingChanged = (localUploadFiles.getFileCount() == 0 && remoteDownloadFiles.getFileCount() == 0);
            
            // Both deletion passes run before either copy pass.
            transferDeletions(folder, localUploadFiles, remoteFiles, mEndpointRemote);
            transferDeletions(folder, remoteDownloadFiles, localFiles, mEndpointLocal);
            
            transferFiles(folder, localUploadFiles, mEndpointLocal, mEndpointRemote);
            transferFiles(folder, remoteDownloadFiles, mEndpointRemote, mEndpointLocal);
            
            mNothingChanged = nothingChanged;
            
            if (nothingChanged)
            {
                progressCurrentItemInternal(0, folder + ": alles aktuell.");
                progressCurrentItemFinished();
            }
        }
        
        public virtual bool somethingChanged()
        {
            return !mNothingChanged;
        }
        
        /// <summary>
        /// Returns false for null or for any segment, split on '/' or '\', that is exactly "..".
        /// Example: "a/../b" gives false, while "a/..b" gives true.
        /// </summary>
        private static bool isRelativeInsideFolder(System.String relativeName)
        {
            if (relativeName == null)
                return false;
            foreach (System.String segment in relativeName.Split(new char[]{'/', '\\'}))
            {
                if (segment == "..")
                    return false;
            }
            return true;
        }
        
        public virtual void progressCurrentItemInternal(int level, System.String item)
        {
            /* Notwendig, da wir im Fehlerfall den Stream schliessen muessen ohne dass
            * der Sync-Algo auf eine IO-Exception reagiert und weitermacht
            */
            if (level != LEVEL_FINISHED)
            {
                if (mCancel)
                    throw new System.Exception("Abgebrochen!");
            }
            
            // Repeating the last text of the same level, whether the same reference or an equal
            // string, reports nothing. A level outside 0..3 throws at this index.
            System.String lastItem = lastProgressItem[level];
            if (lastItem == item)
                return ;
            if ((lastItem != null) && lastItem.Equals(item))
                return ;
            progressCurrentItem(level, item);
            lastProgressItem[level] = item;
        }
        
        /// <summary>
        /// With debug output on, this prints "level: item" without a newline;
        /// progressCurrentItemFinished ends the line with " OK".
        /// </summary>
        public virtual void progressCurrentItem(int level, System.String item)
        {
            if (mDebugOutput)
                ((java.io.PrintStream) System.SystemJava.out2).print(level + ": " + item);
        }
        public virtual void progressCurrentItemFinished()
        {
            if (mDebugOutput)
                ((java.io.PrintStream) System.SystemJava.out2).println(" OK");
        }
    }
}
