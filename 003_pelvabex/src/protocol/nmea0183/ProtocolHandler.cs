using System;
using System.Linq;

namespace pelvabex.protocol.nmea0183
{
	using System;
	using IGpsProtocolHandler = pelvabex.gps.IGpsProtocolHandler;
	using IGpsReader = pelvabex.gps.IGpsReader;
	using IGpsInformation = pelvabex.gps.IGpsInformation;
	using BufferedReader2 = pelvabex.io.BufferedReader2;
	using Log = pelvabex.util.Log;
	using PropertyManagerMe = pelvabex.util.PropertyManagerMe;
	using PropertyTypeInfo = pelvabex.util.PropertyTypeInfo;
	using PropertyValidator = pelvabex.util.PropertyValidator;
	using StringHelper = pelvabex.util.StringHelper;
	using WmException = pelvabex.util.WmException;
	using StringTable = pelvabex.lang.StringTable;



	/// <summary>The protocol handler for NMEA text protocol
	/// 
	/// </summary>
	public class ProtocolHandler:java.lang.ObjectJava, IGpsProtocolHandler
	{
		//--
		// Constants
		//--

		/// <summary>The delimiter between sentences </summary>
		public const string DEL = "$";

		/// <summary>
		/// Specifies if the nmea gps receiver or the standard java equivalent
		/// will be used to read a line.
		/// </summary>
		public const string PROPERTY_GPS_BLOCKING = "blocking read";

		/// <summary>Minimum time between two parse runs</summary>	
		public const int PARSE_INTERVALL = 200;

		//--
		// Members
		//--

		public IGpsReader mGPSReader;

		/// <summary>The buffered input reader </summary>
		public BufferedReader2 mReader;

		/// <summary>The last sentence.</summary> 
		public SentenceBase mLastSentence;

		/// <summary>The delimited array of NMEA-Items </summary>
		public string[] mItems;

		/// <summary>The number of checksum errors since last reset</summary> 
		public int mChecksumCounter;

		/// <summary>the reader stream </summary>
		public java.io.InputStream mReaderStream;

		public string mStrGpGga;

		public string mStrGpRmc;

		public long mLastCreateTime;

		/// <summary>
		/// Sentence lines are split into at most 16 fields; later fields are dropped.
		/// </summary>
		void  initMembers()
		{
			mGPSReader = null;
			mReader = null;
			mLastSentence = null;
			mItems = new string[16];
			// array of size 16
			mStrGpGga = null;
			mStrGpRmc = null;
			mLastCreateTime = 0;
		}

		/// <summary>Constructs a PTNMEA instance with given GPS reader </summary>
		public ProtocolHandler(IGpsReader r):this()
		{
			// A reader that supplies whole lines is used directly; otherwise its raw stream is
			// wrapped in a buffered line reader.
			if (r.supportLines())
			{
				mGPSReader = r;
			}
			else
			{
				setInputStream(r.getInputStream());
			}
		}

		public ProtocolHandler()
		{
			initMembers();
			try
			{
				// Registers the blocking-read option with default "true". Changing it takes effect
				// on the next setInputStream, since that is where it is read.
				PropertyManagerMe.getInstance().setPropertyTypeInfo(PROPERTY_GPS_BLOCKING, "true", new PropertyTypeInfo(8, 2, 162, "Blockierendes Lesen", "Blockierendes Lesen", null, PropertyManagerMe.EXIT_REQUESTED));
			}
			catch (System.Exception ex)
			{
				Log.logErrorNoUi("", ex);
			}
		}

		/// <summary>Set the gps reader </summary>
		public virtual void  setReader(IGpsReader r)
		{
			if (r.supportLines())
			{
				mGPSReader = r;
			}
			else
			{
				setInputStream(r.getInputStream());
			}
		}

		public virtual void  setInputStream(java.io.InputStream is2)
		{
			mReaderStream = is2;
			bool blocking = true;
			try
			{
				blocking = PropertyManagerMe.getInstance().getPropertyBool(PROPERTY_GPS_BLOCKING);
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("", e);
			}
			// Blocking mode reads through the character reader only. Non-blocking mode also gets
			// the raw stream, and 160 is the buffer size.
			if (blocking)
			{
				mReader = new BufferedReader2(new java.io.InputStreamReader(is2), 160);
			}
			else
			{
				mReader = new BufferedReader2(new java.io.InputStreamReader(is2), is2, 160);
			}
		}

		public virtual SentenceBase readSentence()
		{
			string line = null;
			if (mReader != null)
			{
				line = mReader.readLine();
			}
			else
			{
				line = mGPSReader.readLine();
			}
			if (line != null)
			{
				Log.logNmeaInfo(line);
				return readSentence(line);
			}
			return null;
		}

		/// <summary>
		/// Store the sentence internally.
		/// </summary>
		/// <param name="line"></param>
		public virtual void  processSentence(string line)
		{
			if (line == null)
			{
				return ;
			}
			//--
			// the leading delimiter is not required, so we can skip it
			// and work with the nmea parsing engine
			//--
			if (System.StringEx.startsWith(line, DEL))
			{
				line = System.StringEx.substring(line, 1);
			}

			// Only GGA and RMC are kept, and each newer line replaces the older one until it is
			// parsed.
			if (System.StringEx.startsWith(line, "GPGGA"))
			{
				mStrGpGga = line;
			}
			else if (System.StringEx.startsWith(line, "GPRMC"))
			{
				mStrGpRmc = line;
			}
		}

