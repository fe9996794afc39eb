/*
 * Builds a form where a coordinate is typed in one of seven formats chosen from a popup, and turns
 * the typed text into a Coordinate. When the format changes, fill rebuilds every item. It first
 * reads the fields in mLastFormat through getCoordinate, or falls back to the preset coordinate.
 * It then writes that position back as text in the new format with convertCoordinate2String.
 * itemStateChanged drives these rebuilds and refreshes the latitude and longitude labels with a
 * reformatted echo of the parsed input. Subclasses handle commands; onValueEnteredInt parses the
 * current fields and passes a valid result to onValueEntered.
 */
namespace pelvabex.location
{
	using AWG = pelvabex.gui.GuiMaster;
	using Application = pelvabex.apps.common.Application;
	using PhoneInfo = pelvabex.apps.common.PhoneInfo;
	using Image = javax.microedition.lcdui.Image;
	using Item = javax.microedition.lcdui.Item;
	using ItemStateListener = javax.microedition.lcdui.ItemStateListener;
	using CommandListener = javax.microedition.lcdui.CommandListener;
	using Command = javax.microedition.lcdui.Command;
	using Choice = javax.microedition.lcdui.Choice;
	using TextField = javax.microedition.lcdui.TextField;
	using ChoiceGroup = javax.microedition.lcdui.ChoiceGroup;
	using StringTable = pelvabex.lang.StringTable;
	using Log = pelvabex.util.Log;
	using StringHelper = pelvabex.util.StringHelper;
	using Displayable = javax.microedition.lcdui.Displayable;
	using Form = javax.microedition.lcdui.Form;
	using CultureInfo = System.Globalization.CultureInfo;

	public abstract class CoordinateDialog : Form, ItemStateListener, CommandListener
	{
			/// <summary>
			/// Resets every field before the constructor's first fill. mLastFormat starts at 1, the
			/// format fill uses to read the fields on its first call; mLat is still null then, so
			/// that read fails and the preset coordinate is used.
			/// </summary>
			private void initMembers()
			{
				mCoordinate = null;
				mPresetCoord = null;
				mCoordinateFormat = null;
				mZone = null;
				mLat = null;
				mLon = null;
				mEntries = null;
				mNextEntry = 0;
				mLastFormat = 1;
			}

			/// <summary>
			/// Holds the last coordinate accepted by onValueEnteredInt. showDisplayable clears it
			/// to null, so null means nothing valid has been entered since the dialog was shown.
			/// </summary>
			public virtual Coordinate getCoordinate()
			{
				return mCoordinate;
			}

			/// <summary>
			/// Returns the text of each extra entry in the order addEntry added them. A slot that
			/// was never filled yields null, and the array length is the count given to the
			/// constructor.
			/// </summary>
			public virtual string[] getValues()
			{
				string[] ret = new string[mEntries.Length];
				for (int i = 0; i < ret.Length; i++)
				{
					TextField field = mEntries[i];
					ret[i] = null;
					if (field != null)
					{
						ret[i] = field.getString();
					}
				}
				return ret;
			}

			/// <summary>
			/// Formats are numbered from 1, one above the popup index: 1 = DDDMMSS, 2 = DDDMM.mmm,
			/// 3 = decimal degrees, 4 = DDDMMSS.ss, 5 = UTM, 6 = CH1903, 7 = MGRS. Without a popup
			/// or a selection it falls back to 1.
			/// </summary>
			public virtual int getFormat()
			{
				if (mCoordinateFormat == null)
					return 1;
				int f = mCoordinateFormat.getSelectedIndex();
				if (f >= 0)
					return f + 1;
				return 1;
			}


		/// <summary>
		/// Static, so the same pair of commands is added to every dialog instance.
		/// </summary>
		public static Command CMD_BACK = new Command(StringTable.mBack, Command.BACK,0);
		public static Command CMD_OK = new Command(StringTable.mOk, Command.OK, 1);

		public Coordinate mCoordinate;

		public Coordinate mPresetCoord;

		public ChoiceGroup mCoordinateFormat;

		public ChoiceGroup mZone;

