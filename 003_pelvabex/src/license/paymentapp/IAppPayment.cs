/*
 * Declares an in-app payment provider with support checks, payment start, product info queries and
 * transaction restore.
 */
namespace pelvabex.license.paymentapp {
    public interface IAppPayment {
        AppPaymentProviderId getPaymentProviderId();
        bool isBillingSupported();
        void startPayment(AppPaymentRequest paymentRequest);
        /// <summary>
        /// Product infos arrive through the callback passed in, not as a return value.
        /// </summary>
        void requestProductInfos(string[] productIds, IProductInfoReceived infoReceivedCb);
        bool isRestoreSupported();
        void startRestoreTransactions(IRestoredTransactionReceived transactionRestored);
    }
}
