// Stands in for javax.microedition.pim's Contact and ContactList (Java ME): the types the program names. The
// program reads contacts only through its NMS service, which the platform does not offer, so none is made.
namespace javax.microedition.pim
{
    public interface Contact
    {
        int countValues(int field);
        string getString(int field, int index);
        string[] getStringArray(int field, int index);
    }

    public interface ContactList
    {
        java.util.Enumeration items();
        bool isSupportedField(int field);
    }
}