		public TextField mLat;

		public TextField mLon;

		/// <summary>
		/// Extra text fields below the coordinate. The constructor sizes the array once, addEntry
		/// fills it in order, and mNextEntry is the next free slot.
		/// </summary>
		public TextField[] mEntries;

		public int mNextEntry = 0;

		/// <summary>
		/// Format the current mLat and mLon text is written in. fill reads the old fields with it
		/// before rebuilding and then sets it to the new format.
		/// </summary>
		public int mLastFormat;


		public abstract void commandAction(Command cmd, Displayable disp);

		/// <summary>
		/// Reads a field for parsing: when the phone has flag 32 set, every comma becomes a dot, so
		/// "47,5" is parsed as "47.5".
		/// </summary>
		public virtual string ToString(TextField f)
		{
			if (PhoneInfo.getPhone().IsFlagSet(32))
				return f.getString().Replace(',', '.');
			else
				return f.getString();
		}

		/// <summary>
		/// Prepares a value for display in a field. With flag 32 set and more than three
		/// characters, only the first dot is removed, so "47.1234" becomes "471234". Shorter values
		/// such as "-", and null, pass through unchanged.
		/// </summary>
		public virtual string ToString(string s)
		{
			if (s != null)
			{
				if (PhoneInfo.getPhone().IsFlagSet(32) && s.Length > 3)
				{
					int i = s.IndexOf('.');
					if (i != -1)
					{
						return s.Substring(0, i) + s.Substring(i + 1);
					}
				}
			}
			return s;
		}

		/// <summary>
		/// A format change rebuilds the form and then calls this method for both coordinate fields,
		/// so their labels match the new format. In formats 1 to 4, an edited coordinate field is
		/// parsed and echoed in its label in the same format; formats 5 to 7 keep their plain
		/// labels.
		/// </summary>
		public virtual void itemStateChanged(Item item)
		{
			if (item == mCoordinateFormat)
			{
				fill(getFormat());
				itemStateChanged(mLat);
				itemStateChanged(mLon);
			}
			else if (item == mLat)
			{
				string val = null;
				try
				{
					int f = getFormat();
					if (f == 5 || f == 6 || f == 7)
					{
						return;
					}
					val = ToString(mLat);
					double d = convertString2Coordinate(val, f);
					mLat.setLabel(StringTable.mGpsWatchLat + " " + Coordinate.convert(d, f));
				}
				catch (System.Exception e)
				{
					// Partial input fails to parse while the user is still typing. It is only
					// logged without UI, and the label falls back to its plain text so no stale
					// echo remains.
					Log.logErrorNoUi("Latitude: setLabel" + e + " val=" + val);
					try
					{
						mLat.setLabel(StringTable.mGpsWatchLat);
					}
					catch (System.Exception)
					{}
				}
			}
			else if (item == mLon)
			{
				try
				{
					int f = getFormat();
					if (f == 5 || f == 6 || f == 7)
					{
						return;
					}
					double d = convertString2Coordinate(ToString(mLon), f);
					mLon.setLabel(StringTable.mGpsWatchLon + " " + Coordinate.convert(d, f));
				}
				catch (System.Exception e)
				{
					Log.logErrorNoUi("Longitude: setLabel" + e);
					try
					{
						mLon.setLabel(StringTable.mGpsWatchLon);
					}
					catch (System.Exception)
					{}
				}
			}
		}

