// Replaces java.util.Date: milliseconds since 1970-01-01 UTC.
namespace java.util
{
    public class Date : java.lang.ObjectJava
    {
        private long mTime;

        public Date() : this(System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
        {
        }

        public Date(long date)
        {
            mTime = date;
        }

        public virtual long getTime()
        {
            return mTime;
        }

        public virtual void setTime(long time)
        {
            mTime = time;
        }

        public override bool Equals(object obj)
        {
            return obj is Date other && other.mTime == mTime;
        }

        public override int GetHashCode()
        {
            return (int)(mTime ^ (long)((ulong)mTime >> 32));
        }

        /// <summary>Java's form, e.g. "Tue Mar 05 14:03:09 CET 2024", in the local time zone.</summary>
        public override string ToString()
        {
            System.DateTime local = System.DateTimeOffset.FromUnixTimeMilliseconds(mTime).LocalDateTime;
            // The zone part is .NET's StandardName or DaylightName, which can be a long name
            // rather than the short abbreviation Java prints.
            string zone = System.TimeZone.CurrentTimeZone.IsDaylightSavingTime(local)
                ? System.TimeZone.CurrentTimeZone.DaylightName
                : System.TimeZone.CurrentTimeZone.StandardName;
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            return local.ToString("ddd MMM dd HH:mm:ss ", inv) + zone + local.ToString(" yyyy", inv);
        }
    }
}
