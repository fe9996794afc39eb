namespace pelvabex.map.overlay
{
	using System;

	/// <summary>
	/// Base of all overlays: points in world coordinates, a name and an info text, and the cached
	/// drawable for the map it was last drawn on. The statics define the cluster grid that
	/// InMemoryOverlaySource indexes overlays by: per cluster level a square grid cell in degrees,
	/// used for maps whose metres per pixel exceed the level's PixelMeterFactors value.
	/// </summary>
	public abstract class AOverlay : java.lang.ObjectJava
	{
		/// <summary>
		/// Metres per map pixel from which a cluster level is used (ascending).
		/// </summary>
		public static double[] PixelMeterFactors = new double[] { 1.0, 8.0, 32.0, 128.0 };
		/// <summary>
		/// Grid cell size in degrees of each cluster level.
		/// </summary>
		public static double[] ClusterAddressDeltaGradFactors = new double[] { 0.01, 0.05, 0.2, 1.0 };

		public OverlayCoordinate[] mPoints;
		public string mName;
		public string mInfo;
		public pelvabex.map.overlay.draw.AOverlayDrawable mDrawable;

		public virtual OverlayCoordinate[] getPoints()
		{
			return mPoints;
		}

		/// <summary>
		/// Number of grid columns around the globe at a level.
		/// </summary>
		public static long getColumns(int clusterlevel)
		{
			return (long)Math.Ceiling(360.0 / ClusterAddressDeltaGradFactors[clusterlevel]) + 1;
		}

		public static long getRow(int clusterlevel, double lat)
		{
			return (long)Math.Floor((lat + 90.0) / ClusterAddressDeltaGradFactors[clusterlevel]);
		}

		public static long getColumn(int clusterlevel, double lon)
		{
			return (long)Math.Floor((lon + 180.0) / ClusterAddressDeltaGradFactors[clusterlevel]);
		}

		/// <summary>
		/// The address of the grid cell holding (lat, lon): row * columns + column.
		/// </summary>
		public static long calculateClusterAddress(int clusterlevel, double lat, double lon)
		{
			return getRow(clusterlevel, lat) * getColumns(clusterlevel) + getColumn(clusterlevel, lon);
		}

		/// <summary>
		/// The cells of a lat/lon box: one run of consecutive addresses per grid row, each starting
		/// at a value of mAddressStartValues and mAddressRange long (plus one).
		/// </summary>
		public static void calculateClusterAddressesForRange(int clusterlevel, double latStart, double latEnd, double lonStart, double lonEnd, ClusterAddressSet addressSet)
		{
			long r0 = getRow(clusterlevel, Math.Min(latStart, latEnd));
			long r1 = getRow(clusterlevel, Math.Max(latStart, latEnd));
			long c0 = getColumn(clusterlevel, Math.Min(lonStart, lonEnd));
			long c1 = getColumn(clusterlevel, Math.Max(lonStart, lonEnd));
			long cols = getColumns(clusterlevel);
			addressSet.mAddressStartValues = new long[r1 - r0 + 1];
			for (long r = r0; r <= r1; r++)
				addressSet.mAddressStartValues[r - r0] = r * cols + c0;
			addressSet.mAddressRange = (int)(c1 - c0);
		}

		public class ClusterAddressSet : java.lang.ObjectJava
		{
			public long[] mAddressStartValues;
			public int mAddressRange;
		}

		public override string ToString()
		{
			return GetType().Name + "(" + mName + ", " + (mPoints != null ? mPoints.Length : 0) + " points)";
		}
	}
}
