using pelvabex.location;
using pelvabex.map;

namespace pelvabex.apps.common
{
	/// <summary>
	/// The opened map as the application sees it: its position, the reticle and repaints.
	/// </summary>
	public interface IMap
	{
		Coordinate getLocation();
		void setLocationWithReason(SetLocationReason reason, Coordinate point);
		int[] getAltitudeAndHeightDiff(Coordinate c);
		MapDescriptor getOpenedMapZoom();
		void enableReticle(bool f);
		bool isReticleEnabled();
		void repaintApp();
		void refreshApp();
	}
}
