/*
 * Declares read access to a license: content id, bounding box, start and end time, and group id.
 */
namespace pelvabex.license {
    public interface ILicense {
        byte[] getContentId();
        BoundingBox getBoundingBox();
        long getStartTime();
        long getEndTime();
        byte[] getContentIdAndRemoteKey();
        int getGroupIdShort();
    }
}
