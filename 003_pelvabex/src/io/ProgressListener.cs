/*
 * Declares a receiver of progress updates given as an int percentage.
 */
namespace pelvabex.io {
    public interface ProgressListener {
        void onStatusChanged(int percent);
    }
}
