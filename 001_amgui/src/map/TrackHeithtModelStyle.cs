/*
 * Pairs a track line style with a fill style for the area under the line, each exposed to the
 * property view.
 */
namespace amgui.map
{
    public class TrackHeithtModelStyle
    {
        private TrackLineStyle line;
        [Gui.property.Configurable(Name = "Track Linie")]
        public TrackLineStyle Line { get => line; set => line = value; }

        private FillStyle fillStyle;
        [Gui.property.Configurable(Name = "Füllung unter der Linie")]
        public FillStyle FillStyle { get => fillStyle; set => fillStyle = value; }
        /// <summary>
        /// Both styles are stored as passed, so changes to them are seen here.
        /// </summary>
        public TrackHeithtModelStyle(TrackLineStyle lineStyle, FillStyle fillStyle)
        {
            this.Line = lineStyle;
            this.FillStyle = fillStyle;
        }
    }
}
