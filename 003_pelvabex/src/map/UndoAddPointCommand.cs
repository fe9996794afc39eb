/*
 * Undoes the adding of one track point. execute removes that point from the target track's point
 * list, then reanchors the pane and repaints the map.
 */
using java.util;
using java.lang;

using pelvabex.util;

namespace pelvabex.map
{
    public class UndoAddPointCommand : java.lang.ObjectJava, ICommand
    {
        public TrackPane mHost;
        public pelvabex.track.Track mTargetTrack;
        public pelvabex.track.TrackPoint mPointToRemove;
        public UndoAddPointCommand(TrackPane host, pelvabex.track.Track targetTrack, pelvabex.track.TrackPoint addedTp)
        {
            mHost = host;
            mTargetTrack = targetTrack;
            mPointToRemove = addedTp;
        }
        public virtual void execute()
        {
            mTargetTrack.mTrackData.mPoints.removeElement(mPointToRemove);
            mHost.initAnchor();
            mHost.mMapComponentHost.repaintMap();
        }
    }
}
