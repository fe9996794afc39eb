/*
 * Publishes the length of the currently opened track as an integer statistic value, and marks it
 * invalid while no track is open.
 */
using pelvabex.statistic.helper;
using pelvabex.lang;
using pelvabex.apps.common;

using pelvabex.location;
using pelvabex.track;


namespace pelvabex.statistic.values
{
	/**
	 * Calculates the current total distance of the opened track.
	 */
	public class StatisticValueDistanceTotal : AStatisticValue
	{
		/** Value is in meter */
		public const int SCALE = 1000;

		public static int KEY = -3000000;
		public static string NAME = StringTable.mValueTargetTotal_Name;
		public static string DESCRIPTION = StringTable.mValueTargetTotal_Desc;
		
		public StatisticValueDistanceTotal ( int _key ) : base ( _key, NAME, DESCRIPTION, SCALE, "statistic_distance.png" )
		{
			// Each construction overwrites the shared static KEY with the key passed in.
			KEY = _key;
		}
		
		public override void update( ILocation _location, int state)
		{
			Track trackApp = Application.getInstance().getTrack().getOpenedTrackApp();
			
			if (trackApp == null)
			{
				mIsValid = INVALID;
				mUpdateValueInt = UNDEFINED;
			}
			else
			{
				mIsValid = VALID;
				// The int cast truncates the track length toward zero. valueChanged runs after
				// both branches, so listeners also see the invalid state.
				mUpdateValueInt = (int)(trackApp.mTrackStatistic.getTrackLength());
			}
			
			valueChanged();
		}
		
		public override int getCategory()
		{
			return 2;
		}
	}
}
