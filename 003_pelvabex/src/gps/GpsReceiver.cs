/*
 * Creates the GPS reader for the receiver, either by restoring one serialized in the gpsreader
 * property or by building a new one and storing it there. A new reader comes from the comm URL
 * given to the constructor, or else from a list of Bluetooth GPS devices shown to the user. The
 * selecting thread waits on this object's monitor while commandAction records the chosen index and
 * notifies it, so the two share mIdx.
 */
namespace pelvabex.gps
{
	#region Using Directives

	using System;

	using javax.microedition.io;
	using javax.microedition.lcdui;

	using pelvabex.db;
	using pelvabex.io;
	using pelvabex.lang;
	using pelvabex.gui;
	using pelvabex.util;
	using pelvabex.protocol;
	using pelvabex.protocol.nmea0183;
	using pelvabex.bluetooth;
		
	#endregion

	public class GpsReceiver : GpsReceiverBase, CommandListener
	{
		public new const string mPropertyGpsReader = "gpsreader";
		/// <summary>Reader modes of createReader: the stored reader when there is one, or always a new one.</summary>
		public const int AUTO = IGpsReceiverImpl.MODE_NO_SEARCH;
		public const int CREATE_NEW = IGpsReceiverImpl.MODE_FORCE_SEARCH;

		private void  initMembers()
		{
			mFileName = null;
			mCommUrl = null;
			mSendStartStop = false;
			mIdx = 0;
		}
		
		public GpsReceiver()
			: base()
		{
			initMembers();
		}
		
		public static void  initStatic()
		{
			mPropertiesInitialized = false;
		}

		/// <summary>
		/// Only "filename" is accepted, and its value must be a string or null; any other name
		/// throws IllegalArgumentException.
		/// </summary>
		public override void dbgSetProperty(string property_name, System.Object property_value)
		{
			if (property_name.Equals("filename"))
			{
				if (property_value != null && !(property_value is string))
					throw new java.lang.IllegalArgumentException(StringHelper.replaceVariables(pelvabex.lang.StringTable.mError_0022, new string[]{property_name}));
				mFileName = (System.String)property_value;
			}
			else
			{
				throw new java.lang.IllegalArgumentException(StringHelper.replaceVariables(pelvabex.lang.StringTable.mError_0023, new string[]{property_name}));
			}
		}
		public string mFileName;
		public string mCommUrl;
		
		/// <summary>
		/// A name starting with "comm" is kept as a comm URL for GpsReaderComm; any other name is
		/// kept as a file name.
		/// </summary>
		public GpsReceiver(string name, bool send_start_stop)
			: base()
		{
            	initMembers();
			mSendStartStop = send_start_stop;
			if (name.StartsWith("comm"))
			{
				mCommUrl = name;
			}
			else
			{
				mFileName = name;
			}
		}
		
		public override IGpsProtocolHandler createProtocolHandler()
		{
			return new ProtocolHandler();
		}
		

		/// <summary>
		/// With no file name and a mode other than CREATE_NEW, the stored reader is tried first.
		/// AUTO returns it when present; otherwise the stored property is cleared. In other modes a
		/// restored reader is also returned, but the property stays cleared. A newly built reader
		/// is serialized back into the property; if that fails, the reader is closed and the
		/// exception rethrown.
		/// </summary>
		public override IGpsReader createReader(int mode)
		{
			Log.logInfo("createReader-0", Log.DEBUG_EXTRA_INFO_LEVEL);
            IGpsReader reader = null;

			if (mFileName == null && mode != CREATE_NEW)
			{
				reader = createReaderFromStorage();
				if (mode == AUTO && reader != null)
				{
					return reader;
				}
				PropertyManagerMe.getInstance().setProperty(mPropertyGpsReader, "");
			}
            
			if (reader == null)
			{
				Log.logInfo("createReader - No reader created from storage", Log.DEBUG_EXTRA_INFO_LEVEL);
				reader = createReaderNew();
				try
				{
					if (reader != null)
					{
						Log.logInfo("createReader - Store the reader.", Log.DEBUG_EXTRA_INFO_LEVEL);
						PropertyManagerMe.getInstance().setProperty(mPropertyGpsReader, MyObjectSerializer.doObject2String(reader));
					}
					else
					{
						Log.logError(pelvabex.lang.StringTable.mError_0024);
					}
				}
				catch (System.Exception e)
				{
					Log.logErrorNoUi("createReader - ???: reader: " + reader, e);
					if (reader != null)
					{
	                    reader.close();
					}
					throw e;
				}
			}
			return reader;
		}


