using System;
using System.Text;

namespace pelvabex.io
{
	/// <summary>
	/// Reads text line by line from a character reader (or from a byte stream through an
	/// InputStreamReader). Lines end at '\n', "\r\n" or '\r'; the end of input ends the last line.
	/// With the raw stream given it reads only what the stream has available and gives null until
	/// a whole line has come (non-blocking).
	/// </summary>
	public class BufferedReader2 : java.lang.ObjectJava
	{
		public java.io.Reader mReader;
		public java.io.InputStream mStream;
		public StringBuilder mLine = new StringBuilder();
		public bool mSkipLf;
		public bool mEof;

		public BufferedReader2(object input) : this(input, null, 0)
		{
		}

		public BufferedReader2(java.io.Reader reader, int size) : this(reader, null, size)
		{
		}

		/// <summary>
		/// stream: the byte stream under the reader, for the non-blocking mode.
		/// </summary>
		public BufferedReader2(object input, java.io.InputStream stream, int size)
		{
			if (input is java.io.Reader)
			{
				mReader = (java.io.Reader) input;
			}
			else
			{
				mReader = new java.io.InputStreamReader((java.io.InputStream) input);
			}
			mStream = stream;
		}

		/// <summary>
		/// The next line without its end, or null at the end of input (in non-blocking mode also
		/// while no whole line is there yet).
		/// </summary>
		public virtual string readLine()
		{
			while (true)
			{
				if (mEof)
				{
					if (mLine.Length == 0)
					{
						return null;
					}
					return take();
				}
				if (mStream != null && mStream.available() <= 0)
				{
					return null;
				}
				int c = mReader.read();
				if (c < 0)
				{
					mEof = true;
					continue;
				}
				if (mSkipLf)
				{
					mSkipLf = false;
					if (c == '\n')
					{
						continue;
					}
				}
				if (c == '\n')
				{
					return take();
				}
				if (c == '\r')
				{
					mSkipLf = true;
					return take();
				}
				mLine.Append((char) c);
			}
		}

		private string take()
		{
			string s = mLine.ToString();
			mLine.Length = 0;
			return s;
		}

		/// <summary>
		/// The next "key=value" line as {key, value}, split at the first '=' with the key trimmed;
		/// empty lines, '#' comments and lines without '=' are passed over. Null at the end.
		/// </summary>
		public virtual string[] readProperty()
		{
			string line;
			while ((line = readLine()) != null)
			{
				string t = line.Trim();
				if (t.Length == 0 || t[0] == '#')
				{
					continue;
				}
				int eq = line.IndexOf('=');
				if (eq < 0)
				{
					continue;
				}
				return new string[] { line.Substring(0, eq).Trim(), line.Substring(eq + 1) };
			}
			return null;
		}

		public virtual void close()
		{
			mReader.close();
		}
	}
}
