/*
 * Wraps one Windows Portable Devices (WPD) device through COM interop. Connect opens the device by
 * its ID and caches the content interface, the properties interface and the device-level property
 * values, which most other members read. GetContents and WrapObject turn device object IDs into
 * folder, functional or file wrappers. DownloadFile and UploadFile move data in chunks between WPD
 * streams and .NET file streams and report progress through an optional callback; CreateFolder and
 * DeleteFileFolder create and remove objects. Connect must run before members that touch the
 * cached interfaces, and Disconnect (also reached through Dispose) releases them.
 */
using PortableDeviceApiLib;
using PortableDeviceTypesLib;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.IO;
using System;

namespace PortableDevices
{
    public class PortableDevice : IDisposable
    {
        /// <summary>
        /// Makes Connect and Disconnect idempotent; FriendlyName is the only reader that checks it
        /// before using the cached interfaces.
        /// </summary>
        private bool _isConnected;
        private IPortableDevice _device;
        /// <summary>
        /// Internal so other types in the same assembly can use the content interface; it is null
        /// until Connect and again after Disconnect.
        /// </summary>
        internal IPortableDeviceContent _content;
        private IPortableDeviceProperties _properties;
        /// <summary>
        /// Holds the properties of the "DEVICE" object, read once in RequestContentAndProperties;
        /// FriendlyName and GetDeviceType read from this snapshot rather than querying the device
        /// again.
        /// </summary>
        private IPortableDeviceValues _propertyValues;
        /// <summary>
        /// Filled lazily by GetContents and not cleared by Disconnect, so the same root wrapper is
        /// returned across reconnects.
        /// </summary>
        private PortableDeviceFolder _root;
        public PortableDeviceFolder navbr_folder = null;

        /// <summary>
        /// Chooses the option DeleteFileFolder passes to Delete: recursive when true, non-recursive
        /// when false.
        /// </summary>
        private bool _rec_del = false;

        private string _deviceId;
        public string DeviceId { get => _deviceId; set => _deviceId = value; }

        /// <summary>
        /// Only creates the COM device object; nothing is opened until Connect is called.
        /// </summary>
        public PortableDevice(string deviceId)
        {
            _device = new PortableDeviceClass();
            DeviceId = deviceId;
        }

        public void Connect()
        {
            if (_isConnected)
            {
                return;
            }
            // WPD requires client information when opening a device; these name and version values
            // identify this client to the driver.
            IPortableDeviceValues clientInfo = (IPortableDeviceValues)new PortableDeviceValuesClass();
            clientInfo.SetStringValue(ref PropertyKey.WPD_CLIENT_NAME, "Sample Client");
            clientInfo.SetUnsignedIntegerValue(ref PropertyKey.WPD_CLIENT_MAJOR_VERSION, 1);
            clientInfo.SetUnsignedIntegerValue(ref PropertyKey.WPD_CLIENT_MINOR_VERSION, 0);
            clientInfo.SetUnsignedIntegerValue(ref PropertyKey.WPD_CLIENT_REVISION, 0);
            _device.Open(DeviceId, clientInfo);
            // Set only after Open returns, so an Open that throws leaves the object marked
            // disconnected and a later Connect retries.
            _isConnected = true;
            RequestContentAndProperties();
        }

        public void Disconnect()
        {
            if (!_isConnected)
            {
                return;
            }
            // Closes the device, then releases each cached interface and nulls the field, so a
            // later Connect fetches fresh ones.
            _device.Close();
            if (_content != null)
                Marshal.ReleaseComObject(_content);
            if (_properties != null)
                Marshal.ReleaseComObject(_properties);
            if (_propertyValues != null)
                Marshal.ReleaseComObject(_propertyValues);
            _content = null;
            _properties = null;
            _propertyValues = null;
            _isConnected = false;
        }

        private void RequestContentAndProperties()
        {
            // Order matters: the properties interface comes from the content interface, and the
            // device values are read through it. "DEVICE" is the WPD object ID of the device
            // itself, and null keys request all of its properties.
            _device.Content(out _content);
            _content.Properties(out _properties);
            _properties.GetValues("DEVICE", null, out _propertyValues);
        }

