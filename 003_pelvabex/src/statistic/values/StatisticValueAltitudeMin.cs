/*
 * Tracks the lowest altitude seen, reading the current altitude from the provider's altitude value
 * by its key. Before the provider starts, and while no value is set yet, it seeds itself from the
 * opened track's lowest point instead. Negative current altitudes never lower the minimum, and 0
 * is published while no minimum exists.
 */
using System;

using pelvabex.apps.common;
using pelvabex.track;
using IStatisticProvider = pelvabex.statistic.IStatisticProvider;

namespace pelvabex.statistic.values
{
	public class StatisticValueAltitudeMin:AStatisticValue
	{
		/// <summary>
		/// This field is static and rewritten by every constructor call, so it holds the key of the
		/// last instance built.
		/// </summary>
		public new static int KEY = - 3000000; //Key muss immer negativ sein!!
		
		public new static System.String NAME = pelvabex.lang.StringTable.mValueMinAltitude_Name;
		
		public new static System.String DESCRIPTION = pelvabex.lang.StringTable.mValueMinAltitude_Desc;
		
		public IStatisticProvider mStatisticProvider = null;
		public int mKeyAltitude = UNDEFINED;
		
		public int mMinAltitude = UNDEFINED;
		public int mCurrentAltitude = UNDEFINED;
		
		private void  initMembers()
		{
			mStatisticProvider = null;
			mKeyAltitude = UNDEFINED;
			
			mMinAltitude = UNDEFINED;
			mCurrentAltitude = UNDEFINED;
		}
		
		public StatisticValueAltitudeMin(int _key):base(_key, NAME, DESCRIPTION, "statistic_hohe_min.png")
		{
			initMembers();
			
			KEY = _key; //must be <0*
			mKeyAltitude = StatisticValueAltitude.KEY;
			mStatisticProvider = StatisticProvider.getInstance();
			
			
			// update reads the altitude value, so a key below the altitude key is logged as a
			// wrong position in the provider's vector.
			if (KEY < mKeyAltitude)
			{
				//if bedcause of some refactoring, the position of altitude value is altered
				//in the mProvider.mStatisticVector!!!
				pelvabex.util.Log.logError("EEROR: StatisticValue has a dependence to another value but has a false position in the vector! : " + NAME);
			}
		}
		
		public override void  update(pelvabex.location.ILocation _location, int state)
		{
			//If the first thing is we loaded a track then it will set the value to the mintrackpt.getalt()
			if (!mStatisticProvider.isStarted() && (mUpdateValueInt == UNDEFINED))
			{
				pelvabex.track.Track t = Application.getInstance().getTrack().getOpenedTrackApp();
				if (t != null && t.mMinAltTrackPoint != null)
				{
					mUpdateValueInt = (int) t.mMinAltTrackPoint.getAltitude();
					mMinAltitude = mUpdateValueInt;
					valueChanged();
					return ;
				}
			}
			
			if (mStatisticProvider.getStatistcValue(mKeyAltitude).isValid())
			{
				mCurrentAltitude = mStatisticProvider.getStatistcValue(mKeyAltitude).getIntValue();
				
				// Example: a minimum of 120 and a current 95 set the minimum to 95. A current -5
				// passes this comparison but is dropped by the check below.
				if ((mMinAltitude >= mCurrentAltitude) || (mMinAltitude == UNDEFINED))
				{
					if (mCurrentAltitude >= 0)  //auch von rekorden sind nur werte >= 0 zulaessig
					{
						mMinAltitude = mCurrentAltitude;
					}
				}
			}
			
			if (mMinAltitude != UNDEFINED)
				mUpdateValueInt = mMinAltitude;
			else
				mUpdateValueInt = 0;
			
			valueChanged();
		}
		
		
		
		/// <summary>
		/// base.reset handles the inherited fields; clearing both of these lets the next update
		/// start a fresh minimum.
		/// </summary>
		public override void  reset()
		{
			base.reset();
			
			mCurrentAltitude = UNDEFINED;
			mMinAltitude = UNDEFINED;
		}
		
		public override int getCategory()
		{
			return 2;
		}
	}
}
