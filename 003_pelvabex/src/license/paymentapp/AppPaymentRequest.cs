/*
 * Carries the data of one in-app payment request: product id, completion callback, provider,
 * transaction id and request number. verifyRequest checks only the product id and the callback,
 * which are also the only fields the constructor sets.
 */
namespace pelvabex.license.paymentapp {
    using java.lang;

    public class AppPaymentRequest : ObjectJava {
        public string mProductId;

        public IPaymentFinished mPaymentFinished;

        public IAppPayment mPaymentProvider;

        public string mTransactionId;

        public int mRequestNr;

        public virtual void verifyRequest() {
            if (mPaymentFinished == null) {
                // These are thrown as a plain System.Exception, so callers catching a narrower
                // type will not see them.
                throw new System.Exception("AppPaymentRequest.mPaymentFinished must not be null!");
            }
            if (mProductId == null) {
                throw new System.Exception("AppPaymentRequest.mProductId must not be null!");
            }
        }

        public AppPaymentRequest(string productId, IPaymentFinished paymentFinishd) {
            this.mProductId = productId;
            this.mPaymentFinished = paymentFinishd;
        }
    }
}
