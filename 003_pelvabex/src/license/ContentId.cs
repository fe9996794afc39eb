/*
 * Holds a content identifier as bytes, either taken as given or converted from a hex string.
 */
namespace pelvabex.license {
  using StringHelper = pelvabex.util.StringHelper;

  public class ContentId : java.lang.ObjectJava {
    public byte[] mContentId;

    public ContentId(byte[] contentId) {
      this.mContentId = contentId;
    }

    public ContentId(string contentIdStr) {
      mContentId = StringHelper.hex2bytes(contentIdStr);
    }

  }
}
