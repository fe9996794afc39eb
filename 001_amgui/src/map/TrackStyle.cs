/*
 * Groups the styles used to draw a track: the connecting line, the normal points and the selected
 * point, each exposed as a configurable property that the property view can edit.
 */
using amgui.Gui.property;


namespace amgui.map
{
    public class TrackStyle
    {
        private TrackLineStyle line;
        [Gui.property.Configurable(Name = "Track Linie")]
        public TrackLineStyle Line { get => line; set => line = value; }

        private TrackPointStyle points;
        [Gui.property.Configurable(Name = "Punkte")]
        public TrackPointStyle Points { get => points; set => points = value; }

        private TrackPointStyle pointsSelected;
        [Gui.property.Configurable(Name = "Punkt markiert")]
        public TrackPointStyle PointsSelected { get => pointsSelected; set => pointsSelected = value; }

        /// <summary>
        /// The selected-point style is held apart from the normal one, so a marked point can use
        /// its own color and size.
        /// </summary>
        public TrackStyle(TrackLineStyle lineStyle, TrackPointStyle points, TrackPointStyle pointSelected)
        {
            this.Line = lineStyle;
            this.Points = points;
            this.PointsSelected = pointSelected;
        }
    }
}
