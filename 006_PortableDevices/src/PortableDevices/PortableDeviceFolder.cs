/*
 * Marks a device object as a folder; WpdFileEntry and Program test for this type to decide what
 * counts as a directory and what to recurse into.
 */
namespace PortableDevices
{
    public class PortableDeviceFolder : PortableDeviceObject
    {
        // Initializes a new instance of the PortableDeviceFolder class.
        public PortableDeviceFolder ( PortableDevice dev, string id, string name ) : base( dev, id, name, null )
        {
        }

        public PortableDeviceFolder ( PortableDevice dev, string id, string name, PortableDeviceObject parent )
            : base ( dev, id, name, parent )
        {
        }
    }
}
