/*
 * ElevationModel accepts a track and a position through its constructor and two setters but stores
 * neither. Every IWidget member it implements throws NotSupportedException, so any caller that
 * shows, hides, sizes or queries this widget gets that exception instead of a result.
 */
using System;
using Coordinate = pelvabex.location.Coordinate;

using Displayable = javax.microedition.lcdui.Displayable;
using IWidget = onyx.microedition.lcdui.IWidget;

using Track = pelvabex.track.Track;

namespace pelvabex.gui.widget
{
    public class ElevationModel : IWidget
    {
        /// <summary>
        /// The track argument is ignored, so constructing the widget has no effect beyond
        /// allocating it.
        /// </summary>
        public ElevationModel(Track track)
        {
        }

        public void setTrack(Track track)
        {
        }

        /// <summary>
        /// Nothing is drawn or kept here; the position passed in is discarded.
        /// </summary>
        public void setPos(Coordinate location)
        {
        }

        public void showWidget()
        {
            throw new NotSupportedException();
        }

        public void hideWidget()
        {
            throw new NotSupportedException();
        }

        public bool isDisplayable()
        {
            throw new NotSupportedException();
        }

        public void addWidget()
        {
            throw new NotSupportedException();
        }

        public System.String getWidgetId()
        {
            throw new NotSupportedException();
        }

        public void initSize(int w, int h)
        {
            throw new NotSupportedException();
        }

        public Displayable getJ2MeDisplayable()
        {
            throw new NotSupportedException();
        }

        public int getVisibleMode()
        {
            throw new NotSupportedException();
        }
    }
}
