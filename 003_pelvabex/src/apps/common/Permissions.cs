using pelvabex.license;
using pelvabex.map;

namespace pelvabex.apps.common
{
    /// <summary>
    /// Permissions granted by the licences (Application.initPermissions sets them): 7 main licence
    /// or old maps, 8 tour service, 16 3D maps. Map anchors are checked against the licences
    /// through PermissionsMapAnchorChecker. reset() takes every permission away.
    /// </summary>
    public class Permissions : java.lang.ObjectJava
    {
        public const int PERMISSION_MAIN = 7;
        public const int PERMISSION_TOUREN_SERVICE = 8;
        public const int PERMISSION_MAP_3D = 16;

        public static java.util.Hashtable mPermissions = new java.util.Hashtable();
        public static PermissionsMapAnchorChecker mAnchorChecker;

        public static void reset()
        {
            mPermissions.clear();
            if (mAnchorChecker != null)
            {
                mAnchorChecker.reset();
            }
        }

        public static void setPermission(int permission)
        {
            mPermissions.put((object)permission, (object)permission);
        }

        public static bool hasPermission(int permission)
        {
            return mPermissions.containsKey((object)permission);
        }

        public static bool getPERMISSION_MAP_3D()
        {
            return hasPermission(PERMISSION_MAP_3D);
        }

        /// <summary>licence for the map content (tours): the main licence or the tour service</summary>
        public static bool getPERMISSION_MAP_LIC(int mapIdx)
        {
            return hasPermission(PERMISSION_MAIN) || hasPermission(PERMISSION_TOUREN_SERVICE);
        }

        /// <summary>Zoom levels above index 1 need the main licence.</summary>
        public static bool getPERMISSION_ZOOM_BIGGER_THAN_TWO(int zoomIdx, bool zoomingIn)
        {
            return zoomIdx <= 1 || hasPermission(PERMISSION_MAIN);
        }

        public static bool getPERMISSION_isMapAnchorBlocked(IMapDescriptor map, int zoomIdx, int x, int y)
        {
            if (mAnchorChecker == null)
            {
                mAnchorChecker = new PermissionsMapAnchorChecker(LicenseManager.me());
            }
            return mAnchorChecker.isMapAnchorBlocked(false, map, zoomIdx, x, y);
        }

        public static string getPERMISSION_isMapAnchorBlocked_Info()
        {
            return mAnchorChecker != null ? mAnchorChecker.getInfoText() : "";
        }
    }
}
