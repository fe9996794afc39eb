/*
 * Declares a runnable that takes one object parameter.
 */
namespace pelvabex.util {
    public interface RunnableWithParams {
        void run(object param);
    }
}
