/*
 * Draws a track's altitude profile on a canvas and marks a position on it. setTrack only records a
 * pending track. The next paint clears the canvas to white, adopts the pending track and rebuilds
 * the TrackGraph whenever the track changed or the canvas size changed. setPos moves the graph's
 * marker to a location mapped onto the track's length and time.
 */
using javax.microedition.lcdui;
using pelvabex.location;

namespace pelvabex.track
{
    public class GraphCanvas : Canvas
    {
        public TrackGraph mGraph = null;
        public Graphics mGraphics = null;
        public int mH = 0;
        public int mW = 0;
        public float mDis = 0.0f;
        public Track mTrack = null;
        public Track mPTrack = null;
        public int mSize = 0;

        private void initMembers()
        {
            mGraphics = null;
        }

        public GraphCanvas()
        {
            this.initMembers();
        }

        public virtual Track getTrack()
        {
            return mTrack;
        }

        /// <summary>
        /// The graph is not touched here. The new track takes effect at the next paint.
        /// </summary>
        public virtual void setTrack(Track track)
        {
            mPTrack = track;
        }

        public override void paint(Graphics g)
        {
            int width = this.getWidth();
            int height = this.getHeight();
            // The size is compared with the size seen at the last paint, so the first paint of a
            // non-empty canvas always counts as resized.
            bool resized = (width != mW || height != mH);
            mW = width;
            mH = height;

            g.setColor(0xFFFFFF);
            g.fillRect(0, 0, mW, mH);

            if (resized || mPTrack != null && mPTrack != mTrack)
            {
                if (mPTrack != null && mPTrack != mTrack)
                {
                    mTrack = mPTrack;
                }
                else if (mTrack == null && mPTrack != null)
                {
                    mTrack = mPTrack;
                }
                this.initGraph(mW, mH);
                // Clearing the pending track keeps later paints from rebuilding the graph unless
                // the size changes again.
                mPTrack = null;
            }

            if (mGraph != null)
            {
                mGraph.draw(g);
            }
        }

        public virtual void initGraph(int width, int height)
        {
            // A track without points, altitude data or an altitude range builds no graph, and
            // mGraph is left as it was.
            if (mTrack != null &&
                mTrack.getTrackPointCount() > 0 &&
                mTrack.containsAltitudeInfo() &&
                mTrack.hasAltRange())
            {
                mW = width == 0 ? this.getWidth() : width;
                mH = height == 0 ? this.getHeight() : height;
                // The graph is 10 pixels shorter than the canvas.
                mGraph = new TrackGraph(mTrack, 0, 0, mW, mH-10, 0, null);
                mGraph.setPosMax(mTrack);
            }
        }

        public virtual bool isViewable()
        {
            return (mW != 0 || mH != 0) && mTrack != null;
        }

        public virtual void setPos(Coordinate location)
        {
            if (mGraph != null && mTrack != null)
            {
                if (location != null)
                {
                    // r holds the distance along the track in r[0] and the time in r[1]. The
                    // altitude at that distance is looked up in the simplified points.
                    int[] r = mTrack.mTrackStatistic.getTrackLengthTime(location);
                    if (r != null)
                    {
                        mGraph.setPos(r[0], TrackStatistic.calcAltitude(mTrack.mTrackData.mSimplifyPoints, r[0]), r[1]);
                    }
                    else
                    {
                        // A location that cannot be placed on the track resets the marker to the
                        // start.
                        mGraph.setPos(0.0f);
                    }
                }
                else
                {
                    mGraph.setPos(0.0f);
                }
            }
        }
    }
}
