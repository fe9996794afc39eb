/*
 * Word-wraps a string to a pixel width in a given font and draws the resulting lines one below
 * another. The constructor and setString compute the line array, and draw paints those cached
 * lines. Changing mFont or mWidth directly has no effect until setString runs again.
 */
using System;
using java.lang;
using pelvabex.util;
using pelvabex;

using javax.microedition.lcdui;
using onyx.microedition.lcdui;
using pelvabex.gui;

namespace pelvabex.gui
{
	public class MultilineStringDrawer : ObjectJava 
	{
		//Actual Data
		public int mWidth;
		public Font mFont;
		public String mString;

		public String[] mLines;

		public MultilineStringDrawer(Font font, String str, int width)
		{
			mWidth = width;

			mFont = font;
			setString(str);
		}

		public virtual void draw(Graphics g, int x, int y, int anchor)
		{
			drawTextMultiLine(g, mFont, mLines, x, y, anchor);
		}
			
		public virtual void setString(String str)
		{
			mString = str;
			mLines = splitTextMultiLine(mFont, mWidth, mString);
		}

		public static void drawTextMultiLine(Graphics g, Font font, String[] lines, int x, int y, int anchor)
		{
			// Line pitch is the font height plus three pixels; with a 14-pixel font, lines are
			// drawn 17 pixels apart.
			int height = font.getHeight()+ 3;

			g.setFont(font);
			for( int i=0; i<lines.Length; i++ )
			{
				g.drawString(lines[i], x, y, anchor);
				y += height;
			}
		}

		public static String[] splitTextMultiLine(Font font, int width, String txt)
		{
			VectorNS vecstr = new VectorNS();
			// Delimiters come back as tokens, so spaces, hyphens and commas are kept in the text
			// and newlines can be detected. A wrap can happen before a delimiter, so a line may
			// start with a space.
			StringTokenizer st = new StringTokenizer(txt.trim(), " -,\n", true);
			StringBuffer line = new StringBuffer();
			int linelen = 0;

			while (st.hasMoreTokens())
			{
				String tok = st.nextToken();
				int toklen = font.stringWidth(tok);

				// A newline always ends the line. A token that would overflow ends it only if the
				// line already holds text, so a token wider than the whole width still gets a line
				// of its own. Example: width 100, line at 80 pixels, token of 30 pixels: the line
				// is closed and the token starts the next line.
				if( tok.Equals("\n") || (linelen + toklen > width && linelen > 0 ))
				{
					vecstr.addElement(line.ToString());
					line = new StringBuffer();
					linelen = 0;

					if( tok.Equals("\n") )
					{
						// The newline token itself is dropped. Two newlines in a row produce an
						// empty line.
						continue;
					}
				}
				linelen += toklen;
				line.append(tok);
			}

			// Keeps the last, unterminated line.
			if( line.Length() > 0 )
			{
				vecstr.addElement(line.ToString());
			}

			String[] lineArray = new String[vecstr.size()];
			for( int i=0; i<lineArray.Length; i++ )
			{
				lineArray[i] = (String)vecstr.elementAt(i);
			}

			return lineArray;
		}
	}
}
