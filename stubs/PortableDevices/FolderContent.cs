// Stands in for a portable device's content (PortableDeviceApiLib): the objects are the real files and
// folders in the device's folder; listing, transfers, creating and deleting act on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using PortableDeviceTypesLib;

namespace PortableDeviceApiLib
{
    /// <summary>The device object is "DEVICE" (the folder itself); every other object's id is its path
    /// below the folder with a leading '/', e.g. "/DCIM/a.jpg".</summary>
    internal class FolderContent : IPortableDeviceContent, IPortableDeviceProperties, IPortableDeviceResources
    {
        private const string ROOT = "DEVICE";
        private const uint BUFFER_SIZE = 64 * 1024;
        private const int E_NOT_FOUND = unchecked((int)0x80070490);

        private readonly string mFolder;

        internal FolderContent(string folder)
        {
            mFolder = folder;
        }

        public void Properties(out IPortableDeviceProperties properties)
        {
            properties = this;
        }

        public void Transfer(out IPortableDeviceResources resources)
        {
            resources = this;
        }

        private string path(string objectId)
        {
            string result = objectId == ROOT ? mFolder : objectId != null && objectId.StartsWith("/") ? mFolder + objectId : null;
            if (result == null || !(Directory.Exists(result) || File.Exists(result)))
                throw new COMException("No object \"" + objectId + "\"", E_NOT_FOUND);
            return result;
        }

        private static string childId(string parentId, string name)
        {
            return (parentId == ROOT ? "" : parentId) + "/" + name;
        }

        /// <summary>The direct children in ordinal name order; a file has none.</summary>
        public void EnumObjects(uint flags, string parentId, IPortableDeviceValues filter, out IEnumPortableDeviceObjectIDs objectIds)
        {
            string folder = path(parentId);
            List<string> names = new List<string>();
            if (Directory.Exists(folder))
                foreach (string entry in Directory.GetFileSystemEntries(folder)) names.Add(Path.GetFileName(entry));
            names.Sort(StringComparer.Ordinal);
            List<string> ids = names.ConvertAll(name => childId(parentId, name));
            objectIds = new ObjectIdEnumerator(ids);
        }

        /// <summary>The device object has manufacturer (empty), model, friendly name (both the folder's
        /// name) and type (generic); a file or folder has id, name, original file name (both its name),
        /// content type and, for a file, its size.</summary>
        private PortableDeviceValuesClass properties(string objectId)
        {
            string file = path(objectId);
            string name = Path.GetFileName(file);
            PortableDeviceValuesClass values = new PortableDeviceValuesClass();
            if (objectId == ROOT)
            {
                values.put(PropertyKey.WPD_DEVICE_MANUFACTURER, 31, "");
                values.put(PropertyKey.WPD_DEVICE_MODEL, 31, name);
                values.put(PropertyKey.WPD_DEVICE_FRIENDLY_NAME, 31, name);
                values.put(PropertyKey.WPD_DEVICE_TYPE, 19, (uint)DeviceTypes.Generic);
                return values;
            }
            bool isFolder = Directory.Exists(file);
            values.put(PropertyKey.WPD_OBJECT_ID, 31, objectId);
            values.put(PropertyKey.WPD_OBJECT_NAME, 31, name);
            values.put(PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME, 31, name);
            values.put(PropertyKey.WPD_OBJECT_CONTENT_TYPE, 72, isFolder ? DeviceGuid.WPD_CONTENT_TYPE_FOLDER : DeviceGuid.WPD_CONTENT_TYPE_GENERIC_FILE);
            if (!isFolder) values.put(PropertyKey.WPD_OBJECT_SIZE, 21, (ulong)new FileInfo(file).Length);
            return values;
        }

        public void GetSupportedProperties(string objectId, out IPortableDeviceKeyCollection keys)
        {
            PortableDeviceValuesClass values = properties(objectId);
            PortableDeviceKeyCollection result = new PortableDeviceKeyCollection();
            uint count = 0;
            values.GetCount(ref count);
            for (uint i = 0; i < count; i++)
            {
                _tagpropertykey key = new _tagpropertykey();
                tag_inner_PROPVARIANT value = new tag_inner_PROPVARIANT();
                values.GetAt(i, ref key, ref value);
                result.mKeys.Add(key);
            }
            keys = result;
        }

        /// <summary>Without keys, all properties.</summary>
        public void GetValues(string objectId, IPortableDeviceKeyCollection keys, out IPortableDeviceValues values)
        {
            PortableDeviceValuesClass all = properties(objectId);
            values = all;
            if (keys == null) return;
            PortableDeviceValuesClass result = new PortableDeviceValuesClass();
            uint count = 0;
            all.GetCount(ref count);
            for (uint i = 0; i < count; i++)
            {
                _tagpropertykey key = new _tagpropertykey();
                tag_inner_PROPVARIANT value = new tag_inner_PROPVARIANT();
                all.GetAt(i, ref key, ref value);
                if (((PortableDeviceKeyCollection)keys).mKeys.Contains(key)) result.put(key, value.vt, value.mValue);
            }
            values = result;
        }

