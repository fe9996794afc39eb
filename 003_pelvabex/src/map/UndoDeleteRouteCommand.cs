/*
 * Undoes the deletion of a route by handing the stored route back to TrackPane.addRouteToTrack,
 * then reanchoring the pane and repainting the map.
 */
using java.util;
using java.lang;

using pelvabex.util;
using pelvabex.map;

namespace pelvabex.map
{
    public class UndoDeleteRouteCommand : java.lang.ObjectJava, ICommand
    {
        public TrackPane mHost;
        public pelvabex.track.Track mTargetTrack;
        public pelvabex.track.Track mRouteToAdd;
        /// <summary>
        /// This flag is passed unchanged to addRouteToTrack and chooses whether the route is
        /// appended at the end.
        /// </summary>
        public bool mAppendAtTheEnd;
        public UndoDeleteRouteCommand(TrackPane host, pelvabex.track.Track targetTrack, pelvabex.track.Track deletedRoute, bool appendAtTheEnd)
        {
            mHost = host;
            mTargetTrack = targetTrack;
            mRouteToAdd = deletedRoute;
            mAppendAtTheEnd = appendAtTheEnd;
        }
        public virtual void execute()
        {
            TrackPane.addRouteToTrack(mTargetTrack, mRouteToAdd, mAppendAtTheEnd);
            mHost.initAnchor();
            mHost.mMapComponentHost.repaintMap();
        }
    }
}
