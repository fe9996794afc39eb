/*
 * Holds the overlays that belong to one cluster address and builds filtered views of them. clip
 * keeps each overlay with at least one point inside a lat/lon rectangle, using isWithinBoundries
 * for the test, and clipMulti applies clip to every set in an array. getBoundries scans every
 * point of a vector of overlays and returns their bounding box as four values, positioned by the
 * index constants.
 */
using pelvabex.map.overlay;
using pelvabex.util;

namespace pelvabex.map.overlay
{
	public class OverlaySet : java.lang.ObjectJava{
		/// <summary>
		/// These are the positions of the four values in the array returned by getBoundries.
		/// </summary>
		public const int LatMinIdx = 0;
		public const int LatMaxIdx = 1;
		public const int LonMinIdx = 2;
		public const int LonMaxIdx = 3;

		public long mClusterAddress;
		public VectorNS<AOverlay> mOverlays;
		
		#region private functions
		private void  initMembers()
		{
			// The address stays at -1 until a caller assigns one; clip copies whatever value is
			// present into its result.
			this.mClusterAddress = -1L;
			this.mOverlays = new VectorNS<AOverlay>(4/*capacity*/);
		}
		#endregion

		#region constructors/destructor
		public OverlaySet(
		)
		{
			this.initMembers();
		}
		#endregion

		#region public functions
		/// <summary>
		/// Returns a new set with the same cluster address, holding only the overlays that touch
		/// the range; the source set is not changed. Only vertices are tested, so an overlay whose
		/// edge crosses the rectangle without a vertex inside it is dropped.
		/// </summary>
		public virtual OverlaySet clip(
		  double latStart,
		  double latEnd,
		  double lonStart,
		  double lonEnd
		)
		{
			OverlaySet result = new OverlaySet();
			result.mClusterAddress = this.mClusterAddress;
			int count = this.mOverlays.size();
			for(int i=0;i<count;i++){
				AOverlay ovl = this.mOverlays.elementAt(i);
				if(isWithinBoundries(ovl,latStart,latEnd,lonStart,lonEnd)){
					result.mOverlays.addElement(ovl);
				}
			}
			return result;
		}

		public static OverlaySet[] clipMulti(
		  OverlaySet[] overlaySets,
		  double latStart,
		  double latEnd,
		  double lonStart,
		  double lonEnd
		){
			// The result has the same length and order as the input, and null inputs stay null, so
			// indexes in both arrays match.
			OverlaySet[] result = new OverlaySet[overlaySets.Length];
			for(int i=0;i<overlaySets.Length;i++){
				if(overlaySets[i]!=null){
					result[i] = overlaySets[i].clip(latStart,latEnd,lonStart,lonEnd);
				}
			}
			return result;
		}

		public static double[] getBoundries(VectorNS overlays){
			double[] result = new double[4];
			// The ±360 starting values lie outside any lat/lon, so the first point replaces all
			// four. With no points at all, min stays 360 and max stays -360, so min > max marks an
			// empty box.
			result[LatMinIdx] = 360.0;
			result[LatMaxIdx] = -360.0;
			result[LonMinIdx] = 360.0;
			result[LonMaxIdx] = -360.0;

			int count = overlays.size();
			object[]/*AOverlay[]*/ overlaysArr = overlays.getAllElements();
			for(int i=0;i<count;i++){
				// Every element is cast to AOverlay, so any element of another type throws
				// InvalidCastException.
				AOverlay overlay = ((AOverlay)overlaysArr[i]);
				for(int p=0;p<overlay.mPoints.Length;p++){
					OverlayCoordinate coord = overlay.mPoints[p];
					double lat = coord.mWorldPos.getLatitude();
					double lon = coord.mWorldPos.getLongitude();

					if(lat<result[LatMinIdx])
						result[LatMinIdx]=lat;
					if(lat>result[LatMaxIdx])
						result[LatMaxIdx]=lat;
					if(lon<result[LonMinIdx])
						result[LonMinIdx]=lon;
					if(lon>result[LonMaxIdx])
						result[LonMaxIdx]=lon;
				}
			}
			return result;
		}
		#endregion

		#region helper functions
		public static bool isWithinBoundries(
		  AOverlay ovl,
		  double latStart,
		  double latEnd,
		  double lonStart,
		  double lonEnd
		)
		{
			for(int p=0;p<ovl.mPoints.Length;p++){
				OverlayCoordinate coord = ovl.mPoints[p];
				double lat = coord.mWorldPos.getLatitude();
				double lon = coord.mWorldPos.getLongitude();

				// Bounds are inclusive. For example, with range lat 10..20 and lon 5..6, the point
				// (20, 5) matches and returns true at once.
				if(latStart<=lat && lat<=latEnd)
					if(lonStart<=lon && lon<=lonEnd){
						return true;
					}
			}
			return false;
		}
		#endregion
	}
}
