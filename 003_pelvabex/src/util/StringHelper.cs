/*
 * Static string, hex, byte-array and path helpers, plus an instance template expander whose
 * placeholder values come from the abstract getVariable, so each subclass supplies its own lookup.
 * The splitting methods share one scan: indexOf from a running start index, then the piece up to
 * the separator, then restart one past it. replaceVariables(String, String[]) builds on split with
 * '@' as separator. The hex helpers pair nibble2hex and hex2nibble with byte and int converters,
 * and int2hexColor and hexColor2int use a "#" plus eight hex digits form. DecimalSeparator is read
 * once when the class loads, and formatDouble depends on it.
 */
using System;
using java.lang;
using java.util;

namespace pelvabex.util
{
	public abstract class StringHelper : java.lang.ObjectJava
	{
		
        /// <summary>
        /// Called once per {name} span by replaceVariables(String, char, char); its result is
        /// appended as is.
        /// </summary>
        public abstract String getVariable(String name);
		
		/// <summary>
		/// Passing this as max_parts to split or splitVec removes the limit, since the value stays
		/// negative after splitVec's decrement.
		/// </summary>
		public const int NO_LIMIT = - 1;
		
		
		// the decimal separator can possibly change during runtime depending
		// on the language so it should not be declared final!
		public static char DecimalSeparator = StringHelper.getDecimalSep();
		
		/// <summary>*****************************************************************
		/// returns a string without the outer brackets of a string.
		/// e.g. for "(text)" the string "text" is returned.
		/// *****************************************************************
		/// </summary>
		/// <param name="str">
		/// </param>
		/// <returns>
		/// </returns>
		public static String removeBrackets(String str)
		{
			str = StringEx.trim(str);
			int last = StringEx.Length(str);
			int first = 0;
			// Each side is checked on its own and stripped at most once: "(a" gives "a", and
			// "((a))" gives "(a)".
			if (StringEx.charAt(str, last - 1) == ')')
			{
				last--;
			}
			if (StringEx.charAt(str, 0) == '(')
			{
				first++;
			}
			return StringEx.substring(str, first, last);
		}
		
		/// <summary>
		/// Appends to vec without clearing it, so the size check also counts elements already
		/// there. max_parts is decremented because the tail after the last separator is always
		/// added as a final piece. Zero or negative means no limit. Example: "a,b,c" with ',' and 2
		/// becomes limit 1; after "a" the size is 1, the loop stops, and the tail "b,c" is added.
		/// </summary>
		public static void  splitVec(String str_to_split, int sep_char, int max_parts, java.util.Vector vec)
		{
			int prev = 0;
			int index = 0;
			max_parts--;
			do
			{
				index = StringEx.indexOf(str_to_split, sep_char, prev);
				if (index < 0)
				{
					break;
				}
				vec.addElement(StringEx.substring(str_to_split, prev, index));
				prev = index + 1;
			}
			while (max_parts < 0 || vec.size() < max_parts);
			String tail = StringEx.substring(str_to_split, prev);
			vec.addElement(tail);
		}
		
		public static String[] split(String str_to_split, int sep_char, int max_parts)
		{
			// A limit of two takes the split2 shortcut, which cuts at the first separator only and
			// yields the same pieces without a Vector.
			if (max_parts == 2)
			{
				return StringHelper.split2(str_to_split, sep_char);
			}
			java.util.Vector vec = new java.util.Vector();
			StringHelper.splitVec(str_to_split, sep_char, max_parts, vec);
			// now transfer Vector to array
			String[] result = new String[vec.size()];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = (String) vec.elementAt(i);
			}
			return result;
		}
		
