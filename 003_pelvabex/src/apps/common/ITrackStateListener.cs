/*
 * Listener given a track and a flag when editing of that track is switched.
 */
using pelvabex.apps.common;
using pelvabex.track;

namespace pelvabex.apps.common
{
	public interface ITrackStateListener
	{
		void onTrackEditingEnabled(Track track, bool en);
	}
}
