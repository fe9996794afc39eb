/*
 * Reports the elapsed time of a track in milliseconds, taken from the track statistics rather than
 * from the incoming location. update prefers the recording track. When there is none, it reads the
 * opened track only while no duration has been stored yet, and otherwise keeps the last value.
 * update and reset lock the same instance, and getFromatedValue renders the milliseconds as
 * h:mm:ss.
 */
using pelvabex.lang;
using pelvabex.location;
using pelvabex.track;
using java.lang;

namespace pelvabex.statistic.values
{
	public class StatisticValueTime : AStatisticValue
	{
		public static int KEY = -3000000;
		public static string NAME = StringTable.mValueTime_Name;
		public static string DESCRIPTION = StringTable.mValueTime_Desc;
		/// <summary>
		/// Durations are held in milliseconds, and these constants convert between units.
		/// </summary>
		public const int SECOND = 1000;
		public const int MINUTE = 60 * SECOND;
		public const int HOUR = 60 * MINUTE;
		public static long THRESHOLD_BREAK = 5 * MINUTE;

		public long mTimeStart = UNDEFINED_LONG;
		public long mTimeNew = 0;
		public long mTimeDifference = 0;
		public bool mPause;
		public long mTimeBreak = 0;
		public long mTimeBreakBuffer = UNDEFINED_LONG;
		public long mTimeBreakDelta = UNDEFINED_LONG;
		public int mThreshold_Standstill = UNDEFINED;
		public int mDeltaDistance = UNDEFINED;
		public AStatisticValue mDistanceValue = null;

        private void initMembers()
        {
			mTimeStart = UNDEFINED_LONG;
			mTimeNew = 0;
			mTimeDifference = 0;
			mTimeBreak = 0;
			mTimeBreakBuffer = UNDEFINED_LONG;
			mTimeBreakDelta = UNDEFINED_LONG;
			mThreshold_Standstill = UNDEFINED;
			mDeltaDistance = UNDEFINED;
			mDistanceValue = null;
        }

		public StatisticValueTime(int _key) : base(_key, NAME, DESCRIPTION, "statistic_hourglass.png")
		{
            initMembers();
			KEY = _key;
			mThreshold_Standstill = 10;
		}

		public override void update(ILocation _location, int state)
		{
			lock (this)
			{
					StatisticProvider SINGLETON = StatisticProvider.getInstance();

				Track mCurrentTrack = pelvabex.apps.common.Application.getInstance().getTrack().getRecordingTrackApp();

				if (mCurrentTrack != null)
				{

					// The track duration is in seconds, so multiplying by SECOND gives
					// milliseconds; the location argument is not read.
					mTimeDifference = mCurrentTrack.mTrackStatistic.getTrackDurationSeconds() * SECOND;
					mUpdateValueInt = (int) mTimeDifference;

					valueChanged();

					return;
				}
				else
				{
					// Falls back to the opened track only before any duration is set, so a value
					// read once stays until reset.
					if (mTimeDifference == 0)
					{
						mCurrentTrack = pelvabex.apps.common.Application.getInstance().getTrack().getOpenedTrackApp();

						if (mCurrentTrack != null)
						{
							mTimeDifference = mCurrentTrack.mTrackStatistic.getTrackDurationSeconds() * SECOND;
							mUpdateValueInt = (int) mTimeDifference;

							valueChanged();

							return;
						}
					}
				}

			}
		}

		public override string getFromatedValue()
		{
			// Zero means no duration yet and shows UNKNOWN_VALUE_STRING.
			if (mTimeDifference == 0)
			{
				return UNKNOWN_VALUE_STRING;
			}
			// bugfix negative StatisticValueTime
			if (mTimeDifference < 0)
			{
				// After reset the difference is zero, so the code below formats 00:00.
				reset();
			}
			// l_time holds the total minutes and minutes holds the whole hours. For example,
			// 3,725,000 ms gives 62 minutes, 1 hour with 2 minutes left over, and 5 seconds,
			// formatted as 1:02:05. With no full hour, the leading part is omitted.
			long l_time = mTimeDifference / MINUTE;
			long minutes = l_time / 60;
			string minutesString = "";
			if (minutes > 0)
			{
				minutesString = StringJava.valueOf(minutes) + ":";
				l_time -= minutes * 60;
			}
			long seconds = (mTimeDifference / SECOND) % 60;
			string secondString = StringJava.valueOf(seconds);

			string seconds_String = seconds < 10 ? "0" + secondString : secondString;

			string minutes_String = StringJava.valueOf(l_time);
			minutes_String = l_time < 10 ? "0" + minutes_String : minutes_String;
			return minutesString + minutes_String + ":" + seconds_String;
		}
		public virtual long getTimePeriod()
		{
			return mTimeDifference;
		}
		public virtual long getBreak()
		{
			return mTimeBreak;
		}

		public override int getIntValue()
		{
			return mUpdateValueInt;
		}

		public override float getFloatValue()
		{
			return mTimeDifference;
		}
		public override void reset()
		{
			lock (this)
			{
				mTimeStart = UNDEFINED_LONG;
				mTimeDifference = 0;
				mTimeBreak = 0;
				mTimeBreakBuffer = UNDEFINED_LONG;
				mTimeNew = 0;
			}
		}
		public override int getCategory()
		{
			return 2;
		}
	}

}
