namespace pelvabex.statistic.gui
{
    /// <summary>Duration modes for the animations of the statistic overlay.</summary>
    public class AValueTranslator : java.lang.ObjectJava
    {
        /// <summary>constant speed: the duration counts frames, so it grows with the distance</summary>
        public const int MODE_CONST = pelvabex.gui.Animation.MODE_DURATION_FRAMES;
    }
}
