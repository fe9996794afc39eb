// Replaces the phone's record store (javax.microedition.rms): each store is a file JAVAME_ROOT/rms/<name>.rs, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace javax.microedition.rms
{
    public class RecordStoreException : Exception
    {
        public RecordStoreException(string message) : base(message) { }
    }

    public class RecordStoreNotFoundException : RecordStoreException
    {
        public RecordStoreNotFoundException(string message) : base(message) { }
    }

    public class RecordStoreNotOpenException : RecordStoreException
    {
        public RecordStoreNotOpenException(string message) : base(message) { }
    }

    public class InvalidRecordIDException : RecordStoreException
    {
        public InvalidRecordIDException(string message) : base(message) { }
    }

    public interface RecordFilter
    {
        bool matches(byte[] candidate);
    }

    public interface RecordComparator
    {
        int compare(byte[] rec1, byte[] rec2);
    }

    public interface RecordEnumeration
    {
        bool hasNextElement();
        int nextRecordId();
        void destroy();
    }

    /// <summary>
    /// Opening a store that is already open gives the same store, which stays open until it is closed
    /// as often as it was opened.
    /// </summary>
    public class RecordStore
    {
        // file: "RMS1", next id, count, then per record: id, length, bytes (big-endian ints)
        private static readonly Dictionary<string, RecordStore> mOpen = new Dictionary<string, RecordStore>();

        private readonly string mName;
        private readonly string mFile;
        private readonly SortedDictionary<int, byte[]> mRecords = new SortedDictionary<int, byte[]>();
        private int mNextId = 1;
        private int mOpenCount;

        private RecordStore(string name, string file)
        {
            mName = name;
            mFile = file;
        }

        private static string fileOf(string name)
        {
            if (name == null || name.Length < 1 || name.Length > 32) throw new java.lang.IllegalArgumentException("Bad record store name");
            StringBuilder sb = new StringBuilder();
            foreach (char c in name)
            {
                if (char.IsLetterOrDigit(c) || c == '-' || c == '_') sb.Append(c);
                else sb.Append('%').Append(((int)c).ToString("X4"));
            }
            return Path.Combine(javax.microedition.io.Settings.getRmsDir(), sb + ".rs");
        }

        public static RecordStore openRecordStore(string recordStoreName, bool createIfNecessary)
        {
            string file = fileOf(recordStoreName);
            lock (mOpen)
            {
                RecordStore rs;
                if (!mOpen.TryGetValue(file, out rs))
                {
                    if (!File.Exists(file))
                    {
                        if (!createIfNecessary) throw new RecordStoreNotFoundException(recordStoreName);
                        rs = new RecordStore(recordStoreName, file);
                        rs.save();
                    }
                    else
                    {
                        rs = new RecordStore(recordStoreName, file);
                        rs.load();
                    }
                    mOpen[file] = rs;
                }
                rs.mOpenCount++;
                return rs;
            }
        }

        /// <summary>Only a store that is not open can be deleted.</summary>
        public static void deleteRecordStore(string recordStoreName)
        {
            string file = fileOf(recordStoreName);
            lock (mOpen)
            {
                if (mOpen.ContainsKey(file)) throw new RecordStoreException("Record store is open: " + recordStoreName);
                if (!File.Exists(file)) throw new RecordStoreNotFoundException(recordStoreName);
                File.Delete(file);
            }
        }

        public void closeRecordStore()
        {
            lock (mOpen)
            {
                checkOpen();
                if (--mOpenCount == 0) mOpen.Remove(mFile);
            }
        }

        public int addRecord(byte[] data, int offset, int numBytes)
        {
            lock (mOpen)
            {
                checkOpen();
                byte[] rec = new byte[numBytes];
                if (numBytes > 0) Array.Copy(data, offset, rec, 0, numBytes);
                int id = mNextId++;
                mRecords[id] = rec;
                save();
                return id;
            }
        }

        public void setRecord(int recordId, byte[] newData, int offset, int numBytes)
        {
            lock (mOpen)
            {
                checkRecord(recordId);
                byte[] rec = new byte[numBytes];
                if (numBytes > 0) Array.Copy(newData, offset, rec, 0, numBytes);
                mRecords[recordId] = rec;
                save();
            }
        }

        public void deleteRecord(int recordId)
        {
            lock (mOpen)
            {
                checkRecord(recordId);
                mRecords.Remove(recordId);
                save();
            }
        }

        /// <summary>A copy of the record; an empty record gives null.</summary>
        public byte[] getRecord(int recordId)
        {
            lock (mOpen)
            {
                checkRecord(recordId);
                byte[] rec = mRecords[recordId];
                return rec.Length == 0 ? null : (byte[])rec.Clone();
            }
        }

        public int getNumRecords()
        {
            lock (mOpen)
            {
                checkOpen();
                return mRecords.Count;
            }
        }

        /// <summary>
        /// The ids of the records that pass the filter, ordered by the comparator or else by id. A kept
        /// updated enumeration skips the records deleted since.
        /// </summary>
        public RecordEnumeration enumerateRecords(RecordFilter filter, RecordComparator comparator, bool keepUpdated)
        {
            lock (mOpen)
            {
                checkOpen();
                List<int> ids = new List<int>();
                foreach (KeyValuePair<int, byte[]> e in mRecords)
                {
                    if (filter == null || filter.matches(copyOrNull(e.Value))) ids.Add(e.Key);
                }
                // Without a comparator the ids stay in ascending order, as the sorted dictionary
                // yields them. MIDP leaves that order undefined, so a phone may return the same
                // records in a different order.
                if (comparator != null)
                {
                    ids.Sort((a, b) => comparator.compare(copyOrNull(mRecords[a]), copyOrNull(mRecords[b])));
                }
                return new Enumeration(this, ids, keepUpdated);
            }
        }

        private static byte[] copyOrNull(byte[] rec)
        {
            return rec.Length == 0 ? null : (byte[])rec.Clone();
        }

        private void checkOpen()
        {
            if (mOpenCount <= 0) throw new RecordStoreNotOpenException(mName);
        }

        private void checkRecord(int recordId)
        {
            checkOpen();
            if (!mRecords.ContainsKey(recordId)) throw new InvalidRecordIDException("No record " + recordId + " in " + mName);
        }

        private void load()
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(mFile)))
            {
                if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "RMS1") throw new RecordStoreException("Not a record store file: " + mFile);
                mNextId = readInt(r);
                int count = readInt(r);
                for (int i = 0; i < count; i++)
                {
                    int id = readInt(r);
                    int len = readInt(r);
                    mRecords[id] = r.ReadBytes(len);
                }
            }
        }

        private void save()
        {
            string tmp = mFile + ".tmp";
            using (BinaryWriter w = new BinaryWriter(File.Create(tmp)))
            {
                w.Write(Encoding.ASCII.GetBytes("RMS1"));
                writeInt(w, mNextId);
                writeInt(w, mRecords.Count);
                foreach (KeyValuePair<int, byte[]> e in mRecords)
                {
                    writeInt(w, e.Key);
                    writeInt(w, e.Value.Length);
                    w.Write(e.Value);
                }
            }
            if (File.Exists(mFile)) File.Delete(mFile);
            File.Move(tmp, mFile);
        }

        private static int readInt(BinaryReader r)
        {
            byte[] b = r.ReadBytes(4);
            if (b.Length < 4) throw new RecordStoreException("Truncated record store file");
            return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
        }

        private static void writeInt(BinaryWriter w, int v)
        {
            w.Write(new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        }

        private class Enumeration : RecordEnumeration
        {
            private readonly RecordStore mStore;
            private readonly List<int> mIds;
            private readonly bool mKeepUpdated;
            private int mPos;

            public Enumeration(RecordStore store, List<int> ids, bool keepUpdated)
            {
                mStore = store;
                mIds = ids;
                mKeepUpdated = keepUpdated;
            }

            public bool hasNextElement()
            {
                // Only deleted records are skipped here. Records added or changed after the
                // enumeration was made are neither picked up nor re-sorted, while MIDP keeps a
                // kept-updated enumeration current with additions and changes too.
                if (mKeepUpdated)
                {
                    lock (mOpen)
                    {
                        while (mPos < mIds.Count && !mStore.mRecords.ContainsKey(mIds[mPos])) mPos++;
                    }
                }
                return mPos < mIds.Count;
            }

            public int nextRecordId()
            {
                if (!hasNextElement()) throw new InvalidRecordIDException("No more records");
                return mIds[mPos++];
            }

            public void destroy()
            {
                mIds.Clear();
            }
        }
    }
}
