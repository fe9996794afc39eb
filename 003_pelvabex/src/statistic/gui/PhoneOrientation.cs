namespace pelvabex.statistic.gui
{
    /// <summary>View modes of the statistic overlay, as StatisticOverlay.initSize sets them.</summary>
    public class PhoneOrientation : java.lang.ObjectJava
    {
        public const int STATISTIC_VIEW_MODE_PORTRAIT = 1;
        public const int STATISTIC_VIEW_MODE_LANDSCAPE = 2;
    }
}
