/*
 * Declares a file sync endpoint that lists files to a given depth, puts, gets, renames and marks
 * files deleted, and offers a liveness check and a name.
 */
namespace pelvabex.plugins.FileSync {
    public interface IFileSyncEndpoint {
        pelvabex.io.FileList getFileList(string folder, int maxDepth);
        bool supportsLastModifiedTime();
        void putFile(java.io.InputStream srcFile, string destinationFile, long lastModifiedTime);
        pelvabex.io.InputStreamContainer getFile(string relativFilename);
        void renameFile(string relativFilename, string newName);
        void markAsDeleted(string relativFilename);
        void isAlive();
        string getName();
    }
}
