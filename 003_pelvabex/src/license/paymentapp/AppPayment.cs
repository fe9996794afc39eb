/*
 * Provides the desktop payment provider, which charges nothing in-app. requestProductInfos
 * downloads a line-based product list from the shop. It parses each line into a product with a
 * shop database id, model id and price with 20% added, caches the products and hands them to the
 * callback. startPayment then finds the requested product and opens its shop page in the default
 * browser. It always reports a failed result to the request's callback, and it throws if the
 * product list was not loaded first. Restoring purchases is not supported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Linq;
using System.Net;

namespace pelvabex.license.paymentapp
{
    public class AppPayment : IAppPayment
    {
        /// <summary>
        /// Static cache shared by all instances; set only by requestProductInfos when a callback is
        /// given.
        /// </summary>
        private static AppPaymentProductDesktop[] Products = default(AppPaymentProductDesktop[]);

        /// <summary>
        /// Adds the shop database id, which startPayment puts into the product page URL.
        /// </summary>
        private class AppPaymentProductDesktop : AppPaymentProduct
        {
            public int mProductDatabaseId { get; set; }

            public AppPaymentProductDesktop(int databaseId, string id, string price, string title, string description)
                : base(id, price, title, description)
            {
                mProductDatabaseId = databaseId;
            }

            public override string ToString()
            {
                return mProductId + " / " + mPrice + " / " + mProductDatabaseId;
            }
        }

        #region IAppPayment Members

        public AppPaymentProviderId getPaymentProviderId()
        {
            return AppPaymentProviderId.Shop;
        }

        public bool isBillingSupported()
        {
            return true;
        }

        public void startPayment(AppPaymentRequest paymentRequest)
        {
            paymentRequest.mPaymentProvider = this;
            try
            {
                // Precondition: requestProductInfos must have run with a non-null callback,
                // otherwise the cache is still null.
                if (Products == null)
                {
                    throw new System.Exception("Bitte vorher \"requestProductInfos\" ausführen!");
                }

                AppPaymentProductDesktop pr = Products.FirstOrDefault(prod => prod.mProductId == paymentRequest.mProductId);
                if (pr != null)
                {
                    string url = "http://shop.example/shop3/product_info.php?products_id=" + pr.mProductDatabaseId;
                    System.Diagnostics.Process.Start(url);
                }
                else
                {
                    throw new System.Exception("Unbekanntes Produkt \"" + paymentRequest.mProductId + "\"!");
                }
            } finally {
                // Runs after the browser is opened and also when an exception was thrown, so the
                // caller is always notified; any exception still propagates after this callback.
                paymentRequest.mPaymentFinished.OnPaymentFinished(AppPaymentResult.createAppPaymentResultFailed(this, "", "HiddenError"));
            }
        }

        /// <summary>
        /// Downloads and parses synchronously on the calling thread; network, missing-key and
        /// number-format errors propagate. With a null callback the list is fetched and parsed but
        /// neither cached nor delivered.
        /// </summary>
        public void requestProductInfos(string[] productIds, IProductInfoReceived infoReceivedCb)
        {
            const string dataUrl = "http://shop.example/shop3/product_list.php";
            DateTime timeBegin = DateTime.Now;

            var lines = getLinesFromUrl(dataUrl);
            AppPaymentProductDesktop[] products = lines.Select(line => str2product(line)).ToArray();

            if (infoReceivedCb != null)
            {
                // Pads the call to at least two seconds: if download and parsing took 500 ms it
                // sleeps 1500 ms; if they took 3 s it does not sleep.
                double timeDiffMs = (TimeSpan.FromSeconds(2) - (DateTime.Now - timeBegin)).TotalMilliseconds;
                if (timeDiffMs > 0)
                {
                    Thread.Sleep((int)timeDiffMs);
                }

                Products = products;

                infoReceivedCb.OnProductInfosReceived(products);
            }
        }

        /// <summary>
        /// A line holds key=value pairs separated by ';', e.g.
        /// "products_id=7;products_model=ABC;products_price=10.00" gives id 7, product id "ABC" and
        /// price "12.00 EUR". A repeated key makes Dictionary.Add throw, a missing required key
        /// throws KeyNotFoundException, and a value containing '=' keeps only its text before the
        /// second '='.
        /// </summary>
        private static AppPaymentProductDesktop str2product(string line)
        {
            string[] pairstrs = line.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> pairs = new Dictionary<string, string>();

            foreach (string pairstr in pairstrs)
            {
                string[] keyval = pairstr.Split(new char[] {'='});
                if (keyval.Length >= 2)
                {
                    string key = keyval[0];
                    string val = keyval[1];
                    pairs.Add(key, val);
                }
            }

            AppPaymentProductDesktop ret = new AppPaymentProductDesktop(Convert.ToInt32(pairs["products_id"]), pairs["products_model"], convertPrices(pairs["products_price"]), "", "");
            return ret;
        }

        /// <summary>
        /// insert [20% taxes]
        /// </summary>
        private static string convertPrices(string priceStr)
        {
            var price = Convert.ToDouble(priceStr.Replace('.', getDecimalSeparator()));

            price = Math.Round(price * 1.2, 2);
            
            return string.Format("{0:0.00}", price).Replace(getDecimalSeparator(), '.') + " EUR";
        }

        /// <summary>
        /// Formats 0.5 in the current culture; index 1 is the separator, as in "0.5" or "0,5".
        /// </summary>
        private static char getDecimalSeparator()
        {
            string strCheck1 = Convert.ToString(0.5);
            return strCheck1[1];
        }

        /// <summary>
        /// Loads the whole body into memory and then splits it into lines with StreamReader; an
        /// empty body yields an empty list and thus no products.
        /// </summary>
        private static List<string> getLinesFromUrl(string dataUrl)
        {
            var ret = new List<string>();

            using (var wc = new WebClient())
            {
                var json = wc.DownloadData(dataUrl);
                var mstrm = new MemoryStream(json, false);

                using (var reader = new StreamReader(mstrm))
                {
                    for (;;)
                    {
                        var line = reader.ReadLine();
                        if (line == null)
                        {
                            break;
                        }

                        ret.Add(line);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Restore is not offered, and startRestoreTransactions never calls its callback.
        /// </summary>
        public bool isRestoreSupported()
        {
            return false;
        }

        public void startRestoreTransactions(IRestoredTransactionReceived transactionRestored)
        {
        }

        #endregion
    }
}