        /// <summary>The new object's file name is its original file name, under its parent id; a name
        /// that is taken or no plain name fails.</summary>
        private string newObject(IPortableDeviceValues values, out string objectId)
        {
            string parentId, name;
            values.GetStringValue(ref PropertyKey.WPD_OBJECT_PARENT_ID, out parentId);
            values.GetStringValue(ref PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME, out name);
            string parent = path(parentId);
            if (!Directory.Exists(parent) || name == "" || name == "." || name == ".." || name.IndexOfAny(new char[] { '/', '\\' }) >= 0)
                throw new COMException("Cannot create \"" + name + "\" in \"" + parentId + "\"", unchecked((int)0x80070057));
            string file = Path.Combine(parent, name);
            if (File.Exists(file) || Directory.Exists(file))
                throw new COMException("\"" + name + "\" exists in \"" + parentId + "\"", unchecked((int)0x800700B7));
            objectId = childId(parentId, name);
            return file;
        }

        /// <summary>Makes a folder.</summary>
        public void CreateObjectWithPropertiesOnly(IPortableDeviceValues values, ref string objectId)
        {
            string id;
            Directory.CreateDirectory(newObject(values, out id));
            objectId = id;
        }

        /// <summary>The file is written when the returned stream is committed.</summary>
        public void CreateObjectWithPropertiesAndData(IPortableDeviceValues values, ref System.Runtime.InteropServices.ComTypes.IStream data, ref uint optimalBufferSize, ref string cookie)
        {
            string id;
            data = new DeviceStream(new MemoryStream(), newObject(values, out id));
            optimalBufferSize = BUFFER_SIZE;
            cookie = id;
        }

        /// <summary>Without recursion a folder that is not empty is kept and fails; the device object
        /// itself cannot be deleted.</summary>
        public void Delete(uint options, IPortableDevicePropVariantCollection objectIds, ref IPortableDevicePropVariantCollection results)
        {
            foreach (tag_inner_PROPVARIANT item in ((PortableDevicePropVariantCollectionClass)objectIds).mItems)
            {
                string objectId = item.mValue as string;
                string file = path(objectId);
                if (objectId == ROOT)
                    throw new COMException("The device object cannot be deleted", unchecked((int)0x80070005));
                // The options argument is never read, so a folder that still holds files or
                // folders fails here even when the caller asks for recursion, whereas WPD deletes
                // its children when the recursion option is set.
                if (File.Exists(file))
                    File.Delete(file);
                else if (Directory.GetFileSystemEntries(file).Length > 0)
                    throw new COMException("Folder \"" + objectId + "\" is not empty", unchecked((int)0x80070091));
                else
                    Directory.Delete(file);
            }
        }

        /// <summary>Reads a file's bytes (the default resource).</summary>
        public void GetStream(string objectId, ref _tagpropertykey key, uint mode, ref uint optimalBufferSize, out IStream stream)
        {
            // The key and mode arguments are ignored here: every call gives the file's whole data
            // as a read-only copy, whereas in WPD the key names which resource of the object to
            // open and the mode chooses read or write access.
            string file = path(objectId);
            if (!File.Exists(file)) throw new COMException("\"" + objectId + "\" has no data", E_NOT_FOUND);
            stream = new DeviceStream(new MemoryStream(File.ReadAllBytes(file)), null);
            optimalBufferSize = BUFFER_SIZE;
        }
    }

    internal class ObjectIdEnumerator : IEnumPortableDeviceObjectIDs
    {
        private readonly List<string> mIds;
        private int mNext;

        internal ObjectIdEnumerator(List<string> ids)
        {
            mIds = ids;
        }

        /// <summary>One id per call; fetched is 0 once all are taken.</summary>
        public void Next(uint count, out string objectId, ref uint fetched)
        {
            fetched = mNext < mIds.Count ? 1u : 0u;
            objectId = fetched > 0 ? mIds[mNext++] : null;
        }
    }

    /// <summary>A transfer stream over the bytes in memory; the counts go through the pointers as COM
    /// does. A stream with a target file writes it on Commit.</summary>
    internal class DeviceStream : IStream, System.Runtime.InteropServices.ComTypes.IStream
    {
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        private readonly MemoryStream mData;
        private readonly string mTarget;

        internal DeviceStream(MemoryStream data, string target)
        {
            mData = data;
            mTarget = target;
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int n = mData.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero) Marshal.WriteInt32(pcbRead, n);
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            mData.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero) Marshal.WriteInt32(pcbWritten, cb);
        }

        public void Commit(int grfCommitFlags)
        {
            if (mTarget != null) File.WriteAllBytes(mTarget, mData.ToArray());
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) { throw new COMException("Seek", E_NOTIMPL); }
        public void SetSize(long libNewSize) { throw new COMException("SetSize", E_NOTIMPL); }
        public void CopyTo(System.Runtime.InteropServices.ComTypes.IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new COMException("CopyTo", E_NOTIMPL); }
        public void Revert() { throw new COMException("Revert", E_NOTIMPL); }
        public void LockRegion(long libOffset, long cb, int dwLockType) { throw new COMException("LockRegion", E_NOTIMPL); }
        public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new COMException("UnlockRegion", E_NOTIMPL); }
        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag) { throw new COMException("Stat", E_NOTIMPL); }
        public void Clone(out System.Runtime.InteropServices.ComTypes.IStream ppstm) { throw new COMException("Clone", E_NOTIMPL); }
    }
}
