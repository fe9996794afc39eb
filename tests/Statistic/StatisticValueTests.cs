/*
 * Feeds hand-made GPRMC fixes to the shared StatisticProvider singleton and reads back the
 * altitude, speed and maximum-speed values. Each test starts the provider with its own owner
 * object and stops it with that same object in a finally block, so a failing assertion does not
 * leave the provider running for the next test.
 */
using pelvabex.location;
using pelvabex.protocol.nmea0183;
using pelvabex.statistic;
using pelvabex.statistic.values;
using Xunit;

namespace Tests.Statistic
{
    /// <summary>The live statistic values fed with a few fixes through the StatisticProvider.</summary>
    public class StatisticValueTests
    {
        private static SentenceGpRmc fix(int i, float speedMs)
        {
            SentenceGpRmc s = new SentenceGpRmc();
            // Each step adds 0.00009 degrees of latitude, about 10 m, while the time stamp adds
            // 1000 ms, so the positions agree with a speed of 10 m/s.
            s.mLocation = new Coordinate(47.0 + i * 0.00009, 11.0, 600);
            s.mVelocity = speedMs;
            s.mTimeStamp = 1300000000000L + i * 1000L;
            return s;
        }

        [Fact]
        public void AltitudeIsShownFromTheFirstFix()
        {
            StatisticProvider p = StatisticProvider.getInstance();
            object owner = new object();
            p.start(owner);
            try
            {
                p.locationUpdated(null, fix(0, 1f));
                Assert.Equal(600, p.getStatistcValue(StatisticValueAltitude.KEY).getIntValue());
            }
            finally
            {
                p.stop(owner);
            }
        }

        [Fact]
        public void SpeedAndMaximumFollowTheFixesAndPauseKeepsTheMaximum()
        {
            StatisticProvider p = StatisticProvider.getInstance();
            object owner = new object();
            p.start(owner);
            try
            {
                // about 10 m/s (36 km/h)
                for (int i = 0; i < 4; i++)
                {
                    p.locationUpdated(null, fix(i, 10f));
                }
                AStatisticValue speed = p.getStatistcValue(StatisticValueSpeed.KEY);
                AStatisticValue max = p.getStatistcValue(StatisticValueSpeedMax.KEY);
                // The speed is read in km/h: 10 m/s is 36 km/h, which lies inside 25..45.
                Assert.InRange(speed.getFloatValue(), 25f, 45f);
                Assert.True(max.getFloatValue() >= speed.getFloatValue());
                float maxBefore = max.getFloatValue();

                p.pause();
                p.locationUpdated(null, fix(5, 30f));
                // While the provider is paused, a 30 m/s fix leaves the maximum unchanged, yet
                // hasNewValue still reports a change.
                Assert.Equal(maxBefore, max.getFloatValue());
                Assert.True(p.hasNewValue());
            }
            finally
            {
                p.stop(owner);
            }
            Assert.False(p.isStarted());
        }
    }
}
