/*
 * Estimates calorie consumption from the elapsed time of a session, the user's body data and the
 * chosen way of moving. On each update it reads the time statistic from the shared statistic
 * provider and converts it to minutes. It then reads age, size, weight, sex and movement type from
 * the general settings. It adds a resting share, scaled by SCALE, to an activity share that
 * depends on weight, movement factor and duration, and publishes the sum through valueChanged. The
 * time statistic must already be updated, so this value has to sit after it in the provider's
 * vector.
 */
using pelvabex.statistic;
using pelvabex.location;
using pelvabex.statistic.helper;
using pelvabex.statistic.filter;
using pelvabex.statistic.gui;
using pelvabex.util;
using pelvabex.lang;

namespace pelvabex.statistic.values
{
    public class StatisticValueCalories : AStatisticValue
    {
        public static int KEY                          = -3000000;
        public static string NAME                      = StringTable.mValueCalo_Name;
        public static string DESCRIPTION               = StringTable.mValueCalo_Desc;

        /// <summary>
        /// The body factors are whole numbers at 100 times their per-day weight, so SCALE divides
        /// that scaling back out.
        /// </summary>
        public const int SCALE                  = 100;
        public const int FACTOR_WOMAN           = -16100;

        public const int FACTOR_MAN             = 500;
        public const int FACTOR_MASS            = 1000;
        public const int FACTOR_SIZE            = 625;
        public const int FACTOR_AGE             = 500;

        public const int FACTOR_SPORT           = 40;
        public const int FACTOR_WALKING         = 30;
        public const int FACTOR_BIKING          = 45;
        public const int FACTOR_DRIVING         = 2;

        public const int FACTOR_KJ_TO_KCAL      = 419;

        public const int MINUTE_PER_DAY         = 1440;

        public static bool MAN                      = true;
        public static bool WOMAN                    = false;

        public int mCalorieConsumtpion;
        public int mConsumptionFactor;
        public int mDuration;
        public int mPropertyKilo;
        public int mPropertyAge;
        public int mPropertySize;
        public int mMovementType;
        public int mFactor;
        public bool mPropertySex;
        public int mMilliSecToMin;

        public IStatisticProvider mStatisticProvider;
        public IMovementType mMovementTypeInst = null;
        public StatisticFilterStandstill mStop = null;

        public int mKeyTime;


        /// <summary>
        /// UNDEFINED marks every value that has not been computed yet. The minutes divisor is 60
        /// 000 because the time period is divided by it to give minutes.
        /// </summary>
        private void initMembers()
        {
            mCalorieConsumtpion = UNDEFINED;
            mConsumptionFactor = UNDEFINED;
            mDuration = UNDEFINED;
            mPropertyKilo = UNDEFINED;
            mPropertyAge = UNDEFINED;
            mPropertySize = UNDEFINED;
            mMovementType = UNDEFINED;
            mFactor = UNDEFINED;
            mPropertySex = MAN;
            mMilliSecToMin = 60 * 1000;

            mStatisticProvider = null;
            mMovementTypeInst = null;
            mStop = null;
            mKeyTime = UNDEFINED;
        }

        public StatisticValueCalories(int _key, bool _sex, int _kilo, int _age, int _size)
            : base(_key, NAME, DESCRIPTION, "statistic_cal.png")
        {
            this.initMembers();
            // KEY is static, so each new instance overwrites the key that all instances share.
            KEY = _key;
            mKeyTime = StatisticValueTime.KEY;
            mStatisticProvider = StatisticProvider.getInstance();
            mStop = new StatisticFilterStandstill();
            // The order check only logs an error. Construction still finishes.
            if (KEY < mKeyTime)
            {
                Log.logErrorNoUi("EEROR: StatisticValue has a dependence to another value but has a false position in the vector! : "+NAME);
            }
        }

        public override void update(ILocation _location, int state)
        {
            StatisticValueTime time = (StatisticValueTime)mStatisticProvider.getStatistcValue(mKeyTime);

            // Integer division drops partial minutes, so 150 000 ms gives 2. This runs before the
            // early returns, so mDuration is refreshed even when no value is produced.
            mDuration = (int) (time.getTimePeriod()/mMilliSecToMin);

            if(mMovementTypeInst == null)
            {
                // The movement type instance is fetched lazily. While the provider returns null,
                // every update stops here and is retried the next time.
                mMovementTypeInst = mStatisticProvider.getMovementTypeInstance();
                if(mMovementTypeInst == null)
                {
                    return;
                }
            }

            StatisticGeneralSettings generalSettings = StatisticGeneralSettings.getInstance();

            // Without all three body values no estimate is made, and the last published value
            // stays in place.
            if( (generalSettings.mPropertyAge == UNDEFINED) || (generalSettings.mPropertySize == UNDEFINED)
                                || (generalSettings.mPropertyKilo == UNDEFINED) )
            {
                return;
            }

            if(generalSettings.mPropertySex == MAN)
            {
                // Resting consumption per minute, still at 100 times scale. For a man of 70 kg,
                // size 180 and age 30 this is (70000 + 112500 - 15000 + 500) / 1440 = 116.
                mConsumptionFactor = (FACTOR_MASS * generalSettings.mPropertyKilo + FACTOR_SIZE * generalSettings.mPropertySize - FACTOR_AGE * generalSettings.mPropertyAge + FACTOR_MAN)  / MINUTE_PER_DAY;
            }
            else
            {
                // The same sum with the woman's offset: 167500 - 16100 = 151400, and 151400 / 1440
                // = 105.
                mConsumptionFactor = (FACTOR_MASS * generalSettings.mPropertyKilo + FACTOR_SIZE * generalSettings.mPropertySize - FACTOR_AGE * generalSettings.mPropertyAge + FACTOR_WOMAN)  / MINUTE_PER_DAY;
            }

            mMovementType = generalSettings.mMovementType;

            // 0 selects walking and 1 selects biking. Any other value, including UNDEFINED, falls
            // through to the driving factor.
            if( mMovementType == 0 )
            {
                mFactor = FACTOR_WALKING;
            }
            else if( mMovementType == 1 )
            {
                mFactor = FACTOR_BIKING;
            }
            else //Driving
            {
                mFactor = FACTOR_DRIVING;
            }

           // Evaluation runs left to right in integers. With the man above walking for 60 minutes,
           // the first term is 116*60/100 = 69. The second is 70*30*60/60*100/419 = 210000/419 =
           // 501, giving 570.
           mCalorieConsumtpion = mConsumptionFactor * mDuration / SCALE + generalSettings.mPropertyKilo * mFactor * mDuration / 60 * SCALE / FACTOR_KJ_TO_KCAL;

           mUpdateValueInt = mCalorieConsumtpion;
           this.valueChanged();
        }
    }
}
