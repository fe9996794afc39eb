/*
 * Contract to store and remove track points with GUI callbacks, force reloads, read the current or
 * last POI tracks, and request showing a waypoint.
 */
using pelvabex.apps.common;
using pelvabex.track;

namespace pelvabex.apps.common
{
	public interface IPoi
	{
		void storePoi(TrackPoint wp, java.lang.Runnable guiCallback);
		void removePoi(TrackPoint wp, java.lang.Runnable guiCallback);
		void addPoiGui(java.lang.Runnable whenFinished);
		void enforceReloadPois();
		Track getPois();
		Track getLastPois();
		bool requestShowWaypoint(TrackPoint wp);
	}
}
