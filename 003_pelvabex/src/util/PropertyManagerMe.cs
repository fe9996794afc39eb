/*
 * Keeps application settings as name/value pairs. Each pair is stored as one record "name@value"
 * in a MIDP RecordStore and mirrored in mProperties as a PropertyEntry holding the value, the
 * record id and optional type info. The constructor opens the store, loads every record through
 * loadFromRecordStore and closes it again; getInstance builds the shared instance on first use.
 * Getters read only the in-memory map. Each setProperty call reopens the store, overwrites or adds
 * the record, and updates the entry. setPropertyTypeInfo attaches listeners, validators and group
 * bits and may write a default value; setProperty and getProperties(group_id) then use these.
 */
namespace pelvabex.util
{
    using System;

    using java.io;
    using java.lang;
    using java.util;
    using javax.microedition.rms;

    using pelvabex.color;
    using pelvabex.lang;
    using pelvabex.gui;

public class PropertyManagerMe : ObjectJava
{
	/// <summary>
	/// Created lazily by getInstance over the record store named "properties".
	/// </summary>
	public static PropertyManagerMe mInstance = null;
	public static string mCache_Info_pane_line_1 = null;
	public static string mCache_Info_pane_line_2 = null;
    public const char mSeperator = '@';
    /// <summary>
    /// Maps each property name to its PropertyEntry. It is filled from the store on load and kept
    /// in step by setProperty.
    /// </summary>
    public Hashtable mProperties;
    public string mRecordStoreName;
    /// <summary>
    /// Returned by getPropertyTypeInfo for names without an entry or without their own type info.
    /// </summary>
    public PropertyTypeInfo mDefaultTypeInfo;
    public string mTitel;
    
    private void initMembers()
    {
        mProperties = new MyHashtableKeepOrder();
        mRecordStoreName = null;
        mDefaultTypeInfo = new PropertyTypeInfo();
    }
    /// <summary>
    /// Wird jedes mal aufgerufen wenn eine property gelesen wird.
    /// </summary>
    public virtual void onSetProperty(string name, string value)
    {

    }
    //	-------------------------------------------------------------------------------
    public static IPropertyListener EXIT_REQUESTED = new PropertyManagerMe.IPropertyListener__1();

    public class IPropertyListener__1 : IPropertyListener
    {
        public virtual void propertyChanged(string name)
        {
				AlertBox.showInfoExit(name, StringTable.mPropertyExit, GuiMaster.getLayerCanvasDisplay(), true, true);
        }
    }

    //	-------------------------------------------------------------------------------
    public static PropertyManagerMe getInstance()
    {
        if (mInstance == null)
        {
            mInstance = new PropertyManagerMe(StringTable.mProperties, "properties");
        }
        return mInstance;
    }

    //	-------------------------------------------------------------------------------
    public virtual string getTitel()
    {
        return mTitel;
    }

    //	-------------------------------------------------------------------------------
    public PropertyManagerMe(string titel, string name)
    {
        initMembers();
        mTitel = titel;
        mRecordStoreName = name;

        // Passing true creates the store if it does not exist yet. The finally block closes it
        // even when loading throws.
        RecordStore store = RecordStore.openRecordStore(mRecordStoreName, true);
        try
        {
            loadFromRecordStore(store);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            store.closeRecordStore();
        }
    }

    public virtual PropertyEntry getPropertyEntry(string name)
    {
        PropertyEntry entry = (PropertyEntry)mProperties.get(name);
        return entry;
    }


    public virtual string getProperty(string name)
    {
        PropertyEntry entry = getPropertyEntry(name);

        if (entry != null)
        {
            return entry.mString;
        }
        return null;
    }


    public virtual string getProperty(string name, string defaultValue)
    {
        string value = getProperty(name);

        if (value != null)
        {
            return value;
        }

        return defaultValue;
    }

    public virtual int getPropertyInt(string name)
    {
        PropertyEntry entry = getPropertyEntry(name);

        if (entry != null)
        {
            if (entry.Equals(""))
            {
                return 0;
            }
            // A missing entry and an unparsable value both yield 0, the same as a stored "0".
            try
            {
                int integerValue = IntegerJava.parseInt(entry.mString);
                return integerValue;
            }
            catch (Exception exc)
            {
                return 0;
            }
        }
        return 0;
    }

    public virtual int getPropertyColor(string name)
    {
        PropertyEntry entry = getPropertyEntry(name);

        if (entry != null)
        {
            // Missing or empty values, and any exception while looking up the hex string, fall
            // back to ColorManager.Default.
            if (entry.mString == null || entry.mString.Equals(""))
            {
                return ColorManager.Default.mColorValue;
            }
            try
            {
                int alpha = ColorManager.getInstance().findByHexString(entry.mString).mColorValue;
                return alpha;
            }
            catch (Exception exc)
            {
                return ColorManager.Default.mColorValue;
            }
        }
        return ColorManager.Default.mColorValue;
    }

    public virtual bool getPropertyBool(string name)
    {
        PropertyEntry entry = getPropertyEntry(name);

        // Only the exact lowercase text "true" counts as true. Missing entries are false.
        return entry != null && "true".Equals(entry.mString);
    }

    public virtual string[] getPropertyMulti(string name)
    {
        string value = getProperty(name);

        // A missing or empty value yields null rather than an empty array, so a list saved from a
        // null array reads back as null.
        if (value != null && value.Length > 0)
        {
            return StringHelper.split(value, ';', 999);
        }

        return null;
    }

    //	-------------------------------------------------------------------------------
    public virtual void setProperty(string name, string value)
    {
        setProperty(name, value, true);
    }

