/*
 * Declares a listener that is told the name of a changed property.
 */
namespace pelvabex.util {
    public interface IPropertyListener {
        void propertyChanged(string name);
    }
}
