/*
 * Declares a comparison of this object with another that returns an int.
 */
namespace pelvabex.util {
    public interface ICompareable {
        int compareTo(object o);
    }
}
