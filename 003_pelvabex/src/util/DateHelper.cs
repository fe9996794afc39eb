using System;
using java.util;
using java.lang;

namespace pelvabex.util
{
    /// <summary>
    /// Helper for date operations.
    /// </summary>
    public class DateHelper : java.lang.ObjectJava
    {
        /// <summary>
        /// Constant to indicate an unset value (useful if more than one date field like seconds
        /// milliseconds etc. are not set).
        /// </summary>
        public const int NOT_SET = -1;

        /// <summary>
        /// Creates a <code>Date</code> from the given String.
        /// The String must be following the xml dateT schema format
        /// (<code>yyyy-mm-ddThh:mm:ss[Z|+/-plus]</code>).
        /// </summary>
        /// <param name="xmlDataTime"> the date as String.
        /// </param>
        /// <returns> the date or <code>null</code> if the String doesn't have the right
        /// format. </returns>
        public static Date createDateFromXml(String xmlDataTime)
        {
            // "yyyy-mm-ddThh:mm:ss" is exactly 19 characters, so anything shorter cannot hold all
            // six fields and gives null.
            if (xmlDataTime.Length < 19)
            {
                return null;
            }
            // Only the character at index 10 is checked. The digits and the other separators are
            // not validated.
            if (xmlDataTime.charAt(10) != 'T')
            {
                return null;
            }

            // Fields are read at fixed offsets, so every part must be zero-padded to its full
            // width.
            int year = intFromString(xmlDataTime, 0, 4);
            int month = intFromString(xmlDataTime, 5, 2);
            int day = intFromString(xmlDataTime, 8, 2);

            int hour = intFromString(xmlDataTime, 11, 2);
            int minute = intFromString(xmlDataTime, 14, 2);
            int sec = intFromString(xmlDataTime, 17, 2);

            // Anything after the seconds is not read, including a zone suffix: the time is UTC,
            // as date2str and time2str write it. Milliseconds are forced to 0. Calendar counts
            // the months from 0.
            return createDate(year, month - 1, day, hour, minute, sec, 0);
        }

        /// <summary>
        /// Creates a <code>Date</code> from the given values.
        /// </summary>
        /// <param name="year"> the year or {@link #NOT_SET} </param>
        /// <param name="month"> the month or {@link #NOT_SET} </param>
        /// <param name="day"> the day or {@link #NOT_SET} </param>
        /// <param name="hour"> the hour or {@link #NOT_SET} </param>
        /// <param name="minute"> the minute or {@link #NOT_SET} </param>
        /// <param name="second"> the second or {@link #NOT_SET} </param>
        /// <param name="millisecond"> the millisecond or {@link #NOT_SET}.
        /// </param>
        /// <returns> the <code>Date</code>. </returns>
        public static Date createDate(int year, int month, int day, int hour,
            int minute, int second, int millisecond)
        {
            // The values are UTC. The calendar starts at the current time, so each field left
            // unset keeps its current value. Any negative value counts as unset, not only NOT_SET.
            // With every argument NOT_SET the result is the current time.
            Calendar cal = Calendar.getInstance(TimeZoneJava.getTimeZone("GMT"));

            if (year >= 0)
            {
                cal.set(Calendar.YEAR, year);
            }
            if (month >= 0)
            {
                cal.set(Calendar.MONTH, month);
            }
            if (day >= 0)
            {
                cal.set(Calendar.DAY_OF_MONTH, day);
            }
            if (hour >= 0)
            {
                cal.set(Calendar.HOUR_OF_DAY, hour);
            }
            if (minute >= 0)
            {
                cal.set(Calendar.MINUTE, minute);
            }
            if (second >= 0)
            {
                cal.set(Calendar.SECOND, second);
            }
            if (millisecond >= 0)
            {
                cal.set(Calendar.MILLISECOND, millisecond);
            }
            return cal.getTime();
        }

        /// <summary>
        /// A leading zero is added only below 10. Wider values are kept whole, so a year prints
        /// with all of its digits.
        /// </summary>
        public static string pad2(int value)
        {
            if (value <= 9)
            {
                return "0" + value;
            }
            return StringJava.valueOf(value);
        }