		/// <summary>
		/// This takes the preset values as the coordinate and builds a dialog in the selected format using those values
		/// </summary>
		/// <param name="format">
		///            the new coordinates as displayed in the dialog strings will be initialized with this format </param>
		public virtual void fill(int format)
		{
			string latV = "";
			string lonV = "";

			// first convert the old format into Coordinate
			java.lang.StringBuffer errBuf = new java.lang.StringBuffer();
			// Must run before deleteAll and before mLat and mLon are replaced, because
			// getCoordinate reads the current fields in the old format. If they are empty or
			// invalid, the preset coordinate is converted instead; with neither, both fields start
			// empty.
			Coordinate c = getCoordinate(mLastFormat, errBuf);
			if (c == null)
			{
				c = mPresetCoord;
			}
			if (c != null)
			{
				try
				{
					// and then convert to the new format to string
					string[] tmp_s_array = convertCoordinate2String(c, format);
					latV = tmp_s_array[0];
					lonV = tmp_s_array[1];
				}
				catch (System.Exception e1)
				{
					Log.logErrorNoUi("Prozessing presetValue", e1);
				}
			}

			// The map's current location is used only when no coordinate is known, and only to
			// preselect a UTM zone below.
			Coordinate tmp_coord = c;
			if (tmp_coord == null)
			{
				try
				{
					tmp_coord = Application.getInstance().getMap().getLocation();
				}
				catch (System.Exception e)
				{
					Log.logErrorNoUi("Position von Karte holen fehlgeschlagen!", e);
				}
			}

			deleteAll();

			// and rebuild the entire dialog again with a new format
			mCoordinateFormat = new ChoiceGroup("Format", Choice.POPUP, Coordinate.COORDINATE_FORMATS_COMPRESSED, (Image[]) null);
			// Popup indices are zero-based, so format 5 selects index 4.
			mCoordinateFormat.setSelectedIndex(format - 1, true);
			append(mCoordinateFormat);

			if (format == 5)
			{
				// UTM normal
				mLat = new TextField("N", ToString(latV), 13, TextField.DECIMAL);
				mLon = new TextField("E", ToString(lonV), 13, TextField.DECIMAL);
				mLat.setLayout(7);
				mLon.setLayout(7);
				append(mLat);
				append(mLon);

				// Offers zones 1 to 60. The result of lon2zone is treated as 1-based, so zone z
				// selects index z-1.
				string[] zones = new string[60];
				for (int i = 0; i < zones.Length; i++)
				{
					zones[i] = "" + (i + 1);
				}
				mZone = new ChoiceGroup("Zone", Choice.POPUP, zones, (Image[]) null);
				mZone.setLayout(7);
				if (tmp_coord != null)
				{
					// provide zone
					int zone = TransversalMercatorProjection.lon2zone(tmp_coord.getLongitude());
					mZone.setSelectedIndex(zone - 1, true);
				}
				append(mZone);
			}
			else if (format == 6)
			{
				// CH1903
				mLat = new TextField("N", ToString(latV), 13, TextField.DECIMAL);
				mLon = new TextField("E", ToString(lonV), 13, TextField.DECIMAL);
				mLat.setLayout(7);
				mLon.setLayout(7);
				append(mLat);
				append(mLon);
			}
			else if (format == 7)
			{
				// utmRef -- one input field
				mLat = new TextField("Coord (MGRS).", ToString(latV), 20, TextField.ANY);
				// mLon is built but never appended. Its "-" text is not empty, so getCoordinate's
				// check on mLon passes, and the MGRS string is read from mLat alone.
				mLon = new TextField("E", ToString("-"), 20, TextField.ANY);
				mLat.setLayout(7);
				mLon.setLayout(7);
				append(mLat);
			}
			else
			{
				string latText;
				string lonText;
				// Values shorter than two characters get no label echo. Otherwise each value is
				// parsed back and its converted form is appended to the label, as itemStateChanged
				// does on edits.
				if (latV != null && lonV != null && latV.Length > 1 && lonV.Length > 1)
				{
					// LAT/LON
					double lat_x = convertString2Coordinate(latV, format);
					double lon_x = convertString2Coordinate(lonV, format);
					latText = " " + Coordinate.convert(lat_x, format);
					lonText = " " + Coordinate.convert(lon_x, format);
				}
				else
				{
					latText = "";
					lonText = "";
				}
				mLat = new TextField(StringTable.mGpsWatchLat + latText, ToString(latV), 13, TextField.DECIMAL);
				mLon = new TextField(StringTable.mGpsWatchLon + lonText, ToString(lonV), 13, TextField.DECIMAL);
				mLat.setLayout(7);
				mLon.setLayout(7);
				append(mLat);
				append(mLon);
			}
			mLastFormat = format;

			// deleteAll also removed the extra entries. Each is replaced by a new field with the
			// same label, text, size and constraints and appended below the coordinate items;
			// empty slots stay null, as all of them are during the constructor's call.
			if (mEntries != null)
			{
				for (int i = 0; i < mEntries.Length; i++)
				{
					if (mEntries[i] != null)
					{
						mEntries[i] = new TextField(mEntries[i].getLabel(), mEntries[i].getString(), mEntries[i].getMaxSize(), mEntries[i].getConstraints());
						append(mEntries[i]);
					}
				}
			}

			if (mLat != null)
			{
				// Moves focus to the first coordinate field after each rebuild.
				AWG.getDefaultDisplay().getDisplay().setCurrentItem(mLat);
			}
		}

