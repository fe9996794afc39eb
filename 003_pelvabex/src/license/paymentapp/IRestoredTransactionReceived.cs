/*
 * Declares the callback that receives the results of a transaction restore.
 */
namespace pelvabex.license.paymentapp {
    public interface IRestoredTransactionReceived {
        void OnTransactionRestored(AppPaymentResult[] restoredTransactions);
    }
}
