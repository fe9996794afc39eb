/*
 * Describes the device the app runs on: vendor id, model id, a bit set of behaviour flags, and
 * defaults for list size, track pen size and GPS height correction. getPhone creates the shared
 * instance on first use through getPhoneInternal, which builds a PhoneInfo_KOMPASS with the iPhone
 * vendor and a fixed flag set. A licence name and licence flags are derived on demand from the
 * midlet "Model" property. getProperties builds and caches a table of "pi." strings once, and the
 * appendProperties overloads copy it into a text buffer or into another table. The static hardware
 * queries return only zero or false.
 */
using System;

namespace pelvabex.apps.common
{
    using pelvabex.util;
    
    public class PhoneInfo : java.lang.ObjectJava
    {
        /// <summary>
        /// Return values of getMapSymbolsSize.
        /// </summary>
        public const int MAP_SYMBOLS_SIZE_MODE_MIDDLE = 0;
        public const int MAP_SYMBOLS_SIZE_MODE_LARGE = 1;
        public const int MAP_SYMBOLS_SIZE_MODE_VERY_LARGE = 2;

        /// <summary>
        /// Stored in mVendor, tested by isVendor and named by getVendorString.
        /// </summary>
        public const int VENDOR_MIDP = 0;
        public const int VENDOR_NOKIA_S40 = 1;
        public const int VENDOR_NOKIA_S60 = 2;
        public const int VENDOR_SONY = 3;
        public const int VENDOR_WINDOWS_MOBILE = 4;
        public const int VENDOR_ANDROID = 5;
        public const int VENDOR_SAMSUNG = 6;
        public const int VENDOR_BLACKBERRY = 7;
        public const int VENDOR_BLACKBERRY_STORM = 8;
        public const int VENDOR_IPHONE = 9;
        public const int VENDOR_WEB = 99;

        /// <summary>
        /// Values for mPhone; getPhoneInternal never sets it, so it stays 0.
        /// </summary>
        public const int PHONE_UNKOWN = 0;

        public const int PHONE_SONY_P1 = 1001;
        public const int PHONE_SONY_M600 = 1002;

        public const int PHONE_SAMSUNG_S8000 = 3001;
        public const int PHONE_SAMSUNG_WAVE_S8500 = 3002;

        /// <summary>
        /// The flags are distinct powers of two, so they combine with | into mFlags and are tested
        /// with IsFlagSet.
        /// </summary>
        public const int FLAG_EMPTY = 0;

        // Standard flags, considered to be mandatory
        public const int FLAG_INTERACTIVE_RIGHTS = 1; // Phone do support jsr75_right management

        // less "mandatory" flags, that may be used to change some UI
        public const int FLAG_POWER_USAGE_HIGH = 2; // Phone does use too much power if always on.
        public const int FLAG_PROVIDER_RESET = 4; // Phone do support reset og gps provider
        public const int FLAG_SAMSUNG_GUI = 8; // Phone has Samsung GUI
        public const int FLAG_DIALOG_ICONS = 16; // use smaller icons dialog
        public const int FLAG_DEZIMAL_SEP = 32; // use dezimal separator per comma
        public const int FLAG_DRAW_BACKGROUND_WITH_ALPHA = 64; // use alpha blending for background layer
        public const int FLAG_USE_SCALED_ZOOM = 128;
        public const int FLAG_LOAD_MAPS_WITHOUT_QUESTION = 256; // do not ask for loading maps, just do it
        public const int FLAG_TRACK_SEARCH_DONT_SWITCH_TO_CANVAS = 512; // no auto switch to map after using track search
        public const int FLAG_NO_EXIT_BUTTON = 1024; // no exit button
        public const int FLAG_HAS_FREE_LICENSE = 2048; // app has a free evaluation license
        /// <summary>
        /// 4096 is the highest bit in use; a new flag needs the next power of two, 8192, to keep
        /// the tests separate.
        /// </summary>
        public const int TS500_BLOCKDRAW = 4096; // phone draws slowly: animations use the shorter delay

        // hacked licence flags
        public const int FLAG_LICENSE_INCLUDE_KOMPASS_MAP = 0x01; // license also includes kompass map

        // singleton
        public static PhoneInfo phoneInfo = null;

        // Phone Information
        public int mVendor; // see VENDOR_XX for more info 
        /// <summary>
        /// Set to 32 by initMembers and to 60 by getPhoneInternal.
        /// </summary>
        public int mPhone; // see PHONE_XX for more info
        public int mMaxListSize;

        // Applictation Defaults
        public string mDefaultTrackPenSize;

        // Hacked Licence Flags
        public string mLicensePhoneName;
        /// <summary>
        /// Holds FLAG_LICENSE_ bits, which are separate from mFlags, so value 1 here is not
        /// FLAG_INTERACTIVE_RIGHTS; it is set only by getLicensePhoneName.
        /// </summary>
        public int mLicensePhoneFlags;

        // Phone specific flags;
        public int mFlags;                  // PhoneInfo.FLAG_XX

