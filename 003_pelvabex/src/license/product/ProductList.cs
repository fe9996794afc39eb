/*
 * Shows the product catalogue as a list screen and drives three flows from it. show saves the
 * screen to return to, displays a loading ticker and runs LoadProductsTask. That task's init fills
 * mProducts from ProductManager, and its show rebuilds the list items in the same order, so a
 * selected index maps straight into mProducts. Choosing details runs ProductDetailsTask, which may
 * first fetch store product infos for the whole catalogue. Restoring purchases collects one
 * license reply per restored transaction in a shared Vector; once all have arrived, it shows a
 * success and error summary before returning to the previous screen.
 */
namespace pelvabex.license.product {
    using System;
    using onyx;
    using onyx.microedition.lcdui;
    using java;
    using javax.microedition;
    using javax.microedition.lcdui;
    using pelvabex.apps.common;
    using pelvabex.gui;
    using pelvabex.lang;
    using pelvabex.license.paymentapp;
    using pelvabex.location;
    using pelvabex.util;
    using Vector = java.util.Vector;
    
    public class ProductList : RichList, CommandListener {
        /// <summary>
        /// Filled by LoadProductsTask.init and read by commandAction. List item i is built from
        /// mProducts[i], so the two must change together.
        /// </summary>
        public Product[] mProducts;

        /// <summary>
        /// The screen that was current when show ran. Both the back command and the restore summary
        /// return to it.
        /// </summary>
        public Displayable mPrevious;

        /// <summary>
        /// Set by show. commandAction uses it for the license-code dialog, so that command relies
        /// on show having run first.
        /// </summary>
        public ILicenseManager mLicMgr;

        public ProductDetailView mProductDetailView;

        public static Command CommandDetails = new Command(StringTable.mProductDetails, 
                Command.HELP, 1);

        public static Command CommandRestoreLicenses = new Command(
                StringTable.mReactivateProduct, 
                Command.SCREEN, 1);

        public static Command CommandEnterLicenseCode = new Command(
                StringTable.mLicenceActivate, 
                Command.SCREEN, 2);

        /// <summary>
        /// The restore command is added only when the payment provider reports restore support. The
        /// details command is set as the select command, so picking an item sends it to
        /// commandAction.
        /// </summary>
        public ProductList() : 
                base(StringTable.mProducts, 1) {
            this.addCommand(GuiMaster.BACK_CMD);
            if (AppPaymentManager.getPayment().isRestoreSupported()) {
                this.addCommand(ProductList.CommandRestoreLicenses);
            }
            this.addCommand(ProductList.CommandEnterLicenseCode);
            this.setSelectCommand(ProductList.CommandDetails);
            this.setCommandListener(this);
        }

        /// <summary>
        /// Shows every product, unsorted and unfiltered, since no content ids are given.
        /// </summary>
        public virtual void show(ILicenseManager licMgr) {
           this.show(licMgr, null);
        }

        /// <summary>
        /// The ticker stays up until ProductDetailsTask.show clears it. If starting the task
        /// throws, the stack trace is printed and the ticker is left in place.
        /// </summary>
        public virtual void showProductDetails(Product product) {
            try {
                this.setTicker(new Ticker(StringTable.mLoadProductInfo));
                Executor.exec(new ProductDetailsTask(UITask.ManualNext, product, this, this));
            } catch (System.Exception e) {
                e.printStackTrace();
            }
        }

        /// <summary>
        /// Opens the detail view for one product. init either calls manualNext at once or leaves
        /// that call to ProductInfoReceiver, which makes it after store product infos arrive. show
        /// then clears the ticker and displays the view.
        /// </summary>
        public class ProductDetailsTask : UITask {
            private Product product;

            private ProductList productList;

            private ProductList owner;

            public ProductDetailsTask(Product product, ProductList productList, ProductList owner) {
                this.product = product;
                this.productList = productList;
                this.owner = owner;
            }

            /// <summary>
            /// showProductDetails uses this overload with UITask.ManualNext and passes the list
            /// itself as both productList and owner.
            /// </summary>
            public ProductDetailsTask(bool manualNext, Product product, ProductList productList, ProductList owner) : base(manualNext) {
                this.product = product;
                this.productList = productList;
                this.owner = owner;
            }