        /// <summary>
        /// Returns null, after logging, when the property is missing or cannot be deserialized into
        /// a reader.
        /// </summary>
        public virtual IGpsReader createReaderFromStorage()
        {
            try
            {
                return (IGpsReader)MyObjectSerializer.doString2Object(PropertyManagerMe.getInstance().getProperty(mPropertyGpsReader));
            }
            catch (System.Exception e)
            {
                pelvabex.util.Log.logInfo("createReaderFromStorage() failed!: " + PropertyManagerMe.getInstance().getProperty(mPropertyGpsReader) + "  " + e, pelvabex.util.Log.WARNING_LEVEL);
            }
            return null;
        }

        public virtual IGpsReader createReaderNew()
        {
            IGpsReader reader = null;
            try
            {
                reader = createReaderNewNoProgress();
            }
            catch (System.Exception e)
            {
                throw e;
            }
            return reader;
        }
        public int mIdx;


        /// <summary>
        /// Runs when the user picks from the list shown by createReaderNewNoProgress. Storing the
        /// index before notify lets the waiting thread read it once it wakes.
        /// </summary>
        public virtual void  commandAction(javax.microedition.lcdui.Command c, Displayable d)
        {
            mIdx = ((List) d).getSelectedIndex();
            lock (this)
            {
                notify();
            }
        }


        /// <summary>
        /// The lock is held while the list is shown, and wait releases it for up to 100 seconds so
        /// commandAction can notify. After a timeout, mIdx keeps its previous value, which is 0
        /// after initMembers. With a single device, index 0 is used regardless of selection. An
        /// empty device list throws before anything is shown.
        /// </summary>
        public virtual IGpsReader createReaderNewNoProgress()
        {
            lock (this)
            {
                IGpsReader reader = null;
                Log.logInfo("getReaderNew - 0", Log.DEBUG_EXTRA_INFO_LEVEL);
                if (mCommUrl != null)
                {
                    return new GpsReaderComm(mCommUrl, mSendStartStop);
                }
                GpsReaderMonikerList monikerList = new GpsReaderMonikerList();
                BtGpsReaderMoniker.addAllBtGpsReaderMoniker(monikerList);
                Log.logInfo("getReaderNew - filled GpsMoniker list, size: " + monikerList.size(), Log.DEBUG_EXTRA_INFO_LEVEL);
        		
                if (monikerList.size() <= 0)
                {
                    throw new java.lang.RuntimeException(StringTable.mNoGpsFound);
                }

                AlertBox.showList(pelvabex.lang.StringTable.mGpsDeviceSelect,
                    monikerList.getDeviceNames(), this, Icons.getIcon(Icons.LOAD));
                wait(100000L);
                IGpsReaderMoniker moniker = (monikerList.size() > 1) ? monikerList.elementAt(mIdx) : monikerList.elementAt(0);
                if (moniker == null)
                {
                    Log.logInfo("getReaderNew - No Gps Reader selected", Log.WARNING_LEVEL);
                    throw new java.lang.RuntimeException(StringTable.mNoGpsSelected);
                }
                Log.logInfo("getReaderNew - Before create actual reader (from moniker)", Log.DEBUG_EXTRA_INFO_LEVEL);
                reader = moniker.createReader();
                Log.logInfo("getReaderNew - After create actual reader (from moniker)", Log.DEBUG_EXTRA_INFO_LEVEL);
                return reader;
            }
        }

        /// <summary>
        /// Registers the gpsreader property once. The flag is set only after success, so a failed
        /// attempt is retried on the next call; initStatic clears the flag.
        /// </summary>
        public static void initProperties()
        {
            if (mPropertiesInitialized)
            {
                return ;
            }
            try
            {
                PropertyManagerMe.getInstance().setPropertyTypeInfo(mPropertyGpsReader, null, PropertyTypeInfo.NoGrp);
                mPropertiesInitialized = true;
            }
            catch (System.Exception e)
            {
                Log.logError(pelvabex.lang.StringTable.mError_0025, e);
            }
        }
        public static bool mPropertiesInitialized;
        public bool mSendStartStop;
    } // class
} // namespace 
