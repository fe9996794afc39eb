using System;
using java.lang;
using pelvabex.gps;

namespace pelvabex.protocol.nmea0183
{
	/**
	 * GPRMC sentence (recommended minimum: time, status, position, speed, course, date).
	 */
	public class SentenceGpRmc : SentenceBase
	{
		public const string TYPE = "GPRMC";

		/** knots to metres per second */
		public const float KNOTS_TO_MS = 0.514444f;

		/** UTC time of the fix in milliseconds since 1970, -1 while not known */
		public long mTimeStamp = -1;
		public int[] mTime;
		public int[] mDate;

		public override string getTypeName()
		{
			return TYPE;
		}

		public override float getPrecisionVertical()
		{
			return 0;
		}

		public override void setNew(bool n)
		{
			mNewGpRmc = n;
		}

		/**
		 * Set Value. Fields: 1 time, 2 status, 3/4 latitude, 5/6 longitude, 7 speed (knots),
		 * 8 course, 9 date; empty fields keep the current value.
		 */
		public override bool setValue(int nr, string value)
		{
			if (value == null || StringEx.Length(value) == 0)
				return false;

			switch (nr)
			{
				case 0:
					if (!value.Equals(TYPE))
						throw new IllegalArgumentException("Invalid value 0 (typename): " + value);
					break;
				case 1:
					mTime = string2HoursMinutesSeconds(value);
					updateTimeStamp();
					break;
				case 2:
					// 'V' means the receiver has no valid fix.
					if (value[0] == 'V')
						mQuality = 0;
					else if (value[0] != 'A')
						throw new IllegalArgumentException("Unexpected value: " + value);
					break;
				case 3:
					mLocation.setLatitude(decodeDegreesMinutesString(value, 2));
					break;
				case 4:
					mLocation.setLatitude(decodeDirectionCharacter((float) mLocation.getLatitude(), value[0]));
					break;
				case 5:
					mLocation.setLongitude(decodeDegreesMinutesString(value, 3));
					break;
				case 6:
					mLocation.setLongitude(decodeDirectionCharacter((float) mLocation.getLongitude(), value[0]));
					break;
				case 7:
					mVelocity = FloatJava.parseFloat(value) * KNOTS_TO_MS;
					break;
				case 8:
					mWahrerKurs = FloatJava.parseFloat(value);
					break;
				case 9:
					mDate = string2DdMmYy(value);
					updateTimeStamp();
					break;
				default:
					return false;
			}
			return true;
		}

		public virtual void updateTimeStamp()
		{
			if (mTime == null || mDate == null)
				return;
			// Two-digit years: 80..99 are 1980..1999 (GPS time starts in 1980), 00..79 are 2000..2079.
			DateTime t = new DateTime((mDate[2] < 80 ? 2000 : 1900) + mDate[2], mDate[1], mDate[0], mTime[0], mTime[1], mTime[2], DateTimeKind.Utc);
			mTimeStamp = (long)(t - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
		}

		public override IGpsInformation clone()
		{
			SentenceGpRmc copy = new SentenceGpRmc();
			copy.transferValues(this);
			copy.mNewGpGpa = mNewGpGpa;
			copy.mNewGpRmc = mNewGpRmc;
			copy.mTimeStamp = mTimeStamp;
			copy.mTime = mTime;
			copy.mDate = mDate;
			return copy;
		}

		public override long getTimeStamp()
		{
			return mTimeStamp;
		}
	}
}
