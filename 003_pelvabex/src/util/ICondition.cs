/*
 * Declares a test on an item of a reference type T.
 */
namespace pelvabex.util {
    public interface ICondition<T> where T : class {
        bool isTaken(T item);
    }
}
