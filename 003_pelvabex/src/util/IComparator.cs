/*
 * Declares an ordering of two objects that returns an int result.
 */
namespace pelvabex.util {
    public interface IComparator {
        int compare(object o1, object o2);
    }
}