		/// <summary>
		/// Listeners are registered and mEntries is allocated before fill, which loops over
		/// mEntries. addEntry can only append after the constructor returns, so extra entries start
		/// below the coordinate items.
		/// </summary>
		public CoordinateDialog(string titel, Coordinate preset_coord, int additional_entry_count) : base(titel)
		{
			initMembers();

			mPresetCoord = preset_coord;

			addCommand(CMD_BACK);
			addCommand(CMD_OK);
			setItemStateListener(this);
			setCommandListener(this);

			mEntries = new TextField[additional_entry_count];

			fill(Coordinate.STD_COORDINATE_FORMAT);
		}

		public CoordinateDialog(string titel, Coordinate preset_coord) : this(titel, preset_coord, 0)
		{
		}


		public virtual void addEntry(string label, string preset_value, int max_characters, int constraints)
		{
			// Calls beyond the count given to the constructor are ignored without any error.
			if (mNextEntry < mEntries.Length)
			{
				mEntries[mNextEntry] = new TextField(label, preset_value, max_characters, constraints);
				append(mEntries[mNextEntry]);
				mNextEntry++;
			}
		}

		/// <summary>
		/// Parses one axis of formats 1 to 4 into decimal degrees. A leading '-' is skipped when
		/// reading the degrees and negates the result. Without a dot, formats 2 to 4 insert one at
		/// a fixed position that assumes two-digit degrees. Any other format returns 0.
		/// </summary>
		public static double convertString2Coordinate(string value, int format)
		{
			value = value.Trim();
			int commaPos = value.IndexOf('.');
			int valueLenth = value.Length;
			// An empty string throws here, before any format is checked.
			bool negative = value[0] == '-';
			switch (format)
			{
				// DDDMMSS, where a dot is rejected: "474530" gives 47 + 45/60 + 30/3600 =
				// 47.758333. At least five characters are needed, six with a sign.
				case 1:
					if (commaPos >= 0)
					{
						throw new java.lang.IllegalArgumentException(StringTable.mError_0153);
					}
					if ((valueLenth < 5 && !negative) || (valueLenth < 6 && negative))
					{
						throw new java.lang.IllegalArgumentException(StringTable.mError_0155);
					}
					{
						string ss = value.Substring(valueLenth - 2);
						string ddd_mm = value.Substring(valueLenth - 4, 2);
						string ddd = negative ? value.Substring(1, valueLenth - 5) : value.Substring(0, valueLenth - 4);
						double ret = double.Parse(ddd, CultureInfo.InvariantCulture) + double.Parse(ddd_mm, CultureInfo.InvariantCulture) / 60.0 + double.Parse(ss, CultureInfo.InvariantCulture) / 3600.0;
						return negative ? -ret : ret;
					}
				// DDDMM.mmm: "47305" has no dot, so one is inserted at index 4, giving "4730.5",
				// which reads as 47 + 30.5/60 = 47.508333.
				case 2:
					if ((valueLenth < 5 && !negative) || (valueLenth < 6 && negative))
					{
						throw new java.lang.IllegalArgumentException(StringTable.mError_0157);
					}
					if (commaPos < 0)
					{
						commaPos = negative ? 5 : 4;
						java.lang.StringBuffer sb = new java.lang.StringBuffer(value);
						sb.insert(commaPos, '.');
						value = sb.ToString();
					}
					{
						string mm___m = value.Substring(commaPos - 2);
						string ddd = negative ? value.Substring(1, commaPos - 3) : value.Substring(0, commaPos - 2);
						double ret = double.Parse(ddd, CultureInfo.InvariantCulture) + double.Parse(mm___m, CultureInfo.InvariantCulture) / 60.0;
						return negative ? -ret : ret;
					}
				// DDDMMSS.ss: "47453012" becomes "474530.12", read as 47 + 45/60 + 30.12/3600.
				case 4:
					if ((valueLenth < 7 && !negative) || (valueLenth < 8 && negative))
					{
						throw new java.lang.IllegalArgumentException(StringTable.mError_0158);
					}
					if (commaPos < 0)
					{
						commaPos = negative ? 7 : 6;
						java.lang.StringBuffer sb = new java.lang.StringBuffer(value);
						sb.insert(commaPos, '.');
						value = sb.ToString();
					}
					{
						string ss = value.Substring(commaPos - 2);
						string ddd_mm = value.Substring(commaPos - 4, 2);
						string ddd = negative ? value.Substring(1, commaPos - 5) : value.Substring(0, commaPos - 4);
						double ret = double.Parse(ddd, CultureInfo.InvariantCulture) + double.Parse(ddd_mm, CultureInfo.InvariantCulture) / 60.0 + double.Parse(ss, CultureInfo.InvariantCulture) / 3600.0;
						return negative ? -ret : ret;
					}
				// Decimal degrees: "47123" becomes "47.123"; a value that already has a dot is
				// parsed unchanged. No minimum length is checked.
				case 3:
					if (commaPos < 0)
					{
						commaPos = negative ? 3 : 2;
						java.lang.StringBuffer sb = new java.lang.StringBuffer(value);
						sb.insert(commaPos, '.');
						value = sb.ToString();
					}
					return double.Parse(value, CultureInfo.InvariantCulture);
				default:
					return 0;
			}
		}

