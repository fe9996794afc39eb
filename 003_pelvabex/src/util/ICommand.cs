/*
 * Declares a command with a single parameterless execute call.
 */
namespace pelvabex.util {
    public interface ICommand {
        void execute();
    }
}