		public virtual void  parseSentence(string line)
		{
			if (System.StringEx.startsWith(line, DEL))
			{
				line = System.StringEx.substring(line, 1);
			}

			SentenceBase s = null;

			if (System.StringEx.startsWith(line, "GPGGA"))
			{
				s = new SentenceGpGga();
			}
			else if (System.StringEx.startsWith(line, "GPRMC"))
			{
				s = new SentenceGpRmc();
			}

			if (s != null)
			{
				//--
				// Checksum computation
				//--
				char[] ch = System.StringEx.toCharArray(line);
				int cx = 0; // x-or checksum
				int pos;
				// XOR of every character up to '*'. With the '$' already stripped, this matches
				// the NMEA checksum range.
				for (pos = 0; pos < ch.Length && ch[pos] != '*'; pos++)
				{
					cx ^= ch[pos]; // do ^
				}

				//--
				// check if we have a valid checksum
				//--
				string hex = java.lang.IntegerJava.toHexString(cx);
				// The hex string is padded to two digits so it compares with the two characters
				// after '*', for example 0xA gives "0a".
				if (hex.Length < 2)
				{
					hex = "0" + hex;
				}
				// A sentence without '*' is accepted unchecked. The comparison ignores case
				// because receivers may send either case.
				if (pos == ch.Length || (pos + 3 <= ch.Length && System.StringEx.equalsIgnoreCase(hex, System.StringEx.substring(line, pos + 1, pos + 3))))
				{
					//--
					// Restore the previous position (we may not have time to receive new data )
					//--
					if (mLastSentence != null)
					{
						// The new sentence inherits the last sentence's values, so fields that a
						// GGA or RMC does not carry keep their previous data.
						s.transferValues(mLastSentence);
					}

					//--
					// Update sentence
					//-- 
					try
					{
						int size = StringHelper.split(line, ',', mItems);
						size = (size > mItems.Length) ? mItems.Length : size;
						// Index 0 is the sentence ID, so values start at field 1.
						for (int i = 1; i < size; i++)
						{
							s.setValue(i, mItems[i]);
						}
						s.setNew(true);

						//--
						// Finally store the result
						//--
						mLastSentence = s;
					}
					catch (java.lang.IllegalArgumentException e)
					{
						// Skip this line, no idea how that can happen but..
						Log.logInfo("Invalid GPS data: " + line, 10);
					}
				}
				else
				{
					// Failed sentences are only counted; mLastSentence keeps the previous good
					// data.
					++mChecksumCounter;
				}
			}
		}

		public virtual void  requestCreateSentences(bool create)
		{
			long now = System.SystemJava.currentTimeMillis();
			// create the objects after the parse interval as well, not only after gga and rmc were received
			if (!create && ((now - mLastCreateTime) > PARSE_INTERVALL))
			{
				create = true;
			}

			if (!create)
			{
				return;
			}

			if (mStrGpGga != null)
			{
				parseSentence(mStrGpGga);
				mStrGpGga = null;
			}
			if (mStrGpRmc != null)
			{
				parseSentence(mStrGpRmc);
				mStrGpRmc = null;
			}
			// The time is updated even when nothing was buffered, which restarts the interval.
			mLastCreateTime = now;
		}

		public virtual SentenceBase readSentence(string[] lines)
		{
			// Clears any half-collected batch, so only GGA and RMC lines from this batch are
			// parsed.
			mStrGpGga = null;
			mStrGpRmc = null;

			//--
			// 1.) extract details
			//--
			for (int i = 0; i < lines.Length; i++)
			{
				processSentence(lines[i]);
			}

			//--
			// 2.) create gps data from previous-extracted details !
			//--
			if (mStrGpGga != null || mStrGpRmc != null)
			{
				requestCreateSentences(true);
			}

			//--
			// Return internal reference
			//--
			if (mLastSentence == null)
			{
				return null;
			}
			// A clone is returned so that callers cannot alter the sentence that the next parse
			// inherits values from.
			return ((SentenceBase) mLastSentence.clone());
		}

		public virtual SentenceBase readSentence(string line)
		{
			processSentence(line);

			if (mStrGpGga != null || mStrGpRmc != null)
			{
				requestCreateSentences(false);
			}

			// This returns the internal instance without cloning, possibly unchanged from an
			// earlier call.
			return mLastSentence;
		}

		public virtual IGpsInformation readGpsInformation()
		{
			if (mReader == null && mGPSReader == null)
			{
				throw new WmException(StringTable.mError_0081);
			}

			// Reset the last sentence (RMC+GGA)
			if (mLastSentence != null)
			{
				// Clears the previous fix before polling, so the first result comes from fresh
				// data.
				mLastSentence.init();
			}

			int cx = 0;
			// Tries up to 101 reads, 60 ms apart (about 6 s without data), then throws with the
			// attempt count.
			do
			{
				++cx;

				// Allow to do transactions while waiting (maybe nothing on buffer..)
				SentenceBase s = readSentence();
				// Only a fix parsed since the reset above is returned.
				if (s != null && (s.isNewGpRmc() || s.isNewGpGga()))
				{
					return s.clone();
				}
				else
				{
					java.lang.Thread.sleep(60);
				}
			}
			while (cx <= 100);
			throw new WmException(StringTable.mError_0082, "" + cx);
		}
	}
}
