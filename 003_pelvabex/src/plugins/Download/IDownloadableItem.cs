/*
 * Declares a downloadable item with a name, a description, a local URL and a download that reports
 * progress.
 */
namespace pelvabex.plugins.Download {
    public interface IDownloadableItem {
        string getLocalUrl();
        string getName();
        string getDescription();
        void download(pelvabex.io.ProgressListener progress);
    }
}
