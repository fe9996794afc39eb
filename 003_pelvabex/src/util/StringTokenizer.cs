using System;

namespace pelvabex.util
{
	/// <summary>
	/// Splits a string at any of the delimiter characters, like Java's StringTokenizer; with
	/// returnDelims each delimiter is a token of its own. The position can be marked and the
	/// tokenizer rewound to the mark (the document pages use it to start the next page there).
	/// </summary>
	public class StringTokenizer : java.lang.ObjectJava
	{
		public string mStr;
		public string mDelims;
		public bool mReturnDelims;
		public int mPos;
		public int mMark;

		public StringTokenizer(string str, string delims) : this(str, delims, false)
		{
		}

		public StringTokenizer(string str, string delims, bool returnDelims)
		{
			mStr = str == null ? "" : str;
			mDelims = delims == null ? "" : delims;
			mReturnDelims = returnDelims;
		}

		private bool isDelim(char c)
		{
			return mDelims.IndexOf(c) >= 0;
		}

		private int skipDelims(int pos)
		{
			if (!mReturnDelims)
			{
				while (pos < mStr.Length && isDelim(mStr[pos]))
				{
					pos++;
				}
			}
			return pos;
		}

		public virtual bool hasMoreTokens()
		{
			return skipDelims(mPos) < mStr.Length;
		}

		public virtual bool hasMoreElements()
		{
			return hasMoreTokens();
		}

		public virtual string nextToken()
		{
			int start = skipDelims(mPos);
			if (start >= mStr.Length)
			{
				throw new InvalidOperationException("no more tokens");
			}
			int end = start;
			if (mReturnDelims && isDelim(mStr[start]))
			{
				end = start + 1;
			}
			else
			{
				while (end < mStr.Length && !isDelim(mStr[end]))
				{
					end++;
				}
			}
			mPos = end;
			return mStr.Substring(start, end - start);
		}

		/// <summary>
		/// The position in the string where the next token search starts.
		/// </summary>
		public virtual int getTokenPos()
		{
			return mPos;
		}

		public virtual void markToken()
		{
			mMark = mPos;
		}

		public virtual void markToken(int pos)
		{
			mMark = pos;
		}

		/// <summary>
		/// Goes back to the last mark.
		/// </summary>
		public virtual void resetToken()
		{
			mPos = mMark;
		}
	}
}
