/*
 * Decodes and encodes text using a small fixed subset of UTF-8: ASCII bytes plus the two-byte
 * forms starting with 0xC3 for Ä, ä, Ö, ö, Ü, ü and ß. read() decodes one character from the
 * wrapped stream, and read(char[], ...) loops over it. The two static helpers convert whole byte
 * arrays and strings using the same byte pairs. Any other byte after 0xC3 becomes a space.
 */
namespace pelvabex.io
{
	using InputStreamReader = java.io.InputStreamReader;

	public class InputStreamReaderUtf8 : InputStreamReader
	{
		/// <summary>
		/// read() takes bytes from this wrapped stream directly rather than going through the base
		/// reader.
		/// </summary>
		public java.io.InputStream mIstr;

		public InputStreamReaderUtf8(java.io.InputStream istr) : base(istr)
		{
			mIstr = istr;
		}

		public override int read()
		{
			int data = mIstr.read();
			if (data < 0)
			{
				return -1;
			}
			// A 0xC3 lead byte consumes one more byte, so C3 B6 returns 'ö'. Every other byte,
			// including other lead bytes, is returned unchanged.
			if (((sbyte)data) == unchecked(unchecked((sbyte)0xc3)))
			{
				data = mIstr.read();
				if (data < 0)
				{
					// A stream that ends right after 0xC3 reports end of input.
					return -1;
				}
				if (((sbyte)data) == unchecked(unchecked((sbyte)0x84)))
				{
					return (int)'Ä';
				}
				else if (((sbyte)data) == unchecked(unchecked((sbyte)0xa4)))
				{
					return (int)'ä';
				}
				else if (((sbyte)data) == unchecked(unchecked((sbyte)0x96)))
				{
					return (int)'Ö';
				}
				else if (((sbyte)data) == unchecked(unchecked((sbyte)0xb6)))
				{
					return (int)'ö';
				}
				else if (((sbyte)data) == unchecked(unchecked((sbyte)0x9c)))
				{
					return (int)'Ü';
				}
				else if (((sbyte)data) == unchecked(unchecked((sbyte)0xbc)))
				{
					return (int)'ü';
				}
				else if (((sbyte)data) == unchecked(unchecked((sbyte)0x9f)))
				{
					return (int)'ß';
				}
				return (int)' ';
			}
			return data;
		}

		public override int read(char[] cbuf, int off, int len)
		{
			int retValue = 0;
			for (int i = 0; i < len; i++)
			{
				int data = read();
				// A zero character stops the batch just as end of input does; a batch that
				// produced nothing returns -1.
				if (data <= 0)
				{
					break;
				}
				cbuf[off + i] = (char) data;
				retValue++;
			}
			if (retValue <= 0)
			{
				return -1;
			}
			return retValue;
		}

		public static string getStringUtf8(byte[] data)
		{
			java.lang.StringBuffer sb = new java.lang.StringBuffer();
			for (int i = 0; i < data.Length; i++)
			{
				byte tmp = data[i];
				// Bytes from 1 to 0x7F are copied as characters; a zero byte, or any lead byte
				// other than 0xC3, becomes a space.
				if (tmp > System.NumberHelper.castToByte(0x0) && tmp <= System.NumberHelper.castToByte(0x7F))
				{
					sb.append((char) tmp);
				}
				else if (tmp == System.NumberHelper.castToByte(0xc3)) // Uft8-Umlaut
				{
					i++;
					if (i >= data.Length)
					{
						// A trailing 0xC3 with no following byte ends the string and adds nothing
						// for it.
						return sb.ToString();
					}
					tmp = data[i];
					if (tmp == System.NumberHelper.castToByte(0x84)) // Ä
					{
						sb.append('Ä');
					}
					else if (tmp == System.NumberHelper.castToByte(0xa4)) // ä
					{
						sb.append('ä');
					}
					else if (tmp == System.NumberHelper.castToByte(0x96)) // Ö
					{
						sb.append('Ö');
					}
					else if (tmp == System.NumberHelper.castToByte(0xb6)) // ö
					{
						sb.append('ö');
					}
					else if (tmp == System.NumberHelper.castToByte(0x9c)) // Ü
					{
						sb.append('Ü');
					}
					else if (tmp == System.NumberHelper.castToByte(0xbc)) // ü
					{
						sb.append('ü');
					}
					else if (tmp == System.NumberHelper.castToByte(0x9f)) // ß
					{
						sb.append('ß');
					}
					else
					{
						sb.append(' ');
					}
				}
				else
				{
					sb.append(' ');
				}
			}
			return sb.ToString();
		}

		public static byte[] getBytesUtf8(string str)
		{
			// No branch writes more than two bytes per character, so this buffer holds the worst
			// case before trimming.
			byte[] result = new byte[str.Length * 2];
			int len = str.Length;
			int j = 0;
			for (int i = 0; i < len; i++)
			{
				char c = str.charAt(i);
				byte e = (byte) c;
				if (e > System.NumberHelper.castToByte(0x0) && e <= System.NumberHelper.castToByte(0x7F))
				{
					result[j] = e;
					j++;
					continue;
				}
				else if (c == 'Ä') // Uft8-Umlaut
				{
					result[j] = unchecked((byte)0xc3);
					result[j + 1] = unchecked((byte)0x84);
					j += 2;
					continue;
				}
				else if (c == 'ä') // Uft8-Umlaut
				{
					result[j] = unchecked((byte)0xc3);
					result[j + 1] = unchecked((byte)0xa4);
					j += 2;
					continue;
				}
				else if (c == 'Ö') // Uft8-Umlaut
				{
					result[j] = unchecked((byte)0xc3);
					result[j + 1] = unchecked((byte)0x96);
					j += 2;
					continue;
				}
				else if (c == 'ö') // Uft8-Umlaut
				{
					result[j] = unchecked((byte)0xc3);
					result[j + 1] = unchecked((byte)0xb6);
					j += 2;
					continue;
				}
				else if (c == 'Ü') // Uft8-Umlaut
				{
					result[j] = unchecked((byte)0xc3);
					result[j + 1] = unchecked((byte)0x9c);
					j += 2;
					continue;
				}
				else if (c == 'ü') // Uft8-Umlaut
				{
					result[j] = unchecked((byte)0xc3);
					result[j + 1] = unchecked((byte)0xbc);
					j += 2;
					continue;
				}
				else if (c == 'ß') // Uft8-Umlaut
				{
					result[j] = unchecked((byte)0xc3);
					result[j + 1] = unchecked((byte)0x9f);
					j += 2;
					continue;
				}
				else
				{
					// Each character outside ASCII and the seven listed ones is written as a
					// single space.
					result[j] = unchecked((byte)0x20);
					j++;
					continue;
				}
			}
			// Trims to the bytes actually written: "Aß" fills 3 of 4 slots and gives 41 C3 9F.
			byte[] result2 = new byte[j];
			for (int i = 0; i < result2.Length; i++)
			{
				result2[i] = result[i];
			}
			return result2;
		}
	}

}
