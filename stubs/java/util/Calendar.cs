// Replaces java.util.Calendar (Gregorian, lenient): fields of a point in time in a time zone, months from 0.
// Time zones are System.TimeZone, as the converter left java.util.TimeZone; TimeZoneJava makes them from Java's ids.
namespace java.util
{
    public class Calendar : java.lang.ObjectJava
    {
        public const int ERA = 0, YEAR = 1, MONTH = 2, WEEK_OF_YEAR = 3, WEEK_OF_MONTH = 4, DATE = 5, DAY_OF_MONTH = 5, DAY_OF_YEAR = 6,
            DAY_OF_WEEK = 7, DAY_OF_WEEK_IN_MONTH = 8, AM_PM = 9, HOUR = 10, HOUR_OF_DAY = 11, MINUTE = 12, SECOND = 13, MILLISECOND = 14,
            ZONE_OFFSET = 15, DST_OFFSET = 16;
        public const int JANUARY = 0, FEBRUARY = 1, MARCH = 2, APRIL = 3, MAY = 4, JUNE = 5, JULY = 6, AUGUST = 7,
            SEPTEMBER = 8, OCTOBER = 9, NOVEMBER = 10, DECEMBER = 11;
        public const int SUNDAY = 1, MONDAY = 2, TUESDAY = 3, WEDNESDAY = 4, THURSDAY = 5, FRIDAY = 6, SATURDAY = 7;
        public const int AM = 0, PM = 1;

        private long mTime;
        private System.TimeZone mZone;

