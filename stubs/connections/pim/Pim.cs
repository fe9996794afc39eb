// Stand-in for the phone's contacts (javax.microedition.pim): the contact list is read from the JAVAME_CONTACTS file.
//
// File: one block of "<field number>=<value>" lines per contact, blocks separated by empty lines; a
// field given twice has two values; the elements of a string-array value are separated by ';'.
// Lines starting with '#' are comments. A missing file is an empty list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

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

    public class PIM
    {
        public const int CONTACT_LIST = 1;
        public const int READ_ONLY = 1;
        private static readonly PIM mInstance = new PIM();

        private PIM()
        {
        }

        public static PIM getInstance()
        {
            return mInstance;
        }

        /// <summary>Only the contact list; it is read only whatever the mode.</summary>
        public ContactList openPIMList(int pimListType, int mode)
        {
            if (pimListType != CONTACT_LIST) throw new java.lang.IllegalArgumentException("Only contact lists exist");
            return new FileContactList(javax.microedition.io.Settings.getContactsFile());
        }
    }

    internal class FileContactList : ContactList
    {
        private readonly List<FileContact> mContacts = new List<FileContact>();
        private readonly HashSet<int> mFields = new HashSet<int>();

        public FileContactList(string file)
        {
            if (!File.Exists(file)) return;
            FileContact current = null;
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.StartsWith("#")) continue;
                if (line.Length == 0)
                {
                    current = null;
                    continue;
                }
                int eq = line.IndexOf('=');
                int field;
                if (eq <= 0 || !int.TryParse(line.Substring(0, eq).Trim(), out field)) continue;
                if (current == null)
                {
                    current = new FileContact();
                    mContacts.Add(current);
                }
                current.add(field, line.Substring(eq + 1).Trim());
                mFields.Add(field);
            }
        }

        public java.util.Enumeration items()
        {
            return new javax.microedition.io.ListEnumeration(mContacts);
        }

        /// <summary>A field is supported when some contact in the file has it.</summary>
        public bool isSupportedField(int field)
        {
            return mFields.Contains(field);
        }
    }

    internal class FileContact : Contact
    {
        private readonly Dictionary<int, List<string>> mValues = new Dictionary<int, List<string>>();

        internal void add(int field, string value)
        {
            List<string> list;
            if (!mValues.TryGetValue(field, out list)) mValues[field] = list = new List<string>();
            list.Add(value);
        }

        public int countValues(int field)
        {
            List<string> list;
            return mValues.TryGetValue(field, out list) ? list.Count : 0;
        }

        public string getString(int field, int index)
        {
            List<string> list;
            if (!mValues.TryGetValue(field, out list) || index < 0 || index >= list.Count)
                throw new java.lang.IndexOutOfBoundsException("No value " + index + " of field " + field);
            return list[index];
        }

        public string[] getStringArray(int field, int index)
        {
            return getString(field, index).Split(';');
        }
    }
}
