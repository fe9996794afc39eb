/*
 * Parses the fields of a GGA fix sentence one at a time into the position, fix quality, satellite
 * count, HDOP and altitude held by SentenceBase. The caller passes each field with its index to
 * setValue. setValue returns false for empty fields and for the fields this class ignores.
 */
using System;
using java.lang;
using pelvabex.gps;

namespace pelvabex.protocol.nmea0183
{
	/**
	 * GPGGA sentence (fix data: position, quality, satellites, HDOP, altitude).
	 */
	public class SentenceGpGga : SentenceBase
	{
		public const string TYPE = "GPGGA";
		
		/** getTypeName */
		public override string getTypeName()
		{
			return TYPE;
		}
		
		/** Vertical precision is not part of this sentence. */
		public override float getPrecisionVertical()
		{
			return 0;
		}
		
		public override void setNew(bool n)
		{
			mNewGpGpa = n;
		}
		
		/**
		 * Set Value.
		 */
		public override bool setValue(int nr, string value)
		{
			if (value == null || StringEx.Length(value) == 0)
				return false;
			
			switch (nr)
			{
				/* Type name */
				case 0:
					if (!value.Equals(TYPE))
						throw new IllegalArgumentException("Invalid value 0 (typename): " + value);
					break;
				
				/* UTC time */
				case 1:
					return false;
				
				/* Latitude */
				case 2:
					mLocation.setLatitude(decodeDegreesMinutesString(value, 2));
					break;
				case 3:
					// Field 3 only applies a sign to the latitude already stored, so field 2 must
					// come first. For example, "4717.11399" followed by "S" gives about -47.2852.
					mLocation.setLatitude(decodeDirectionCharacter((float) mLocation.getLatitude(), value[0]));
					break;
				
				/* Longitude */
				case 4:
					mLocation.setLongitude(decodeDegreesMinutesString(value, 3));
					break;
				case 5:
					mLocation.setLongitude(decodeDirectionCharacter((float) mLocation.getLongitude(), value[0]));
					break;
				
				/* Fix quality */
				case 6:
					int fix = IntegerJava.parseInt(value);
					// Maps the sentence's fix code onto the scale in SentenceBase: 1 becomes
					// standard (2), 2 becomes differential (3) and 6 becomes estimated (1). Any
					// other code except 0 becomes -1.
					switch (fix)
					{
						case 0:
							mQuality = 0;
							break;
						case 1:
							mQuality = 2;
							break;
						case 2:
							mQuality = 3;
							break;
						case 6:
							mQuality = 1;
							break;
						default:
							mQuality = -1;
							break;
					}
					break;
				
				/* Satellite count */
				case 7:
					mSatelliteCount = IntegerJava.parseInt(value);
					break;
				
				/* HDOP */
				case 8:
					mHorizontalDilutionOfPrecisiion = FloatJava.parseFloat(value);
					break;
				
				/* Altitude */
				case 9:
					mLocation.setAltitude(FloatJava.parseFloat(value));
					break;
				case 10:
					// Altitude must be marked 'M' for metres; anything else throws.
					if (value[0] != 'M')
						throw new IllegalArgumentException("Unexpected value: " + value);
					break;
				
				/* Geoid separation */
				case 11:
					return false;
				case 12:
					return false;
			}
			return true;
		}
		
		/**
		 * Clone
		 */
		public override IGpsInformation clone()
		{
			SentenceGpGga copy = new SentenceGpGga();
			copy.transferValues(this);
			// transferValues does not copy the new-data flags, so they are set here.
			copy.mNewGpGpa = mNewGpGpa;
			copy.mNewGpRmc = mNewGpRmc;
			return copy;
		}
		
		/** Get Time Stamp */
		public override long getTimeStamp()
		{
			// The UTC time in field 1 is skipped, so no time stamp is available.
			return -1;
		}
	}
}
