namespace pelvabex.license.product
{
    /// <summary>Settings of the product list.</summary>
    public class ProductListConfig : java.lang.ObjectJava
    {
        /// <summary>ask "buy product ... ?" before a payment starts</summary>
        public static bool AskBeforeStartingPayment = true;
    }
}