        /// <summary>
        /// Produces "dd.MM.yyyy HH:mm:ss" in the default time zone. Calendar.MONTH counts from 0,
        /// hence the +1.
        /// </summary>
        public static string date2string(Date date)
        {
            Calendar cal = Calendar.getInstance();
            cal.setTime(date);

            StringBuffer sb = new StringBuffer();
            sb.append(pad2(cal.get(Calendar.DAY_OF_MONTH)));
            sb.append(".");
            sb.append(pad2(cal.get(Calendar.MONTH) + 1));
            sb.append(".");
            sb.append(pad2(cal.get(Calendar.YEAR)));
            sb.append(" ");
            sb.append(pad2(cal.get(Calendar.HOUR_OF_DAY)));
            sb.append(":");
            sb.append(pad2(cal.get(Calendar.MINUTE)));
            sb.append(":");
            sb.append(pad2(cal.get(Calendar.SECOND)));

            return sb.ToString();
        }

        /// <summary>
        /// Same fields as date2string, but ordered "yyyy-MM-dd HH:mm:ss" so that the text sorts in
        /// time order.
        /// </summary>
        public static string date2stringReverse(Date date)
        {
            Calendar cal = Calendar.getInstance();
            cal.setTime(date);

            StringBuffer sb = new StringBuffer();
            sb.append(pad2(cal.get(Calendar.YEAR)));
            sb.append("-");
            sb.append(pad2(cal.get(Calendar.MONTH) + 1));
            sb.append("-");
            sb.append(pad2(cal.get(Calendar.DAY_OF_MONTH)));
            sb.append(" ");
            sb.append(pad2(cal.get(Calendar.HOUR_OF_DAY)));
            sb.append(":");
            sb.append(pad2(cal.get(Calendar.MINUTE)));
            sb.append(":");
            sb.append(pad2(cal.get(Calendar.SECOND)));

            return sb.ToString();
        }

        /// <summary>
        /// Reads len characters from right to left, weighting each by a power of ten. "0412" read
        /// at (0, 4) gives 2 + 1*10 + 4*100 + 0*1000 = 412. Characters are not checked to be
        /// digits, and there is no sign handling.
        /// </summary>
        public static int intFromString(String str, int startidx, int len)
        {
            int val = 0;
            int factor = 1;
            for (int i = startidx + len - 1; i >= startidx; i--)
            {
                val += (str.charAt(i) - '0') * factor;
                factor *= 10;
            }
            return val;
        }

        /// <summary>
        /// Unlike date2string, this method and time2str read the fields in GMT, so their output can
        /// differ from date2string by the local offset.
        /// </summary>
        public static string date2str(Date date, String delimiter)
        {
            Calendar cal = Calendar.getInstance();
            cal.setTimeZone(TimeZoneJava.getTimeZone("GMT"));
            cal.setTime(date);

            int year = cal.get(Calendar.YEAR);
            int month = cal.get(Calendar.MONTH) + 1;
            int day = cal.get(Calendar.DAY_OF_MONTH);

            StringBuffer sb = new StringBuffer();
            sb.append(StringHelper.int2str(year, 4));
            sb.append(delimiter);
            sb.append(StringHelper.int2str(month, 2));
            sb.append(delimiter);
            sb.append(StringHelper.int2str(day, 2));
            return sb.ToString();
        }

        public static string time2str(Date date, String delimiter)
        {
            Calendar cal = Calendar.getInstance();
            cal.setTimeZone(TimeZoneJava.getTimeZone("GMT"));
            cal.setTime(date);

            int hour = cal.get(Calendar.HOUR_OF_DAY);
            int minute = cal.get(Calendar.MINUTE);
            int second = cal.get(Calendar.SECOND);

            StringBuffer sb = new StringBuffer();
            sb.append(StringHelper.int2str(hour, 2));
            sb.append(delimiter);
            sb.append(StringHelper.int2str(minute, 2));
            sb.append(delimiter);
            sb.append(StringHelper.int2str(second, 2));
            return sb.ToString();
        }
    }
}
