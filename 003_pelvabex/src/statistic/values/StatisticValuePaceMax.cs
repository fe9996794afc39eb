/*
 * Derives a pace from the statistic registered under StatisticValueSpeedMax.KEY. update divides
 * 3600 by that value and stores the result times 100 in mUpdateValueInt. getFromatedValue turns it
 * back into whole seconds shown as minutes:seconds. The source value is looked up in the
 * constructor, and again on each update while it is still null.
 */
using pelvabex.lang;
using pelvabex.util;
using java.lang;

namespace pelvabex.statistic.values
{

	public class StatisticValuePaceMax : AStatisticValue
	{
		/// <summary>
		/// Static, so each constructor call overwrites it for every instance with the key it was
		/// given.
		/// </summary>
		public static int KEY = -3000000;
		public static string NAME = StringTable.mValueMaxPace_Name;
		public static string DESCRIPTION = StringTable.mValueMaxPace_Desc;

		public const int SCALE = 100;

		public float mNewValue = UNDEFINED_FLOAT;
		public float mOldValue = UNDEFINED_FLOAT;

		public AStatisticValue mPaceValue = null;
		public float mCurrentGain = UNDEFINED_FLOAT;

        private void initMembers()
        {
			mNewValue = UNDEFINED_FLOAT;
			mOldValue = UNDEFINED_FLOAT;
			mPaceValue = null;
			mCurrentGain = UNDEFINED_FLOAT;

        }
		public StatisticValuePaceMax(int _key) : base(_key, NAME, DESCRIPTION, SCALE, "statistic_speed_max.png")
		{
            initMembers();
			KEY = _key;

			// Logs when this key sorts below StatisticValuePace.KEY; the key is kept either way.
			if (KEY < StatisticValuePace.KEY)
			{
				Log.logErrorNoUi("EEROR: StatisticValue has a dependence to another value but has a false position in the vector! : " + NAME);

			}


			mPaceValue = StatisticProvider.getInstance().getStatistcValue(StatisticValueSpeedMax.KEY);
		}

		public override void update(pelvabex.location.ILocation _location, int state)
		{

			if (mPaceValue == null)
			{
				mPaceValue = StatisticProvider.getInstance().getStatistcValue(StatisticValueSpeedMax.KEY);
				if (mPaceValue == null)
				{
					Log.logErrorNoUi("ERROR: " + getClass().getName() + ", no StatisticValuePace instance!");
					return;
				}
			}

			if (mPaceValue.isValid() && mPaceValue.getFloatValue() > 0)
			{
				// For example, a source value of 12 gives 300, stored as 30000.
				mCurrentGain = 3600f / mPaceValue.getFloatValue();

				mUpdateValueInt = (int)(mCurrentGain * 100f);

			}
			else
			{
				mUpdateValueInt = 0;
			}

			valueChanged();

		}


		public override string getFromatedValue()
		{

			// Dividing by SCALE drops the two decimals and leaves whole seconds, so 300 becomes
			// 5:00. Zero, which comes from an invalid or non-positive source, shows
			// UNKNOWN_VALUE_STRING.
			int pace = mUpdateValueInt / SCALE;

			if (pace > 0)
			{
				int seconds = pace % 60;
				string secondsString = StringJava.valueOf(seconds);
				string seconds_String = seconds < 10 ? "0" + secondsString : secondsString;
				return StringJava.valueOf(pace / 60) + ":" + seconds_String;
			}

			return UNKNOWN_VALUE_STRING;
		}

	}

}
