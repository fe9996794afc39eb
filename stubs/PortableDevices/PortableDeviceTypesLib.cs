// Stands in for the Windows Portable Devices type library (PortableDeviceTypesLib): property keys,
// property values and collections, and the key and GUID constants of the WPD headers.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PortableDeviceTypesLib
{
    public struct _tagpropertykey
    {
        public Guid fmtid;
        public uint pid;
    }

    /// <summary>vt is the variant type: 3 int, 11 bool, 19 uint, 20 long, 21 ulong, 31 string, 72 GUID.</summary>
    public struct tag_inner_PROPVARIANT
    {
        /// <summary>
        /// Unlike the interop struct, which carries the value in a union beside reserved fields,
        /// this stub keeps it as one managed object that only code inside this library can read.
        /// </summary>
        public ushort vt;
        internal object mValue;
    }

    /// <summary>
    /// Only part of the real IPortableDeviceValues is declared here; members of the real interface
    /// such as GetBoolValue and SetFloatValue are absent.
    /// </summary>
    public interface IPortableDeviceValues
    {
        void SetStringValue(ref _tagpropertykey key, string value);
        void SetUnsignedIntegerValue(ref _tagpropertykey key, uint value);
        void SetSignedLargeIntegerValue(ref _tagpropertykey key, long value);
        void SetGuidValue(ref _tagpropertykey key, ref Guid value);
        void SetBoolValue(ref _tagpropertykey key, int value);
        void GetStringValue(ref _tagpropertykey key, out string value);
        void GetSignedIntegerValue(ref _tagpropertykey key, out int value);
        void GetUnsignedIntegerValue(ref _tagpropertykey key, out uint value);
        void GetUnsignedLargeIntegerValue(ref _tagpropertykey key, out ulong value);
        void GetGuidValue(ref _tagpropertykey key, out Guid value);
        void GetValue(ref _tagpropertykey key, out tag_inner_PROPVARIANT value);
        void GetCount(ref uint count);
        void GetAt(uint index, ref _tagpropertykey key, ref tag_inner_PROPVARIANT value);
    }

    /// <summary>Keys in the order they were first set; a missing key throws COMException.</summary>
    public class PortableDeviceValuesClass : IPortableDeviceValues
    {
        internal const int E_NOT_FOUND = unchecked((int)0x80070490);

        private readonly List<_tagpropertykey> mKeys = new List<_tagpropertykey>();
        private readonly List<tag_inner_PROPVARIANT> mValues = new List<tag_inner_PROPVARIANT>();

        internal void put(_tagpropertykey key, ushort vt, object value)
        {
            tag_inner_PROPVARIANT pv = new tag_inner_PROPVARIANT();
            pv.vt = vt;
            pv.mValue = value;
            int index = mKeys.IndexOf(key);
            if (index < 0) { mKeys.Add(key); mValues.Add(pv); }
            else mValues[index] = pv;
        }

        private object get(_tagpropertykey key)
        {
            int index = mKeys.IndexOf(key);
            if (index < 0) throw new COMException("Property not found", E_NOT_FOUND);
            return mValues[index].mValue;
        }

        // Integers of any width are read by their bits, so a narrower read truncates.
        private static ulong bits(object value)
        {
            return value is ulong ? (ulong)value : unchecked((ulong)Convert.ToInt64(value));
        }

        public void SetStringValue(ref _tagpropertykey key, string value) { put(key, 31, value); }
        public void SetUnsignedIntegerValue(ref _tagpropertykey key, uint value) { put(key, 19, value); }
        public void SetSignedLargeIntegerValue(ref _tagpropertykey key, long value) { put(key, 20, value); }
        public void SetGuidValue(ref _tagpropertykey key, ref Guid value) { put(key, 72, value); }
        public void SetBoolValue(ref _tagpropertykey key, int value) { put(key, 11, value != 0); }
        public void GetStringValue(ref _tagpropertykey key, out string value) { value = (string)get(key); }
        public void GetSignedIntegerValue(ref _tagpropertykey key, out int value) { value = unchecked((int)bits(get(key))); }
        public void GetUnsignedIntegerValue(ref _tagpropertykey key, out uint value) { value = unchecked((uint)bits(get(key))); }
        public void GetUnsignedLargeIntegerValue(ref _tagpropertykey key, out ulong value) { value = bits(get(key)); }
        public void GetGuidValue(ref _tagpropertykey key, out Guid value) { value = (Guid)get(key); }

        public void GetValue(ref _tagpropertykey key, out tag_inner_PROPVARIANT value)
        {
            get(key);
            value = mValues[mKeys.IndexOf(key)];
        }

        public void GetCount(ref uint count) { count = (uint)mKeys.Count; }

        public void GetAt(uint index, ref _tagpropertykey key, ref tag_inner_PROPVARIANT value)
        {
            key = mKeys[(int)index];
            value = mValues[(int)index];
        }
    }

    public interface IPortableDeviceKeyCollection
    {
        void GetCount(ref uint count);
    }

    /// <summary>
    /// Only GetCount is offered, while the real key collection also has Add, GetAt, RemoveAt and
    /// Clear, so keys can only be put in by this library's own code.
    /// </summary>
    internal class PortableDeviceKeyCollection : IPortableDeviceKeyCollection
    {
        internal readonly List<_tagpropertykey> mKeys = new List<_tagpropertykey>();

        public void GetCount(ref uint count) { count = (uint)mKeys.Count; }
    }

    public interface IPortableDevicePropVariantCollection
    {
        void Add(ref tag_inner_PROPVARIANT value);
        void Clear();
    }

    /// <summary>
    /// Only Add and Clear are offered, while the real collection also has GetCount, GetAt and
    /// RemoveAt, so its items can only be read by this library's own code.
    /// </summary>
    public class PortableDevicePropVariantCollectionClass : IPortableDevicePropVariantCollection
    {
        internal readonly List<tag_inner_PROPVARIANT> mItems = new List<tag_inner_PROPVARIANT>();

        public void Add(ref tag_inner_PROPVARIANT value) { mItems.Add(value); }
        public void Clear() { mItems.Clear(); }
    }

    /// <summary>The property keys the code passes (values of the WPD headers); fields, as they are passed by ref.</summary>
    public static class PropertyKey
    {
        private static readonly Guid CLIENT = new Guid("204D9F0C-2292-4080-9F42-40664E70F859");
        private static readonly Guid DEVICE = new Guid("26D4979A-E643-4626-9E2B-736DC0C92FDC");
        private static readonly Guid OBJECT = new Guid("EF6B490D-5CD8-437A-AFFC-DA8B60EE4A3C");

        public static _tagpropertykey WPD_CLIENT_NAME = key(CLIENT, 2);
        public static _tagpropertykey WPD_CLIENT_MAJOR_VERSION = key(CLIENT, 3);
        public static _tagpropertykey WPD_CLIENT_MINOR_VERSION = key(CLIENT, 4);
        public static _tagpropertykey WPD_CLIENT_REVISION = key(CLIENT, 5);
        public static _tagpropertykey WPD_DEVICE_MANUFACTURER = key(DEVICE, 7);
        public static _tagpropertykey WPD_DEVICE_MODEL = key(DEVICE, 8);
        public static _tagpropertykey WPD_DEVICE_FRIENDLY_NAME = key(DEVICE, 12);
        public static _tagpropertykey WPD_DEVICE_TYPE = key(DEVICE, 15);
        public static _tagpropertykey WPD_OBJECT_ID = key(OBJECT, 2);
        public static _tagpropertykey WPD_OBJECT_PARENT_ID = key(OBJECT, 3);
        public static _tagpropertykey WPD_OBJECT_NAME = key(OBJECT, 4);
        public static _tagpropertykey WPD_OBJECT_FORMAT = key(OBJECT, 6);
        public static _tagpropertykey WPD_OBJECT_CONTENT_TYPE = key(OBJECT, 7);
        public static _tagpropertykey WPD_OBJECT_SIZE = key(OBJECT, 11);
        public static _tagpropertykey WPD_OBJECT_ORIGINAL_FILE_NAME = key(OBJECT, 12);
        public static _tagpropertykey WPD_OBJECT_CAN_DELETE = key(OBJECT, 26);
        public static _tagpropertykey WPD_FUNCTIONAL_OBJECT_CATEGORY = key(new Guid("8F052D93-ABCA-4FC5-A5AC-B01DF4DBE598"), 2);
        public static _tagpropertykey WPD_RESOURCE_DEFAULT = key(new Guid("E81E79BE-34F0-41BF-B53F-F1A06AE87842"), 0);

        private static _tagpropertykey key(Guid fmtid, uint pid)
        {
            _tagpropertykey result = new _tagpropertykey();
            result.fmtid = fmtid;
            result.pid = pid;
            return result;
        }
    }

    public static class DeviceGuid
    {
        public static Guid WPD_CONTENT_TYPE_FOLDER = new Guid("27E2E392-A111-48E0-AB0C-E17705A05F85");
        public static Guid WPD_CONTENT_TYPE_FUNCTIONAL_OBJECT = new Guid("99ED0160-17FF-4C44-9D98-1D7A6F941921");
        public static Guid WPD_CONTENT_TYPE_GENERIC_FILE = new Guid("0085E0A6-8D34-45D7-BC5C-447E59C73D48");
        public static Guid WPD_FUNCTIONAL_CATEGORY_STORAGE = new Guid("23F05BBC-15DE-4C2A-A55B-A9AF5CE412EF");
        public static Guid WPD_OBJECT_FORMAT_ALL = new Guid("C1F62EB2-4BB3-479C-9CFA-05B5F3A57B22");
    }

    public enum DeviceTypes
    {
        Generic = 0,
        Camera = 1,
        MediaPlayer = 2,
        Phone = 3,
        Video = 4,
        PersonalInformationManager = 5,
        AudioRecorder = 6
    }
}
