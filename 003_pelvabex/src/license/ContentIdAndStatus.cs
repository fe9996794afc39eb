/*
 * Extends a content id with its license state and the plugin initializers registered for it.
 * LicenseStatus starts at 0 and, together with mLicense, is cleared by reset. The initializer list
 * survives reset and is dropped only by initStatic.
 */
using System;
using pelvabex.plugins;
using java.lang;
using pelvabex.io;
using pelvabex.util;

namespace pelvabex.license
{
    public class ContentIdAndStatus : ContentId
    {
        public int LicenseStatus;
        public License mLicense;
        public IPluginInitializer[] mPluginInitializer;

        private void initMembers()
        {
            LicenseStatus = 0;
        }

        public ContentIdAndStatus(String contentIdStr)
            : base(contentIdStr)
        {
            initMembers();
        }

        public virtual void reset()
        {
            this.LicenseStatus = 0;
            this.mLicense = null;
        }

        public virtual void addPluginInitilizer(IPluginInitializer pluginInitializer)
        {
            mPluginInitializer = addEntryToArray(this.mPluginInitializer, pluginInitializer);
        }
        /// <summary>
        /// Copies the existing entries into a new array one slot longer and puts the new entry
        /// last. Two existing entries give a three-slot array with newEntry at index 2, and a null
        /// array yields a one-element array.
        /// </summary>
        public static IPluginInitializer[] addEntryToArray(IPluginInitializer[] existingArray, IPluginInitializer newEntry)
        {
            int lenNew = (((existingArray != null) ? existingArray.Length + 1 : 1));
            IPluginInitializer[] newArray = new IPluginInitializer[lenNew];

            if (existingArray != null)
            {
                for (int i = 0; i < existingArray.Length; i++)
                {
                    newArray[i] = existingArray[i];
                }
            }
            newArray[lenNew - 1] = newEntry;

            return newArray;
        }

        public virtual IPluginInitializer[] getPluginInitilizer()
        {
            return mPluginInitializer;
        }

        public virtual void initStatic()
        {
            this.mPluginInitializer = null;
        }
    }
}