        protected Calendar(System.TimeZone zone)
        {
            mZone = zone;
            mTime = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static Calendar getInstance()
        {
            return new Calendar(System.TimeZone.CurrentTimeZone);
        }

        public static Calendar getInstance(System.TimeZone zone)
        {
            return new Calendar(zone);
        }

        /// <summary>Fields set since the time was last computed (year, month, day, hour, minute, second, ms):
        /// as in Java, the time is computed from them only when it is read.</summary>
        private int[] mSet;

        public virtual Date getTime()
        {
            complete();
            return new Date(mTime);
        }

        public virtual void setTime(Date date)
        {
            mSet = null;
            mTime = date.getTime();
        }

        public virtual System.TimeZone getTimeZone()
        {
            return mZone;
        }

        public virtual void setTimeZone(System.TimeZone zone)
        {
            mZone = zone;
        }

        private static readonly System.DateTime Epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        private System.DateTime local()
        {
            complete();
            System.DateTime utc = Epoch.AddMilliseconds(mTime);
            return System.DateTime.SpecifyKind(utc + mZone.GetUtcOffset(utc.ToLocalTime()), System.DateTimeKind.Unspecified);
        }

        public virtual int get(int field)
        {
            System.DateTime t = local();
            switch (field)
            {
                case ERA: return 1;
                case YEAR: return t.Year;
                case MONTH: return t.Month - 1;
                case DAY_OF_MONTH: return t.Day;
                case DAY_OF_YEAR: return t.DayOfYear;
                case DAY_OF_WEEK: return (int)t.DayOfWeek + 1;
                case WEEK_OF_YEAR:
                    return System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(t,
                        System.Globalization.CalendarWeekRule.FirstDay, System.DayOfWeek.Sunday);
                // weeks start on Sunday and the first week may have one day, as for WEEK_OF_YEAR
                case WEEK_OF_MONTH: return (t.Day - 1 + (int)t.AddDays(1 - t.Day).DayOfWeek) / 7 + 1;
                case DAY_OF_WEEK_IN_MONTH: return (t.Day - 1) / 7 + 1;
                case ZONE_OFFSET: return (int)((t - Epoch.AddMilliseconds(mTime)).TotalMilliseconds - get(DST_OFFSET));
                case DST_OFFSET:
                    return mZone.IsDaylightSavingTime(Epoch.AddMilliseconds(mTime).ToLocalTime()) ? (int)mZone.GetDaylightChanges(t.Year).Delta.TotalMilliseconds : 0;
                case AM_PM: return t.Hour < 12 ? AM : PM;
                case HOUR: return t.Hour % 12;
                case HOUR_OF_DAY: return t.Hour;
                case MINUTE: return t.Minute;
                case SECOND: return t.Second;
                case MILLISECOND: return t.Millisecond;
            }
            throw new System.IndexOutOfRangeException("field " + field);
        }

        /// <summary>Sets one field; when the time is read, out-of-range values roll over into the next larger field,
        /// as a lenient Java Calendar does.</summary>
        public virtual void set(int field, int value)
        {
            if (mSet == null)
            {
                System.DateTime t = local();
                mSet = new int[] { t.Year, t.Month - 1, t.Day, t.Hour, t.Minute, t.Second, t.Millisecond };
            }
            switch (field)
            {
                case YEAR: mSet[0] = value; break;
                case MONTH: mSet[1] = value; break;
                case DAY_OF_MONTH: mSet[2] = value; break;
                case HOUR_OF_DAY: mSet[3] = value; break;
                case HOUR: mSet[3] = (mSet[3] >= 12 ? 12 : 0) + value; break;
                case AM_PM: mSet[3] = mSet[3] % 12 + (value == PM ? 12 : 0); break;
                case MINUTE: mSet[4] = value; break;
                case SECOND: mSet[5] = value; break;
                case MILLISECOND: mSet[6] = value; break;
                default: throw new java.lang.IllegalArgumentException("field " + field);
            }
        }

        private void complete()
        {
            if (mSet == null)
            {
                return;
            }
            int year = mSet[0], month = mSet[1], day = mSet[2], hour = mSet[3], minute = mSet[4], second = mSet[5], ms = mSet[6];
            mSet = null;
            System.DateTime l = new System.DateTime(1, 1, 1).AddYears(year - 1).AddMonths(month).AddDays(day - 1)
                .AddHours(hour).AddMinutes(minute).AddSeconds(second).AddMilliseconds(ms);
            // local -> UTC with the offset in force at that local time
            System.DateTime guess = System.DateTime.SpecifyKind(l, System.DateTimeKind.Utc);
            System.TimeSpan offset = mZone.GetUtcOffset(guess.ToLocalTime());
            offset = mZone.GetUtcOffset((guess - offset).ToLocalTime());
            mTime = (long)((guess - offset) - Epoch).TotalMilliseconds;
        }

        public override string ToString()
        {
            return local().ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>java.util.TimeZone's static part, as the converter left it: the zone for a Java id.</summary>
    public static class TimeZoneJava
    {
        /// <summary>"GMT"/"UTC", "GMT+hh:mm" style ids and the system's zone ids; an unknown id gives GMT, as in Java.</summary>
        public static System.TimeZone getTimeZone(string id)
        {
            if (id == "GMT" || id == "UTC")
                return new ZoneTimeZone(System.TimeZoneInfo.Utc, id);
            if (id != null && id.StartsWith("GMT", System.StringComparison.Ordinal) && id.Length > 4 && (id[3] == '+' || id[3] == '-'))
            {
                string[] hm = id.Substring(4).Split(':');
                int h, m = 0;
                if (int.TryParse(hm[0], out h) && (hm.Length == 1 || int.TryParse(hm[1], out m)))
                {
                    var span = new System.TimeSpan(h, m, 0);
                    if (id[3] == '-') span = span.Negate();
                    return new ZoneTimeZone(System.TimeZoneInfo.CreateCustomTimeZone(id, span, id, id), id);
                }
            }
            try
            {
                if (id != null)
                    return new ZoneTimeZone(System.TimeZoneInfo.FindSystemTimeZoneById(id), id);
            }
            catch (System.TimeZoneNotFoundException)
            {
            }
            catch (System.InvalidTimeZoneException)
            {
            }
            return new ZoneTimeZone(System.TimeZoneInfo.Utc, "GMT");
        }
    }

    /// <summary>A System.TimeZone backed by a TimeZoneInfo. GetUtcOffset takes the local time of this machine's zone,
    /// like the framework's own zone (Calendar passes it that way).</summary>
    internal sealed class ZoneTimeZone : System.TimeZone
    {
        private readonly System.TimeZoneInfo mInfo;
        private readonly string mId;

        internal ZoneTimeZone(System.TimeZoneInfo info, string id)
        {
            mInfo = info;
            mId = id;
        }

        public override string StandardName { get { return mId; } }
        public override string DaylightName { get { return mId; } }

        public override System.Globalization.DaylightTime GetDaylightChanges(int year)
        {
            return new System.Globalization.DaylightTime(System.DateTime.MinValue, System.DateTime.MinValue, System.TimeSpan.Zero);
        }

        public override System.TimeSpan GetUtcOffset(System.DateTime time)
        {
            System.DateTime utc = time.Kind == System.DateTimeKind.Utc ? time : time.ToUniversalTime();
            return mInfo.GetUtcOffset(utc);
        }
    }
}
