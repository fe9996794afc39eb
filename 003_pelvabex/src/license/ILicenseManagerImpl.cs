/*
 * Constants for license status values and content ids, each id built from a fixed 40-character
 * string. PermissionsMapAnchorChecker compares a map's content id against ContentIdFreeOnlineMaps
 * to choose the free checker.
 */
namespace pelvabex.license {
    public class ILicenseManagerImpl {
        /// <summary>
        /// The three status values are 0 for unknown, 1 for not available and 2 for available.
        /// </summary>
        public const int LICENSE_STATUS_UNKNOWN = 0;
        public const int LICENSE_STATUS_NOT_AVAILABLE = 1;
        public const int LICENSE_STATUS_AVAILABLE = 2;
        /**
         * Test
         */
        public static ContentIdAndStatus ContentIdTestInAppPay = new ContentIdAndStatus(
        "0000000000000000000000000000000000000000");

        public static ContentIdAndStatus ContentIdApemap = new ContentIdAndStatus(
        "030000002CA04B70EA670FCE95E9339A0AA47416");

        public static ContentIdAndStatus ContentIdTourenService = new ContentIdAndStatus(
        "030000002CA04B70EA670FCE95E9339A0AA47408");

        public static ContentIdAndStatus ContentIdMap3D = new ContentIdAndStatus(
        "030000002CA04B70EA670FCE95E9339A0AA47432");

        /// <summary>
        /// createChecker matches against this id over the length of the map's id.
        /// </summary>
        public static ContentIdAndStatus ContentIdFreeOnlineMaps = new ContentIdAndStatus(
        "030000002CA04B70EA670FCE95E9339A0AA47408");

        public static ContentIdAndStatus KompassOnlineMapInternal = new ContentIdAndStatus(
        "707C3DFEDB51775ED07A2DEE50A6DE7F31000000");

        public static ContentIdAndStatus KompassOnlineMapDE = new ContentIdAndStatus(
        "707C3DFEDB51775ED07A2DEE50A6DE7F31000001");

        public static ContentIdAndStatus KompassOnlineMapAT = new ContentIdAndStatus(
        "707C3DFEDB51775ED07A2DEE50A6DE7F31000002");

        public static ContentIdAndStatus KompassOnlineMapIT = new ContentIdAndStatus(
        "707C3DFEDB51775ED07A2DEE50A6DE7F31000003");

        public static ContentIdAndStatus KompassOnlineMapAll = new ContentIdAndStatus(
        "707C3DFEDB51775ED07A2DEE50A6DE7F31000004");

        public static ContentIdAndStatus SwissMapInternal = new ContentIdAndStatus(
        "707C3DFEDB51775ED07A2DEE50A6DE7F32000000");

        public static ContentIdAndStatus SwissMapNw = new ContentIdAndStatus(
        "707C3DFEDB51775ED07A2DEE50A6DE7F32000001");

        public static ContentIdAndStatus SwissMapNe = new ContentIdAndStatus(
        "707C3DFEDB51775ED07A2DEE50A6DE7F32000002");

        public static ContentIdAndStatus SwissMapSe = new ContentIdAndStatus(
        "707C3DFEDB51775ED07A2DEE50A6DE7F32000003");

        public static ContentIdAndStatus SwissMapSw = new ContentIdAndStatus(
        "707C3DFEDB51775ED07A2DEE50A6DE7F32000004");

        public static ContentIdAndStatus PluginOverlay = new ContentIdAndStatus(
        "707C3DFEDB51775ED07A2DEE50A6DE7F33000001");
    }
}