            public override void init() {
                // Infos are fetched only when this product has no payment product yet and billing
                // is supported. In every other case init calls manualNext straight away.
                if (product.mPaymentProduct==null) {
                    if (AppPaymentManager.getPayment().isBillingSupported()) {
                        // Asks for infos for every product in the list, not only the chosen one,
                        // so one reply fills the payment data of the whole catalogue.
                        AppPaymentManager.getPayment().requestProductInfos(
                                ProductManager.toProductIdsArray(owner.mProducts),
                                new ProductInfoReceiver(owner, this));
                    } else {
                        manualNext();
                    }
                } else {
                    manualNext();
                }
            }

            public override void show() {
                ((Displayable) owner).setTicker(null);
                try {
                    productList.mProductDetailView = new ProductDetailView(productList, product);
                    // The view is stored in mProductDetailView as well as made current.
                    GuiMaster.getDefaultDisplay().setCurrent(productList.mProductDetailView);
                } catch (System.Exception e) {
                    Log.logError("Error displaying product details.", e);
                }
            }

            public class ProductInfoReceiver : IProductInfoReceived {
                private ProductList owner;

                private ProductDetailsTask task;

                public ProductInfoReceiver(ProductList owner, ProductDetailsTask task) {
                    this.owner = owner;
                    this.task = task;
                }

                /// <summary>
                /// A null reply skips the merge but still calls manualNext, so the detail view
                /// appears even without store data. The chosen product is an element of
                /// owner.mProducts, so the merge updates the same object the task holds.
                /// </summary>
                public virtual void OnProductInfosReceived(
                        AppPaymentProduct[] productInfos) {
                    if (productInfos!=null) {
                        ProductList.mergeProductInfos(owner.mProducts, productInfos);
                    }
                    task.manualNext();
                }
            }
        }


        /// <summary>
        /// The location is looked up only when content ids are given, and a failed lookup is logged
        /// and passed on as null. The list is made current before loading starts, so its ticker is
        /// visible while LoadProductsTask runs.
        /// </summary>
        public virtual void show(ILicenseManager licMgr, ContentId[] contentIds) {
            this.mLicMgr = licMgr;
            this.mPrevious = GuiMaster.getDefaultDisplay().getCurrent();

            this.setTicker(new Ticker(StringTable.mLoadProductInfo));

            GuiMaster.getDefaultDisplay().setCurrent(this);

            Coordinate currentLocation = null;
            if (contentIds != null && contentIds.Length > 0) {
                try {
                    currentLocation = Application.getInstance().getMap().getLocation();
                } catch (System.Exception e) {
                    Log.logErrorNoUi("Get currentLocation failed!", e);
                }
            }

            Coordinate currentLocationFinal = currentLocation;

            Executor.exec(new LoadProductsTask(contentIds, currentLocationFinal, licMgr, this));
        }

        /// <summary>
        /// Loads products in init and rebuilds the list in show. It is created without a
        /// manual-next flag, unlike the other tasks here.
        /// </summary>
        public class LoadProductsTask : UITask {
            private ContentId[] contentIds;

            private Coordinate currentLocationFinal;

            private ILicenseManager licMgr;

            private ProductList owner;

            public LoadProductsTask(ContentId[] contentIds, Coordinate currentLocationFinal, ILicenseManager licMgr, ProductList owner) {
                this.contentIds = contentIds;
                this.currentLocationFinal = currentLocationFinal;
                this.licMgr = licMgr;
                this.owner = owner;
            }

            public LoadProductsTask(bool manualNext, ContentId[] contentIds, Coordinate currentLocationFinal, ILicenseManager licMgr, ProductList owner) : base(manualNext) {
                this.contentIds = contentIds;
                this.currentLocationFinal = currentLocationFinal;
                this.licMgr = licMgr;
                this.owner = owner;
            }

