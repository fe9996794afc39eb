/*
 * Runs a Bluetooth service search on one remote device and collects the service records it finds
 * into this object, which is itself a Vector. The constructor calls fill, which starts the search
 * through the local device's discovery agent. fill then blocks the calling thread on this object's
 * monitor until serviceSearchCompleted sets mResult and notifies, or until the timeout passes. If
 * the search has not completed by then, an exception carrying the timeout value is thrown.
 */
using pelvabex;
using pelvabex.gui;

using pelvabex.bluetooth;
using pelvabex.util;
using pelvabex.io;
using java.io;
using java.util;

using javax.bluetooth;

namespace pelvabex.bluetooth
{
    public class BtServiceListMe : Vector, DiscoveryListener
    {
        /// <summary>
        /// Set only by serviceSearchCompleted, under this object's lock. fill reads it before
        /// waiting, so a search that has already completed is not waited for, and again after
        /// waiting, to tell completion from a timeout.
        /// </summary>
        public bool mResult;
        public DiscoveryAgent mDiscoveryAgent;
        public long mTimeoutMs;
        public RemoteDevice mDevice;

        public BtServiceListMe(RemoteDevice bluetooth_device, long timeout_ms, UUID[] uuidSet)
            : base()
        {
            mTimeoutMs = timeout_ms;
            mResult = false;
            mDevice = bluetooth_device;
            fill(uuidSet);
        }
        /// <summary>
        /// Searches with the shared default set mUuidSet.
        /// </summary>
        public BtServiceListMe(RemoteDevice bluetooth_device, long timeout_ms)
            : this(bluetooth_device, timeout_ms, mUuidSet)
        {

        }

        /// <summary>
        /// Default search set used by the two-argument constructor: a single short UUID.
        /// </summary>
        public static UUID[] mUuidSet = new UUID[] { new UUID(0x0100) };


        public virtual void fill(UUID[] uuidSet)
        {
            mResult = false;
            LocalDevice localDevice = LocalDevice.getLocalDevice();
            mDiscoveryAgent = localDevice.getDiscoveryAgent();

            // The call returns once the search has started; records and completion arrive later
            // through the listener callbacks on this object.
            mDiscoveryAgent.searchServices(null, uuidSet, mDevice, this);
            lock (this)
            {
                if (!mResult)
                    this.wait(mTimeoutMs);

                if (!mResult)
                {
                    throw new WmException(pelvabex.lang.StringTable.mError_0016, "" + mTimeoutMs);
                }
            }
        }

        #region DiscoveryListener Members

        /// <summary>
        /// May be called several times during one search, so records from every batch are appended
        /// in arrival order.
        /// </summary>
        public virtual void servicesDiscovered(int transID, javax.bluetooth.ServiceRecord[] servRecord)
        {
            if (servRecord != null && servRecord.Length > 0)
            {
                for (int i = 0; i < servRecord.Length; i++)
                {
                    addElement(servRecord[i]);
                }
            }
            else
            {
                Log.logInfo("servicesDiscovered(No)" + servRecord.Length, 10);
            }

        }

        public virtual void serviceSearchCompleted(int transID, int respCode)
        {
            Log.logInfo("serviceSearchCompleted-0", 30);
            lock (this)
            {
                Log.logInfo("serviceSearchCompleted-1", 30);
                // Any response code counts as completion, so an ended search with no matches
                // releases fill without an exception and leaves the list empty.
                mResult = true;
                this.notify();
                Log.logInfo("serviceSearchCompleted-2", 30);
            }

        }

        /// <summary>
        /// The device inquiry callbacks stay empty because only a service search is started.
        /// </summary>
        public virtual void deviceDiscovered(RemoteDevice btDevice, DeviceClass cod)
        {
        }

        public virtual void inquiryCompleted(int discType)
        {
        }
        #endregion DiscoveryListener Members
    }
}
