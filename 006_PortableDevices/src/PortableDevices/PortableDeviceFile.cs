/*
 * Holds a device file's file name and size in bytes, next to the identity data kept by
 * PortableDeviceObject.
 */
namespace PortableDevices
{
    public class PortableDeviceFile : PortableDeviceObject
    {
        public ulong Size { get; private set; }
        /// <summary>
        /// WpdFileEntry uses this for a file's name, not the inherited Name.
        /// </summary>
        public string Filename { get; private set; }

        public PortableDeviceFile ( PortableDevice dev, string id, string name, PortableDeviceObject parent, string filename, ulong size, long changedTime )
            : base ( dev, id, name, parent )
        {
            Filename = filename;
            Size = size;
        }
    }
}
