/*
 * Declares a source of a movement type given as an int.
 */
namespace pelvabex.statistic.helper {
    public interface IMovementType {
        int getMovementType();
    }
}