		/// <summary>
		/// Fills parts in place and leaves unused slots untouched. It returns the index of the slot
		/// holding the tail, which is one less than the pieces written. If every slot was filled by
		/// a piece ending at a separator, it returns parts.Length and stores nothing after the last
		/// separator used. Example: "a,b" into 3 slots gives "a","b" and returns 1; "a,b,c" into 2
		/// gives "a","b" and returns 2.
		/// </summary>
		public static int split(String str_to_split, int sep_char, String[] parts)
		{
			int index = 0;
			int prev = 0;
			int i;
			for (i = 0; i < parts.Length; i++)
			{
				index = StringEx.indexOf(str_to_split, sep_char, prev);
				if (index < 0)
				{
					break;
				}
				parts[i] = StringEx.substring(str_to_split, prev, index);
				prev = index + 1;
			}
			if (i < parts.Length)
			{
				parts[i] = StringEx.substring(str_to_split, prev);
				return i;
			}
			return parts.Length;
		}
		
		public static String[] split2(String str_to_split, int sep_char)
		{
			int index = StringEx.indexOf(str_to_split, sep_char);
			String[] result;
			if (index >= 0)
			{
				result = new String[2];
				result[0] = StringEx.substring(str_to_split, 0, index);
				result[1] = StringEx.substring(str_to_split, index + 1);
			}
			else
			{
				result = new String[1];
				result[0] = str_to_split;
			}
			return result;
		}
		
		// ****************************************************************************
		// pad string to a certain length;
		// if string is too long return string as it is
		// important, count > 0
		// **************************************************************************** 
		public static String padEx(String str, int len, bool left, String pad_str)
		{
			// pad_str supplies the padding characters and must be at least count long, because
			// exactly count of them are taken.
			int count = len - StringEx.Length(str);
			if (count > 0)
			{
				String padd = StringEx.substring(pad_str, 0, count);
				if (left)
					return padd + str;
				else
					return str + padd;
			}
			return str;
		}
		
		
		public static String formatInt(int number, int len)
		{
            String numberStr = new Integer(number).ToString();
            // Example: 42 with len 5 gives count 3 and "00042"; the twelve-zero pad string limits
            // padding to twelve zeros.
            return StringHelper.padEx(numberStr, len, true, "000000000000");
        }

        
        // Dies ist die neuere Methode, welche variable Teile in einem Template gegen einen
        // String aus mehreren Element ersetzt.
        public static String replaceVariables(String str, String[] variables)
        {
            java.lang.StringBuffer sb = new java.lang.StringBuffer();
            // Capping the split at variables.Length + 1 pieces keeps any further '@' as literal
            // text in the last piece. Example: "a@b@c@d" with two variables gives "a", v0, "b",
            // v1, "c@d". With more variables than '@', one still follows the last piece: "a@b"
            // with three gives "a", v0, "b", v1.
            String[] parts = StringHelper.split(str, (int)'\u0040', variables.Length + 1);
            // Say we have the following string "123@34@", then the split run will result in an
            // array that contains the strings: "123", "34" and "". So in each loop run we append
            // one of the strings... if the split has produced more strings than replacement variables
            // were provided. So EXACTLY one replacement variable is required per loop-run.
            for (int i = 0; i < parts.Length; i++)
            {
                sb.append(parts[i]);
                if (variables.Length > i)
                {
                    sb.append(variables[i]);
                }
            }
            return sb.ToString();
        }
		
        
        // Dies ist die alte Methode, die variable Teile zum direkten Ersetzen suchen musste
        // der too general thing und nicht mehr so performant, auch die fehler zuechtung...
        public virtual String replaceVariables(String str)
        {
            // Braces are the delimiters, so "Hi {name}" calls getVariable("name").
            return replaceVariables(str, '{', '}');
        }

        public virtual String replaceVariables(String str, Char start_char, Char end_char)
        {
            java.lang.StringBuffer sb = new java.lang.StringBuffer();
            int prev = 0;
            int index_start = 0;
            int index_end = 0;
            // The end delimiter is searched from the start delimiter onward, so "{a{b}" asks for
            // the name "a{b". Example: "x{n}y" with n mapped to "5" gives "x5y".
            while ((index_start = StringEx.indexOf(str, start_char, prev)) >= 0)
            {
                index_end = StringEx.indexOf(str, end_char, index_start);
                // An unmatched start delimiter ends the scan, and the rest of the text, including
                // that delimiter, is copied literally.
                if (index_end < 0)
                {
                    break;
                }
                sb.append(StringEx.substring(str, prev, index_start));
                String varible_name = StringEx.substring(str, index_start + 1, index_end);
                String variable_val = getVariable(varible_name);
                    sb.append(variable_val);
                prev = index_end + 1;
            }
            sb.append(StringEx.substring(str, prev));
            return sb.ToString();
        }
		
