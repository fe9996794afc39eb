using System;
using java.lang;
using pelvabex.lang;
using pelvabex.util;
using pelvabex.gps;
using pelvabex.location;

namespace pelvabex.protocol.nmea0183
{
	/**
	 * Base class for all nmea0183 protocol messages.
	 */
	public abstract class SentenceBase : ObjectJava, ISentence , IGpsInformation , ILocation
	{
		/** Location */
		public Coordinate mLocation;
		
		/** GPS signal quality 0 = none, 1 = estimated, 2 = standard, 3 = differential */
		public int mQuality;
		public int mSatelliteCount;
		
		/** HDOP is proportional to 2× the semi-major axis of the horizontal error ellipse. */
		public float mHorizontalDilutionOfPrecisiion;
		
		/* Velocity (speed) über Grund */
		public float mVelocity;
		
		/* Wahrer Kurs 0 bis 359.9 Grad */
		public float mWahrerKurs;
		
		/* Neue Daten gelesen */
		public bool mNewGpRmc;
		public bool mNewGpGpa;
		
		/** initMembers */
		private void initMembers()
		{
			// Values of -1, and 0.0 for the position, mark a field as not yet received;
			// transferValues and isComplete rely on these markers.
			mLocation = new Coordinate(0.0, 0.0, -1.0f);
			mQuality = -1;
			mSatelliteCount = -1;
			mHorizontalDilutionOfPrecisiion = -1;
			mVelocity = -1;
			mWahrerKurs = -1;
			mNewGpRmc = false;
			mNewGpGpa = false;
		}
		
		/** Constructor */
		public SentenceBase()
		{
			initMembers();
		}
		
		/** Transfer values */
		public virtual void transferValues(SentenceBase other)
		{
			// Only fields that other has received are copied, so several partial sentences can be
			// merged into one fix without overwriting known values with -1.
			if (other.mLocation.isValid())
			{
				mLocation.setLatitude(other.mLocation.getLatitude());
				mLocation.setLongitude(other.mLocation.getLongitude());
			}
			if (other.mLocation.getAltitude() != -1)
				mLocation.setAltitude(other.getLocation().getAltitude());
			mQuality = (other.mQuality > -1) ? other.mQuality : mQuality;
			mSatelliteCount = (other.mSatelliteCount > -1) ? other.mSatelliteCount : mSatelliteCount;
			mHorizontalDilutionOfPrecisiion = (other.mHorizontalDilutionOfPrecisiion > -1) ? other.mHorizontalDilutionOfPrecisiion : mHorizontalDilutionOfPrecisiion;
			mVelocity = (other.mVelocity > -1) ? other.mVelocity : mVelocity;
			mWahrerKurs = (other.mWahrerKurs > -1) ? other.mWahrerKurs : mWahrerKurs;
		}
		
		/**
		 * Wird immer vor dem Aufruf des Nmea Parsers ausgeführt.
		 * Dient dazu, die Member zu initialisieren.
		 */
		public virtual void init()
		{
			mNewGpRmc = false;
			mNewGpGpa = false;
		}
		
		/** getTypeName */
		public virtual string getTypeName()
		{
			return "NOT";
		}
		
		/**
		 * Set Value.
		 */
		public abstract bool setValue(int nr, string value);
		
		/**
		 * Clone
		 */
		public abstract IGpsInformation clone();
		
		/** Mark the sentence as newly read. */
		public abstract void setNew(bool n);
		
		public virtual bool isNewGpRmc()
		{
			return mNewGpRmc;
		}
		
		public virtual bool isNewGpGga()
		{
			return mNewGpGpa;
		}
		
		/** To String */
		public override string ToString()
		{
			string str = getTypeName() + " loc(" + getLocation() + ") Qy(" + getQuality() + ") Pr(" + getPrecision() + ") Sat(" + getSatelliteCount() + ")";
			return str;
		}
		
		/* LOCATION INTERFACE ***********************************/
		
		/** Zurück geben */
		public virtual Coordinate getLocation()
		{
			return mLocation;
		}
		
		public virtual void setLocation(Coordinate loc)
		{
			mLocation = loc;
		}
		
		/* GPSINFORMATION INTERFACE ***********************************/
		
		/* Prüfen, ob die Daten vollständig sind */
		public virtual bool isComplete()
		{
			// Latitude or longitude of exactly 0 counts as missing, so a fix on the equator or the
			// prime meridian is never complete.
			return (mLocation.getAltitude() != -1 && // Altitude
				    mLocation.getLatitude() != 0 && mLocation.getLongitude() != 0 && // + Longitude 
				    mQuality != -1 && // Quality
				    mSatelliteCount != 0 && // Satellite Count
				    mHorizontalDilutionOfPrecisiion != 0  &&   // HDOP
				    mWahrerKurs != -1 && // Wahrer Kurs
				    mVelocity != -1);    // Velocity
		}
		
		/** Prüfen, ob ein Location vorhanden ist */
		public virtual bool hasLocation()
		{
			double latitude = mLocation.getLatitude();
			double longitude = mLocation.getLongitude();
			// Positions within 0.1 degrees of 0/0 on both axes are treated as no location.
			// Example: lat 0.05, lon -0.02 gives false.
			return ((latitude > 0.1 || longitude > 0.1) || (latitude < -0.1 || longitude < -0.1));
		}
		
		/* Velocity over the ground. */
		public virtual float getSpeed()
		{
			return mVelocity;
		}
		
