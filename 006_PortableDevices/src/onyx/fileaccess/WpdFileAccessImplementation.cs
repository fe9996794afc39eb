/*
 * Gives path-based file access to WPD devices: each connected device becomes a root named "/" plus
 * its friendly name, and a path such as "/Phone/DCIM/a.jpg" is resolved by splitting off the root
 * and then matching one name segment at a time against each folder's children. Listing, upload,
 * download, delete and folder creation all go through pathToEntry, which builds new entries from
 * the device object tree on each call. Devices is filled by refreshDevices, which the constructor
 * runs and which getRoots and getFiles run again when the device count changes or a listing
 * throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PortableDevices;

namespace onyx.fileaccess
{
    public class WpdFileAccessImplementation
    {
        /// <summary>
        /// Owns the PortableDevice instances; each refresh disposes it and builds a new one, then
        /// rebuilds Devices from it.
        /// </summary>
        private PortableDeviceCollection DeviceCollection;
        /// <summary>
        /// Maps root names ("/" plus the friendly name, or "/" plus the device id when that read
        /// throws) to devices; a device is added only after Connect succeeds.
        /// </summary>
        Dictionary<string, PortableDevice> Devices;
        private Dictionary<string, WpdFileEntry> EntryCache = new Dictionary<string, WpdFileEntry>();

        private Action<string> logErrorNoUiAction;

        public WpdFileAccessImplementation(Action<string> logErrorNoUi)
        {
            logErrorNoUiAction = logErrorNoUi;
            refreshDevices();
        }

        /// <summary>
        /// Guards the caller's handler, so a null handler or one that throws cannot break the
        /// operation being logged.
        /// </summary>
        protected void logError(string info)
        {
            try
            {
                if (logErrorNoUiAction != null) logErrorNoUiAction(info);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The counter n grows only when a device is added, so a repeated friendly name gets the
        /// current count appended: two devices named Phone become "/Phone" and "/Phone-1". A device
        /// whose Connect or Add throws is logged and left out.
        /// </summary>
        public void refreshDevices()
        {
            if (DeviceCollection != null) DeviceCollection.Dispose();
            DeviceCollection = new PortableDeviceCollection();
            int n = 0;
            Devices = new Dictionary<string, PortableDevice>();
            foreach (PortableDevice dev in DeviceCollection)
            {
                string info = "";
                try
                {
                    // Set before Connect so that a failure message names the device and its
                    // position.
                    info = "dev: \"" + dev.DeviceId + "\" " + n;
                    dev.Connect();
                    string friendlyName = "";
                    try
                    {
                        // The fallback keeps the "/" prefix, so splitRoot still finds the root.
                        friendlyName = "/" + dev.FriendlyName;
                    }
                    catch (Exception ex) { logError("Get FriendlyName failed for device " + info + " Ex: " + ex); friendlyName = "/" + dev.DeviceId; }

                    if (Devices.ContainsKey(friendlyName))
                    {
                        friendlyName = friendlyName + "-" + n;
                    }
                    Devices.Add(friendlyName, dev);
                    n++;
                }
                catch (Exception ex)
                {
                    logError("Connecting to WPD Device " + info + " failed! " + ex);
                }
            }
        }


        /// <summary>
        /// Refreshes when Devices is empty, or when the manager's current device count differs from
        /// the count in DeviceCollection; a change that leaves the count equal triggers no refresh.
        /// </summary>
        public List<WpdRootEntry> getRoots()
        {
            if (Devices.Count == 0)
                refreshDevices();
            else
            {
                // Counts every device in the collection, including those that failed to connect
                // and so are absent from Devices.
                int countCache = DeviceCollection.Count;
                uint count = DeviceCollection.GetDeviceCount();
                if (countCache != count)
                {
                    refreshDevices();
                }
            }
            return Devices.Select((entry) => new WpdRootEntry(entry.Key)).ToList();
        }

        /// <summary>
        /// Drops the first segment: "/Phone/DCIM/a.jpg" gives "DCIM/a.jpg", and "/Phone" gives an
        /// empty string.
        /// </summary>
        public string RemoveRoot(string str)
        {
            string devRoot;
            string restPath;
            splitRoot(str, out devRoot, out restPath);
            return restPath;
        }

        /// <summary>
        /// If the first lookup throws, for example from getDeviceThrow on an unknown root, all
        /// devices are refreshed and the lookup runs once more; an exception from that second try
        /// reaches the caller.
        /// </summary>
        public List<WpdFileEntry> getFiles(string path)
        {
            try
            {
                return getFilesInternal(path);
            }
            catch (Exception ex)
            {
                logError("getFiles(\"" + path + "\") " + ex);
                refreshDevices();
                return getFilesInternal(path);
            }
        }

        /// <summary>
        /// Returns an empty list when a segment below the root is not found; reset is called on the
        /// resolved object before its children are read.
        /// </summary>
        private List<WpdFileEntry> getFilesInternal(string path)
        {
            var root = pathToEntry(null, path);
            if (root != null)
            {
                root.Object.reset();
                return getFiles(root);
            }
            else
            {
                return new List<WpdFileEntry>();
            }
        }

        /// <summary>
        /// If remoteFolder does not resolve, it is created with any missing parents; if it does, a
        /// file of the same name in it is deleted first, so the upload replaces it.
        /// </summary>
        public void upload(string localFile, string remoteFolder, long sizeOfexistingFile, Action<string, long, long> progress)
        {
            var dirInfo = pathToEntry(null, remoteFolder);
            if (dirInfo == null)
            {
                // Path.GetDirectoryName may return backslashes here; pathToEntry turns them back
                // into slashes.
                dirInfo = createDirectory(Path.GetDirectoryName(remoteFolder), Path.GetFileName(remoteFolder));
            }
            else
            {
                dirInfo.Object.reset();
                delete(Path.Combine(remoteFolder, Path.GetFileName(localFile)), null);
            }
            if (dirInfo == null) throw new Exception("RemoteFolder does not exist \"" + remoteFolder + "\"!");
            using (var fs = File.Open(localFile, FileMode.Open, FileAccess.Read))
            {
                string filename = Path.GetFileName(localFile);
                string filenameWithoutExtension = Path.GetFileNameWithoutExtension(localFile);
                dirInfo.Device.UploadFile(fs, filename, filenameWithoutExtension, dirInfo.Object.Id, false, progress);
            }
        }

        /// <summary>
        /// localFolder may be an existing directory, in which case the remote file name is appended
        /// to it, or else it is used as the target file name.
        /// </summary>
        public void download(string remoteFile, string localFolder, Action<string, long, long> progress)
        {
            WpdFileEntry fileentry = pathToEntry(null, remoteFile);
            if (fileentry == null) throw new Exception("RemoteFolder does not exist \"" + remoteFile + "\"!");
            string localFilename = localFolder;
            if (Directory.Exists(localFilename)) localFilename = Path.Combine(localFolder, Path.GetFileName(remoteFile));
            // Throws InvalidCastException when the path names a folder rather than a file.
            PortableDeviceFile file = (PortableDeviceFile)fileentry.Object;
            fileentry.Device.DownloadFile(file, localFilename, progress);
        }

        /// <summary>
        /// A path that is missing below a known root does nothing, while an unknown root throws
        /// from getDeviceThrow.
        /// </summary>
        public void delete(string fullpath, Action<string, long, long> progress)
        {
            WpdFileEntry fileentry = pathToEntry(null, fullpath);
            if (fileentry != null)
                fileentry.Device.DeleteFileFolder(fileentry.Object.Id);
        }

        /// <summary>
        /// Missing ancestors are created recursively, from the nearest existing one downwards; the
        /// recursion ends at the device root, which resolves directly, or throws when the root is
        /// unknown. After CreateFolder the parent is reset and the new folder is looked up by name
        /// to build the result.
        /// </summary>
        public WpdFileEntry createDirectory(string root, string dirName)
        {
            WpdFileEntry parentFolderInfo = pathToEntry(null, root);
            if (parentFolderInfo == null)
            {
                parentFolderInfo = createDirectory(Path.GetDirectoryName(root), Path.GetFileName(root));
            }
            if (parentFolderInfo == null) throw new Exception("Root directory does not exist \"" + root + "\"!");
            parentFolderInfo.Device.CreateFolder(dirName, parentFolderInfo.Object.Id);
            parentFolderInfo.Object.reset();
            return pathToEntry(parentFolderInfo, dirName);
        }

        public void renameEntry(string fileentry, string newName)
        {
            // Renaming is never carried out; each call throws.
            throw new Exception("Wird nicht unterstützt!");
        }

        /// <summary>
        /// Disconnects each device in Devices; DeviceCollection itself is not disposed here.
        /// </summary>
        public void Dispose()
        {
            foreach (var e in Devices)
            {
                e.Value.Disconnect();
            }
        }

        private void splitRoot(string path, out string root, out string remainingPath)
        {
            // Starts the search at index 1 so that a root's leading slash is skipped. A path
            // without it, such as "Phone/DCIM", yields root "Phone", which matches no key; an
            // empty path throws ArgumentOutOfRangeException, because start index 1 is past its
            // end.
            int index = path.IndexOf('/', 1);
            if (index < 0)
            {
                root = path;
                remainingPath = "";
            }
            else
            {
                root = path.Substring(0, index);
                remainingPath = path.Substring(index + 1);
            }
        }

        private PortableDevice getDeviceThrow(string root)
        {
            PortableDevice dev;
            if (Devices.TryGetValue(root, out dev))
            {
                return dev;
            }
            else throw new Exception("Invalid Root, No device found \"" + root + "\"!");
        }

        private WpdFileEntry getFromCache(string path)
        {
            WpdFileEntry result;
            if (EntryCache.TryGetValue(path, out result))
            {
                return result;
            }
            else return null;
        }

        /// <summary>
        /// Walks up with Path.GetDirectoryName until an ancestor is cached, then cuts path down to
        /// the part after that ancestor, with backslashes turned into slashes; gives null once the
        /// parent becomes null, empty or a lone separator.
        /// </summary>
        private WpdFileEntry findInCache(ref string path)
        {
            string parentDir = path;
            while (true)
            {
                WpdFileEntry result = getFromCache(parentDir);
                if (result != null)
                {
                    path = path.Substring(parentDir.Length).Replace('\\', '/');
                    return result;
                }
                parentDir = Path.GetDirectoryName(parentDir);
                if (parentDir == null || parentDir.Trim() == "" || parentDir.Trim() == "/" || parentDir.Trim() == "\\")
                    break;
            }
            return null;
        }

        /// <summary>
        /// Resolves one segment per call. With no parent, the first segment selects the device and
        /// the walk starts at its contents object; the next segment is then matched among the
        /// current folder's entries and the rest is resolved recursively, e.g. "/Phone", then
        /// "DCIM", then "a.jpg". Returns null as soon as a segment is not found.
        /// </summary>
        private WpdFileEntry pathToEntry(WpdFileEntry parentFolderE, string relativpathE)
        {
            WpdFileEntry result = null;
            WpdFileEntry parentFolder = parentFolderE;
            string relativepath = relativpathE;
            // Normalised so that paths built with Path.Combine or Path.GetDirectoryName match too.
            relativepath = relativepath.Replace('\\', '/');
            PortableDevice dev = null;
            if (parentFolder != null)
            {
                dev = parentFolder.Device;
            }
            else
            {
                string devRoot, remainingPath;
                splitRoot(relativepath, out devRoot, out remainingPath);
                dev = getDeviceThrow(devRoot);
                relativepath = remainingPath;
                // For a bare root such as "/Phone" or "/Phone/", this entry for the device
                // contents is itself the result.
                parentFolder = new WpdFileEntry(devRoot, dev, dev.GetContents());
                if (relativepath == "" || relativepath == "/") return parentFolder;
            }
            string folderName = null;
            int index = relativepath.IndexOf('/');
            if (index >= 0)
                folderName = relativepath.Substring(0, index);
            else
                folderName = relativepath;
            // Compares against WpdFileEntry.Name, which is Filename for files; the comparison is
            // case-sensitive, and the first match wins when names repeat.
            WpdFileEntry newParentFolder = getFiles(parentFolder).Where((entry) => entry.Name == folderName).FirstOrDefault();
            if (newParentFolder == null)
            {
                //not found
                return null;
            }
            else
            {
                if (index < 0)
                {
                    result = newParentFolder;
                }
                else
                    result = pathToEntry(newParentFolder, relativepath.Substring(index + 1));
            }
            return result;
        }

        private List<WpdFileEntry> getFiles(WpdFileEntry folder)
        {
            List<WpdFileEntry> result = null;
            // Skips PortableDeviceFunctional children and builds each child's FullPathName from
            // this folder's, so every entry path starts with the device root.
            result = folder.Object.Childs.Where((f) => f is PortableDeviceFunctional == false).Select((f) => new WpdFileEntry(folder.FullPathName, folder.Device, f)).ToList();
            return result;
        }
    }
}