            public override void init() {
                // The product list is refreshed first, and license data is applied only when a
                // license manager is present, both before the products are read out.
                ProductManager.me().updateProductList();
                if (licMgr != null) {
                    ProductManager.me().updateLicenseInfoInProducts(licMgr);
                }
                owner.mProducts = ProductManager.me().getProducts();
                // With content ids, the array is replaced by the result of sortAndFilterProducts,
                // using the location captured by show.
                if (contentIds != null && contentIds.Length > 0) {
                    owner.mProducts = ProductManager.sortAndFilterProducts(
                            owner.mProducts, contentIds, currentLocationFinal, false);
                }
            }

            public override void show() {
                // Clears the list, then appends one item per product in array order, keeping list
                // indices aligned with mProducts. A null array leaves the list empty.
                owner.deleteAll();
                if (owner.mProducts != null) {
                    for (int i = 0; i < owner.mProducts.Length; i++) {
                        owner.appendEx(ProductList.product2ListItem(owner.mProducts[i]));
                    }
                }
                // mErr is inherited from UITask. An error is logged here, and the list still shows
                // whatever mProducts holds.
                if (mErr!=null) {
                    Log.logError("Error retrieving product-information.", mErr);
                }
                ((Displayable) owner).setTicker(null);
            }
        }

        /// <summary>
        /// Back, restore and license-code commands are handled first; any other command needs a
        /// valid selection. Any exception ends the handling silently.
        /// </summary>
        public virtual void commandAction(Command c, Displayable d) {
            try {
                if (c == GuiMaster.BACK_CMD) {
                    GuiMaster.getDefaultDisplay().setCurrent(this.mPrevious);
                } else if (c == CommandRestoreLicenses) {
                    this.restorePaymentTransactions();
                } else if (c == ProductList.CommandEnterLicenseCode) {
                    this.mLicMgr.showLicDialog();
                } else {
                    int index = this.getSelectedIndex();
                    // A negative index, or one past the end of mProducts, is logged and ignored. A
                    // null mProducts throws here and ends in the catch below.
                    if (index < 0 || index >= this.mProducts.Length) {
                        Log.logError("No product selected! (" + index + ")");
                        return;
                    }

                    Product p = this.mProducts[index];
                    // Separator rows stand for no real product and their items carry no commands,
                    // so selecting one does nothing.
                    bool itemIsSeparator = p is ProductSeparator;
                    if (itemIsSeparator) {
                        return;
                    }
                    if (c == ProductList.CommandDetails) {
                        this.showProductDetails(p);
                    }
                }
            } catch (System.Exception) {
            }
        }

        /// <summary>
        /// Each restore gets a fresh Vector, shared by the restore task and every license receiver
        /// it creates. The ticker stays until the summary is shown.
        /// </summary>
        public virtual void restorePaymentTransactions() {
            this.setTicker(new Ticker(StringTable.mReactivateProduct 
                    + "..."));
            Vector licensesGot = new Vector();

            AppPaymentManager.getPayment().startRestoreTransactions(new RestoredTransactionReceiver(licensesGot, this, this));
        }

        /// <summary>
        /// Receives the restored transactions from the payment provider and hands them to
        /// RestoreLicensesTask, which runs with UITask.ManualNext.
        /// </summary>
        public class RestoredTransactionReceiver : IRestoredTransactionReceived {
            private Vector licensesGot;

            private ProductList productList;

            private ProductList owner;

            public RestoredTransactionReceiver(Vector licensesGot, ProductList productList, ProductList owner) {
                this.licensesGot = licensesGot;
                this.productList = productList;
                this.owner = owner;
            }

            public virtual void OnTransactionRestored(AppPaymentResult[] restoredTransactions) {
                Executor.exec(new RestoreLicensesTask(UITask.ManualNext, licensesGot, restoredTransactions, productList, owner));
            }

            /// <summary>
            /// For each restored transaction, init asks LicenseManager for a license. show
            /// summarises the replies once manualNext has been called for the last one.
            /// </summary>
            public class RestoreLicensesTask : UITask {
                private Vector licensesGot;

                private AppPaymentResult[] restoredTransactions;

                private ProductList productList;

                private ProductList owner;

                public RestoreLicensesTask(Vector licensesGot, AppPaymentResult[] restoredTransactions, ProductList productList, ProductList owner) {
                    this.licensesGot = licensesGot;
                    this.restoredTransactions = restoredTransactions;
                    this.productList = productList;
                    this.owner = owner;
                }

