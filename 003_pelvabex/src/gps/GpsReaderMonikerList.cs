/*
 * Holds the GPS reader monikers in insertion order and lists their display names for a selection
 * list.
 */
namespace pelvabex.gps
{
    /// <summary>The GPS readers found, with their names for the selection list.</summary>
    public class GpsReaderMonikerList : java.lang.ObjectJava
    {
        public java.util.Vector mMonikers = new java.util.Vector();

        public virtual void addElement(IGpsReaderMoniker moniker)
        {
            mMonikers.addElement(moniker);
        }

        public virtual IGpsReaderMoniker elementAt(int idx)
        {
            return (IGpsReaderMoniker)mMonikers.elementAt(idx);
        }

        public virtual int size()
        {
            return mMonikers.size();
        }

        public virtual string[] getDeviceNames()
        {
            // Name i belongs to elementAt(i), so a chosen index maps back to its reader; an empty
            // list gives an empty array.
            string[] names = new string[mMonikers.size()];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = elementAt(i).getDisplayName();
            }
            return names;
        }
    }
}
