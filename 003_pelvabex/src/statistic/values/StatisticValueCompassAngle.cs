/*
 * Publishes the compass course as a statistic: each update stores the course multiplied by SCALE
 * (10) in mUpdateValueInt, and it is displayed in whole degrees. The constructor overwrites the
 * static KEY with the key it is given, and logs an error when that key sorts below
 * StatisticValuePace.KEY.
 */
using System;
using java.lang;
using pelvabex.location;

namespace pelvabex.statistic.values
{
    public class StatisticValueCompassAngle : AStatisticValue
    {
        public const int SCALE = 10;

        public static int KEY = -3000000;

        public static String NAME = pelvabex.lang.StringTable.mValueCompAngle_Name;

        public static String DESCRIPTION = pelvabex.lang.StringTable.mValueCompAngle_Desc;

        public StatisticValueCompassAngle(int _key)
            : base(_key, NAME, DESCRIPTION, SCALE, "statistic_speed.png")
        {
            KEY = _key;

            if (KEY < StatisticValuePace.KEY)
            {
                pelvabex.util.Log.logError("EEROR: StatisticValue has a dependence to another value but has a false position in the vector! : " + NAME);
            }
        }

        public override string getFromatedValue()
        {
            int i = mUpdateValueInt / SCALE;

            // Negative stored values display as unknown. Values of 360 or more are reduced once,
            // so a stored 3650 displays as 5°.
            if (i > -1)
            {
                if (i >= 360)
                {
                    i = i - 360;
                }
                return StringJava.valueOf(i) + "°";
            }
            else
            {
                return UNKNOWN_VALUE_STRING;
            }
        }

        public override void update(ILocation _location, int state)
        {
            int echtCourse = pelvabex.location.Compass.getDirectCourse();
            int newValue = echtCourse * SCALE;
            mUpdateValueInt = newValue;
            valueChanged();
        }
    }
}