		/// <summary>
		/// adds a 2 digit number string with a leading 0 to the stringbuffer
		/// </summary>
		/// <param name="value">
		///            0..99 </param>
		public static void paddedAdd(int value, java.lang.StringBuffer sb)
		{
			// Pads to two digits: 7 appends "07" and 42 appends "42".
			if (value < 10)
			{
				sb.append("0");
			}
			sb.append(value.ToString());
		}

		/// <summary>
		/// Scales by 10^digits, adds 0.5 and truncates through a long cast: round(1.23456, 4) =
		/// 12346 / 10000 = 1.2346. The cast truncates toward zero, so adding 0.5 rounds half up
		/// only for non-negative values, which is how this class calls it.
		/// </summary>
		public static double round(double v, int digits)
		{
			double multipler = 1;
			for (int i = 0; i < digits; i++)
			{
				multipler *= 10;
			}
			v = (long)((v * multipler) + 0.5) / multipler;
			return v;
		}

		public static void paddedAdd(double value, int afterkomma_digits, java.lang.StringBuffer sb)
		{
			// Rounds first, then puts a leading zero before values below 10: 5.25 with 2 digits
			// appends "0" followed by the text of 5.25.
			value = round(value, afterkomma_digits);
			if (value < 10)
			{
				sb.append("0");
			}
			sb.append(java.lang.StringJava.valueOf(value));
		}

		/// <summary>
		/// Formats 5 and 6 give northing then easting, truncated to whole units, matching the N and
		/// E fields fill builds. Format 7 puts the whole MGRS text in the first slot and leaves the
		/// second empty; every other format converts each axis separately.
		/// </summary>
		public static string[] convertCoordinate2String(Coordinate coord, int format)
		{
			string[] values = new string[2];
			if (format == 5)
			{
				double[] utm = TransversalMercatorProjection.ll2utm(coord.getLatitude(), coord.getLongitude());
				values[0] = ((int)utm[1]).ToString();
				values[1] = ((int)utm[0]).ToString();
			}
			else if (format == 6)
			{
				double[] ch1903 = Ch1903Projection.ll2ch1903(coord.getLatitude(), coord.getLongitude());
				values[0] = ((int)ch1903[1]).ToString();
				values[1] = ((int)ch1903[0]).ToString();
			}
			else if (format == 7)
			{
				values[0] = TransversalMercatorProjection.ll2utmrefString(coord.getLatitude(), coord.getLongitude(), true, ' ');
				values[1] = "";
			}
			else
			{
				values[0] = convertCoordinate2String(coord.getLatitude(), format);
				values[1] = convertCoordinate2String(coord.getLongitude(), format);
			}
			return values;
		}