        public string FriendlyName
        {
            get
            {
                if(!_isConnected) { throw new InvalidOperationException("Not connected to device."); }
                string manufacturer;
                _propertyValues.GetStringValue(ref PropertyKey.WPD_DEVICE_MANUFACTURER, out manufacturer);
                string model;
                _propertyValues.GetStringValue(ref PropertyKey.WPD_DEVICE_MODEL, out model);
                string friendlyName;
                _propertyValues.GetStringValue(ref PropertyKey.WPD_DEVICE_FRIENDLY_NAME, out friendlyName);
                // Falls back to the model string when the device reports an empty friendly name.
                if (friendlyName.Equals("")) return model;
                else return friendlyName;
            }
        }

        public DeviceTypes GetDeviceType()
        {
            int deviceType;
            _propertyValues.GetSignedIntegerValue(ref PropertyKey.WPD_DEVICE_TYPE, out deviceType);
            // The raw integer is cast without a range check, so an unknown code becomes an enum
            // value with no named member.
            DeviceTypes type = (DeviceTypes)deviceType;
            return type;
        }

        public PortableDeviceFolder GetContents()
        {
            // Later calls return the cached root instead of building a new one.
            if (_root != null) return _root;
            _root = new PortableDeviceFolder(this, "DEVICE", "DEVICE");
            int childCount = this._root.Childs.Count;
            return _root;
        }

        /// <summary>
        /// Reads every supported property of objectId and picks a wrapper: a folder for folder
        /// content or storage functional objects, PortableDeviceFunctional for other functional
        /// objects, otherwise a PortableDeviceFile. A COMException is printed and execution falls
        /// through to the file wrapper, built from whatever was read before the failure.
        /// </summary>
        internal PortableDeviceObject WrapObject(string objectId, PortableDeviceObject parent)
        {
            // Get the properties of the object
            string name = string.Empty;
            string original_filename = string.Empty;
            _tagpropertykey key = new _tagpropertykey();
            ulong file_size = 0;
            _tagpropertykey pkey = new _tagpropertykey();

            // Uses the connection's cached properties interface, so Connect must have run.
            IPortableDeviceProperties properties = _properties;
            try
            {
                // Retrieve the properties of the object
                uint numProperties = 0;
                bool has_name = false, has_content_type = false, has_original_file_name = false;
                IPortableDeviceKeyCollection keys;
                properties.GetSupportedProperties(objectId, out keys);
                IPortableDeviceValues values;
                properties.GetValues(objectId, keys, out values);
                keys.GetCount(ref numProperties);
                // Both calls write numProperties; the second overwrites it with the count of
                // values actually returned, which the loop indexes.
                values.GetCount(ref numProperties);
                for (uint index = 0; index < numProperties; index++)
                {
                    tag_inner_PROPVARIANT propVar = new tag_inner_PROPVARIANT();
                    values.GetAt(index, ref pkey, ref propVar);
                    // The vt checks use standard VARTYPE codes (31 VT_LPWSTR, 72 VT_CLSID, 21
                    // VT_UI8), so each typed getter below runs only when the value has the
                    // matching type.
                    if (pkey.Equals(PropertyKey.WPD_OBJECT_NAME) && propVar.vt == 31) has_name = true;
                    if (pkey.Equals(PropertyKey.WPD_OBJECT_CONTENT_TYPE) && propVar.vt == 72) has_content_type = true;
                    if (pkey.Equals(PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME) && propVar.vt == 31) has_original_file_name = true;
                    if (pkey.Equals(PropertyKey.WPD_OBJECT_SIZE) && propVar.vt == 21)
                    {
                        key = PropertyKey.WPD_OBJECT_SIZE;
                        values.GetUnsignedLargeIntegerValue(ref key, out file_size);
                    }
                }
                // Without a string name the wrapper keeps an empty name.
                if (has_name)
                {
                    key = PropertyKey.WPD_OBJECT_NAME;
                    values.GetStringValue(ref key, out name);
                }
                if (has_content_type)
                {
                    key = PropertyKey.WPD_OBJECT_CONTENT_TYPE;
                    Guid contentType;
                    values.GetGuidValue(ref key, out contentType);
                    // For example, an object whose content type is the folder GUID returns here,
                    // before its original file name or size is used.
                    if (contentType == DeviceGuid.WPD_CONTENT_TYPE_FOLDER)
                    {
                        return new PortableDeviceFolder(this, objectId, name, parent);
                    }
                    else if (contentType == DeviceGuid.WPD_CONTENT_TYPE_FUNCTIONAL_OBJECT)
                    {
                        key = PropertyKey.WPD_FUNCTIONAL_OBJECT_CATEGORY;
                        Guid functionalType;
                        values.GetGuidValue(ref key, out functionalType);
                        // Storage functional objects are wrapped as folders so their contents can
                        // be browsed like directories.
                        if (functionalType.Equals(DeviceGuid.WPD_FUNCTIONAL_CATEGORY_STORAGE))
                            return new PortableDeviceFolder(this, objectId, name, parent);
                        return new PortableDeviceFunctional(this, objectId, name, parent, functionalType);
                    }
                }
                // Original file name and size only reach the file wrapper, because the folder and
                // functional branches return earlier.
                if (has_original_file_name)
                {
                    key = PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME;
                    values.GetStringValue(ref key, out original_filename);
                }
                if (keys != null) Marshal.ReleaseComObject(keys);
                if (values != null) Marshal.ReleaseComObject(values);
            }
            catch (COMException ex)
            {
                Console.WriteLine("WrapObject() failed:");
                Console.WriteLine(ex.ErrorCode.ToString() + ": " + ex.Message);
            }
            // Also reached for objects without a content type, or whose content type is neither
            // folder nor functional object.
            return new PortableDeviceFile(this, objectId, name, parent, original_filename, file_size, 0);
        }

