using System.Threading;
using pelvabex.license.product;
using Tests.Gui;
using Xunit;

namespace Tests.License
{
    [Collection("JavaMeRoot")]
    public class ProductListTests
    {
        /// <summary>
        /// Details of a product run as a manual task: with no shop to ask for prices, the task goes
        /// on by itself and opens the detail view, without a price.
        /// </summary>
        [Fact]
        public void ProductDetailsOpenWithoutAShop()
        {
            GuiFixture.Master();
            var list = new ProductList();
            var product = new Product(null, "tyrol", "Tyrol", "", null, null, null);
            list.mProducts = new[] { product };
            list.showProductDetails(product);
            for (int i = 0; i < 100 && list.mProductDetailView == null; i++)
                Thread.Sleep(100);
            Assert.NotNull(list.mProductDetailView);
            Assert.Null(product.mPaymentProduct);
        }
    }
}
