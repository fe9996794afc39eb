/*
 * Holds one fill color and prints it as #FillStyle(...) with the color in hex.
 */
using pelvabex.util;

namespace pelvabex.map.overlay.style
{
	public class FillStyle : java.lang.ObjectJava
	{
		public int mFillColor;

		public override string ToString()
		{
			return "#FillStyle(" + StringHelper.int2hexColor(mFillColor) + ")";
		}
	}
}
