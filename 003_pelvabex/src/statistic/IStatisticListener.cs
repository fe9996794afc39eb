/*
 * Declares a listener told of statistic value changes with an int reason.
 */
namespace pelvabex.statistic {
    public interface IStatisticListener {
        void notifyStatisticValueChange(int reason);
    }
}
