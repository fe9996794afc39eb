/*
 * Holds the process-wide application instance in a static field, and most other members read it
 * through that field. Call setInstance before any listener or network method; apart from hasNet,
 * those methods dereference the instance without a null check. Listeners live in the instance's
 * own vector: they are added once each, looked up by equality and notified in vector order.
 * initPermissions turns license checks into permission grants. It only ever adds permissions and
 * never removes any.
 */
using System;
using pelvabex.license;

namespace pelvabex.apps.common
{
    public class Application : java.lang.ObjectJava
    {
        /// <summary>
        /// Reuses the callback interface's reason code, so listeners can compare the reason
        /// argument of onApplicationChanged against this constant.
        /// </summary>
        public const int TRACK_OPENED = IApplicationCallbackImpl.REASON_TRACK_OPENED;
        public const string DIR_APP = "app";
        public const string DIR_MAPS = "maps";
        public const string DIR_ATLAS = "atlas";
        public const string DIR_TRACKS = "tracks";
        public const string DIR_TOUR = "touren";
        public const string DIR_NMS = "nms";
        public const string DIR_POIS = "pois";
        public const string DIR_SOUNDS = "sounds";
        
        public const string DIR_NET = "net";
        public const string DIR_DB = "db";
        public const string DIR_NET_LOCATION_DB = "net/locationdb";
        public const string DIR_OVERLAY = "overlays";

        /// <summary>
        /// Shared by every static method here. Only setInstance and initStatic assign it.
        /// </summary>
        public static IApplication mApp;

        /// <summary>
        /// Sticky once set: initPermissions only queries the license manager while this is false,
        /// and no code here resets it, initStatic included.
        /// </summary>
        public static bool mHasCommercialLicenses;

        
        /// <summary>
        /// The new instance's listener vector is emptied. Listeners registered before this call are
        /// dropped and have to be added again.
        /// </summary>
        public static void setInstance(IApplication app)
        {
            mApp = app;
            if (mApp != null && mApp.getApplicationListeners() != null)
            {
                mApp.getApplicationListeners().removeAllElements();
            }
        }

        /// <summary>
        /// Each grant is guarded by its own check. A permission that is already held, or a license
        /// that is missing, leaves things unchanged.
        /// </summary>
        public static void initPermissions(bool oldMapsSupport)
        {
            if (!mHasCommercialLicenses)
            {
                mHasCommercialLicenses = pelvabex.license.LicenseManager.me().isApemapLicense();
            }
            if (oldMapsSupport || mHasCommercialLicenses)
            {
                Permissions.setPermission(7);
            }
            if (!Permissions.hasPermission(16))
            {
                if (pelvabex.license.LicenseManager.me().isMap3DLicense() || mHasCommercialLicenses)
                {
                    Permissions.setPermission(16);
                }
            }
            if (!Permissions.hasPermission(8) && pelvabex.license.LicenseManager.me().isTourenserviceLicense())
            {
                Permissions.setPermission(8);
            }
        }

        public static IApplication getInstance()
        {
            return mApp;
        }

        /// <summary>
        /// Returns the stored element that Equals the argument, not the argument itself. Returns
        /// null when nothing matches.
        /// </summary>
        public static object getApplicationListener(object obj)
        {
            var applicationListeners = mApp.getApplicationListeners();
            var elements = applicationListeners.elements();
            while (elements.hasMoreElements())
            {
                object obj2 = elements.nextElement();
                if (obj2.Equals(obj))
                {
                    return obj2;
                }
            }
            return null;
        }

        /// <summary>
        /// Duplicates are detected with contains, logged, and not added, so each listener is
        /// notified at most once per callback.
        /// </summary>
        public static void addApplicationListener(object obj)
        {
            var applicationListeners = mApp.getApplicationListeners();
            if (applicationListeners.contains(obj))
            {
                pelvabex.util.Log.logErrorNoUi(pelvabex.lang.StringTable.mError_0001 + " : " + obj.ToString());
                return;
            }
            applicationListeners.addElement(obj);
        }

        /// <summary>
        /// Elements that do not implement IApplicationCallback are skipped without notice.
        /// </summary>
        public static void fireApplicationCallback(int reason, object context)
        {
            var applicationListeners = mApp.getApplicationListeners();
            var elements = applicationListeners.elements();
            while (elements.hasMoreElements())
            {
                object obj = elements.nextElement();
                if (obj != null && obj is IApplicationCallback)
                {
                    ((IApplicationCallback)obj).onApplicationChanged(reason, context);
                }
            }
        }

        public static bool isTouchSrceen()
        {
            return pelvabex.gui.GuiMaster.TOUCH_SUPPORT;
        }

  
        public static bool hasNet()
        {
            return mApp != null && mApp.getMidletProperty("Net") != null;
        }

        /// <summary>
        /// The property must be exactly "Mobile", with matching case; a null property yields false.
        /// </summary>
        public static bool hasMobileNet()
        {
            string a = "Mobile";
            string mobileProperty = mApp.getMidletProperty("Net");
            return mobileProperty != null && a.Equals(mobileProperty);
        }

        /// <summary>
        /// Any exception thrown while loading the class, not only a missing class, yields false.
        /// </summary>
        public static bool testClass(string class_name)
        {
            try
            {
                java.lang.Class.forName(class_name);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Clears only the instance. mHasCommercialLicenses and the listener state inside the old
        /// instance are not touched.
        /// </summary>
        public static void initStatic()
        {
            mApp = null;
        }

        /// <summary>
        /// Forces a collection only when touch support is off, and does nothing otherwise.
        /// </summary>
        public static void gc()
        {
            if (!pelvabex.gui.GuiMaster.TOUCH_SUPPORT)
            {
                GC.Collect();
            }
        }
    }
}