        /// <summary>
        /// Gets the Transfer interface, opens the object's default resource stream in read mode (0
        /// is STGM_READ), and copies it to saveToPath in 4 KB chunks, replacing any existing file.
        /// </summary>
        public void DownloadFile(PortableDeviceFile file, string saveToPath, Action<string, long, long> progress)
        {
            IPortableDeviceResources wpd_resources;
            _content.Transfer(out wpd_resources);
            PortableDeviceApiLib.IStream wpd_file_stream;
            uint optimal_transfer_size = 0;
            _tagpropertykey _tagpropertykey = PropertyKey.WPD_RESOURCE_DEFAULT;
            wpd_resources.GetStream(file.Id, ref _tagpropertykey, 0, ref optimal_transfer_size, out wpd_file_stream);
            System.Runtime.InteropServices.ComTypes.IStream comStream = (System.Runtime.InteropServices.ComTypes.IStream)wpd_file_stream;
            FileStream outputFileStream = new FileStream(saveToPath, FileMode.Create, FileAccess.Write);
            long total_done = 0;
            // The target for progress comes from the size recorded in the file wrapper, not from
            // the stream.
            long total_target = (long)file.Size;
            // Prepare buffer for data
            byte[] buffer = new byte[1024 * 4];
            int read;
            unsafe
            {
                // pcount points at the local read, so each COM Read stores its byte count straight
                // into read.
                IntPtr pcount = new IntPtr(&read);

                // Read the data in, sending it to the file one chunk (buffer) at a time
                do
                {
                    // The loop ends after a read of zero bytes, which is still written and
                    // reported. For a 10,000-byte file the reads return 4096, 4096, 1808 and 0,
                    // giving four progress calls, the last two both at 10,000.
                    comStream.Read(buffer, buffer.Length, pcount);
                    outputFileStream.Write(buffer, 0, read);
                    total_done += read;
                    if (progress != null)
                        progress(file.Filename, total_done, total_target);
                } while (read > 0);
            }
            outputFileStream.Close();
            Marshal.ReleaseComObject(wpd_file_stream);
            Marshal.ReleaseComObject(wpd_resources);
        }

