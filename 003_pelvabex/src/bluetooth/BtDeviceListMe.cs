/*
 * Searches synchronously for nearby Bluetooth devices, with the object acting as its own
 * DiscoveryListener. fill starts a general inquiry and waits on this object's monitor.
 * deviceDiscovered adds each new device to the vector, and inquiryCompleted sets mResult and wakes
 * the waiting thread. The shared lock guards both the vector and mResult.
 */
using java.util;
using javax.bluetooth;
using pelvabex.util;

namespace pelvabex.bluetooth
{
    /// <summary>
    /// Synchronous device search: the constructor blocks until inquiryCompleted or the timeout, and
    /// the devices found become this vector's elements.
    /// </summary>
    public class BtDeviceListMe : Vector, DiscoveryListener
    {
        /// <summary>
        /// Set only by inquiryCompleted; fill clears it before each search and throws if it is
        /// still false after the wait.
        /// </summary>
        public bool mResult;
        public DiscoveryAgent mDiscoveryAgent;
        public long mTimeoutMs;

        public BtDeviceListMe(long timeout_ms)
            : base()
        {
            mTimeoutMs = timeout_ms;
            mResult = false;
            fill();
        }

        public virtual void fill()
        {
            // Cleared so that a completion from an earlier search cannot count for this one.
            mResult = false;
            LocalDevice localDevice = LocalDevice.getLocalDevice();
            mDiscoveryAgent = localDevice.getDiscoveryAgent();

            lock (this)
            {
                mDiscoveryAgent.startInquiry(DiscoveryAgent.GIAC, this);
                // mResult is checked under the lock, so a completion that arrives before the wait
                // is not missed.
                if (!mResult)
                    this.wait(mTimeoutMs);

                if (!mResult)
                {
                    throw new WmException(pelvabex.lang.StringTable.mError_0013, "" + mTimeoutMs);
                }
            }
        }

        #region DiscoveryListener Members

        public virtual void deviceDiscovered(RemoteDevice btDevice, DeviceClass cod)
        {
            lock (this)
            {
                // A device reported twice stays in the vector only once.
                if (!contains(btDevice))
                {
                    addElement(btDevice);
                }
            }
        }

        public virtual void inquiryCompleted(int discType)
        {
            lock (this)
            {
                mResult = true;
                this.notify();
            }
        }

        public virtual void servicesDiscovered(int transID, ServiceRecord[] servRecord)
        {
        }

        public virtual void serviceSearchCompleted(int transID, int respCode)
        {
        }
        #endregion DiscoveryListener Members
    }
}
