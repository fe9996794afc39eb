/*
 * Declares a runnable that also has a finish call.
 */
namespace pelvabex.util {
    public interface CallbackRunnable : java.lang.Runnable {
        void finish();
    }
}
