/*
 * Two shared flag objects that tell track-opening code whether setLocation should be called: true
 * for ByUserDirectly and false for StopRecordTrack. Because the constructor is internal, only code
 * in the same assembly can create other values.
 */
namespace pelvabex.apps.common
{
    public class OpenTrackReason : java.lang.ObjectJava
    {
        public static OpenTrackReason ByUserDirectly = new OpenTrackReason(true);

        public static OpenTrackReason StopRecordTrack = new OpenTrackReason(false);

        public bool mShouldCallSetLocation;

        internal OpenTrackReason(bool shouldCallSetLocation)
        {
            mShouldCallSetLocation = shouldCallSetLocation;
        }

        public virtual bool shouldCallSetLocation()
        {
            return mShouldCallSetLocation;
        }
    }
}
