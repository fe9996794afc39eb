/*
 * Undoes the adding of a route. execute has TrackPane delete the stored route's points from the
 * target track, then reanchors the pane and repaints the map.
 */
using java.util;
using java.lang;

using pelvabex.util;
using pelvabex.map;

namespace pelvabex.map
{
    public class UndoAddRouteCommand : java.lang.ObjectJava, ICommand
    {
        public TrackPane mHost;
        public pelvabex.track.Track mTargetTrack;
        public pelvabex.track.Track mPointsToRemove;
        public UndoAddRouteCommand(TrackPane host, pelvabex.track.Track targetTrack, pelvabex.track.Track pointsToRemove)
        {
            mHost = host;
            mTargetTrack = targetTrack;
            mPointsToRemove = pointsToRemove;
        }
        public virtual void execute()
        {
            // The route is passed as a whole Track that holds the points which were added.
            TrackPane.deleteRouteFromTrack(mTargetTrack, mPointsToRemove);
            mHost.initAnchor();
            mHost.mMapComponentHost.repaintMap();
        }
    }
}