                public RestoreLicensesTask(bool partiallyDetached, Vector licensesGot, AppPaymentResult[] restoredTransactions, ProductList productList, ProductList owner) : base(partiallyDetached) {
                    this.licensesGot = licensesGot;
                    this.restoredTransactions = restoredTransactions;
                    this.productList = productList;
                    this.owner = owner;
                }

                public class RestoredLicenseReceiver : ILicenseForRestoredPaymentTransactionReceived {
                    private Vector licensesGot;

                    private AppPaymentResult[] restoredTransactions;

                    private RestoreLicensesTask task;

                    public RestoredLicenseReceiver(Vector licensesGot, AppPaymentResult[] restoredTransactions, RestoreLicensesTask task) {
                        this.licensesGot = licensesGot;
                        this.restoredTransactions = restoredTransactions;
                        this.task = task;
                    }

                    /// <summary>
                    /// Each reply is stored as {contentId, groupIdShort, errorInfo}, and a null
                    /// errorInfo marks success. The Vector is shared, so the count covers replies
                    /// for all transactions. Example: with 3 transactions, manualNext is called on
                    /// the third reply, whichever transaction it belongs to.
                    /// </summary>
                    public virtual void OnLicenseForRestoredPaymentTransactionReceived(
                            string contentId, string groupIdShort, string errorInfo) {
                        licensesGot.addElement(new string[] {
                                contentId, groupIdShort, errorInfo}
                        );
                        if (licensesGot.size() >= restoredTransactions.Length) {
                            task.manualNext();
                        }
                    }
                }

                public override void init() {
                    int n = restoredTransactions.Length;
                    // An empty result stops init with an exception before any license is
                    // requested.
                    if (n <= 0) {
                        throw new System.Exception("No transaction has been found!");
                    }
                    java.lang.StringBuffer ids = new java.lang.StringBuffer();
                    // The ids are joined with ", " for the log entry. A new receiver is created
                    // per transaction, but all share licensesGot, restoredTransactions and this
                    // task.
                    for (int i = 0; i < n; i++) {
                        if (ids.Length()!=0) {
                            ids.append(", ");
                        }
                        ids.append(restoredTransactions[i].mTransactionId);
                        LicenseManager.me().requestLicenseForRestoredPaymentTransaction(
                                restoredTransactions[i], new RestoredLicenseReceiver(
                                        licensesGot, restoredTransactions, this));
                    }
                    // The log entry is written once all requests have been issued, without waiting
                    // for replies.
                    LicenseMessages.storeMessage("RestoredTransaction: " + ids);
                }

                public class BackToPreviousListener : CommandListener {
                    private ProductList productList;

                    public BackToPreviousListener(ProductList productList) {
                        this.productList = productList;
                    }

                    public virtual void commandAction(Command c, Displayable d) {
                        GuiMaster.getDefaultDisplay().setCurrent(productList.mPrevious);
                    }
                }

