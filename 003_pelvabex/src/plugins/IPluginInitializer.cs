/*
 * Declares a named plugin initializer with a request to initialize.
 */
namespace pelvabex.plugins {
    public interface IPluginInitializer {
        void requestInitPlugin();
        string getName();
    }
}
