/*
 * Declares the callback passed to a dialog, receiving its final state and result table.
 */
namespace pelvabex.license.payment {
    public interface IDialogFinished {
        void onDialogFinished(int finished_state, pelvabex.util.MyHashtable result);
    }
}
