/*
 * Reason codes for statistic change notifications; UI is the 0 that
 * StatisticTableItem.notifyStatisticValueChange reacts to.
 */
using pelvabex.statistic.values;
using java.lang;
using java.util;
using pelvabex.location;
using pelvabex.apps.common;
using pelvabex.track;
using pelvabex.lang;
using pelvabex.util;
using pelvabex.gui;

namespace pelvabex.statistic
{
    public class IStatisticListenerImpl
    {
        public const int UI = 0;
        public const int INIT = 1;
    }
}
