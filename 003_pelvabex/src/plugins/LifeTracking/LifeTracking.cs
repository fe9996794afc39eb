/*
 * Sends the current position to a configured address while live tracking is switched on. init
 * registers a menu group with five settings and subscribes the single instance to application
 * events. propertyChanged reads the on/off switch, name and address, then attaches or detaches an
 * interval-based location listener on the application's provider. Each valid fix received while
 * tracking is on builds a new NMS message under the instance lock, and run, handed to Executor,
 * sends the newest message away from the location callback. uninit stops queuing and detaches the
 * listener before clearing the static references.
 */
using System;
using pelvabex.apps.common;
using pelvabex.gps;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.nms;
using pelvabex.util;

namespace pelvabex.plugins.LifeTracking
{
    /// <summary>
    /// Live Tracking plugin.
    /// </summary>
    public class LifeTracking : java.lang.ObjectJava, IPropertyListener, ILocationListener, java.lang.Runnable
    {
        /// <summary>
        /// Plugin name as it should appear in the plugin settings list box.
        /// </summary>
        public const string PLUGIN_NAME = "Live Tracking";

        /// <summary>
        /// Property key of the on/off switch; propertyChanged treats only the exact string "true"
        /// as on.
        /// </summary>
        public const string PROPERTY_LIFE_TRACK = "live track";

        /// <summary>
        /// Time interval for the listener adapter, stored in seconds and converted to milliseconds
        /// in getLocationListener.
        /// </summary>
        public const string PROPERTY_LIFE_TRACK_INTERVALL_SECONDS = "live intervall seconds";

        public const string PROPERTY_LIFE_TRACK_INTERVALL_METERS = "live intervall meters";

        public const string PROPERTY_LIFE_TRACK_ADDRESS = "live address";

        public const string PROPERTY_LIFE_TRACK_NAME = "live name";

        /// <summary>
        /// Menu group id returned by addMenuItem in init; every property of this plugin is
        /// registered under it.
        /// </summary>
        public static int GRP_LIFE_TRACK;

        public static IApplication mApp;

        /// <summary>
        /// Single instance created by init; while mApp is null, propertyChanged cannot reach a
        /// provider.
        /// </summary>
        public static LifeTracking mThis;

        /// <summary>
        /// Set from the switch property in propertyChanged and cleared by uninit; locationUpdated
        /// only queues messages while it is true.
        /// </summary>
        public bool mRun;

        public string mName;

        public string mAddress;

        /// <summary>
        /// Latest message to send; it is replaced on every accepted fix and read by run under the
        /// same lock, so run sends whichever fix is newest when it executes.
        /// </summary>
        public NMS mNms;

        /// <summary>
        /// Created lazily by getLocationListener and then kept, so the interval settings are read
        /// once, on first activation.
        /// </summary>
        public GpsInformationListenerIntervallAdapter mListener;

        public LifeTracking()
        {
            initMembers();
        }

        private void initMembers()
        {
            mListener = null;
        }

        public static string getPluginName()
        {
            return PLUGIN_NAME;
        }

