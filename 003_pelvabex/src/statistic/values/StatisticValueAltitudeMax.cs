using System;
using pelvabex.util;
using pelvabex.apps.common;
using pelvabex.location;
using pelvabex.lang;

namespace pelvabex.statistic.values
{
    using pelvabex.track;

    /// <summary>
    /// This <code>StatisticValue</code> gives as a result the maximum value 
    /// of the <code>StatisticValue</code> altitude .
    /// </summary>
    public class StatisticValueAltitudeMax : AStatisticValue
	{
        ///////////////////////////////////////////////////////
        // START classdesc

        public static int KEY = -3000000;

        /// <summary>
        /// Contains the name of the <code>StatisticValue</code>.
        /// </summary>
        public static String NAME = StringTable.mValueMaxAltitude_Name;

        /// <summary>
        /// Contains the description of the <code>StatisticValue</code>.
        /// </summary>
        public static String DESCRIPTION = StringTable.mValueMaxAltitude_Desc;
        
        // END classdesc
        ///////////////////////////////////////////////////////

        /// <summary>
        /// Contains the <code>StatisticProvider</code> for the access 
        /// to other <code>StatisticValues</code>,
        /// </summary>
        public IStatisticProvider mStatisticProvider;

        /// <summary>
        /// Contains the key to the <code>StatisticValueAltitude</code>
        /// </summary>
        public int mKeyAltitude;

        /// <summary>
        /// Contains the max altitude value as an <code>int</code>.
        /// </summary>
        public int mMaxAltitude;

        /// <summary>
        /// Contains the current altitude value as an <code>int</code>.
        /// </summary>
        public int mCurrentAltitude;

        private void initMembers()
        {
            mStatisticProvider = null;
            mKeyAltitude = UNDEFINED;
            mMaxAltitude = UNDEFINED;
            mCurrentAltitude = UNDEFINED;
        }
        /// <summary>
        /// Default <code>StatisticValueAltitudeMax</code> constructor 
        /// </summary>
        /// <param name="_key"> the key of the <code>StatisticValue</code>.
        /// </param>
       public StatisticValueAltitudeMax(int _key) :
            base(_key,NAME,DESCRIPTION,"statistic_hohe_max.png")
        {
            initMembers();
            // KEY is static, so every constructed instance overwrites it with its own key.
            KEY = _key;
            mKeyAltitude = StatisticValueAltitude.KEY;
            mStatisticProvider = StatisticProvider.getInstance();
            // update reads the altitude value, so this value's key must not be below the altitude
            // key. A wrong order is only logged.
            if (KEY < mKeyAltitude)
            {
                Log.logError("EEROR: StatisticValue has a dependence to another value but has a false position in the vector! : " + NAME);
            }
        }

        /// <summary>
        /// Called by the <code>StatisticProvider</code> to update
        /// the <code>StatisticValue</code>.
        /// </summary>
        /// <param name="_location"> The <code>Location</code> which causes
        /// the update
        /// </param>
        /// <param name="state"> the state of the update
        /// </param>
      public override void update(ILocation _location, int state)
        {
            // Before the provider has started, and while nothing is shown yet, the opened track's
            // stored maximum is used instead and kept as the maximum for later updates.
            if (!mStatisticProvider.isStarted() && mUpdateValueInt == UNDEFINED)
            {
                Track openedTrack = Application.getInstance().getTrack().getOpenedTrackApp();
                if (openedTrack != null && openedTrack.mMaxAltTrackPoint != null)
                {
                    mUpdateValueInt = (int) openedTrack.mMaxAltTrackPoint.getAltitude();
                    mMaxAltitude = mUpdateValueInt;
                    valueChanged();
                    return;
                }
            }
            mCurrentAltitude = mStatisticProvider.getStatistcValue(mKeyAltitude).getIntValue();

            if (mStatisticProvider.getStatistcValue(mKeyAltitude).isValid())
            {
                // "<=" together with the UNDEFINED check lets the first reading, including 0 m,
                // become the maximum.
                if ((mMaxAltitude <= mCurrentAltitude) || (mMaxAltitude == UNDEFINED))
                {// take also 0 Metr as Max value!
                    // Negative altitudes never become the maximum. If every reading is negative,
                    // mMaxAltitude stays UNDEFINED.
                    if (mCurrentAltitude >= 0)
                    {
                        mMaxAltitude = mCurrentAltitude;
                    }
                }
            }
            if (mMaxAltitude != UNDEFINED)
            {
                mUpdateValueInt = mMaxAltitude;
            }
            else
            {
                // 0 is shown until a valid non-negative altitude has been seen.
                mUpdateValueInt = 0;
            }

            valueChanged();
        }

        /// <summary>
        /// Resets the <code>StatisticValue</code>.
        /// </summary>
        public override void reset()
        {
            base.reset();
            // mKeyAltitude and mStatisticProvider survive a reset; only the running values are
            // cleared.
            mMaxAltitude = UNDEFINED;
            mCurrentAltitude = UNDEFINED;
        }

        /// <summary>
        /// Gets the category of the <code>StatisticValue</code>.
        /// </summary>
        /// <returns> the category. </returns>
        public override int getCategory()
        {
            return 2;
        }
    }
}