                /// <summary>
                /// Switches back to the previous screen first, then builds the summary, counting
                /// successes and errors separately.
                /// </summary>
                public override void show() {
                    ((Displayable) owner).setTicker(null);
                    try {
                        GuiMaster.getDefaultDisplay().setCurrent(productList.mPrevious);
                        var messageErrors = new System.Text.StringBuilder();
                        var messageSuccess = new System.Text.StringBuilder();
                        var countAll = 0;
                        var countAllSuccess = 0;

                        for (var i = 0; i < licensesGot.size(); i++) {
                            var ids = (string[]) licensesGot.elementAt(i);
                            var contentId = ids[0];
                            var productname = ProductManager.me().getInfoStringFromContentId(contentId);
                            var groupIdShort = ids[1];
                            var errorInfo = ids[2];
                            if (errorInfo == null) {
                                countAllSuccess++;
                                // A success whose product name is empty is counted but not listed.
                                if ((productname ?? "").Length > 0) {
                                    messageSuccess.Append('\"').Append(productname).Append(
                                            "\" (Code: ");
                                    messageSuccess.Append(groupIdShort)
                                            .Append(")");
                                    messageSuccess.Append('\n');
                                }
                            } else {
                                countAll++;
                                // An error without a product name is labelled with the error count
                                // so far. For example, if the second error has no name, it is
                                // shown as "2".
                                if ((productname ?? "").Length == 0) {
                                    productname = countAll.ToString();
                                }
                                messageErrors.Append('\"').Append(productname).Append(
                                        "\" ").Append('\n');
                                messageErrors.Append(errorInfo).Append(
                                        "\n\n");
                            }
                        }
                        var message = new System.Text.StringBuilder();
                        // Each section appears only when its count is above zero, so with no
                        // replies the alert body is empty.
                        if (countAllSuccess > 0) {
                            message.Append(ProductList.getTransaktionenSuccessString(countAllSuccess) + ":\n");
                            message.Append(messageSuccess);
                            message.Append("\n");
                        }
                        if (countAll > 0) {
                            message.Append(ProductList.getTransaktionenErrorString(countAll) + ":\n");
                            message.Append(messageErrors);
                        }
                        // Any command on the alert returns to the screen saved by show, the same
                        // one already made current above.
                        AlertBox.showOK(StringTable.mInformation, message.ToString(), new BackToPreviousListener(productList));
                    } catch (System.Exception e) {
                        Log.logError("Error displaying product details!", e);
                    }
                }
            }
        }

        /// <summary>
        /// Counts of 0 and 1 use the singular wording. For example, 3 gives "3 " +
        /// mProductTransactions + " " + mProductTransSuccess.
        /// </summary>
        public static string getTransaktionenSuccessString(int successCount) {
            if (successCount <= 1) {
                return successCount + " " + StringTable.mProductTransaction + " "
                        + StringTable.mProductTransSuccess;
            }
            return successCount + " " + StringTable.mProductTransactions + " "
                    + StringTable.mProductTransSuccess;
        }

        public static string getTransaktionenErrorString(int errorCount) {
            if (errorCount <= 1) {
                return errorCount + " " + StringTable.mProductTransaction + " "
                        + StringTable.mProductTransNoSuccess;
            }
            return errorCount + " " + StringTable.mProductTransactions + " "
                    + StringTable.mProductTransNoSuccess;
        }

        /// <summary>
        /// Indexes the store infos by mProductId, so with duplicate ids the later info wins. Every
        /// product with an in-app id gets the matching info, or null when none matches, replacing
        /// any earlier value. Products without an id are left as they are.
        /// </summary>
        public static void mergeProductInfos(Product[] products, AppPaymentProduct[] productInfos) {
            var hashtable = new java.util.Hashtable();
            for (var i1 = 0; i1 < productInfos.Length; i1++) {
                hashtable.put(productInfos[i1].mProductId, productInfos[i1]);
            }
            for (var i2 = 0; i2 < products.Length; i2++) {
                string s = products[i2].mInAppPaymentProductId;
                if (s != null) {
                    products[i2].mPaymentProduct = (AppPaymentProduct) hashtable.get(products[i2].mInAppPaymentProductId);
                }
            }
        }

        public static ListItem product2ListItem(Product product) {
            ListItem item = null;
            // Separators become an item with the name only: no icon, empty text and no commands.
            if (product is ProductSeparator) {
                item = new ListItem(product.mName, null, "");

            } else {
                // The icon depends only on whether a license object is present.
                var icon = Icons.getIcon(product.mLicense == null ? "e_lock.png" : "ae_lock.png");
                var dateStr = "";
                try {
                    if (product.mLicense != null) {
                        var endTime = product.mLicense.getEndTime();
                        // endTime is passed to java.util.Date as milliseconds, and zero or
                        // negative values show no end date. A failure here is logged, and the item
                        // is still built without the date.
                        if (endTime > 0) {
                            var date = new java.util.Date(endTime);
                            dateStr = "\n" + StringTable.mLicenseValidUntil + " " + DateHelper.date2string(date);
                        }
                    }
                } catch (System.Exception ee) {
                    Log.logErrorNoUi("EndDate Parsing", ee);
                }
                item = new ListItem(product.mName, icon, product.mDescription + dateStr);
                item.mCommands = new Command[] { ProductList.CommandDetails};

            }
            return item;

        }
    }
}
