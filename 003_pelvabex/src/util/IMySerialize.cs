/*
 * Declares conversion of an object to and from a string.
 */
namespace pelvabex.util {
    public interface IMySerialize {
        string toString();
        void fromString(string str);
    }
}
