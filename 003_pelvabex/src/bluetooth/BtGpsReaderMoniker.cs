/*
 * Turns Bluetooth devices into named entries that can open a GPS reader. addAllBtGpsReaderMoniker
 * runs one device search and appends a moniker for each device found, labelled by
 * getBluetootDeviceName. createReader later searches the chosen device's services and opens a
 * BtGpsReader on the first service's URL. If that search fails or finds nothing, it falls back to
 * a fixed serial-port URL built from the device address.
 */
using System;
using javax.bluetooth;
using pelvabex.gps;
using pelvabex.util;
using pelvabex.lang;
using java.lang;
using java.util;
using pelvabex.bluetooth;

namespace pelvabex.bluetooth
{
    public class BtGpsReaderMoniker : ObjectJava, IGpsReaderMoniker
    {
        /// <summary>
        /// Search limits in milliseconds: 40,000 for finding devices and 30,000 for listing one
        /// device's services.
        /// </summary>
        public const int mBtDeviceSearchTimeout = 40 * 1000;
        public const int mBtServiceSearchTimeout = 30 * 1000;
        public System.String mDisplayname;
        public RemoteDevice mBtDevice;

        private void initMembers()
        {
            mDisplayname = null;
            mBtDevice = null;
        }

        public BtGpsReaderMoniker(System.String displayname, RemoteDevice bt_device)
        {
            initMembers();
            this.mDisplayname = displayname;
            this.mBtDevice = bt_device;
        }

        public virtual System.String getDisplayName()
        {
            return mDisplayname;
        }

        public virtual IGpsReader createReader()
        {
            try
            {
                BtServiceListMe services = new BtServiceListMe(mBtDevice, mBtServiceSearchTimeout);

                // The exception thrown here is caught by the handler below, so a device with no
                // listed services also ends up on the fallback URL.
                if (services.size() < 1)
                {
                    throw new WmException(StringTable.mError_0015);
                }

                // Only the first service record is used, and its URL is requested without
                // authentication or encryption and without requiring the master role.
                System.String connectionURL = ((ServiceRecord)services.elementAt(0)).getConnectionURL(ServiceRecordJava.NOAUTHENTICATE_NOENCRYPT, false);
                return new BtGpsReader(connectionURL);
            }
            catch (System.Exception e)
            {
                Log.logErrorNoUi("Creating BtGpsReader for service failed! Try alternative method!", e);

                //No Service found - for instance starligth gps has no service entry!
                string btAddress = this.mBtDevice.getBluetoothAddress();
                // The URL names RFCOMM channel 1 directly on the device address, so no service
                // lookup is needed.
                string connectionURL = ("btspp://" + btAddress + ":1");
                return new BtGpsReader(connectionURL);
            }
        }

        public static void addAllBtGpsReaderMoniker(GpsReaderMonikerList ret_list)
        {
            BtDeviceListMe devices = new BtDeviceListMe(BtGpsReaderMoniker.mBtDeviceSearchTimeout);

            for (int i = 0; i < devices.size(); i++)
            {
                RemoteDevice btDevice = (RemoteDevice)devices.elementAt(i);
                // Each device's name is resolved once, when the list is built, so getDisplayName
                // later returns the stored string without contacting the device.
                ret_list.addElement(new BtGpsReaderMoniker(getBluetootDeviceName(btDevice), btDevice));
            }
        }
        /// <summary>
        /// Tries three sources in order: the name the stack may already know, the name asked from
        /// the device, then the raw address. Each step runs only while the name is still null, and
        /// a step that throws is logged and skipped. A null device yields "No Device", and a device
        /// where all three fail yields "Unkown".
        /// </summary>
        public static System.String getBluetootDeviceName(RemoteDevice bt_device)
        {
            if (bt_device == null) return "No Device";

            System.String name = null;

            try
            {
                name = bt_device.getFriendlyName(false);
            }
            catch (System.Exception e)
            {
                Log.logErrorNoUi("BtDevice: getFriendlyName(false) failed!");
            }

            try
            {
                if (name == null)
                {
                    name = bt_device.getFriendlyName(true);
                }
            }
            catch (System.Exception e)
            {
                Log.logErrorNoUi("BtDevice: getFriendlyName(true) failed!");
            }

            try
            {
                if (name == null)
                {
                    name = bt_device.getBluetoothAddress();
                }
            }
            catch (System.Exception e)
            {
                Log.logErrorNoUi("BtDevice: getBluetoothAddress() failed!");
            }

            if (name == null)
            {
                return "Unkown";
            }

            return name;
        }
    }
}
