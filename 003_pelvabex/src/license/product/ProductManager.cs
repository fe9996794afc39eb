namespace pelvabex.license.product {
  using StringHelper = pelvabex.util.StringHelper;
  using Coordinate = pelvabex.location.Coordinate;
  using StringTable = pelvabex.lang.StringTable;
  using Vector = java.util.Vector;

  /// <summary>
  /// The products that can be bought, with the licences the licence manager holds for them. The
  /// in-app payment id of a product is its content id in hex.
  /// </summary>
  public class ProductManager : java.lang.ObjectJava {
    public static ProductManager mInstance;

    public Product[] mProducts;

    public static ProductManager me() {
      lock (typeof(ProductManager)) {
        if (mInstance == null) {
          mInstance = new ProductManager();
        }
        return mInstance;
      }
    }

    public ProductManager() {
      updateProductList();
    }

    /// <summary>
    /// Builds the product list anew, so licence infos set earlier are gone until
    /// updateLicenseInfoInProducts runs again.
    /// </summary>
    public virtual void updateProductList() {
      Product[] products = new Product[] {
        createProduct(ILicenseManagerImpl.SwissMapNw, StringTable.mProduct_SwissMap_NW, StringTable.mProduct_SwissMap_NW_Info),
        createProduct(ILicenseManagerImpl.SwissMapNe, StringTable.mProduct_SwissMap_NE, StringTable.mProduct_SwissMap_NE_Info),
        createProduct(ILicenseManagerImpl.SwissMapSe, StringTable.mProduct_SwissMap_SE, StringTable.mProduct_SwissMap_SE_Info),
        createProduct(ILicenseManagerImpl.SwissMapSw, StringTable.mProduct_SwissMap_SW, StringTable.mProduct_SwissMap_SW_Info)
      };
      lock (this) {
        mProducts = products;
      }
    }

    public static Product createProduct(ContentIdAndStatus contentId, string name, string description) {
      return new Product(contentId, StringHelper.bytes2hex(contentId.mContentId), name, description, "", null, null);
    }

    public virtual Product[] getProducts() {
      lock (this) {
        return mProducts;
      }
    }

    /// <summary>
    /// Sets each product's licence to the valid licence of its content and box, or null when there
    /// is none.
    /// </summary>
    public virtual void updateLicenseInfoInProducts(ILicenseManager licMgr) {
      Product[] products = getProducts();
      for (int i = 0; i < products.Length; i++) {
        Product p = products[i];
        p.mLicense = null;
        if (p is ProductSeparator || p.mReferencedContentId == null) {
          continue;
        }
        ILicense[] lics = licMgr.findLicenseMulti(p.mReferencedContentId);
        if (lics == null) {
          continue;
        }
        string id = p.getUniqueNaturalId(Product.IncludeBoundingBox);
        for (int j = 0; j < lics.Length; j++) {
          if (id.Equals(Product.getUniqueNaturalIdForLicense(lics[j]))) {
            p.mLicense = lics[j];
            break;
          }
        }
      }
    }

    public virtual Product findProductByProductId(string productId) {
      Product[] products = getProducts();
      for (int i = 0; i < products.Length; i++) {
        if (productId != null && productId.Equals(products[i].mInAppPaymentProductId)) {
          return products[i];
        }
      }
      return null;
    }

    /// <summary>the content id (hex) of the product with this in-app payment id, or null</summary>
    public virtual string getContentIdForProductId(string productId) {
      Product p = findProductByProductId(productId);
      if (p == null || p.mContentId == null) {
        return null;
      }
      return StringHelper.bytes2hex(p.mContentId);
    }

    /// <summary>the name of the product for this content id (hex), or null</summary>
    public virtual string getInfoStringFromContentId(string contentId) {
      Product[] products = getProducts();
      for (int i = 0; i < products.Length; i++) {
        if (contentId != null && products[i].mContentId != null
            && System.StringEx.equalsIgnoreCase(contentId, StringHelper.bytes2hex(products[i].mContentId))) {
          return products[i].mName;
        }
      }
      return null;
    }

    public virtual void showProductList(ILicenseManager licMgr, ContentId[] contentIds) {
      new ProductList().show(licMgr, contentIds);
    }

    /// <summary>the in-app payment ids of the products that have one</summary>
    public static string[] toProductIdsArray(Product[] products) {
      Vector v = new Vector();
      for (int i = 0; products != null && i < products.Length; i++) {
        if (products[i].mInAppPaymentProductId != null) {
          v.addElement(products[i].mInAppPaymentProductId);
        }
      }
      string[] ids = new string[v.size()];
      for (int i = 0; i < ids.Length; i++) {
        ids[i] = (string)v.elementAt(i);
      }
      return ids;
    }

    /// <summary>
    /// The products for the given contents; products already licensed are left out unless
    /// keepLicensed. Products whose box holds the location come first, otherwise the order stays.
    /// </summary>
    public static Product[] sortAndFilterProducts(Product[] products, ContentId[] contentIds, Coordinate location, bool keepLicensed) {
      Vector inside = new Vector();
      Vector outside = new Vector();
      for (int i = 0; i < products.Length; i++) {
        Product p = products[i];
        if (p is ProductSeparator || p.mReferencedContentId == null) {
          continue;
        }
        if (p.mLicense != null && !keepLicensed) {
          continue;
        }
        bool forContent = false;
        for (int j = 0; j < contentIds.Length && !forContent; j++) {
          byte[] id = contentIds[j].mContentId;
          forContent = id != null && id.Length == p.mReferencedContentId.Length && StringHelper.Equals(id, p.mReferencedContentId, id.Length);
        }
        if (!forContent) {
          continue;
        }
        if (location != null && p.mConstrainBoundingBox != null && p.mConstrainBoundingBox.containsLocation(location)) {
          inside.addElement(p);
        } else {
          outside.addElement(p);
        }
      }
      Product[] ret = new Product[inside.size() + outside.size()];
      for (int i = 0; i < inside.size(); i++) {
        ret[i] = (Product)inside.elementAt(i);
      }
      for (int i = 0; i < outside.size(); i++) {
        ret[inside.size() + i] = (Product)outside.elementAt(i);
      }
      return ret;
    }
  }
}
