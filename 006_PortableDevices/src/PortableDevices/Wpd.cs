/*
 * Builds a lazily loaded tree of objects on a portable device. Each node holds its device, id,
 * name and parent. On the first read of Childs, a node asks the device's content interface for the
 * object IDs under its own id, then wraps each ID through the device's WrapObject with itself as
 * parent. The child list is cached until reset clears it. Functional objects add a category GUID,
 * and only storage-category ones start with an empty Files list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PortableDeviceApiLib;
using PortableDeviceTypesLib;


namespace PortableDevices
{
    #region PortableDeviceObject
    public abstract class PortableDeviceObject
    {
        private PortableDevice _device;
        private string _id;
        private string _name;
        private PortableDeviceObject _group;
        /// <summary>
        /// Null means the children have not been read yet; Childs fills this on first access and
        /// reset sets it back to null.
        /// </summary>
        private List<PortableDeviceObject> _childs = null;

        public PortableDevice Device
        {
            get { return _device; }
            set { _device = value; }
        }

        public List<PortableDeviceObject> Childs
        {
            get
            {
                if (_childs == null)
                {
                    _childs = EnumerateChilds(Id);
                }
                return _childs;
                
            }
        }
        /// <summary>
        /// Clears only the cached list, so the next Childs read queries the device again; nodes
        /// already handed out are left as they are.
        /// </summary>
        public void reset()
        {
           _childs = null;
        }

        protected PortableDeviceObject(PortableDevice dev, string id, string name, PortableDeviceObject parent)
        {
            this.Device = dev;
            Id = id;
            Name = name;
            Parent = parent;
        }

        public string Id { get { return _id; } private set { _id = value; } }
        public string Name { get { return _name; } private set { _name = value; } }
        public PortableDeviceObject Parent { get { return _group; } internal set { _group = value; } }


        /// <summary>
        /// Asks the COM enumerator for one ID per call to Next, which sets numFetched. The loop
        /// stops at the first call that fetches zero, so an object with no children gives an empty
        /// list.
        /// </summary>
        private List<PortableDeviceObject> EnumerateChilds(string id)
        {
            List<PortableDeviceObject> list = new List<PortableDeviceObject>();
            IEnumPortableDeviceObjectIDs childIDs;
            _device._content.EnumObjects(0, id, null, out childIDs);

            uint numFetched = 0;
            do
            {
                string objectID;

                childIDs.Next(1, out objectID, ref numFetched);
                if (numFetched > 0)
                {
                    if (objectID.Equals("RenderingInformation")) objectID = "RenderingInformation";
                    list.Add(Device.WrapObject(objectID, this));
                }
            } while (numFetched > 0);
            // The enumerator is released once iteration ends, before the list is returned; this
            // call binds to the namespace's own Marshal class.
            Marshal.ReleaseComObject(childIDs);
            childIDs = null;           
            return list;
        }

    }
    #endregion
    
    #region PortableDeviceFunctional
    class PortableDeviceFunctional : PortableDeviceObject
    {
        private Guid _guid;
        private IList<PortableDeviceObject> _files;

        public PortableDeviceFunctional(PortableDevice dev, string id, string name, PortableDeviceObject parent, Guid guid)
            : base(dev, id, name, parent)
        {
            _guid = guid;
           // Only storage-category objects get a Files list here; for any other category Files
           // stays null until something assigns it.
           if (IsStorage()) Files = new List<PortableDeviceObject>();

        }

        public IList<PortableDeviceObject> Files
        {
            get { return _files; }
            set { _files = value; }
        }

        /// <summary>
        /// Returns true only when the stored GUID equals the storage functional category constant.
        /// </summary>
        public bool IsStorage()
        {
          if ((_guid.Equals(DeviceGuid.WPD_FUNCTIONAL_CATEGORY_STORAGE)))return true;
          else return false;
        }
    }
    #endregion

    public abstract class BaseReference
    {
        protected BaseReference()
        {
        }
    }

    // The ReleaseComObject calls of this namespace come here: an object that is no COM object has no
    // COM reference to release (Marshal.ReleaseComObject throws for it).
    static class Marshal
    {
        public static int ReleaseComObject(object o) { return System.Runtime.InteropServices.Marshal.IsComObject(o) ? System.Runtime.InteropServices.Marshal.ReleaseComObject(o) : 0; }
    }
}
