/*
 * Describes a product by its content id, payment product id, texts and optional bounding box. Its
 * natural id joins the hex of the referenced content id with the box's text, so the same content
 * with and without a box gives two different ids. getUniqueNaturalIdForLicense builds the same
 * form from a license, so a product and its license can be compared as strings. The long
 * description and the image are read from bundled resources whose names start with the payment
 * product id.
 */
namespace pelvabex.license.product {
  using FileIo = pelvabex.io.FileIo;
  using StringHelper = pelvabex.util.StringHelper;
  using Image = javax.microedition.lcdui.Image;

  public class Product : java.lang.ObjectJava {

    public byte[] mContentId;
    public byte[] mReferencedContentId;
    public string mInAppPaymentProductId;
    public string mName;
    public string mDescription;
    public string mDescriptionLong;
    public string mInfoUrl;
    public BoundingBox mConstrainBoundingBox;
    public ILicense mLicense;
    public pelvabex.license.paymentapp.AppPaymentProduct mPaymentProduct;
    public static string NoDescription = "";


    /// <summary>
    /// Copies only the byte arrays out of the ContentIdAndStatus arguments. The referenced id falls
    /// back to the product's own content id, so it is null only when both arguments are null.
    /// </summary>
    public Product(ContentIdAndStatus contentId, string inAppPaymentId,
                   string name, string description, string infoUrl, BoundingBox contraintBoundingBox, ContentIdAndStatus referencedContentId) {
      if (contentId != null) {
        mContentId = contentId.mContentId;
      } else {
        mContentId = null;
      }
      mInAppPaymentProductId = inAppPaymentId;
      mName = name;
      mDescription = description;
      mInfoUrl = infoUrl;
      mConstrainBoundingBox = contraintBoundingBox;
      if(referencedContentId!=null){
        mReferencedContentId = referencedContentId.mContentId;
      }else if (contentId != null) {
        mReferencedContentId = contentId.mContentId;
      } else {
        mReferencedContentId = null;
      }
    }

    public static bool IncludeBoundingBox = true;
    public static bool DontIncludeBoundingBox = false;

    /// <summary>
    /// Pass IncludeBoundingBox or DontIncludeBoundingBox. Both cases use mReferencedContentId, not
    /// mContentId.
    /// </summary>
    public virtual string getUniqueNaturalId(bool includeBox) {
      if(includeBox){
        return composeNaturalId(mReferencedContentId,mConstrainBoundingBox);
      }else{
        return composeNaturalId(mReferencedContentId,null);
      }
    }
    public static string getUniqueNaturalIdForLicense(ILicense license) {
      BoundingBox box = null;
      // Any exception from getBoundingBox leaves the box null, so the id ends in a bare
      // underscore.
      try {
        box = license.getBoundingBox();
      }catch (System.Exception){
        // ignored if there is no bounding box
      }
      return composeNaturalId(license.getContentId(), box);
    }

    public static string composeNaturalId(byte[] contentId, BoundingBox boundingBoxConstraint) {
      // String concatenation turns a null box into empty text, so a null box yields the hex
      // followed by '_' alone. Otherwise the box's ToString text is appended.
      return StringHelper.bytes2hex(contentId) + "_" + boundingBoxConstraint;
    }

    public virtual string getDescriptionLong() {
      try {
        // Decodes info.txt as ISO-8859-1. A missing file or any other failure returns an empty
        // string.
        return java.lang.StringJava.createString(getProductResource("info.txt"), "ISO-8859-1");
      } catch (System.Exception) {
        // if no file given then do nothing
      }
      return "";
    }

    public virtual Image getImage() {
      try {
        // Returns null when the resource is absent or cannot be read or decoded as an image.
        byte[] imageRes = getProductResource("image.png");
        if (imageRes != null) {
          return Image.createImage((java.io.InputStream)new java.io.ByteArrayInputStream(imageRes));
        }
      } catch (System.Exception) {
        // if no image given then do nothing
      }
      return null;
    }

    public virtual byte[] getProductResource(string contentName) {
        // gather all files together in this resource directory
        // all related files in the product has the same path names, but with different suffices
        string pathName = "res://products/" + System.StringEx.toLowerCase(mInAppPaymentProductId) + "_" + contentName;
        return FileIo.getFileData(pathName);
    }
  }
}
