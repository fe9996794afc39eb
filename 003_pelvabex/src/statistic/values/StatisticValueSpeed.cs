/*
 * Computes the current speed by scaling the smoothed GPS-reported speed with a factor learned from
 * a speed measured over coordinates, then forcing it to zero when a standstill filter fires. Each
 * update feeds the location to the coordinate filter and to two GPS averaging filters,
 * recalibrates or decays the scale factor, smooths the scaled speed and stores it in tenths (SCALE
 * 10). The filters work on integers, so speeds are multiplied by 1000 going in and divided by 1000
 * coming out.
 */
using pelvabex.lang;
using pelvabex.location;
using pelvabex.statistic.filter;
using pelvabex.util;
using java.lang;

namespace pelvabex.statistic.values
{
	public class StatisticValueSpeed : AStatisticValue
	{
		public static int KEY = -3000000;
		public static string NAME = StringTable.mValueCurSpeed_Name;
		public static string DESCRIPTION = StringTable.mValueCurSpeed_Desc;

		public const int SCALE = 10;

		public const float THRESHOLD_STILLSTAND = 1.5f;
		public const float KM_PER_H = 3.6f;

		public IStatisticFilter mFilterSpeed = null;
		public IStatisticFilter mFilterStandstill = null;
		public WeightedAverageFilter mFilterTrack = null;
		public WeightedAverageFilter mFilterTrackAvg = null;
		public WeightedAverageFilter mFilterGPS = null;
		public WeightedAverageFilter mFilterGPSAvg = null;
		public WeightedAverageFilter mFilterSpeedNew = null;

		public float mNewSpeed = UNDEFINED_FLOAT;
		public float mOldSpeed = UNDEFINED_FLOAT;
		public int mGPSSpeedDeprecated = 0;
		public float mSpeedScaleAvgToGps = 1;

		public float mAvgTrackSpeed = 0;

		public pelvabex.location.CoordinateSpeedAvgFilter mCoordinateSpeedAvgFilter = null;

		public AStatisticValue mSpeedValue = null;

        private void initMembers()
        {
			mFilterSpeed = null;
			mFilterStandstill = null;
			mFilterTrack = null;
			mFilterTrackAvg = null;
			mFilterGPS = null;
			mFilterGPSAvg = null;
			mFilterSpeedNew = null;
			mNewSpeed = UNDEFINED_FLOAT;
			mOldSpeed = UNDEFINED_FLOAT;
			mGPSSpeedDeprecated = 0;
			mSpeedScaleAvgToGps = 1;
			mAvgTrackSpeed = 0;
			mCoordinateSpeedAvgFilter = null;
			mSpeedValue = null;

        }
		public StatisticValueSpeed(int _key) : base(_key, NAME, DESCRIPTION, SCALE, "statistic_speed.png")
		{
            initMembers();
			KEY = _key;
			mCoordinateSpeedAvgFilter = new pelvabex.location.CoordinateSpeedAvgFilter(4, 90f);
			mFilterStandstill = new StatisticFilterStandstill(THRESHOLD_STILLSTAND, 2);
			mFilterSpeed = new StatisticFilterSpeed();
			mFilterTrack = new WeightedAverageFilter(3);
			mFilterTrackAvg = new WeightedAverageFilter(6);
			mFilterGPS = new WeightedAverageFilter(3);
			mFilterGPSAvg = new WeightedAverageFilter(6);
			mFilterSpeedNew = new WeightedAverageFilter(3);
		}

		public override void update(ILocation _location, int state)
		{
			if (_location == null)
			{
				return;
			}
			if (mSpeedValue == null)
			{
				mSpeedValue = StatisticProvider.getInstance().getStatistcValue(KEY);
			}
			float speedReal = 0;

			mCoordinateSpeedAvgFilter.filterValue(_location);

			speedReal = mCoordinateSpeedAvgFilter.getSpeed();

			if (speedReal > 0)
			{
				// Only positive coordinate speeds update the track average, so a zero reading
				// leaves the previous average in place.
				mAvgTrackSpeed = mFilterTrack.filterValue((int)(speedReal * 1000f), 100) / 1000f;
			}

			// 3.6 is the factor from metres per second to km/h.
			float speed = _location.getSpeed() * KM_PER_H;

			int speedInt = (int)(speed * 1000f);
			mGPSSpeedDeprecated = (int)(speed * 10f);

			int speedAvgInt = mFilterGPSAvg.filterValue(speedInt, 100);
			float speedGPSAvg = speedAvgInt / 1000f;

			int speedInt2 = mFilterGPS.filterValue(speedInt, 100);
			float speedGPS = speedInt2 / 1000f;

			// Calibrates only when both averages exceed 1. For example, track 10 and GPS 8 give a
			// factor of 1.25, while track 20 and GPS 8 give 2.5, which is clamped to 1.5.
			if (speedReal > 0 && mAvgTrackSpeed > 1 && speedGPSAvg > 1)
			{
				mSpeedScaleAvgToGps = mAvgTrackSpeed / speedGPSAvg;
				float under = 0.5f;
				float higher = THRESHOLD_STILLSTAND;

				if (mSpeedScaleAvgToGps < under)
				{
					mSpeedScaleAvgToGps = under;
				}
				if (mSpeedScaleAvgToGps > higher)
				{
					mSpeedScaleAvgToGps = higher;
				}

			}
			else
			{
				// Without a usable reference, the factor moves a fifth of the way toward 1 on each
				// update, so 1.5 becomes 1.4.
				mSpeedScaleAvgToGps = mSpeedScaleAvgToGps * 0.8f + 0.2f;
			}

			mNewSpeed = mFilterSpeedNew.filterValue((int)(mSpeedScaleAvgToGps * speedGPS * 1000f), 100) / 1000f;

			// When the standstill filter reports true, the speed is set to exactly 0 and the value
			// is marked valid.
			if (mFilterStandstill.checkFloatValue(mNewSpeed))
			{
				mIsValid = VALID;
				mNewSpeed = 0;
			}

			// Stored in tenths of the speed unit to match SCALE, so 12.34 is stored as 123.
			mUpdateValueInt = (int)(mNewSpeed * 10f);

			valueChanged();
		}

	}

}
