/*
 * Declares a dialog shown with a hashtable of input and a completion callback.
 */
namespace pelvabex.license.payment {
    public interface IDialog {
        void show(IDialogFinished finishedCallback, pelvabex.util.MyHashtable hash);
    }
}
