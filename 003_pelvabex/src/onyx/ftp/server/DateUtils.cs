/*
 * Formats Date values as text for an FTP server: a compact sortable timestamp, and the month, day
 * and time-or-year form used in Unix directory listings. Both formatters read their fields from a
 * Calendar in the default time zone, while getCalendar builds one for a zone the caller names.
 */
using System;
using java.lang;
using java.util;

namespace onyx.ftp.server
{
	public class DateUtils: ObjectJava
	{
		/// <summary>
		/// Format a date using this format yyyyMMddHHmmss.SSS
		/// </summary>
		/// <param name="date">the date to format</param>
		/// <returns>a formated string</returns>
		public static string toYyyyMMddHHmmss_SSS(Date date)
		{
			StringBuffer sb = new StringBuffer();

			Calendar cal = Calendar.getInstance();
			cal.setTime(date);
            int year = cal.get(Calendar.YEAR);
            // the first month in Calendar is 0
            int month = cal.get(Calendar.MONTH) + 1;
            int day = cal.get(Calendar.DATE);
            int hour = cal.get(Calendar.HOUR_OF_DAY);
            int minute = cal.get(Calendar.MINUTE);
            int second = cal.get(Calendar.SECOND);
			
			sb.append(year);
			append2Digits(sb, month);
			append2Digits(sb, day);
			append2Digits(sb, hour);
			append2Digits(sb, minute);
			append2Digits(sb, second);
			// Milliseconds are always written as .000; the date's own milliseconds are not read.
			sb.append(".000");
			
			return sb.ToString();
		}

		public static void append2Digits(StringBuffer sb, int val)
		{
			// Pads values 0 to 9 to two digits, so month 3 gives 03; values of 10 or more are
			// appended unchanged.
			if (val <= 9)
			{
				sb.append("0");
			}
			sb.append(val);
		}

		public static string[] MONTHS = {
				"Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep",
				"Oct", "Nov", "Dec"};

		public static string getUnixDate(Date date)
		{
			long dateDiff;
			long now;

			long dt = date.getTime();
			if (dt < 0)
			{
				// Negative times give a fixed twelve-character placeholder, the same width as the
				// other two output forms.
				return "------------";
			}
			Calendar time = Calendar.getInstance();
			time.setTime(date);

			// Calendar.MONTH is zero-based, so it indexes MONTHS directly.
			string dataString = MONTHS[time.get(Calendar.MONTH)] + ' ';

			string temp = StringJava.valueOf(time.get(Calendar.DATE));
			// Single-digit days are padded with a space, not a zero, so day 5 becomes " 5".
			if (temp.Length == 1)
			{
				temp = ' ' + temp;
			}
			dataString = dataString + temp + ' ';

			// get now
			now = SystemJava.currentTimeMillis();
			// The absolute value makes future and past dates count alike; beyond 183 days
			// (15,811,200,000 ms, kept in long arithmetic so the product cannot overflow an int)
			// the year replaces the time.
			dateDiff = MathJava.abs(now - dt);

			// six month approximation
			if (dateDiff > 183L * 24L * 3600L * 1000L)
			{
				int year = time.get(Calendar.YEAR);
				string yearString = " " + StringJava.valueOf(year);
				dataString = dataString + yearString;
			}
			else
			{
				int hh = time.get(Calendar.HOUR_OF_DAY);
				int min = time.get(Calendar.MINUTE);

				string hhStr = "";
				string mmStr = "";

				// Hour and minute are zero-padded, so 7 and 5 give 07:05.
				if (hh < 10)
				{
					hhStr = "0" + StringJava.valueOf(hh);
				}
				else
				{
					hhStr = StringJava.valueOf(hh);
				}
				if (min < 10)
				{
					mmStr = "0" + StringJava.valueOf(min);
				}
				else
				{
					mmStr = StringJava.valueOf(min);
				}

				dataString = dataString + hhStr + ':' + mmStr;
			}
			return dataString;
		}

		public static Calendar getCalendar(Date dt, System.TimeZone to)
		{
			// Builds the calendar in the requested zone rather than the default zone the
			// formatters above use.
			Calendar result = Calendar.getInstance(to);
			result.setTime(dt);
			return result;
		}
	}
}
