/*
 * Undoes the deletion of a track point by putting the stored point back into the target track,
 * then reanchoring the pane and repainting the map.
 */
using java.util;
using java.lang;

using pelvabex.util;

namespace pelvabex.map
{
    public class UndoDeletePointCommand : java.lang.ObjectJava, ICommand
    {
        public TrackPane mHost;
        public pelvabex.track.Track mTargetTrack;
        public pelvabex.track.TrackPoint mPointToAdd;
        public int mPointIndex;
        public UndoDeletePointCommand(TrackPane host, pelvabex.track.Track targetTrack, pelvabex.track.TrackPoint removedPoint, int idx)
        {
            mHost = host;
            mTargetTrack = targetTrack;
            mPointToAdd = removedPoint;
            mPointIndex = idx;
        }
        public virtual void execute()
        {
            // A negative stored index means the point is appended at the end; any other value is
            // passed to insertTrackPointNativ as the position.
            if (mPointIndex < 0)
            {
                mTargetTrack.addTrackPointNativ(mPointToAdd);
            }
            else
            {
                mTargetTrack.insertTrackPointNativ(mPointToAdd, mPointIndex);
            }
            mHost.initAnchor();
            mHost.mMapComponentHost.repaintMap();
        }
    }
}
