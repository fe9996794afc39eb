/*
 * Declares the callback that receives the outcome of a payment.
 */
namespace pelvabex.license.paymentapp {
    public interface IPaymentFinished {
        void OnPaymentFinished(AppPaymentResult paymentStatus);
    }
}
