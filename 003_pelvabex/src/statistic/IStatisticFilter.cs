/*
 * Declares a filter that accepts or rejects int, float and coordinate values.
 */
namespace pelvabex.statistic {
    public interface IStatisticFilter {
        bool checkIntValue(int _value);
        bool checkFloatValue(float _value);
        bool checkLocation(pelvabex.location.Coordinate _value);
    }
}
