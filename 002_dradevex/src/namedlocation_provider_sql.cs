/*
 * Turns one line of a semicolon-separated export into a named location, splitting it with a
 * quote-aware splitter. Fields 2 to 7 and 10 become the name, admin, type, country code,
 * longitude, latitude and info URL. Unknown type keywords become Undefined, and any parse failure
 * is printed and yields null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace dradevex {
	public class NamedLocationProviderSqlExport : NamedLocationProviderLineBased {
		/// <summary>
		/// Points in the input are swapped for commas before parsing, so "8.54" becomes "8,54" and
		/// reads as 8.54 whatever the current culture is.
		/// </summary>
		private static readonly NumberFormatInfo DecimalComma = new NumberFormatInfo { NumberDecimalSeparator = "," };

		public NamedLocationProviderSqlExport(string file)
			: base(file, Encoding.UTF8) {
		}

		private LocationType str2type(string str) {
			switch (str) {
				case "city": return LocationType.City;
				case "hill": return LocationType.Hill;
				case "see": return LocationType.See;
				case "mountain": return LocationType.Mountain;
				case "hut": return LocationType.SpotHuette;
				case "forrest": return LocationType.Forrest;
				case "region": return LocationType.ParkRegion;
				case "restaurant": return LocationType.Restaurant;
				case "landmark": return LocationType.InterstingPoint;
				case "parking": return LocationType.Parking;
				default: break;
			}
			// Matching is exact and case-sensitive, so "City" or an unlisted keyword ends here.
			return LocationType.Undefined;
		}

		protected override INamedLocation string2namedlocation(string str) {
			string[] strs=null;
			try {
				// A line needs at least 11 fields for index 10; shorter lines throw, and the catch
				// below turns that into null.
				strs =StringParser.Split(str, ';', '"');
				
				string name = strs[2];
				string admin = strs[3];

				LocationType type = str2type(strs[4]);
				string countryCode = strs[5];
				double lonD = Convert.ToDouble(strs[6].Replace(".", ","), DecimalComma);
				double latD = Convert.ToDouble(strs[7].Replace(".", ","), DecimalComma);
				// The constructor takes longitude first, then latitude, with altitude fixed at
				// zero.
				Coordinate c = new Coordinate(lonD, latD, 0d);
				NamedLocation c2b = new NamedLocation(c, name, admin, type);
				c2b.mCountryCode = countryCode;

				c2b.mInfoUrl = strs[10];
				
				return c2b;
			} catch(Exception e) {
				Console.WriteLine("ERROR: " + e);
				return null;
			}
		}

		public static string getPluginDescription() {
			return "SQL Csv Export \"name,lat,lon\"";
		}

		public static string[] getPluginFileExtentions() {
			return new string[] { "sqlexport" };
		}

	}

	class StringParser {

		/// <summary>
		/// Quote characters only toggle quoting and are dropped, so a;"b;c";d gives a, b;c and d. A
		/// trailing separator adds an empty field, and empty input gives one empty field.
		/// </summary>
		public static string[] Split(string str, char sep, char quoteChar) {
			List<string> list = new List<string>();
			StringBuilder sb = new StringBuilder();
			int len = str.Length;
			bool openQuote = false;
			for (int i = 0; i < len; i++) {
				char c = str[i];
				if (c == quoteChar) {
					openQuote = !openQuote;
				} else if (!openQuote && c==sep) {
					string word = sb.ToString();
					sb = new StringBuilder();
					list.Add(word);
				} else {
					sb.Append(c);
				}
			}
			list.Add(sb.ToString());
			return list.ToArray();
		}

	}

}
