/*
 * Declares a named provider that lists downloadable items.
 */
namespace pelvabex.plugins.Download {
    public interface IDownloadableItemProvider {
        string getName();
        IDownloadableItem[] getDownloadableItems();
    }
}
