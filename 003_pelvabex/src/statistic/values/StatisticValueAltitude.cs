/*
 * Turns each location fix into a current altitude value and into the altitude change since the
 * last accepted fix. Fixes pass through an altitude filter that can reject them; a rejected fix
 * marks the value invalid and keeps the previous altitude. Every coordinate update ends in
 * valueChanged, so the base value reports the result either way.
 */
using System;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.statistic.filter;
using pelvabex.util;

namespace pelvabex.statistic.values
{
	
	/// <summary>
	///   The Class StatisticValueAltitude. It represents the statistical specific
	/// information of altitude.
	/// </summary>
	public class StatisticValueAltitude:AStatisticValue
	{
		public static int KEY = -3000000;
		public static System.String NAME = StringTable.mValueCurAltitude_Name;
		public static System.String DESCRIPTION = StringTable.mValueCurAltitude_Desc;
		
		public IStatisticFilter mAltitudeFilter;
		
		
		public int mNewAltitude;
		public int mOldAltitude;
		public int mDeltaAltitude;
		
		public Coordinate mOldCoordinate;
		
		
		private void  initMembers()
		{
			this.mAltitudeFilter = null;
			this.mNewAltitude = UNDEFINED;
			this.mOldAltitude = UNDEFINED;
			this.mDeltaAltitude = UNDEFINED;
		}
		/// <param name="_key">
		/// </param>
		public StatisticValueAltitude(int _key):base(_key, NAME, DESCRIPTION, "statistic_hohe.png")
		{
			initMembers();
			KEY = _key;
			this.mAltitudeFilter = new StatisticFilterAltitude();
		}
		
		// update():
		public override void  update(ILocation _location, int state)
		{
			if (_location != null)
			{
				this.update(_location.getLocation(), state);
			}
		}
		
		// update( _location ):
		public override void  update(Coordinate _location, int state)
		{
			// The altitude is truncated to whole units and clamped to zero in both branches below.
			this.mNewAltitude = (int) _location.getAltitude();
			
			// With state 4 the filter is skipped: only the displayed value is set, and the old
			// altitude, delta and validity are left as they were.
			if (4 == state)
			{
				if (this.mNewAltitude < 0)
				{
					this.mNewAltitude = 0;
				}
				mUpdateValueInt = this.mNewAltitude;
			}
			else
			{
				if (this.mNewAltitude < 0)
				{
					this.mNewAltitude = 0;
				}
				
				// A true result from checkLocation rejects the fix: mUpdateValueInt keeps its
				// previous setting and the delta is cleared.
				if (this.mAltitudeFilter.checkLocation(_location))
				{
					mIsValid = AStatisticValue.INVALID;
					mNewAltitude = this.mOldAltitude;
					mDeltaAltitude = UNDEFINED;
				}
				else
				{
					/*
					* compute oncl old distance is defined
					*/
					if (this.mOldAltitude != UNDEFINED)
					{
						// The delta is measured against the last accepted altitude, so an old
						// value of 500 and a new one of 520 give 20. The first accepted fix only
						// seeds mOldAltitude.
						mDeltaAltitude = this.mNewAltitude - this.mOldAltitude;
						mIsValid = AStatisticValue.VALID;
					}
					
					/*
					* set the oldAltitude
					*/
					this.mOldAltitude = this.mNewAltitude;
					
					/*
					* set the new value
					*/
					if (this.mNewAltitude != UNDEFINED)
					{
						mUpdateValueInt = this.mNewAltitude;
					}
					else
					{
						mUpdateValueInt = 0;
					}
				}
			}
			valueChanged();
		}
		
		/// <summary>
		///   Gets the delta altitude.
		/// </summary>
		/// <returns> int
		/// </returns>
		public virtual int getDeltaAltitude()
		{
			return mDeltaAltitude;
		}
	}
}
