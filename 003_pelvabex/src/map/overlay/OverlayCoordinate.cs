/*
 * Pairs a world coordinate with an optional image pixel position and prints the coordinate,
 * followed by " / x,y" once a position is set.
 */
using pelvabex.location;

namespace pelvabex.map.overlay
{
	public class OverlayCoordinate : java.lang.ObjectJava
	{
		public OverlayCoordinate(Coordinate worldPos)
		{
			mWorldPos = worldPos;
		}

		public Coordinate mWorldPos;

		/// <summary>
		/// x at index 0, y at index 1; null until assigned.
		/// </summary>
		public int[] mImagePos;

		public override string ToString()
		{
			java.lang.StringBuffer buffer = new java.lang.StringBuffer();
			buffer.append(mWorldPos);
			if (mImagePos != null)
			{
				buffer.append(" / ");
				buffer.append(mImagePos[0]).append(",");
				buffer.append(mImagePos[1]);
			}
			return buffer.ToString();
		}
	}
}
