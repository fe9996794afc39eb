using System;

namespace pelvabex.util
{
	/// <summary>
	///*******************************************************************
	/// <para>
	/// &#x40;Title: StringFormater.java <br /><br />
	/// </para>
	/// <para>
	/// &#x40;Description: Class to generate counted strings. Eases the creation similiar to new StringBuffer indexing. <br /><br />
	/// </para>
	///*******************************************************************
	/// </summary>
	public class StringFormater:java.lang.ObjectJava
	{
		public string[] mStringSegments;
		public char[] mStringVariables;
		
		public StringFormater(string template):base()
		{
			// split template into segments
			string[] segments = StringHelper.split(template, 64, 99);
			
			// Slot 0 stays unused, because the first segment is literal text with no variable.
			mStringVariables = new char[segments.Length];
			mStringSegments = segments; // use splitted segments as segment strings
			// Every later segment starts with its variable letter, e.g. ["a ", "X,", "Y"] gives
			// variables X, Y and text ["a ", ",", ""].
			for (int i = 1; i < segments.Length; i++)
			{
				// A later segment that comes back empty throws here, because it has no variable
				// letter.
				mStringVariables[i] = mStringSegments[i][0];
				mStringSegments[i] = mStringSegments[i].Substring(0 + 1);
			}
		}
		
		/// <summary> Formates string segments</summary>
		/// <param name="x">The current x-position.
		/// </param>
		/// <param name="y">The current y-position.
		/// </param>
		/// <param name="z">The current z-position.
		/// 
		/// </param>
		/// <returns> String The formated string.
		/// </returns>
		public virtual string formatXyz(int x, int y, int z)
		{
			java.lang.StringBuffer buf = new java.lang.StringBuffer();
			buf.append(mStringSegments[0]);
			
			for (int i = 1; i < mStringSegments.Length; i++)
			{
				char variable = mStringVariables[i];
				// Only upper-case X, Y and Z are replaced. Any other letter is dropped, and only
				// its text is kept.
				if (variable == 'X')
				{
					buf.append(x);
				}
				else if (variable == 'Y')
				{
					buf.append(y);
				}
				else if (variable == 'Z')
				{
					buf.append(z);
				}
				
				buf.append(mStringSegments[i]);
			}
			return buf.ToString();
		}
	}
	
	// EndOf: StringFormater
}
