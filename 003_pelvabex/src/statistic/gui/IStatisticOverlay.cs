/*
 * Declares an overlay that is notified of value changes and exposes its statistic provider.
 */
namespace pelvabex.statistic.gui {
    public interface IStatisticOverlay {
        void valueChange();
        IStatisticProvider getProvider();
    }
}
