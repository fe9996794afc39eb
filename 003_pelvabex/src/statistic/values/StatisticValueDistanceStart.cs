using System;

using pelvabex.apps.common;
using pelvabex.location;
using pelvabex.statistic.filter;
using pelvabex.util;
using ILocation = pelvabex.location.ILocation;
using StatisticFilterDistance = pelvabex.statistic.filter.StatisticFilterDistance;
using StatisticFilterStandstill = pelvabex.statistic.filter.StatisticFilterStandstill;
using Application = pelvabex.apps.common.Application;
using ITrack = pelvabex.apps.common.ITrack;

namespace pelvabex.statistic.values
{
	
	/// <summary>
	/// Class inherited from AStatisticValue
	/// Implementation for the Distance value
	/// </summary>
	public class StatisticValueDistanceStart:AStatisticValue
	{
		/// <summary>
		/// Distance from the start: the length of the opened or recording track when one exists,
		/// otherwise summed GPS steps.
		/// </summary>
		public new static int KEY = - 3000000;
		public const int SCALE = 1000;
		public const int THRESHOLD_STILLSTAND = 10;
		
		public new static System.String NAME = pelvabex.lang.StringTable.mValueDistance_Name;
		
		public new static System.String DESCRIPTION = pelvabex.lang.StringTable.mValueDistance_Desc;
		
		public Coordinate mOldLocation = null;
		public Coordinate mNewLocation = null;
		public int mDeltaDistance = UNDEFINED;
		
		public IStatisticFilter mFilterDistance = null;
		public IStatisticFilter mFilterStandstill = null;
		public pelvabex.track.Track mCurrentTrack = null;
		
		private void  initMembers()
		{
			mOldLocation = null;
			mNewLocation = null;
			mDeltaDistance = UNDEFINED;
			mCurrentTrack = null;
			
			mFilterDistance = null;
			mFilterStandstill = null;
		}
		
		public StatisticValueDistanceStart(int _key):base(_key, NAME, DESCRIPTION, SCALE, "statistic_distance_start.png")
		{
			initMembers();
			
			KEY = _key; //KEY must be < 0!!!
			
			// Steps under 10 are taken as standstill and not added.
			mFilterStandstill = new StatisticFilterStandstill(THRESHOLD_STILLSTAND, 1);
			mFilterDistance = new StatisticFilterDistance();
			
			// This depends on the altitude value coming earlier in the provider's list.
			if (KEY < StatisticValueAltitude.KEY)
			{
				//if bedcause of some refactoring, the position of distance value is altered
				//in the mProvider.mStatisticVector!!!
				Log.logErrorNoUi("EEROR: StatisticValue has a dependence to another value but has a false position in the vector! : " + NAME);
			}
		}
		
		/// <summary>
		/// Updates the value of this GpsValue
		/// </summary>
		/// <param name="_location"></param>
		public override void  update(ILocation _location, int state)
		{
			if (_location != null)
				update(_location.getLocation(), state);
		}
		
		/// <summary>
		/// Updates the value of this GpsValue
		/// </summary>
		/// <param name="_location"></param>
		public override void  update(Coordinate _location, int state)
		{
			mNewLocation = _location;
			
			//first run
			if (mOldLocation == null)
			{
				// The first fix only sets the reference point and starts at 0.
				mOldLocation = mNewLocation;
				
				mUpdateValueInt = 0;
				return ;
			}
			
			//calc delta distance
			mDeltaDistance = (int) mOldLocation.distance(mNewLocation);
			
			// State 4 skips both the standstill and jump filters, so every step counts.
			if (4 != state)
			{
				//Check the stillstand
				if (mFilterStandstill.checkIntValue(mDeltaDistance))
				{
					mIsValid = VALID;
					// At standstill the old location is kept, so small drifts add up until one
					// passes the threshold.
					return ;
				}
				//Check Distance/Speed
				else if (mFilterDistance.checkIntValue(mDeltaDistance))
				{
					//display the last value until the speed is OK
					mDeltaDistance = UNDEFINED;
					// A jump the filter rejects leaves the shown value as it was and marks it
					// invalid, and the old location stays.
					mIsValid = INVALID;
					return ;
				}
			}
			
			//retrieve the track
			ITrack track_single = Application.getInstance().getTrack();
			mCurrentTrack = track_single.getOpenedTrackApp();
			
			if (mCurrentTrack != null)
			{
				// With a track opened, the distance is the track length up to the current
				// location, not the travelled path.
				int offset = mCurrentTrack.mTrackStatistic.getTrackLength(_location);
				
				if (mUpdateValueInt != UNDEFINED)
				{
					mUpdateValueInt = offset;
				}
				else
				{
					mUpdateValueInt = 0;
				}
			}
			else
			{
				pelvabex.track.Track track = track_single.getRecordingTrackApp();
				
				if (track == null)
					track = track_single.getSpurTrackApp();
				
				if (track != null)
				{
					// A recording track, or else the spur track, supplies its own length with its
					// offset.
					mUpdateValueInt = (int) track.mTrackStatistic.getLengthWithOffset();
				}
				else
				{
					//adding the delta of the distance
					if (mUpdateValueInt != UNDEFINED)
					{
						mUpdateValueInt += mDeltaDistance;
					}
					else
					{
						mUpdateValueInt = 0;
					}
				}
			}
			
			//store new position
			mOldLocation = mNewLocation;
			
			mIsValid = VALID;
			valueChanged();
		}
		
		public virtual int getDeltaDistance()
		{
			return mDeltaDistance;
		}
		
		public override void  reset()
		{
			base.reset();
			
			// Clears the reference so the next fix starts counting again from 0.
			mOldLocation = null;
			mNewLocation = null;
		}
	}
}
