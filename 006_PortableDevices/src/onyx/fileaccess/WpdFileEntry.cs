/*
 * Turns a PortableDeviceObject into the name, directory flag, size and slash-separated full path
 * that the file-access layer matches and shows, and keeps the device and object for later calls.
 */
using PortableDevices;
using System;
using System.Runtime;

namespace onyx.fileaccess
{
    public class WpdFileEntry
    {
        public string Name { get; private set; }
        public string FullPathName { get; set; }
        public bool IsDirectory { get; private set; }
        public long FileSize { get; private set; }
        public WpdFileEntry(string parentPath, PortableDevice dev, PortableDeviceObject obj)
        {
            // Files use Filename, which pathToEntry compares with path segments; folders and other
            // objects use Name.
            this.Name = obj is PortableDeviceFile ? ((PortableDeviceFile)obj).Filename : obj.Name;
            this.IsDirectory = obj is PortableDeviceFolder;
            this.FileSize = obj is PortableDeviceFile ? (long)((PortableDeviceFile)obj).Size : 0;
            // An object named "DEVICE" adds no segment, so its path stays the parent path, such as
            // "/Phone".
            if (this.Name == "DEVICE")
            {
                FullPathName = parentPath;
            }
            else
            {
                FullPathName = System.IO.Path.Combine(parentPath, this.Name).Replace('\\', '/');
            }
            this.Device = dev;
            this.Object = obj;
        }

        public PortableDeviceObject Object { get; set; }


        public PortableDevice Device { get; set; }


        public override string ToString()
        {
            string result = IsDirectory ? "[" + Name + "]" : Name;
            return result;
        }
    }
}
