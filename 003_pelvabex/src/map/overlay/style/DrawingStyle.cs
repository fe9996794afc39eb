/*
 * A named pair of an optional fill style and an optional line style, with a text form that lists
 * the parts that are set.
 */
using java.util;
using java.lang;

namespace pelvabex.map.overlay.style
{
	public class DrawingStyle : java.lang.ObjectJava, IDrawingStyle
	{
		public DrawingStyle(string name)
		{
			mName = name;
		}
		
		public string mName;
		
		public FillStyle mFillStyle;
		
		public LineStyle mLineStyle;
		public virtual FillStyle getFillStyle()
		{
			return mFillStyle;
		}
				
		public virtual LineStyle getLineStyle()
		{
			return mLineStyle;
		}
		
		/// <summary>
		/// A style with neither part set counts as empty.
		/// </summary>
		public virtual bool isEmpty()
		{
			return mFillStyle == null && mLineStyle == null;
		}
		
		public override string ToString()
		{
			// Only set parts are listed, so name x with just a line style gives DrawingStyle("x",
			// then the line style text, then a closing bracket.
			StringBuffer sb = new StringBuffer();
			sb.append("DrawingStyle(\"");
			sb.append(mName);
			sb.append("\"");
			if (mFillStyle != null)
			{
				sb.append(", ");
				sb.append("" + mFillStyle);
			}
			if (mLineStyle != null)
			{
				sb.append(", ");
				sb.append("" + mLineStyle);
			}
			sb.append(")");
			return sb.ToString();
		}
	}
}
