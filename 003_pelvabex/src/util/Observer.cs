/*
 * Declares an observer that is updated with its observable and an argument object.
 */
namespace pelvabex.util {
    public interface Observer {
        void update(Observable o, object arg);
    }
}
