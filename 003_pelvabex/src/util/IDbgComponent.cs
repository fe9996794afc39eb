/*
 * Declares a debug hook that sets a named property to an object value.
 */
namespace pelvabex.util {
    public interface IDbgComponent {
        void dbgSetProperty(string property_name, object property_value);
    }
}