        /// <summary>
        /// -47 from initMembers, 0 from getPhoneInternal; read through
        /// getDefaultGpsHeightCorrection.
        /// </summary>
        public int mDefaultGpsHeightCorrection;

        /// <summary>
        /// Null until getProperties builds it; after that it is cached, so later changes to mVendor
        /// or mPhone do not reach it.
        /// </summary>
        public java.util.Hashtable mProperties;

        /// <summary>
        /// Boolean defaults here are kept as the strings "true" and "false"; the two bool
        /// properties start false, and getPhoneInternal sets PropertyCanUse3D to true.
        /// </summary>
        public string PropertyDisplayDurationDefault;
        public string PropertyUseNmsDefault;
        public int PropertyHideFlag_GpsSource;
        public bool PropertyCanUse3D;
        public bool PropertyCanUsePressure;

        // Phone Settings;
        private void initMembers()
        {
            // Runs from the base constructor, so it also applies to PhoneInfo_KOMPASS, whose own
            // constructor is empty; getPhoneInternal overrides several values after construction.
            mMaxListSize = 32;
            mDefaultTrackPenSize = "1";
            mDefaultGpsHeightCorrection = -47;
            PropertyDisplayDurationDefault = "false";
            PropertyUseNmsDefault = "true";
            PropertyHideFlag_GpsSource = 0;
        }

        /// <summary>
        /// Vendor ids without a case, such as VENDOR_WEB (99), fall through to the final string.
        /// </summary>
        public virtual String getVendorString()
        {
            switch (mVendor)
            {
                case VENDOR_MIDP: return "MIDP";
                case VENDOR_NOKIA_S40: return "NOKIA_S40";
                case VENDOR_NOKIA_S60: return "NOKIA_S60";
                case VENDOR_SONY: return "VENDOR_WINDOWS_MOBILE";
                case VENDOR_WINDOWS_MOBILE: return "WINDOWS_MOBILE";
                case VENDOR_ANDROID: return "Android";
                case VENDOR_SAMSUNG: return "Samsung";
                case VENDOR_BLACKBERRY: return "BLACKBERRY";
                case VENDOR_BLACKBERRY_STORM: return "BLACKBERRY_STORM";
                case VENDOR_IPHONE: return "iPhone";
            }
            return "Unkown Vendor";
        }

        public PhoneInfo()
        {
            initMembers();
        }

        /// <summary>
        /// Both dimensions must exceed their limits: 320 wide by 480 high gives LARGE, while 480
        /// wide by 320 high gives MIDDLE because 320 is not above 320. The base class never returns
        /// VERY_LARGE.
        /// </summary>
        public virtual int getMapSymbolsSize(int display_width, int display_height)
        {
            // 480 x 320: symbols size large = 1
            if (display_height > 320 && display_width > 240)
            {
                return MAP_SYMBOLS_SIZE_MODE_LARGE;
            }
            return MAP_SYMBOLS_SIZE_MODE_MIDDLE;
        }

        public virtual bool IsInteractiveRightsPhone()
        {
            // Requires every bit of the constant; for this single bit it agrees with IsFlagSet.
            return (mFlags & FLAG_INTERACTIVE_RIGHTS) == FLAG_INTERACTIVE_RIGHTS;
        }

        /// <summary>
        /// True if any bit of flag is set, so a combined mask such as FLAG_USE_SCALED_ZOOM |
        /// FLAG_NO_EXIT_BUTTON (1152) matches when either flag is present.
        /// </summary>
        public virtual bool IsFlagSet(int flag)
        {
            return ((mFlags & flag) != 0);
        }

        public virtual int getDefaultGpsHeightCorrection()
        {
            return mDefaultGpsHeightCorrection;
        }

        /// <summary>
        /// For the instance from getPhoneInternal this gives "Vendor: 9 Phone: 0 Flags: 1984"
        /// (64+128+256+512+1024).
        /// </summary>
        public override String ToString()
        {
            java.lang.StringBuffer sb = new java.lang.StringBuffer();
            sb.append("Vendor: ");
            sb.append(Convert.ToString(mVendor));
            sb.append(" Phone: ");
            sb.append(Convert.ToString(mPhone));
            sb.append(" Flags: ");
            sb.append(Convert.ToString(mFlags));
            return sb.ToString();
        }

        /** 
         * Helper function used to check if the PhoneInfo instance 
         * is of a given vendor type.
         */
        public static bool isVendor(int vendor)
        {
            // Reads the static field without creating it, so it is false until getPhone has run.
            return (phoneInfo != null && phoneInfo.mVendor == vendor);
        }

        /// <summary>
        /// Calls getLicensePhoneName only for its side effect on mLicensePhoneFlags; when no model
        /// matches, the name stays null, the lookup repeats on every call and the flags stay 0.
        /// </summary>
        public virtual int getLicensePhoneFlags()
        {
            if (mLicensePhoneName == null) getLicensePhoneName();

            return mLicensePhoneFlags;
        }

