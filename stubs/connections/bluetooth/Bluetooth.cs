// Stand-in for the phone's Bluetooth (javax.bluetooth): discovery finds one GPS device while the JAVAME_NMEA file exists; its serial port streams that file.
using System;
using System.IO;
using System.Threading;

namespace javax.bluetooth
{
    public interface DiscoveryListener
    {
        void deviceDiscovered(RemoteDevice btDevice, DeviceClass cod);
        void servicesDiscovered(int transID, ServiceRecord[] servRecord);
        void serviceSearchCompleted(int transID, int respCode);
        void inquiryCompleted(int discType);
    }

    public interface ServiceRecord
    {
        string getConnectionURL(int requiredSecurity, bool mustBeMaster);
    }

    /// <summary>The constants of ServiceRecord, in the converter's shape.</summary>
    public static class ServiceRecordJava
    {
        public const int NOAUTHENTICATE_NOENCRYPT = 0;
    }

    public class DeviceClass
    {
        internal DeviceClass()
        {
        }
    }

    public class UUID
    {
        internal readonly long mValue;

        public UUID(long uuidValue)
        {
            if (uuidValue < 0 || uuidValue > 0xFFFFFFFFL) throw new java.lang.IllegalArgumentException("Bad UUID " + uuidValue);
            mValue = uuidValue;
        }
    }

    public class RemoteDevice
    {
        private readonly string mAddress;

        protected internal RemoteDevice(string address)
        {
            mAddress = address;
        }

        public string getBluetoothAddress()
        {
            return mAddress;
        }

        public string getFriendlyName(bool alwaysAsk)
        {
            // Every device reports this one fixed name, and alwaysAsk is ignored; the JSR-82
            // method can query the remote device and may throw IOException.
            return LocalDevice.GPS_NAME;
        }
    }

    public class LocalDevice
    {
        /// <summary>This machine's own address: 12 hex digits of a hash of /etc/machine-id, else of the host name.</summary>
        internal static readonly string LOCAL_ADDRESS = machineAddress();
        internal const string GPS_ADDRESS = "000000000002";
        internal const string GPS_NAME = "NMEA GPS";
        private static LocalDevice mLocal;
        private readonly DiscoveryAgent mAgent = new DiscoveryAgent();

        private LocalDevice()
        {
        }

        public static LocalDevice getLocalDevice()
        {
            lock (typeof(LocalDevice))
            {
                if (mLocal == null) mLocal = new LocalDevice();
                return mLocal;
            }
        }

        public string getBluetoothAddress()
        {
            return LOCAL_ADDRESS;
        }

        private static string machineAddress()
        {
            string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
            if (id.Length == 0) id = Environment.MachineName;
            using (var sha = System.Security.Cryptography.SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(id)), 0, 6).Replace("-", "");
        }

        public DiscoveryAgent getDiscoveryAgent()
        {
            return mAgent;
        }

        internal static bool gpsPresent()
        {
            return File.Exists(javax.microedition.io.Settings.getNmeaFile());
        }

        /// <summary>btspp://address:channel;params reaches the GPS device's serial port on channel 1.</summary>
        internal static javax.microedition.io.Connection openSerialPort(string url)
        {
            string rest = url.Substring(8);
            int semi = rest.IndexOf(';');
            if (semi >= 0) rest = rest.Substring(0, semi);
            if (!string.Equals(rest, GPS_ADDRESS + ":1", StringComparison.OrdinalIgnoreCase) || !gpsPresent())
                throw new java.io.IOException("Bluetooth device not reachable: " + url);
            return new javax.microedition.io.NmeaConnection(javax.microedition.io.Settings.getNmeaFile());
        }
    }

    public class DiscoveryAgent
    {
        public const int GIAC = 0x9E8B33;
        private static readonly long[] GPS_SERVICE_UUIDS = { 0x0100, 0x0003, 0x1101 }; // L2CAP, RFCOMM, SerialPort
        private int mNextTransId = 1;

        internal DiscoveryAgent()
        {
        }

        /// <summary>Reports the GPS device, if there is one, then the end of the inquiry, from another thread.</summary>
        public bool startInquiry(int accessCode, DiscoveryListener listener)
        {
            // accessCode is never checked here. The JSR-82 method throws IllegalArgumentException
            // for a code outside 0x9E8B00 to 0x9E8B3F.
            if (listener == null) throw new java.lang.NullPointerException();
            run(delegate
            {
                if (LocalDevice.gpsPresent()) listener.deviceDiscovered(new RemoteDevice(LocalDevice.GPS_ADDRESS), new DeviceClass());
                listener.inquiryCompleted(0); // INQUIRY_COMPLETED
            });
            return true;
        }

        /// <summary>The GPS device has one serial port record; it is reported when it holds every UUID asked for.</summary>
        public int searchServices(int[] attrSet, UUID[] uuidSet, RemoteDevice btDev, DiscoveryListener discListener)
        {
            // attrSet is ignored, and an empty uuidSet is not refused: the foreach finds nothing
            // to reject, so the serial port record is reported. The JSR-82 method throws
            // IllegalArgumentException when uuidSet has no entries.
            if (uuidSet == null || btDev == null || discListener == null) throw new java.lang.NullPointerException();
            int transId;
            lock (this) transId = mNextTransId++;
            run(delegate
            {
                if (btDev.getBluetoothAddress() != LocalDevice.GPS_ADDRESS || !LocalDevice.gpsPresent())
                {
                    discListener.serviceSearchCompleted(transId, 6); // SERVICE_SEARCH_DEVICE_NOT_REACHABLE
                    return;
                }
                foreach (UUID u in uuidSet)
                {
                    if (Array.IndexOf(GPS_SERVICE_UUIDS, u.mValue) < 0)
                    {
                        discListener.serviceSearchCompleted(transId, 4); // SERVICE_SEARCH_NO_RECORDS
                        return;
                    }
                }
                discListener.servicesDiscovered(transId, new ServiceRecord[] { new SerialPortRecord() });
                discListener.serviceSearchCompleted(transId, 1); // SERVICE_SEARCH_COMPLETED
            });
            return transId;
        }

        private static void run(ThreadStart work)
        {
            Thread t = new Thread(work);
            t.IsBackground = true;
            t.Start();
        }

        private class SerialPortRecord : ServiceRecord
        {
            public string getConnectionURL(int requiredSecurity, bool mustBeMaster)
            {
                return "btspp://" + LocalDevice.GPS_ADDRESS + ":1;authenticate=" + (requiredSecurity != 0 ? "true" : "false")
                    + ";encrypt=" + (requiredSecurity == 2 ? "true" : "false") + ";master=" + (mustBeMaster ? "true" : "false");
            }
        }
    }
}
