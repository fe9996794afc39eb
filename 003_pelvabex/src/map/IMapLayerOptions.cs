/*
 * Declares an options source that returns an array of app commands.
 */
namespace pelvabex.map {
    public interface IMapLayerOptions {
        pelvabex.apps.common.IAppCommand[] getOperations();
    }
}