        public static void init(IApplication app)
        {
            mApp = app;
            mThis = new LifeTracking();
            // The returned menu id is boxed as a Number and unboxed to the int group id used
            // below.
            GRP_LIFE_TRACK = ((java.lang.Number) mApp.getPropertyMenu().addMenuItem(getPluginName(), (string) null, (string) null, (IMenuCallback) null, (object) null)).intValue();
            // One validator limits both interval properties to whole numbers from 1 to 100000.
            PropertyValidatorInteger pv = new PropertyValidatorInteger(1, 100000);
            // With its default "0", which is not "true", the switch leaves tracking off unless a
            // stored value says otherwise.
            PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_LIFE_TRACK, "0", new PropertyTypeInfo(GRP_LIFE_TRACK, 2, 2, null, getPluginName(), null, mThis));
            PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_LIFE_TRACK_NAME, "Hello, here I am!", new PropertyTypeInfo(GRP_LIFE_TRACK, 1, 0, StringTable.mNmsAdrDlg_Name, StringTable.mNmsAdrDlg_Name));
            PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_LIFE_TRACK_ADDRESS, "www.livetracking.example/lifetrack.jsp", new PropertyTypeInfo(GRP_LIFE_TRACK, 1, 0, StringTable.mNmsAdrDlg_Address, StringTable.mNmsAdrDlg_Address));
            PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_LIFE_TRACK_INTERVALL_SECONDS, "20", new PropertyTypeInfo(GRP_LIFE_TRACK, 3, 2, null, StringTable.mPropTrackRecordIntervallSeconds, pv));
            PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_LIFE_TRACK_INTERVALL_METERS, "50", new PropertyTypeInfo(GRP_LIFE_TRACK, 3, 2, null, StringTable.mPropTrackRecordIntervallMeters, pv));
            // Applies the current switch value once at startup, attaching the listener if tracking
            // is already on.
            mThis.propertyChanged(PROPERTY_LIFE_TRACK);
            Application.addApplicationListener(mThis);
        }

        public static void uninit(IApplication app)
        {
            if (mThis != null)
            {
                // Clearing mRun first stops locationUpdated from queuing further messages before
                // the listener is removed.
                mThis.mRun = false;
                // Without an application or provider, only the static references are cleared.
                IProvider gp = app != null ? app.getProvider() : null;
                if (gp != null && mThis.mListener != null)
                {
                    gp.removeLocationListener(mThis.mListener);
                }
            }
            mApp = null;
            mThis = null;
        }

        /// <summary>
        /// IPropertyListener implementation.
        /// </summary>
        public virtual void propertyChanged(string name)
        {
            lock (this)
            {
                // Only the switch is handled; name and address are re-read here, so edits to them
                // take effect the next time the switch changes.
                if (name.Equals(PROPERTY_LIFE_TRACK))
                {
                    mRun = "true".Equals(PropertyManagerMe.getInstance().getProperty(name));
                    mName = PropertyManagerMe.getInstance().getProperty(PROPERTY_LIFE_TRACK_NAME);
                    mAddress = PropertyManagerMe.getInstance().getProperty(PROPERTY_LIFE_TRACK_ADDRESS);
                    IProvider gp = mApp != null ? mApp.getProvider() : null;
                    if (gp != null)
                    {
                        if (mRun)
                        {
                            // Ensures mListener exists before it is added to the provider.
                            getLocationListener();
                            gp.addLocationListener(mListener);
                        }
                        else
                        {
                            gp.removeLocationListener(mListener);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ILocationListener implementation.
        /// </summary>
        public virtual void locationUpdated(LocationProvider provider, ILocation gps_information)
        {
            // A fix is forwarded only when the provider is available, the information has a
            // location, the coordinate is valid, tracking is on and an address is set; a fix that
            // fails any check is dropped without logging.
            if (provider != null && provider.getState() == LocationProvider.AVAILABLE)
            {
                if (gps_information != null && gps_information.hasLocation())
                {
                    Coordinate gpsLocation = gps_information.getLocation();
                    if (gpsLocation.isValid())
                    {
                        if (mRun)
                        {
                            if (mAddress != null && mAddress.Length > 0)
                            {
                                lock (this)
                                {
                                    // Built under the same lock that run uses to read it.
                                    mNms = new NMS(NMS.TYPE_HTTP, null, mAddress, mName, gpsLocation);
                                }
                                // Schedules run on the executor, so the send happens there rather
                                // than on the location callback.
                                Executor.exec(this, 3457);
                            }
                        }
                    }
                }
            }
        }

        public virtual int getPriority()
        {
            return 1;
        }

        public virtual void run()
        {
            try
            {
                // The lock is held only while reading mNms, not during the send.
                NMS nms;
                lock (this)
                {
                    nms = mNms;
                }
                if (nms != null)
                {
                    nms.send();
                }
            }
            catch (Exception e)
            {
                // Send failures are only logged, without UI, so no exception leaves the executor
                // task.
                Log.logErrorNoUi("Live tracking error", e);
            }
        }

        public virtual ILocationListener getLocationListener()
        {
            if (mListener == null)
            {
                // Seconds are multiplied by 1000, so the default 20 becomes 20000.
                int seconds = PropertyManagerMe.getInstance().getPropertyInt(PROPERTY_LIFE_TRACK_INTERVALL_SECONDS) * 1000;
                int meters = PropertyManagerMe.getInstance().getPropertyInt(PROPERTY_LIFE_TRACK_INTERVALL_METERS);
                // This instance is passed as the wrapped listener, so its locationUpdated receives
                // the fixes the adapter passes on.
                mListener = new GpsInformationListenerIntervallAdapter(this, seconds, meters);
            }
            return mListener;
        }

        public override string ToString()
        {
            return PLUGIN_NAME;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Equality compares ToString results, so any object whose text is the plugin name
            // counts as equal; a null argument never does.
            return this.ToString().Equals(obj.ToString());
        }
    }
}