    /// <summary>
    /// Joins the items with ';', the separator getPropertyMulti splits on. A null array stores "".
    /// </summary>
    public virtual void setPropertyMulti(string name, string[] value)
    {
        StringBuffer strBuf = new StringBuffer();
        if (value != null)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if (strBuf.Length() > 0)
                {
                    strBuf.append(";");
                }
                strBuf.append(value[i]);
            }
        }
        setProperty(name, strBuf.ToString());
    }

    /// <param name="changed">
    /// true: notify the listener of the property
    /// </param>
    public virtual void setProperty(string name, string value, bool changed)
    {
        // Locking this serializes writes with each other and with loadFromRecordStore.
        lock (this)
        {
            // The record text matches what loadFromRecordStore splits: name, separator, value.
            string line = name + (char)mSeperator + value;

            byte[] barr = StringEx.getBytes(line);

            int record_id = -1;

            PropertyEntry property = (PropertyEntry)mProperties.get(name);

            RecordStore store = RecordStore.openRecordStore(mRecordStoreName, true);
            try
            {
                if (property != null)
                {
                    // An entry that already has a record gets that record overwritten. An entry
                    // registered only through setPropertyTypeInfo (mIndex below 0) gets a new
                    // record, whose id is kept for later writes.
                    if (property.mIndex >= 0)
                    {
                        record_id = property.mIndex;
                        store.setRecord(record_id, barr, 0, barr.Length);
                    }
                    else
                    {
                        property.mIndex = store.addRecord(barr, 0, barr.Length);
                    }
                    property.mString = value;

                    // Only existing entries with a listener are notified, and only when changed is
                    // true. The listener runs inside the lock and before the store is closed.
                    if (property.mTypeInfo != null && property.mTypeInfo.mListener != null)
                    {
                        if (changed)
                        {
                            property.mTypeInfo.mListener.propertyChanged(name);
                        }
                    }
                }
                else
                {
                    // A name seen for the first time gets a new record and an entry without type
                    // info, and no listener is called.
                    record_id = store.addRecord(barr, 0, barr.Length);

                    mProperties.put(name, new PropertyEntry(value, record_id));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                store.closeRecordStore();
            }
        }
    }

    public virtual void setPropertyTypeInfo(string name, string default_value, PropertyTypeInfo type_info)
    {
        PropertyEntry property = (PropertyEntry)mProperties.get(name);

        if (property != null)
        {
            property.mTypeInfo = type_info;

            // Validation runs only when a default value exists to fall back on. A rejected value
            // is replaced without notifying the listener.
            if (type_info != null && type_info.mValidator != null && default_value != null)
            {
                if (!type_info.mValidator.validateValue(property.mString))
                {
                    Log.logErrorNoUi("Property \"" + name + "\" value was invalid \"" + property.mString + "\" set to default \"" + default_value + "\"!");
                    setProperty(name, default_value, false);
                    return;
                }
            }
        }
        else
        {
            // A name not yet stored gets an entry that only lives in memory. It gets a record only
            // if a default value is written here or setProperty is called later.
            mProperties.put(name, new PropertyEntry(type_info));

            property = (PropertyEntry)mProperties.get(name);
            property.mTypeInfo = type_info;

            // Not set if type info was set first.
            if (default_value != null)
            {
                setProperty(name, default_value, false);
            }
        }
    }

    public virtual PropertyTypeInfo getPropertyTypeInfo(string name)
    {
        PropertyEntry property = (PropertyEntry)mProperties.get(name);

        if (property != null && property.mTypeInfo != null)
        {
            return property.mTypeInfo;
        }

        return mDefaultTypeInfo;
    }

    public virtual Enumeration<object> getProperties()
    {
        return mProperties.keys();
    }
    public virtual Enumeration<object> getProperties(int group_id)
    {
        // -1 means every property, in the order mProperties enumerates its keys.
        if (group_id == -1)
        {
            return getProperties();
        }

        Vector list = new Vector();
        Enumeration<object> keys = getProperties();

        while (keys.hasMoreElements())
        {
            try
            {
                string key = (string)keys.nextElement();

                PropertyTypeInfo info = getPropertyTypeInfo(key);

                // group_id is a bit mask, and a key matches if any bit is shared. Names without
                // their own type info are judged by mDefaultTypeInfo's group.
                if (info != null && (info.mGroupId & group_id) != 0)
                {
                    list.addElement(key);
                }
            }
            catch (Exception e)
            {
                Log.logErrorNoUi("PropertyManager.getProperties() " + e);
            }
        }

        return list.elements();
    }


    //	-------------------------------------------------------------------------------
    //	-------------------------------------------------------------------------------
    //	-------------------------------------------------------------------------------

    public virtual void loadFromRecordStore(RecordStore store)
    {
        lock (this)
        {
            // Any in-memory state is dropped first, so the map reflects only what the store holds.
            mProperties.clear();

            RecordEnumeration recordEnum = store.enumerateRecords(null, null, true);
            while (recordEnum.hasNextElement())
            {
                int recordId = recordEnum.nextRecordId();

                byte[] record = store.getRecord(recordId);

                string line = StringJava.createString(record);

                string[] splitted = StringHelper.split2(line, mSeperator);

                // A record that does not split into exactly two parts is logged and deleted, and
                // the loop ends there. Records after it are not loaded in this pass.
                if (splitted.Length != 2)
                {
                    Log.logErrorNoUi("PropertyManagerMe - parser error, length:" + splitted.Length);
                    store.deleteRecord(recordId);
                    break;
                }

                mProperties.put(splitted[0], new PropertyEntry(splitted[1], recordId));

                // The hook runs after the entry is in the map, so an override can already read it.
                onSetProperty(splitted[0], splitted[1]);
            }
        }
    }
}
}
