/*
 * A Product that carries only a name and a description; its ids and bounding box are null.
 */
namespace pelvabex.license.product {
  public class ProductSeparator : Product {
    public ProductSeparator(string name, string desc) : base(null, null, name, desc, "", null, null) {
    }
  }
}
