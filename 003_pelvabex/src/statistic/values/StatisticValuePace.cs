/*
 * Turns the speed value into pace, the inverse of speed times 3600, and stores it scaled by 100
 * and smoothed by a three-entry weighted average filter. The result is formatted as minutes and
 * seconds. The speed value is looked up by key and retried on each update until the provider
 * returns it.
 */
using System;

using pelvabex.statistic.filter;

namespace pelvabex.statistic.values
{
	public class StatisticValuePace:AStatisticValue
	{
		public new static int KEY = - 3000000;
		public const int SCALE = 100;
		public new static System.String NAME = pelvabex.lang.StringTable.mValueCurPace_Name;
		public new static System.String DESCRIPTION = pelvabex.lang.StringTable.mValueCurPace_Desc;
		
		public AStatisticValue mSpeedValue = null;
		public float mCurrentGain;
		
		public WeightedAverageFilter mFilterTime = null;
		
		private void  initMembers()
		{
			mSpeedValue = null;
			mCurrentGain = UNDEFINED_FLOAT;
			mFilterTime = null;
		}
		
		public StatisticValuePace(int _key):base(_key, NAME, DESCRIPTION, SCALE, "statistic_speed.png")
		{
			initMembers();
			
			KEY = _key; //must be <0*
			
			if (KEY < StatisticValuePace.KEY)
			{
				//if bedcause of some refactoring, the position of pace value is altered
				//in the mProvider.mStatisticVector!!!
				pelvabex.util.Log.logError("EEROR: StatisticValue has a dependence to another value but has a false position in the vector! : " + NAME);
			}
			else
			{
				mSpeedValue = StatisticProvider.getInstance().getStatistcValue(StatisticValueSpeed.KEY);
			}
			
			mFilterTime = new WeightedAverageFilter(3);
		}
		
		//pace value as MM:SS
		public override System.String getFromatedValue()
		{
			// Example: a stored 36000 gives m = 360 seconds, shown as "6:00". Any stored value
			// below 100 gives the unknown string.
			int m = mUpdateValueInt / SCALE;
			if (m > 0)
			{
				int s = m % 60; //sec
				System.String ss = java.lang.StringJava.valueOf(s);
				System.String new_ss = ((s < 10)?("0" + ss):ss);
				
				return java.lang.StringJava.valueOf(m / 60) + ":" + new_ss;
			}
			else
			{
				return UNKNOWN_VALUE_STRING;
			}
		}
		
		public override void  update(pelvabex.location.ILocation _location, int state)
		{
			if (mSpeedValue == null)
			{
				mSpeedValue = StatisticProvider.getInstance().getStatistcValue(StatisticValueSpeed.KEY);
				if (mSpeedValue == null)
					return ;
			}
			
			// Example: speed 10 gives 3600 / 10 = 360, stored as 36000 before filtering. When
			// speed is invalid, mCurrentGain keeps its previous value, so the filter is fed the
			// last pace again.
			if (mSpeedValue.isValid() && mSpeedValue.getFloatValue() > 0)
			{
				mCurrentGain = ((float) 1 / mSpeedValue.getFloatValue()) * 3600;
			}
			else if (mSpeedValue.isValid() && mSpeedValue.getFloatValue() == 0)
			{
				//standing still
				mCurrentGain = (float) 0;
			}
			
			int new_value = (int) (mCurrentGain * SCALE);
			
			mUpdateValueInt = mFilterTime.filterValue(new_value, 1);
			
			valueChanged();
		}
	}
}
