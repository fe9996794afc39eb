using System;
using System.Collections.ObjectModel;
using PortableDeviceApiLib;


namespace PortableDevices
{
    /// <summary>
    /// Represents a collection of <see cref="PortableDevice" /> instances.
    /// </summary>
    public class PortableDeviceCollection : Collection<PortableDevice>, IDisposable
    {
        /// <summary>
        /// Device manager.
        /// </summary>
        private readonly PortableDeviceManager _deviceManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="PortableDeviceCollection"/> class.
        /// </summary>
        public PortableDeviceCollection()
        {
            _deviceManager = new PortableDeviceManagerClass();

            // Refresh the collection
            Refresh();
        }

        /// <summary>
        /// Reads the live device count without rebuilding the collection, so callers can tell
        /// whether devices were plugged in or removed.
        /// </summary>
        public uint GetDeviceCount()
        {
            _deviceManager.RefreshDeviceList();

            uint count = 0;
            // Passing null for the id array asks only for the count, which is written back into
            // count.
            _deviceManager.GetDevices ( null, ref count );
            return count;
        }

        /// <summary>
        /// Populates the collection with <see cref="PortableDevice" /> instances
        /// for each device currently connected to the computer.
        /// </summary>
        private void Refresh()
        {
            // First refresh the device list
            _deviceManager.RefreshDeviceList();

            // Retrieve the count of connected devices
            uint pnpDeviceIDCount = 0;
            _deviceManager.GetDevices ( null, ref pnpDeviceIDCount );
            if (pnpDeviceIDCount > 0)
            {
                // Retrieve the device id(s) for connected devices
                string[] deviceIds = new string[pnpDeviceIDCount];
                // The second call fills the array sized by the first call; the count is passed by
                // ref and can be rewritten.
                _deviceManager.GetDevices ( deviceIds, ref pnpDeviceIDCount );

                // Add a new PortableDevice object for each connected device
                foreach (string pnpDeviceID in deviceIds)
                    Add ( new PortableDevice ( pnpDeviceID ) );
            }
            else
                Console.WriteLine ( "No WPD device connected" );
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            // Dispose of all the portable device instances.
            foreach (PortableDevice device in this)
            {
                // Devices are disposed but stay in the collection.
                if (device != null)
                    device.Dispose();
            }
        }
    }
}
