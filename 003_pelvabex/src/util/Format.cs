/*
 * Declares a formatter that turns an object into a string.
 */
namespace pelvabex.util {
    public interface Format {
        string parseObject(object obj);
    }
}
