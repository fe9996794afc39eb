/*
 * Registers the waypoint plugin with the host application. init stores the application and one
 * shared instance in static fields, declares the search-mode property, adds two entries to the
 * waypoint menu and subscribes the instance to application change events. Menu selections come
 * back through onMenuItemSelected, which tells the entries apart by the string object each was
 * registered with. It then either opens the waypoint list or starts adding a point. The integer
 * constant groups are the choice indices for the search, popup-mode, popup-distance and auto-close
 * properties, and uninit clears both static fields.
 */
using System;
using pelvabex.apps.common;
using pelvabex.lang;
using pelvabex.util;

namespace pelvabex.plugins.Waypoints
{
    public class Waypoints : java.lang.ObjectJava, IMenuCallback, IApplicationCallback, java.lang.Runnable
    {
        public const int MENU_ID_START = 1;
        public const string PROPERTY_SEARCH_MODE = "waypoints.searchmode";

        /// <summary>
        /// Index values of the search-mode choice; the default that init registers, 2, selects the
        /// 10km entry.
        /// </summary>
        public const int mWaypoints_SearchMode_Off = 0;
        public const int mWaypoints_SearchMode_TrackOnly = 1;
        public const int mWaypoints_SearchMode_10km = 2;
        public const int mWaypoints_SearchMode_20km = 3;
        public const int mWaypoints_SearchMode_50km = 4;

        public const string PROPERTY_AUTO_POPUP_MODE = "waypoints.autopopupmode";

        public const int mWaypoints_AutoPopupMode_Off = 0;
        public const int mWaypoints_AutoPopupMode_NaviPoints = 1;
        public const int mWaypoints_AutoPopupMode_Always = 2;

        public const string PROPERTY_AUTO_POPUP_DISTANCE = "waypoints.autopopupdistance";

        public const int mWaypoints_AutoPopupDistance_10m = 0;
        public const int mWaypoints_AutoPopupDistance_50m = 1;
        public const int mWaypoints_AutoPopupDistance_100m = 2;
        public const int mWaypoints_AutoPopupDistance_500m = 3;
        public const int mWaypoints_AutoPopupDistance_1km = 4;

        public const string PROPERTY_AUTO_CLOSE_MODE = "waypoints.autoclosemode";

        public const int mWaypoints_AutoCloseMode_Off = 0;
        public const int mWaypoints_AutoCloseMode_5s = 1;
        public const int mWaypoints_AutoCloseMode_10s = 2;
        public const int mWaypoints_AutoCloseMode_30s = 3;
        public const int mWaypoints_AutoCloseMode_60s = 4;
        /// <summary>
        /// Set by init and cleared by uninit; getPluginDir and the menu handlers dereference it, so
        /// init has to run before them.
        /// </summary>
        public static IApplication mApp;
        public static Waypoints mInst;

        public static string getPluginName()
        {
            return StringTable.mWaypoints;
        }

        public static void init(IApplication app)
        {
            Waypoints.mApp = app;
            Waypoints.mInst = new Waypoints();
            // The default is stored as the string "2", which equals mWaypoints_SearchMode_10km.
            PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_SEARCH_MODE, java.lang.StringJava.valueOf(2), (PropertyTypeInfo)new PropertyTypeInfo(4, 3, 2, StringTable.mWaypoints_SearchMode, StringTable.mWaypoints_SearchMode_Description, (PropertyValidator)new PropertyValidatorChoice(StringTable.mWaypoints_SearchMode_Values)));
            // mInst must exist before this call because it is passed as the callback; the
            // StringTable object given as context is what onMenuItemSelected later compares
            // against by reference.
            Waypoints.mApp.getWpMenu().addMenuItem(HelpInfo.HelpPois_Add, (IMenuCallback)Waypoints.mInst, (object)StringTable.mCmdAddPoint);
            Waypoints.mApp.getWpMenu().addMenuItem(HelpInfo.HelpPois_ShowList, (IMenuCallback)Waypoints.mInst, (object)StringTable.mWaypoints);
            // Refreshes the menu once, after both entries have been added.
            Waypoints.mApp.getWpMenu().updateItems();
            Application.addApplicationListener((IApplicationCallback)Waypoints.mInst);
        }

        public static void uninit(IApplication app)
        {
            Waypoints.mApp = (IApplication)null;
            Waypoints.mInst = (Waypoints)null;
        }

        internal Waypoints()
        {
        }

        public static string getPluginDir()
        {
            return StringHelper.ensureSlashAtTheEnd(Waypoints.mApp.getDirectory("app"));
        }

        public virtual void onApplicationChanged(int reason, object context)
        {
            switch (reason)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }

        public virtual void run()
        {
            // Runnable entry that repaints the map and does nothing while no map is present.
            if (Application.getInstance().getMap() == null)
                return;
            Application.getInstance().getMap().repaintApp();
        }

        public virtual void onMenuItemSelected(object context)
        {
            // This is a reference comparison: the context must be the same string instance that
            // init passed to addMenuItem, so an equal string from elsewhere does not match.
            if (context == (object)StringTable.mWaypoints)
            {
                try
                {
                    // A failure while building or showing the list is only logged, so the menu
                    // stays usable.
                    new WaypointList(Waypoints.mApp).showDisplayable();
                }
                catch (System.Exception ex)
                {
                    Log.logErrorNoUi("Waypoints.onMenuItemSelected", ex);
                }
            }
            else if (context == (object)StringTable.mCmdAddPoint)
                Application.getInstance().getPois().addPoiGui((Waypoints)this);
            // The counter goes up for every selection, including a context that matches neither
            // branch.
            ++ApemapAnalytics.values().mWayPointCount;
        }

        public override string ToString()
        {
            return Waypoints.getPluginName();
        }

        public override bool Equals(object obj)
        {
            // Equality is by plugin name, so any two Waypoints instances compare equal, as does
            // any object whose ToString returns that name.
            if (obj == null)
                return false;
            return this.ToString().Equals(obj.ToString());
        }
    }
}
