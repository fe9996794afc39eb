/*
 * Loads the statistic settings from the PropertyManagerMe properties when the object is created
 * and keeps them in public fields. getInstance creates one shared instance on its first call.
 * readInt turns a stored string into an int and falls back to a default when the string is missing
 * or not a plain integer. setMovementType writes through: it sets the field and then stores the
 * same value as a property. Other fields are only read from the properties by load.
 */
using pelvabex.util;

namespace pelvabex.statistic
{
    /// <summary>
    /// General settings of the live statistics (group "Statistik"): movement type, the body values
    /// used for the calories and the page swapping of the statistic overlay. Kept in the properties.
    /// </summary>
    public class StatisticGeneralSettings : java.lang.ObjectJava
    {
        public const string PROPERTY_MOVEMENT_TYPE = "statistic movement type";
        public const string PROPERTY_WEIGHT = "statistic weight";
        public const string PROPERTY_AGE = "statistic age";
        public const string PROPERTY_SIZE = "statistic size";
        public const string PROPERTY_SEX = "statistic sex man";
        public const string PROPERTY_SWAPPING = "statistic swapping";
        public const string PROPERTY_SLIDE_TIME = "statistic slide time";

        public static StatisticGeneralSettings mInstance;

        /// <summary>index of the movement choice: 0 walking, 1 biking</summary>
        public int mMovementType;
        public int mPropertyKilo = AStatisticValue.UNDEFINED;
        public int mPropertyAge = AStatisticValue.UNDEFINED;
        public int mPropertySize = AStatisticValue.UNDEFINED;
        /// <summary>
        /// Starts as true, and load keeps it true unless the stored text is exactly "false".
        /// </summary>
        public bool mPropertySex = true;
        public bool mSwapping;
        /// <summary>milliseconds a page of the overlay is shown before it swaps</summary>
        public long mSlideTime = 5000;

        /// <summary>
        /// Creates and loads the instance on the first call; later calls return the same object
        /// without reading the properties again.
        /// </summary>
        public static StatisticGeneralSettings getInstance()
        {
            if (mInstance == null)
            {
                mInstance = new StatisticGeneralSettings();
            }
            return mInstance;
        }

        public StatisticGeneralSettings()
        {
            load();
        }

        public virtual void load()
        {
            // One exception ends load: fields read before the failure keep their new values, and
            // later ones keep their previous values.
            try
            {
                PropertyManagerMe pm = PropertyManagerMe.getInstance();
                mMovementType = readInt(pm, PROPERTY_MOVEMENT_TYPE, 0);
                mPropertyKilo = readInt(pm, PROPERTY_WEIGHT, AStatisticValue.UNDEFINED);
                mPropertyAge = readInt(pm, PROPERTY_AGE, AStatisticValue.UNDEFINED);
                mPropertySize = readInt(pm, PROPERTY_SIZE, AStatisticValue.UNDEFINED);
                mPropertySex = !"false".Equals(pm.getProperty(PROPERTY_SEX));
                // Only the exact text "true" turns swapping on; a missing property or "True"
                // leaves it off.
                mSwapping = "true".Equals(pm.getProperty(PROPERTY_SWAPPING));
                // The slide time goes through readInt, so a stored value outside the int range
                // falls back to 5000 ms.
                mSlideTime = readInt(pm, PROPERTY_SLIDE_TIME, 5000);
            }
            catch (System.Exception e)
            {
                Log.logErrorNoUi("StatisticGeneralSettings.load", e);
            }
        }

        public static int readInt(PropertyManagerMe pm, string name, int def)
        {
            string v = pm.getProperty(name);
            int res;
            // The value is trimmed and parsed with the invariant culture: " 72 " gives 72, while
            // "7.5", "abc" or a number past int range give def.
            if (v != null && int.TryParse(v.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out res))
            {
                return res;
            }
            return def;
        }

        public virtual void setMovementType(int type)
        {
            mMovementType = type;
            try
            {
                // Stored as decimal text, such as "1", which readInt reads back on the next load.
                PropertyManagerMe.getInstance().setProperty(PROPERTY_MOVEMENT_TYPE, "" + type);
            }
            catch (System.Exception e)
            {
                Log.logErrorNoUi("StatisticGeneralSettings.setMovementType", e);
            }
        }
    }
}