		/// <summary>
		/// Works on the absolute value and puts the '-' in front at the end. Minutes and seconds in
		/// formats 1 and 4 are truncated, not rounded: 8.5 in format 1 gives 8, 30 and 0, so the
		/// text is "83000". Formats outside 1 to 4 throw.
		/// </summary>
		public static string convertCoordinate2String(double value, int format)
		{
			java.lang.StringBuffer sb = new java.lang.StringBuffer();
			bool negative = (value < 0);
			if (negative)
			{
				value *= -1;
			}
			switch (format)
			{
				case 1:
				{
						int ddd_2 = (int) value;
    
						double mm_2 = (value - ddd_2) * 60;
    
						int mm_i = (int) mm_2;
    
						int ss = (int) ((mm_2 - mm_i) * 60);
						sb.append(ddd_2.ToString());
						paddedAdd(mm_i, sb);
						paddedAdd(ss, sb);
					}
					break;
				case 2:
					{
						int ddd = (int) value;
						double mm = (value - ddd) * 60;
						sb.append(ddd.ToString());
						paddedAdd(mm, 4, sb);
					}
					break;
				case 3:
					return java.lang.StringJava.valueOf(round(value, 4));
				case 4:
				{
						int ddd = (int) value;
    
						double mm = (value - ddd) * 60;
    
						int mm_i = (int) mm;
    
						double ss = (mm - mm_i) * 60;
						sb.append(ddd.ToString());
						paddedAdd(mm_i, sb);
						paddedAdd(ss, 2, sb);
					}
					break;
				default:
					throw new java.lang.IllegalArgumentException("convertCoordinate2String, unsupported format " + format);
			}
			if (negative)
			{
				sb.insert(0, "-");
			}
			return sb.ToString();
		}

