/*
 * Holds one purchasable product: the constructor copies id, price, title and description into
 * public fields unchecked, with price kept as display text.
 */
using java.lang;

namespace pelvabex.license.paymentapp
{
    public class AppPaymentProduct : ObjectJava
    {
        #region C'tors

        public AppPaymentProduct(string id, string price, string title, string description)
        {
            mProductId = id;
            mPrice = price;
            mTitle = title;
            mDescription = description;
        }

        #endregion

        public string mProductId;
        public string mPrice;
        public string mTitle;
        public string mDescription;
    }
}
