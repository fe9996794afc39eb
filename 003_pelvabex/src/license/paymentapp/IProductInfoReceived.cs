/*
 * Declares the callback that receives product infos requested from a payment provider.
 */
namespace pelvabex.license.paymentapp {
    public interface IProductInfoReceived {
        void OnProductInfosReceived(AppPaymentProduct[] products);
    }
}