		/// <summary>
		/// This method reads the coordinates from the dialogs, converts them into the specied format and returns
		/// them in a Coordinate object.
		/// </summary>
		/// <param name="format"> current format in which to display and interpret the fields </param>
		/// <param name="errorInfo"> if not null, this String Builder will contain up to 3 lines of error info in
		/// it in case of an error.
		/// </param>
		/// <returns> the coordinates selected in a Coordinate object. If preset_coord was != null
		/// it contains the same speed and altitude member vars as that one.
		/// </returns>
		public virtual Coordinate getCoordinate(int format, java.lang.StringBuffer errorInfo)
		{
			// The preset's other values are copied in first, so only latitude and longitude come
			// from the fields.
			Coordinate c = new Coordinate(0d, 0d, -1f);
			if (mPresetCoord != null)
				c.transferValues(mPresetCoord);

			// A missing or empty field fails at once with mError_0152. errorInfo may be null, in
			// which case the null return is the only sign of failure.
			if (mLat == null || mLat.getString().Length == 0)
			{
				if (errorInfo != null) errorInfo.append(StringTable.mError_0152);
				return null;
			}
			if (mLon == null || mLon.getString().Length == 0)
			{
				if (errorInfo != null) errorInfo.append(StringTable.mError_0152);
				return null;
			}
			// UTM parses both fields as float, and the zone comes from its 1-based position in the
			// zone popup.
			if (format == 5)
			{
				double northing;
				double easting;
				try
				{
					northing = float.Parse(ToString(mLat), CultureInfo.InvariantCulture);
					easting = float.Parse(ToString(mLon), CultureInfo.InvariantCulture);
					int zone = mZone.getSelectedIndex() + 1;
					double[] ret = TransversalMercatorProjection.utm2ll(easting, northing, zone);
					c.setLatitude(ret[0]);
					c.setLongitude(ret[1]);
					return c;
				}
				catch (System.Exception exc)
				{
					if (errorInfo != null) errorInfo.append(StringTable.mError_0151 + "\n" + exc.Message);
					return null;
				}
			}
			else if (format == 6)
			{
				double northing;
				double easting;
				try
				{
					// CH1903 parses the raw field text, without the comma replacement that the
					// other formats apply.
					northing = float.Parse(mLat.getString(), CultureInfo.InvariantCulture);
					easting = float.Parse(mLon.getString(), CultureInfo.InvariantCulture);
					double[] ret = Ch1903Projection.ch19032ll(easting,northing);
					c.setLatitude(ret[0]);
					c.setLongitude(ret[1]);
					return c;
				}
				catch (System.Exception exc)
				{
					if (errorInfo != null) errorInfo.append(StringTable.mError_0151 + "\n" + exc.Message);
					return null;
				}
			}
			else if (format == 7)
			{
				// MGRS reads only mLat; parseUtmrefString returns latitude, then longitude.
				string utmRefString;
				double[] ret = null;
				try
				{
					utmRefString = mLat.getString();
					ret = TransversalMercatorProjection.parseUtmrefString(utmRefString);
					c.setLatitude(ret[0]);
					c.setLongitude(ret[1]);
					return c;
				}
				catch (System.Exception exc)
				{
					if (errorInfo != null) errorInfo.append((StringTable.mError_0151 + "\n" + exc.Message));
					return null;
				}
			}

			// Formats 1 to 4 parse latitude and longitude separately, so each failure reports its
			// own message together with the text that failed.
			try
			{
				c.setLatitude(convertString2Coordinate(ToString(mLat), format));
			}
			catch (System.Exception exc)
			{
				if (errorInfo != null) errorInfo.append((StringHelper.replaceVariables(StringTable.mError_0031, new string[] {ToString(mLat)}) + "\n" + exc.Message));
				return null;
			}
			try
			{
				c.setLongitude(convertString2Coordinate(ToString(mLon), format));
			}
			catch (System.Exception exc)
			{
				if (errorInfo != null) errorInfo.append((StringHelper.replaceVariables(StringTable.mError_0032, new string[] {mLon.getString()}) + "\n" + exc.Message));
				return null;
			}
			return c;
		}

		/// <summary>
		/// Should be called by implementations of CoordinateDialog in
		/// itemChanged() to notify listener class of new coordinates.
		/// item Item which caused the callback
		/// </summary>
		/// <returns> True if the dialog should be exited, false otherwise. Specialized
		/// coordinate dialogs must provide there own mechanisms for
		/// exiting the dialog and returning the new coordinate.
		/// </returns>
		public virtual bool onValueEnteredInt()
		{
			// this implementation tries to get a coordinate and initiates a callback
			java.lang.StringBuffer sb = new java.lang.StringBuffer();
			// Errors collected in sb are logged through Log.logError, and returning false keeps
			// the dialog open. A valid result is stored in mCoordinate before onValueEntered
			// decides.
			mCoordinate = getCoordinate(getFormat(), sb);
			if (mCoordinate == null)
			{
				Log.logError(sb.ToString());
				return false;
			}
			return onValueEntered(mCoordinate);
		}

		/// <summary>
		/// This callback indicates that the user has enterered a valid coordinate.
		/// </summary>
		/// <param name="coord">
		///            Coordinate object containing new coordinates selected in the
		///            dialog.
		/// </param>
		/// <returns> True if the dialog should be exited, false otherwise. </returns>
		public virtual bool onValueEntered(Coordinate coord)
		{
			// This default accepts every valid coordinate.
			return true;
		}

		/// <summary>
		/// This method does the same as calling display.setCurrent(Displayable
		/// nextScreen) // The class consuming the coorindates should then check the
		/// getCoordinate() to see if it is null;
		/// </summary>
		public virtual void showDisplayable()
		{
			// Clearing first means that a non-null getCoordinate result was entered during this
			// showing.
			mCoordinate = null;
			AWG.getDefaultDisplay().setCurrent(this);
		}
	}
}