		public virtual void setSpeed(float s)
		{
			mVelocity = s;
		}
		
		
		/** Get Satellite Count */
		public virtual int getSatelliteCount()
		{
			return mSatelliteCount;
		}
		
		/** Location Method */
		public virtual int getLocationMethod()
		{
			return 0;
		}
		
		/* Get Precision */
		public virtual float getPrecision()
		{
			// HDOP is stored as the raw value; precision is HDOP times 100. Example: HDOP 1.5
			// gives 150, and setPrecision(150) stores 1.5 again.
			return mHorizontalDilutionOfPrecisiion * 100;
		}
		
		public virtual void setPrecision(float p)
		{
			mHorizontalDilutionOfPrecisiion = p / 100;
		}
		
		/** Get Course */
		public virtual float getCourse()
		{
			return mWahrerKurs;
		}
		
		public virtual void setCourse(float c)
		{
			mWahrerKurs = c;
		}
		
		public virtual int getQuality()
		{
			return mQuality;
		}
		
		/// <summary>
		/// Returns 0 to 4, higher is better. Either a low HDOP or enough satellites raises the
		/// level. Example: HDOP 2.5 with 3 satellites gives 3.
		/// </summary>
		public virtual int getQualityLevel()
		{
			bool hasHdop = (mHorizontalDilutionOfPrecisiion > 0);
			if ((hasHdop && mHorizontalDilutionOfPrecisiion < 2) || mSatelliteCount > 5)
				return 4;
			if ((hasHdop && mHorizontalDilutionOfPrecisiion < 3) || mSatelliteCount > 4)
				return 3;
			if ((hasHdop && mHorizontalDilutionOfPrecisiion < 6) || mSatelliteCount > 3)
				return 2;
			if ((hasHdop && mHorizontalDilutionOfPrecisiion < 20) || mSatelliteCount > 2)
				return 1;
			return 0;
		}
		
		/** Vertical precision. */
		public abstract float getPrecisionVertical();
		
		/** Get Time Stamp */
		public abstract long getTimeStamp();
		
		public static int char2int(char ch)
		{
			// Only correct for the digits '0' to '9'; any other character gives an unrelated value
			// and is not rejected.
			return (ch - '0');  // ch - 48
		}
		
		/**
		 * Get the integer components from UTC or date strings of form:
		 * 
		 * hhmmss.sss
		 * ddmmyy
		 * hours = [0 .. 23]
		 * minutes = [0 .. 59]
		 * seconds = [0 .. 59]
		 * 
		 * The "hundredths of a second" decimal point, if present, is discarded,
		 * but the seconds value is considered to be an integral value rather
		 * than a floating-point value.
		 */
		public static int[] string2HoursMinutesSeconds(string str)
		{
			int[] items = new int[3];
			// Only the first six characters are read; the fractional seconds in "hhmmss.sss" are
			// ignored.
			if (StringEx.Length(str) < 6)
			{
				throw new IllegalArgumentException(StringHelper.replaceVariables(StringTable.mError_0083, new string[] { str }));
			}
			items[0] = char2int(str[0]) * 10 + char2int(str[1]);
			items[1] = char2int(str[2]) * 10 + char2int(str[3]);
			items[2] = char2int(str[4]) * 10 + char2int(str[5]);
			return items;
		}
		
		/** String To Date */
		public static int[] string2DdMmYy(string str)
		{
			return string2HoursMinutesSeconds(str);
		}
		
		/**
		 * Decode a floating-point number that represents degrees of latitude
		 * or longitude. Latitude values are represented as ddmm.mmmm; longitude
		 * values are represented as dddmm.mmmm. The decimal-degrees value
		 * returned by this call is always a non-negative value; the caller
		 * must check the latitude/longitude direction indicator and invert the
		 * sign of the returned value if necessary.
		 *
		 * @param value The string representation of latitude or longitude
		 *              minutes. Example: "1234.38" represents 12 degrees, 34.38
		 *              minutes. Example 2: "00123.4567" represents 1 degree,
		 *              23.4567 minutes.
		 * @param integer_len The number of digits used to represent the
		 *                    integral degree. Latitudes always use 2 digits,
		 *                    and longitudes always use 3 digits.
		 * @return The floating-point number of decimal degrees equal to the
		 *  passed string. For example, passing "4717.11399" as value
		 *  returns
		 *  the value 47.28523316666667.
		 * @throws IllegalArgumentException if value cannot be parsed as a
		 *                                  number.
		 */
		public static float decodeDegreesMinutesString(string value, int integer_len)
		{
			// The first integer_len characters are degrees and the rest is minutes. Example:
			// "4717.11399" with 2 gives 47 + 17.11399/60, about 47.28523.
			string minutes_substr = StringEx.substring(value, 0, integer_len);
			string degrees_substr = StringEx.substring(value, integer_len);
			return IntegerJava.parseInt(minutes_substr) +  // degrees
				FloatJava.parseFloat(degrees_substr) / 60;   // minutes
		}
		
		/** decodeDirectionCharacter */
		public static float decodeDirectionCharacter(float value, char c)
		{
			// The direction must follow the value field; it only flips the sign of the already
			// decoded latitude or longitude.
			float d = (float) value;
			if ((c == 'N') || (c == 'E'))
			{
				return d;
			}
			else if ((c == 'S') || (c == 'W'))
			{
				return d * -1;
			}
			else
			{
				throw new IllegalArgumentException(StringHelper.replaceVariables(StringTable.mError_0084, new string[] { string.Concat(c) }));
			}
		}
	}
}