		// *************************************************************************
		// turn a hex string like "09EF" in an integer between 0 and 65535
		// *************************************************************************
		public static int hex2int(String hexString)
		{
			int res = 0;
			int fact = 1;
			// Works from the rightmost digit while fact grows by 16 per step. Example: "1F" is
			// 15*1 + 1*16 = 31. An empty string gives 0, and both letter cases are accepted.
			for (int i = StringEx.Length(hexString) - 1; i >= 0; i--)
			{
				char ch = StringEx.charAt(hexString, i);
				int nibble = StringHelper.hex2nibble(ch);
				if (nibble < 0)
				{
					throw new java.lang.RuntimeException("Invalid Character at position \"" + i + "\" in value \"" + hexString + "\"!");
				}
				res += nibble * fact;
				fact <<= 4;
			}
			return res;
		}
		
		
		/// <summary>
		/// Always produces uppercase digits, and '?' for values outside 0 to 15.
		/// </summary>
		public static char nibble2hex(int nibble)
		{
			if (0 <= nibble && nibble <= 9)
			{
				return (char) ('0' + nibble);
			}
			else if (10 <= nibble && nibble <= 15)
			{
				return (char) ('A' + (nibble - 10));
			}
			else
			{
				return '?';
			}
		}
		
		//****************************************************************************
		// returns -1 for invalid hex characters
		//****************************************************************************
		public static int hex2nibble(char ch)
		{
			if ('A' <= ch && ch <= 'F')
			{
				return ch - 'A' + 10;
			}
			else if ('a' <= ch && ch <= 'f')
			{
				return ch - 'a' + 10;
			}
			else if ('0' <= ch && ch <= '9')
			{
				return ch - '0';
			}
			else
			{
				return - 1;
			}
		}
		
		public static byte[] hex2bytes(String hex_str)
		{
			int len = StringEx.Length(hex_str);
			// Two characters make one byte, so a trailing odd character is ignored. Example:
			// "0AFF" gives bytes 10 and 255.
			byte[] result = new byte[len / 2];
			for (int i = 0; i < len / 2; i++)
			{
				int val = hex2nibble(StringEx.charAt(hex_str, i * 2)) * 16 + hex2nibble(StringEx.charAt(hex_str, i * 2 + 1));
				result[i] = (byte) val;
			}
			return result;
		}
		
		
		public static String bytes2hex(byte[] bytes)
		{
			return StringHelper.bytes2hex(bytes, 0, bytes.Length);
		}
		
		
		public static String byte2hex(byte b)
		{
			int l = b & 0x0F;
			// Masking after the shift keeps the high part within one nibble; output is high digit
			// then low digit, so 0x3C gives "3C".
			int h = (SystemJava.BitShiftRight(b, 4)) & 0x0F;
			return StringHelper.nibble2hex(h) + "" + StringHelper.nibble2hex(l);
		}
		
		public static String bytes2hex(byte[] bytes, int off, int len)
		{
			StringBuffer str = new StringBuffer();
			// Clamps len so reading stops at the array's end: a 4-byte array with off 2 and len 5
			// reads 2 bytes.
			if (off + len > bytes.Length)
			{
				len = bytes.Length - off;
			}
			for (int i = off; i < off + len; i++)
			{
				byte b = bytes[i];
				int l = b & 0x0F;
				int h = (SystemJava.BitShiftRight(b, 4)) & 0x0F;
				str.append(StringHelper.nibble2hex(h));
				str.append(StringHelper.nibble2hex(l));
			}
			return str.ToString();
		}
		