        /// <summary>
        /// Describes the new object as a generic file under parent_id, asks the device for a write
        /// stream, copies sourceStream into it and commits it. Returns null unless return_file_id
        /// is true, in which case it searches parent_id's children for a matching original file
        /// name.
        /// </summary>
        public string UploadFile(FileStream sourceStream, string file_name, string obj_name, string parent_id, bool return_file_id, Action<string, long, long> progress)
        {
            IPortableDeviceValues wpdValues = (IPortableDeviceValues)(new PortableDeviceTypesLib.PortableDeviceValuesClass());
            wpdValues.SetGuidValue(ref PropertyKey.WPD_OBJECT_CONTENT_TYPE, ref DeviceGuid.WPD_CONTENT_TYPE_GENERIC_FILE);
            wpdValues.SetStringValue(ref PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME, file_name);
            wpdValues.SetStringValue(ref PropertyKey.WPD_OBJECT_NAME, obj_name);
            wpdValues.SetSignedLargeIntegerValue(ref PropertyKey.WPD_OBJECT_SIZE, sourceStream.Length);
            wpdValues.SetStringValue(ref PropertyKey.WPD_OBJECT_PARENT_ID, parent_id);
            wpdValues.SetGuidValue(ref PropertyKey.WPD_OBJECT_FORMAT, ref DeviceGuid.WPD_OBJECT_FORMAT_ALL);
            wpdValues.SetBoolValue(ref PropertyKey.WPD_OBJECT_CAN_DELETE, 1);
            System.Runtime.InteropServices.ComTypes.IStream tempStream = null;
            uint optimalTransferSize = 0;
            string new_id = string.Empty;
            _content.CreateObjectWithPropertiesAndData(wpdValues, ref tempStream, ref optimalTransferSize, ref new_id);

            // The buffer is sized by the transfer size the device returned from the create call.
            byte[] buffer = new byte[optimalTransferSize];
            int bytesRead;
            IntPtr ptr;
            long total_done = 0;
            long total_target = sourceStream.Length;
            unsafe
            {
                // ptr points at bytesRead, so each Write overwrites bytesRead with the count the
                // stream accepted; progress and the loop condition use that value.
                ptr = new IntPtr(&bytesRead);
                do
                {
                    bytesRead = sourceStream.Read(buffer, 0, (int)optimalTransferSize);
                    tempStream.Write(buffer, bytesRead, ptr);
                    total_done += bytesRead;
                    if (progress != null)
                        progress(file_name, total_done, total_target);
                } while (bytesRead > 0);
            }
            // Closes the caller's source stream; the caller must not use it after this call.
            sourceStream.Close();
            // Commit with 0 (STGC_DEFAULT) finishes the object on the device; only then is it
            // expected to show up in the enumeration below.
            tempStream.Commit(0);
            Marshal.ReleaseComObject(tempStream);

            if (return_file_id)
            {
                IEnumPortableDeviceObjectIDs enumObjectIds;
                _content.EnumObjects(0, parent_id, null, out enumObjectIds);
                bool found = false;
                string foundContactId = string.Empty;
                uint fetched = 0;
                do
                {
                    // Fetches one child ID per call; a call that fetches nothing ends the loop.
                    enumObjectIds.Next(1, out foundContactId, ref fetched);
                    if (fetched > 0)
                    {
                        IPortableDeviceKeyCollection keysToRead;
                        _properties.GetSupportedProperties(foundContactId, out keysToRead);
                        IPortableDeviceValues objectProperties;
                        _properties.GetValues(foundContactId, keysToRead, out objectProperties);
                        _tagpropertykey key; key = PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME;
                        _tagpropertykey key2; key2 = key;
                        string sName;
                        objectProperties.GetStringValue(ref key2, out sName);
                        // The first child in the device's enumeration order whose original file
                        // name equals file_name exactly (ordinal, case-sensitive) is returned,
                        // even if it is an older object with the same name.
                        if (sName.Equals(file_name)) { found = true; break; }
                    }
                } while (fetched > 0);
                if (enumObjectIds != null) Marshal.ReleaseComObject(enumObjectIds);
                if (found)
                {
                    return foundContactId;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Creates a folder object with properties only and returns its new ID, or null when the
        /// COM call throws, after printing the error.
        /// </summary>
        public string CreateFolder(string folder_name, string parent_id)
        {
            IPortableDeviceValues WPDValues = (IPortableDeviceValues)(new PortableDeviceTypesLib.PortableDeviceValuesClass());
            WPDValues.SetGuidValue(ref PropertyKey.WPD_OBJECT_CONTENT_TYPE, ref DeviceGuid.WPD_CONTENT_TYPE_FOLDER); // Sepcify its a folder
            WPDValues.SetStringValue(ref PropertyKey.WPD_OBJECT_PARENT_ID, parent_id);
            WPDValues.SetGuidValue(ref PropertyKey.WPD_OBJECT_FORMAT, ref DeviceGuid.WPD_OBJECT_FORMAT_ALL);
            WPDValues.SetStringValue(ref PropertyKey.WPD_OBJECT_NAME, folder_name);    // new folder name
            WPDValues.SetStringValue(ref PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME, folder_name);    // original file name
            WPDValues.SetBoolValue(ref PropertyKey.WPD_OBJECT_CAN_DELETE, 1);
            string folder_id = null;
            try
            {
                _content.CreateObjectWithPropertiesOnly(WPDValues, ref folder_id);
            }
            catch(COMException ex)
            {
                Console.WriteLine("CreateObjectWithPropertiesOnly() failed:");
                Console.WriteLine(ex.ErrorCode.ToString() + ": " + ex.Message);
            }
            return folder_id;
        }

        public void DeleteFileFolder(string obj_id)
        {
            // Delete takes a collection of PROPVARIANT IDs; here it holds the single obj_id, and
            // pResults receives per-object outcomes that this method does not read.
            IPortableDevicePropVariantCollection pObjectIDs = (IPortableDevicePropVariantCollection)(new PortableDeviceTypesLib.PortableDevicePropVariantCollectionClass());

            IPortableDevicePropVariantCollection pResults = (IPortableDevicePropVariantCollection)(new PortableDeviceTypesLib.PortableDevicePropVariantCollectionClass());
            tag_inner_PROPVARIANT propObjectIDs;
            StringToPropVariant(obj_id, out propObjectIDs);
            pObjectIDs.Add(ref propObjectIDs);
            // Delete the folder
            try
            {
                if(_rec_del)
                    _content.Delete((uint)PORTABLE_DEVICE_DELETE_OPTION.PORTABLE_DEVICE_DELETE_WITH_RECURSION, pObjectIDs, ref pResults);
                else
                    _content.Delete((uint)PORTABLE_DEVICE_DELETE_OPTION.PORTABLE_DEVICE_DELETE_NO_RECURSION, pObjectIDs, ref pResults);
            }
            catch(COMException ex)
            {
                Console.WriteLine("CreateObjectWithPropertiesOnly() failed:");
                Console.WriteLine(ex.ErrorCode.ToString() + ": " + ex.Message);
            }
            // Both collections are emptied and the references dropped; no value is returned, so
            // callers cannot tell whether the delete succeeded.
            pObjectIDs.Clear();
            pObjectIDs = null;
            pResults.Clear();
            pResults = null;
        }

        /// <summary>
        /// Builds a string PROPVARIANT by storing value in a temporary values bag and reading it
        /// back; the WPD_OBJECT_ID key only serves as a slot for the conversion.
        /// </summary>
        public void StringToPropVariant(string value, out tag_inner_PROPVARIANT propvarValue)
        {
            IPortableDeviceValues deviceValues = (IPortableDeviceValues)(new PortableDeviceTypesLib.PortableDeviceValuesClass());
            deviceValues.SetStringValue(ref PropertyKey.WPD_OBJECT_ID, value);
            deviceValues.GetValue(ref PropertyKey.WPD_OBJECT_ID, out propvarValue);
        }

        /// <summary>
        /// Because Disconnect returns early when not connected, calling Dispose more than once does
        /// nothing further.
        /// </summary>
        public void Dispose()
        {
            Disconnect();
        }

    }
}
