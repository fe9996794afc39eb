namespace amgui.map
{
    /// <summary>
    /// The style of a track's line; the styles that group it hold it as given.
    /// </summary>
    public class TrackLineStyle
    {
    }
}