		public static int str2int(String val)
		{
			try
			{
				// Null returns 0, and any exception thrown while parsing is swallowed and also
				// returns 0, so callers cannot tell these cases from a real 0.
				if (val == null)
				{
					return 0;
				}
				return IntegerJava.parseInt(val);
			}
			catch (System.Exception)
			{
			}
			return 0;
		}
		
		public static String int2str(int val, int num_digits)
		{
			StringBuffer sb = new StringBuffer();
			String sIntVal = StringJava.valueOf(val);
			// Zeros are added only when the number is shorter than num_digits: 7 with 3 gives
			// "007", while 1234 with 3 stays "1234".
			int nrZerosToAdd = num_digits - StringEx.Length(sIntVal);
			if (nrZerosToAdd > 0)
			{
				for (int i = 0; i < nrZerosToAdd; i++)
				{
					sb.append("0");
				}
			}
			sb.append(sIntVal);
			return sb.ToString();
		}
		
		public static byte[] combineArrays(byte[] a1, byte[] a2)
		{
			byte[] res = new byte[a1.Length + a2.Length];
			SystemJava.arraycopy(a1, 0, res, 0, a1.Length);
			SystemJava.arraycopy(a2, 0, res, a1.Length, a2.Length);
			return res;
		}
		
		
		
		public static bool Equals(byte[] a1, int offset1, byte[] a2, int offset2, int len)
		{
			// Null either side, or a range running past either array, gives false; a len of 0 with
			// two non-null arrays gives true.
			if (a1 == null || a2 == null)
			{
				return false;
			}
			if (a1.Length < len + offset1 || a2.Length < len + offset2)
			{
				return false;
			}
			for (int i = 0; i < len; i++)
			{
				if (a1[offset1 + i] != a2[offset2 + i])
				{
					return false;
				}
			}
			return true;
		}
		
		public static bool Equals(byte[] a1, byte[] a2, int len)
		{
			return StringHelper.Equals(a1, 0, a2, 0, len);
		}
		
		
		public static bool Equals(System.String[] arr1, System.String[] arr2)
		{
			// Two null arrays also compare as unequal.
			if (arr1 == null || arr2 == null)
			{
				return false;
			}
			int len = arr1.Length;
			int len2 = arr2.Length;
			if (len != len2)
			{
				return false;
			}
			for (int i = 0; i < len; i++)
			{
				if (!arr1[i].Equals(arr2[i]))
				{
					return false;
				}
			}
			return true;
		}
		
		
		
		
		public static bool isNullOrEmpty(String str)
		{
			if (str == null)
			{
				return true;
			}
			if (StringEx.Length(str) == 0)
			{
				return true;
			}
			return false;
		}
		
		// **************************************************************
		// the '/' char belongs to the "directory" (is never part of the name)
		// so when we append a filename to the directory we need to know
		// if the directory ends with the '/' char!!
		// **************************************************************
		public static String ensureSlashAtTheEnd(String file)
		{
			// An empty path becomes the root "/".
			if (StringEx.Length(file) < 1)
			{
				return "/";
			}
			if (StringEx.charAt(file, StringEx.Length(file) - 1) != '/')
			{
				file += "/";
			}
			return file;
		}
		
		public static String combinePath(String path, String file)
		{
			// Drops one leading '/' from file so the join has a single slash: ("a", "/b") and
			// ("a/", "b") both give "a/b".
			return StringHelper.ensureSlashAtTheEnd(path) + (StringEx.startsWith(file, "/") ? StringEx.substring(file, 1) : file);
		}
		
		
		public static String replaceCharWithString(String str, char ch, String new_value)
		{
			StringBuffer res = new StringBuffer();
			int startind = 0;
			int ind = 0;
			while ((ind = StringEx.indexOf(str, ch, startind)) >= 0)
			{
				// Example: ("a.b", '.', "::") appends "a" then "::", leaving startind at 2 for the
				// tail "b".
				res.append(StringEx.substring(str, startind, ind));
				res.append(new_value);
				startind = ind + 1;
			}
			// A start index still at zero means ch never occurred, so the original instance is
			// returned.
			if (startind == 0)
			{
				return str;
			}
			res.append(StringEx.substring(str, startind));
			return res.ToString();
		}
		