        /// <summary>
        /// Tests the model string for three substrings in order and takes the first match; only the
        /// third also sets the licence flag. A non-null result is cached.
        /// </summary>
        public virtual String getLicensePhoneName()
        {
            if (mLicensePhoneName == null)
            {
                // hack Licence Issues
                String model = Application.getInstance().
                getMidletProperty("Model");
                if (model != null)
                {
                    if (StringEx.indexOf(model, "5690") != -1)
                    {
                        mLicensePhoneName = "samsung1";
                    }
                    else if (StringEx.indexOf(model, "7710") != -1)
                    {
                        mLicensePhoneName = "samsung1";
                    }
                    else if (StringEx.indexOf(model, "9295") != -1)
                    {
                        mLicensePhoneName = "samsung1";
                        mLicensePhoneFlags = FLAG_LICENSE_INCLUDE_KOMPASS_MAP;
                    }
                }
            }
            return mLicensePhoneName;
        }

        /// <summary>
        /// Vendor and phone ids are stored as decimal strings, next to fixed build and language
        /// values.
        /// </summary>
        public virtual java.util.Hashtable getProperties()
        {
            if (mProperties == null)
            {
                mProperties = new java.util.Hashtable();
                // ----- These prperties may be relevant for template files 
                mProperties.put("pi.vendor", mVendor.ToString()); // identifiziert den Telefon-Hersteller z.B. Windows-Mobil, Symbian, etc.
                mProperties.put("pi.phone", mPhone.ToString()); // identifiziert das Telefon-Modell
                mProperties.put("pi.build_date", "16:00 MESZ 11 Dezember 2013"); // Erstellungsdatum der Software als Zeit
                mProperties.put("pi.build_version", "1.5.0");
                mProperties.put("pi.language", "German");
            }
            return mProperties;
        }

        /// <summary>
        /// Each entry is written as " key='value'", e.g. " pi.language='German'"; the order follows
        /// the Hashtable's key enumeration.
        /// </summary>
        public virtual void appendProperties(java.lang.StringBuffer sb)
        {
            java.util.Hashtable ht = getProperties();
            java.util.Enumeration<Object> en = ht.keys();
            while (en.hasMoreElements())
            {
                String key = (String)en.nextElement();
                sb.append(" ");
                sb.append(key).append("=").append("'" + (String)ht.get(key) + "'");
            }
        }

        /// <summary>
        /// Copies every property into ht, replacing values already stored under the same keys.
        /// </summary>
        public virtual void appendProperties(java.util.Hashtable ht)
        {
            java.util.Hashtable ht2 = getProperties();
            java.util.Enumeration<Object> en = ht2.keys();
            while (en.hasMoreElements())
            {
                Object key = en.nextElement();
                ht.put(key, ht2.get(key));
            }
        }

        // Helpers
        public static PhoneInfo getPhone()
        {
            if (phoneInfo == null)
            {
                phoneInfo = getPhoneInternal();
                if (phoneInfo != null)
                {
                    Log.logInfo(phoneInfo.ToString(), 10);
                }
            }
            return phoneInfo;
        }

        /// <summary>
        /// Builds a new instance on every call and leaves the singleton untouched; the result is a
        /// PhoneInfo_KOMPASS with VENDOR_IPHONE and flags worth 1984.
        /// </summary>
        public static PhoneInfo getPhoneInternal()
        {
            PhoneInfo result = new PhoneInfo();
            result = new PhoneInfo_KOMPASS();
            result.mVendor = PhoneInfo.VENDOR_IPHONE;
            result.mFlags = FLAG_DRAW_BACKGROUND_WITH_ALPHA
                          | FLAG_USE_SCALED_ZOOM
                          | FLAG_LOAD_MAPS_WITHOUT_QUESTION
                          | FLAG_TRACK_SEARCH_DONT_SWITCH_TO_CANVAS
                          | FLAG_NO_EXIT_BUTTON;
            result.mMaxListSize = 60;
            result.mDefaultTrackPenSize = "2";
            result.PropertyUseNmsDefault = "false";
            result.PropertyHideFlag_GpsSource = 1;
            result.mDefaultGpsHeightCorrection = 0;
            result.PropertyCanUse3D = true;
            return result;
        }

        /// <summary>
        /// These hardware queries ignore their input and return 0, 0f or false.
        /// </summary>
        public static int getMemTotal()
        {
            return 0;
        }

        public static float getCpuBogoMips()
        {
            return 0f;
        }

        public static int getFrequMax()
        {
            return 0;
        }

        public static bool hasCpuFeature(String feature)
        {
            return false;
        }

        /// <summary>
        /// Differs from the base class only in map symbol sizing.
        /// </summary>
        public class PhoneInfo_KOMPASS : PhoneInfo
        {
            public PhoneInfo_KOMPASS()
            {
            }

            /// <summary>
            /// Uses width alone: 640 wide gives VERY_LARGE and 320 wide gives LARGE, whatever the
            /// height.
            /// </summary>
            public override int getMapSymbolsSize(int display_width, int display_height)
            {
                if (display_width >= 620)
                {
                    return MAP_SYMBOLS_SIZE_MODE_VERY_LARGE;
                }
                return MAP_SYMBOLS_SIZE_MODE_LARGE;
            }
        }
    }
}
