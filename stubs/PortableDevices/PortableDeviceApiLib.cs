// Stands in for the Windows Portable Devices API library (PortableDeviceApiLib): the device manager, the
// device and its content interfaces. Each device is a folder named in the setting WPD_DEVICE_DIRS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using PortableDeviceTypesLib;

namespace PortableDeviceApiLib
{
    public interface PortableDeviceManager
    {
        void RefreshDeviceList();
        void GetDevices(string[] deviceIds, ref uint count);
    }

    /// <summary>The connected devices are the existing folders in WPD_DEVICE_DIRS (separated by the path
    /// separator, unset: none); a device's id is its folder's full path.</summary>
    public class PortableDeviceManagerClass : PortableDeviceManager
    {
        public const string DEVICE_DIRS = "WPD_DEVICE_DIRS";

        private readonly List<string> mDeviceIds = new List<string>();

        public PortableDeviceManagerClass()
        {
            RefreshDeviceList();
        }

        public void RefreshDeviceList()
        {
            mDeviceIds.Clear();
            string dirs = Environment.GetEnvironmentVariable(DEVICE_DIRS) ?? "";
            foreach (string dir in dirs.Split(Path.PathSeparator))
            {
                if (dir.Trim() == "" || !Directory.Exists(dir)) continue;
                string id = Path.GetFullPath(dir).TrimEnd('/', '\\');
                if (!mDeviceIds.Contains(id)) mDeviceIds.Add(id);
            }
        }

        /// <summary>With no array, count gets the number of devices; otherwise up to count ids are
        /// filled in and count gets how many.</summary>
        public void GetDevices(string[] deviceIds, ref uint count)
        {
            if (deviceIds == null)
            {
                count = (uint)mDeviceIds.Count;
                return;
            }
            int n = Math.Min((int)count, Math.Min(deviceIds.Length, mDeviceIds.Count));
            for (int i = 0; i < n; i++) deviceIds[i] = mDeviceIds[i];
            count = (uint)n;
        }
    }

    public interface IPortableDevice
    {
        void Open(string deviceId, IPortableDeviceValues clientInfo);
        void Close();
        void Content(out IPortableDeviceContent content);
    }

    public class PortableDeviceClass : IPortableDevice
    {
        private string mFolder;

        /// <summary>Fails with a COMException when the device's folder is gone.</summary>
        public void Open(string deviceId, IPortableDeviceValues clientInfo)
        {
            if (!Directory.Exists(deviceId))
                throw new COMException("Device not connected: " + deviceId, unchecked((int)0x8007048F));
            mFolder = deviceId;
        }

        public void Close()
        {
            mFolder = null;
        }

        public void Content(out IPortableDeviceContent content)
        {
            content = new FolderContent(mFolder);
        }
    }

    public interface IPortableDeviceContent
    {
        void Properties(out IPortableDeviceProperties properties);
        void Transfer(out IPortableDeviceResources resources);
        void EnumObjects(uint flags, string parentId, IPortableDeviceValues filter, out IEnumPortableDeviceObjectIDs objectIds);
        void CreateObjectWithPropertiesOnly(IPortableDeviceValues values, ref string objectId);
        void CreateObjectWithPropertiesAndData(IPortableDeviceValues values, ref System.Runtime.InteropServices.ComTypes.IStream data, ref uint optimalBufferSize, ref string cookie);
        void Delete(uint options, IPortableDevicePropVariantCollection objectIds, ref IPortableDevicePropVariantCollection results);
    }

    public interface IPortableDeviceProperties
    {
        void GetSupportedProperties(string objectId, out IPortableDeviceKeyCollection keys);
        void GetValues(string objectId, IPortableDeviceKeyCollection keys, out IPortableDeviceValues values);
    }

    public interface IPortableDeviceResources
    {
        void GetStream(string objectId, ref _tagpropertykey key, uint mode, ref uint optimalBufferSize, out IStream stream);
    }

    public interface IEnumPortableDeviceObjectIDs
    {
        void Next(uint count, out string objectId, ref uint fetched);
    }

    /// <summary>The streams handed out also implement System.Runtime.InteropServices.ComTypes.IStream.</summary>
    public interface IStream
    {
    }

    public enum PORTABLE_DEVICE_DELETE_OPTION
    {
        PORTABLE_DEVICE_DELETE_NO_RECURSION = 0,
        PORTABLE_DEVICE_DELETE_WITH_RECURSION = 1
    }
}