		public static String replaceSpecialCharacters(String str)
		{
			StringBuffer sb = new StringBuffer();
			int len = StringEx.Length(str);
			for (int i = 0; i < len; i++)
			{
				char ch = StringEx.charAt(str, i);
				// Only ASCII letters, digits and "_-;." pass unchanged; the listed umlauts and
				// sharp s become two letters, and anything else becomes a space, so the output is
				// never shorter than the input.
				if ('A' <= ch && ch <= 'Z' || 'a' <= ch && ch <= 'z' || '0' <= ch && ch <= '9' || ch == '_' || ch == '-' || ch == ';' || ch == '.')
				{
					sb.append(ch);
				}
				else  if (ch == (char) 0xFC) // ue
				{
					sb.append("ue");
				}
				else if (ch == (char) 0xDC) // UE
				{
					sb.append("Ue");
				}
				else if (ch == (char) 0xF6) // oe
				{
					sb.append("oe");
				}
				else if (ch == (char) 0xD6) // OE
				{
					sb.append("Oe");
				}
				else if (ch == (char) 0xE4) // ae
				{
					sb.append("ae");
				}
				else if (ch == (char) 0xC4) // AE
				{
					sb.append("Ae");
				}
				else if (ch == (char) 0xDF) // ss
				{
					sb.append("ss");
				}
				else
				{
					sb.append(" ");
				}
			}
			return sb.ToString();
		}
		
		public static String concatStrings2(String s1, String s2, String sep)
		{
			// The separator is added only when both strings are non-empty.
			if (s1 == null && s2 == null)
			{
				return "";
			}
			else if ((s1 == null) || (StringEx.Length(s1) == 0))
			{
				return s2;
			}
			else if ((s2 == null) || (StringEx.Length(s2) == 0))
			{
				return s1;
			}
			else
			{
				return s1 + sep + s2;
			}
		}
		
		public static String[] concatArray(String[] arr1, String[] arr2)
		{
			String[] res = new String[arr1.Length + arr2.Length];
			SystemJava.arraycopy(arr1, 0, res, 0, arr1.Length);
			SystemJava.arraycopy(arr2, 0, res, arr1.Length, arr2.Length);
			return res;
		}
		
		public static String createFileNameFromStringCamelcased(String str)
		{
			int len = StringEx.Length(str);
			StringBuffer buff = new StringBuffer();
			bool firstChar = true;
			char tmp;
			String currentCharStr;
			for (int x = 0; x < len; x++)
			{
				tmp = StringEx.charAt(str, x);
				currentCharStr = "";
				
				// Space, '-', '.' and ':' are dropped and start a new word. The listed umlauts and
				// sharp s become lowercase pairs, ASCII letters and digits are lowercased, and any
				// other character is dropped without starting a word.
				switch (tmp)
				{
					case ' ': 
						firstChar = true;
						break;
					
					case '-': 
						firstChar = true;
						break;
					
					case '.': 
						firstChar = true;
						break;
					
					case ':': 
						firstChar = true;
						break;
					
					case 'ß': 
						currentCharStr = "ss";
						break;
					
					case 'Ä': 
						currentCharStr = "ae";
						break;
					
					case 'Ö': 
						currentCharStr = "oe";
						break;
					
					case 'ä': 
						currentCharStr = "ae";
						break;
					
					case 'ö': 
						currentCharStr = "oe";
						break;
					
					case 'Ü': 
						currentCharStr = "ue";
						break;
					
					case 'ü': 
						currentCharStr = "ue";
						break;
					
					default: 
						if (('A' <= tmp && 'Z' >= tmp) || ('a' <= tmp && 'z' >= tmp) || ('9' >= tmp && '0' <= tmp))
						{
							currentCharStr = "" + CharacterJava.toLowerCase(tmp);
						}
						break;
					
				} // end switch
				
				// dynamic camel casing
				if (firstChar)
				{
					if (StringEx.Length(currentCharStr) >= 2)
					{
						currentCharStr = CharacterJava.toUpperCase(StringEx.charAt(currentCharStr, 0)) + StringEx.substring(currentCharStr, 1); 
						firstChar = false;
					}
					else if (StringEx.Length(currentCharStr) >= 1)
					{
						currentCharStr = StringEx.toUpperCase(currentCharStr);
						firstChar = false;
					}
				}
				
				buff.append(currentCharStr);
			}
			return buff.ToString();
		}
		
