/*
 * Declares a callback reporting a restored license by content id, short group id and error text.
 */
namespace pelvabex.license {
    public interface ILicenseForRestoredPaymentTransactionReceived {
        void OnLicenseForRestoredPaymentTransactionReceived(string contentId, string groupIdShort, string errorInfo);
    }
}