		public static String removeFileUrlPrefix(String fileUrl)
		{
			if (StringEx.startsWith(fileUrl, "file:////"))
			{
				// means: UNC absolute path reference, e.g. the authority path is referenced...
				return StringEx.substring(fileUrl, 8);
			}
			else if (StringEx.startsWith(fileUrl, "file:///"))
			{
				// means: drive absolute path reference. e.g. system root (c:/ for win, / for unix) is referenced...
				return StringEx.substring(fileUrl, 7);
			}
			else if (StringEx.startsWith(fileUrl, "file://"))
			{
				// means: authority-relative path reference, e.g. the '~' of the URI is referenced...
				return StringEx.substring(fileUrl, 6);
			}
			return fileUrl;
		}
		
		public static String formatDouble(double value, int digits)
		{
			// With no digits the value is cast to int, which drops the fraction.
			if (digits <= 0)
			{
				return "" + ((int) value);
			}
			// The text comes from the current number formatting, which is why the separator is
			// looked up in DecimalSeparator. The pad strings hold 17 zeros, which limits digits.
			String str = "" + value;
			int pos = StringEx.indexOf(str, DecimalSeparator);
			if (pos < 0)
			{
				return str + DecimalSeparator + StringEx.substring("00000000000000000", 0, digits);
			}
			else
			{
				int strlen = StringEx.Length(str);
				int currentDigits = (strlen - pos) - 1;
				// Extra digits are cut off, not rounded: 3.14159 with 2 has pos 1 and 5 current
				// digits, so delta -3 cuts it to "3.14". 2.5 with 3 gets two zeros, giving
				// "2.500".
				int deltaDigits = digits - currentDigits;
				if (deltaDigits > 0)
				{
					return str + StringEx.substring("00000000000000000", 0, deltaDigits);
				}
				else
				{
					return StringEx.substring(str, 0, (strlen + deltaDigits));
				}
			}
		}
		
		public static char getDecimalSep()
		{
			double z1 = 1.1;
			// Formats 1.1 and takes the character between the two ones as the separator.
			return StringEx.charAt("" + z1, 1);
		}

		public static String int2hexColor(int val)
		{
			StringBuffer sb = new StringBuffer();
			// The shifts by 0, 8, 16 and 24 pick the four bytes, and the cast keeps the low 8 bits
			// of each. They are written from most to least significant, so 0x00FF8000 gives
			// "#00FF8000".
			byte bb = (byte) SystemJava.BitShiftRight(val, 0);
			byte bg = (byte) SystemJava.BitShiftRight(val, 8);
			byte br = (byte) SystemJava.BitShiftRight(val, 16);
			byte ba = (byte) SystemJava.BitShiftRight(val, 24);
			sb.append("#");
			sb.append(StringHelper.byte2hex(ba));
			sb.append(StringHelper.byte2hex(br));
			sb.append(StringHelper.byte2hex(bg));
			sb.append(StringHelper.byte2hex(bb));
			return sb.ToString();
		}

		public static int hexColor2int(String colorHex)
		{
			if (!StringEx.startsWith(colorHex, "#"))
			{
				throw new System.Exception("Invalid colord value \"" + colorHex + "\" does not start withf '#'.");
			}
			// Everything after '#' goes to hex2int, so an invalid digit there raises its
			// RuntimeException.
			return hex2int(StringEx.substring(colorHex, 1));
		}
		public StringHelper()
		{
		}
	}
}
