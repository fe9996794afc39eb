/*
 * Looks up records by key in a B+ tree stored as one file per node, and iterates over runs of
 * records whose keys match. open keeps one store per path. The constructor picks a file mode from
 * the path and the directory listing, loads properties, and may obtain a seal for decrypting
 * record values. getRecords descends from root pointer 0 through node files via getLeafPointer,
 * loads the matching leaf with readAllRecords, and passes the linked records to an enumeration
 * that can cross into neighbouring leaves. readAllRecords overwrites the store's shared
 * prevFilePointer, nextFilePointer, numRecords and currentRecordSet, so only one leaf chain is
 * current at a time.
 */
namespace pelvabex.db.bptree
{
	using System;

	using java.util;
	using javax.microedition.io;
	using pelvabex.db;
	using pelvabex.io;
	using pelvabex.util;
	using pelvabex.license;
	using javax.microedition.io.file;
    using pelvabex.db.bptree;
    using pelvabex.lang;
	
	public class FileRecordStore : java.lang.ObjectJava
	{
		/// <summary>
		/// Cache of opened stores, keyed by the exact path passed to open.
		/// </summary>
		public static Hashtable stores = new Hashtable();
		/// <summary>
		/// Cursor over consecutive records whose key matches one search key according to
		/// Utils.matches. It keeps a window of previous, current and next record, and reaches other
		/// leaf files through the store's leaf pointers.
		/// </summary>
		public class FileRecordEnumerationImpl:java.lang.ObjectJava, FileRecordEnumeration
		{
			private FileRecordStore enclosingInstance;
			public string key;
			/// <summary>
			/// True only while the neighbouring record in that direction exists and matches key;
			/// the get methods throw NoSuchElementException otherwise.
			/// </summary>
			public bool nextElement = false, previousElement = false;
			public LinkedFileRecord nextRecord, currentRecord, previousRecord;
			/// <summary>
			/// Scans forward through the given leaf chain. A result of 0 stops on the first match,
			/// a positive result means the matching range was passed so nothing is returned, and a
			/// negative one moves on. Only this chain is scanned, so no match in it, or a null
			/// firstRecord, leaves the enumeration empty.
			/// </summary>
			public FileRecordEnumerationImpl(LinkedFileRecord firstRecord, string searchKey, FileRecordStore store)
			{
                this.enclosingInstance = store;
                key = searchKey;
                nextRecord = firstRecord;
				
				if (nextRecord == null)
				{
					nextElement = false;
					previousElement = false;
				}
				else
				{
					while (nextRecord != null)
					{
						int matches = Utils.matches(nextRecord.getKey(), searchKey);
						if (matches == 0)
						{
							nextElement = true;
							break;
						}
						else if (matches > 0)
						{
							nextRecord = null;
							break;
						}
						else nextRecord = nextRecord.nextRecord;
					}
				}
			}
			
			public virtual FileRecord getNextRecord()
			{
				if (!nextElement)
					throw new java.util.NoSuchElementException();
				
				// Shifts the window forward by one: the old current becomes previous, the old next
				// is returned, and a new next is fetched, possibly from the following leaf file.
				previousRecord = currentRecord;
				currentRecord = nextRecord;
				nextRecord = nextRecordImpl();
				matchNextAndPreviousRecords();
				
				return currentRecord;
			}
			
			public virtual bool hasNextElement()
			{
				return nextElement;
			}
			
			public virtual FileRecord getPreviousRecord()
			{
				if (!previousElement)
					throw new java.util.NoSuchElementException();
				
				// Moves the window back by one; previousRecordImpl may load the preceding leaf.
				nextRecord = currentRecord;
				currentRecord = previousRecord;
				previousRecord = previousRecordImpl();
				matchNextAndPreviousRecords();
				
				return currentRecord;
			}
			
			public virtual bool hasPreviousElement()
			{
				return previousElement;
			}
			
			/// <summary>
			/// Clears any neighbour that is missing or whose key no longer matches, so iteration
			/// stops at the first non-matching record in each direction even when more records
			/// follow.
			/// </summary>
			public virtual void  matchNextAndPreviousRecords()
			{
				if (nextRecord == null || Utils.matches(nextRecord.getKey(), (System.String) key) != 0)
				{
					nextRecord = null;
					nextElement = false;
				}
				else nextElement = true;
				if (previousRecord == null || Utils.matches(previousRecord.getKey(), (System.String) key) != 0)
				{
					previousRecord = null;
					previousElement = false;
				}
				else previousElement = true;
			}
			
			/// <summary>
			/// Takes the record before previousRecord. At the start of a leaf it loads the leaf at
			/// the store's prevFilePointer and walks to that leaf's last record; it returns null
			/// when that pointer is -1.
			/// </summary>
			public virtual LinkedFileRecord previousRecordImpl()
			{
				LinkedFileRecord nextelem = previousRecord.previousRecord;
				
				if (nextelem == null)
				{
					if (enclosingInstance.prevFilePointer != - 1)
					{
						nextelem = enclosingInstance.readAllRecords(enclosingInstance.prevFilePointer);
						while (nextelem.nextRecord != null)
						{
							nextelem = nextelem.nextRecord;
						}
					}
				}
				
				return nextelem;
			}
			
			/// <summary>
			/// Follows nextRecord's link. Past the end of a leaf it loads the leaf named by the
			/// store's nextFilePointer, and returns null when that pointer is -1.
			/// </summary>
			public virtual LinkedFileRecord nextRecordImpl()
			{
				LinkedFileRecord nextelem = nextRecord.nextRecord;
				
				if (nextelem == null)
				{
					if (enclosingInstance.nextFilePointer != - 1)
					{
						nextelem = enclosingInstance.readAllRecords(enclosingInstance.nextFilePointer);
					}
				}
				
				return nextelem;
			}
		}
		public string storeRoot;
		/// <summary>
		/// Header values of the leaf last read: its record count and the pointers to its
		/// neighbouring leaves, with -1 meaning none.
		/// </summary>
		public int numRecords = 0, prevFilePointer, nextFilePointer;

		/// <summary>
		/// File mode passed to FileDB.getFile, chosen in the constructor from the path suffix or
		/// the directory contents.
		/// </summary>
		public int mFileMode;
		public MyHashtable mProperties = new MyHashtable();

		/// <summary>
		/// Decrypts each record value when not null; set in the constructor from the Mode property.
		/// </summary>
		public SealLight mSeal = null;
		
		/// <summary>
		/// First record of the leaf chain last loaded; unlinkRecordObjects clears its links before
		/// the next load.
		/// </summary>
		public LinkedFileRecord currentRecordSet = null;
		
		public long dNextRecord = 0;
		
		private void  initMembers()
		{
            numRecords = 0;
            mProperties = new MyHashtable();
			mSeal = null;
			dNextRecord = 0;
		}
		
		
		
		/// <summary>
		/// Returns the cached store for this path, or creates and caches a new one. Locking on the
		/// type keeps two threads from building two stores for one path. If the constructor throws,
		/// nothing is cached.
		/// </summary>
		public static FileRecordStore open(System.String pathToProperties)
		{
            lock (typeof(FileRecordStore))
            {
                FileRecordStore rs;
                rs = (FileRecordStore)stores.get(pathToProperties);
                if (rs == null)
                {
                    rs = new FileRecordStore(pathToProperties);
                    stores.put(pathToProperties, rs);
                }
                return rs;
            }
        }

		public static void  initStatic()
		{
			if (stores != null)
			{
				stores.clear();
			}
		}
		
		/// <summary>
		/// Throws when the path does not exist, or when it is neither a .pk path nor a directory.
		/// For a directory, the first listed file ending in .bk selects the crypted mode and the
		/// first ending in .bin selects the normal mode, whichever comes first; with neither,
		/// normal is kept. Properties must be read before the Mode property is checked, and both
		/// seal branches throw when no seal is returned.
		/// </summary>
		internal FileRecordStore(System.String pathToProperties)
		{
			initMembers();
			FileConnection conn = (javax.microedition.io.file.FileConnection) Connector.open(pathToProperties, Connector.READ);
			if (!conn.exists())
			{
				throw new System.Exception("FileRecordStore on " + pathToProperties + " does not exist");
			}
			storeRoot = pathToProperties;
			// A .pk path is accepted even when it is not a directory; openFile then keeps the
			// leading slash of node paths.
			if (pathToProperties.EndsWith(".pk") || pathToProperties.EndsWith(".PK"))
			{
			    mFileMode = FileInputStream.SEAL_MOHAMED;
			}
			else if (conn.isDirectory())
			{
			    java.util.Enumeration enu = conn.list();
			    mFileMode = FileInputStream.SEAL_NORMAL;
			    while (enu.hasMoreElements())
			    {
			        System.String fname = (System.String) enu.nextElement();
			        if (fname.EndsWith(".bk") || fname.EndsWith(".BK"))
			        {
			            mFileMode = FileInputStream.SEAL_CRYPTED;
			            break;
			        }
			        else if (fname.EndsWith(".bin") || fname.EndsWith(".BIN"))
			        {
			            mFileMode = FileInputStream.SEAL_NORMAL;
			            break;
			        }
			    }
			}
			else
			{
				throw new System.Exception("FileRecordStore on " + pathToProperties + " does not exist");
			}
			readProperties();
			
			int tmpMode = mProperties.getInt("Mode");
			// Mode 3 uses the seal for the hex ContentId property, while the crypted mode uses the
			// seal returned for a null id.
			if (tmpMode == 3)
			{
				System.String contentid = getProperty("ContentId");
				mSeal = LicenseManager.me().getSealLight(StringHelper.hex2bytes(contentid));
				if (mSeal == null)
				{
					throw new System.Exception(pelvabex.lang.StringTable.mError_0134);
				}
			}
			else if (tmpMode == FileInputStream.SEAL_CRYPTED)
			{
				mSeal = LicenseManager.me().getSealLight(null);
				if (mSeal == null)
				{
					throw new System.Exception(pelvabex.lang.StringTable.mError_0134);
				}
			}
		}

        /// <summary>
        /// Replaces the listed umlauts and ß with single ASCII letters as per the cases below, and
        /// copies every other character; for example "Öl" becomes "Ol" and "Maß" becomes "Mas".
        /// getRecords folds search keys this way.
        /// </summary>
        public static System.String replaceSpecialCharacter(string str)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0, max = str.Length; i < max; i++)
            {
                char c = str[i];
                switch (c)
                {
                    case 'Ä': sb.Append('A'); break;
                    case 'ä': sb.Append('A'); break;
                    case 'Ü': sb.Append('U'); break;
                    case 'ü': sb.Append('u'); break;
                    case 'Ö': sb.Append('O'); break;
                    case 'ö': sb.Append('o'); break;
                    case 'ß': sb.Append('s'); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Folds and then trims the key before descending from root pointer 0. When no leaf is
        /// found (-1), the empty enumeration built first is returned.
        /// </summary>
        public virtual FileRecordEnumeration getRecords(System.String key)
        {
            key = replaceSpecialCharacter(key);
            FileRecordEnumeration enumImpl = getEmptyEnumeration(key);

            if (key == null)
            {
                throw new java.lang.NullPointerException();
            }
            key = key.Trim();
            int pointer = getLeafPointer(key, 0);
            if (pointer != - 1)
            {
                LinkedFileRecord recordParent = readAllRecords(pointer);
                enumImpl = new FileRecordEnumerationImpl(recordParent, key, this);
            }
            return enumImpl;
        }

		/// <summary>
		/// storeRecord and close do nothing here, and getSize returns -1.
		/// </summary>
		public virtual void  storeRecord(System.String key, byte[] value)
		{
		}

		public virtual int getSize()
		{
			return -1;
		}

		public virtual void  close()
		{
		}
		
		//
		//
		// Implementation Specific Members
		//
		//
		
		
		public virtual void  readFileHeaders(pelvabex.io.FileInputStream din)
		{
			// A leaf file starts with the pointer to the previous leaf and then its record count.
			// An IOException is only printed, leaving the old values in place.
			try
			{
				prevFilePointer = din.readInt();
				numRecords = din.readInt();
			}
			catch (java.io.IOException e)
			{
				System.ExceptionEx.printStackTrace(e);
			}
		}
		
		/// <summary>
		/// Leaf layout: previous-leaf pointer, record count, the records, and after the last record
		/// the next-leaf pointer. The records are returned as a doubly linked chain that also
		/// becomes currentRecordSet. Any read error is logged and turned into a RuntimeException,
		/// and the stream is closed in every case.
		/// </summary>
		public virtual LinkedFileRecord readAllRecords(int pointer)
		{
			// Breaks the previous chain first, so records from the old leaf lose their links to
			// each other.
			unlinkRecordObjects();
			
			
			pelvabex.io.FileInputStream din = openFile(pointer);
			int recordCount = 0;
			readFileHeaders(din);
			LinkedFileRecord firstRecord = null, tmpRecord = null, lastRecord = null;
			try
			{
				firstRecord = readRecord(din);
				recordCount++;
				
				currentRecordSet = firstRecord;
				
				lastRecord = firstRecord;
				
				if (recordCount >= numRecords)
				{
					nextFilePointer = din.readInt();
				}
				
				while (recordCount < numRecords && (tmpRecord = readRecord(din)) != null)
				{
					recordCount++;
					lastRecord.nextRecord = tmpRecord;
					tmpRecord.previousRecord = lastRecord;
					lastRecord = tmpRecord;
					// After numRecords records the next-leaf pointer follows the records in the
					// file. If there is exactly one record, it is read before the loop and the
					// loop body never runs.
					if (recordCount >= numRecords)
					{
						nextFilePointer = din.readInt();
						break;
					}
				}
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("FREI.readAllRecords() rec[" + recordCount + "]", e);
				throw new java.lang.RuntimeException("error during read from din");
			}
			finally
			{
				if (din != null)
				{
					try
					{
						din.close();
					}
					catch (java.io.IOException ioe)
					{
						Log.logErrorNoUi("FREI.readAllRecords() rec[" + recordCount + "]", ioe);
					}
				}
			}
			return firstRecord;
		}
		
		
		/// <summary>
		/// Walks the chain from currentRecordSet, setting each record's next link and its
		/// successor's previous link to null.
		/// </summary>
		public virtual void  unlinkRecordObjects()
		{
			if (currentRecordSet != null)
			{
				LinkedFileRecord tmpRecord = currentRecordSet;
				for (LinkedFileRecord nextRecord = tmpRecord.nextRecord; nextRecord != null; nextRecord = nextRecord.nextRecord )
				{
					tmpRecord.nextRecord = null;
					nextRecord.previousRecord = null;
					tmpRecord = nextRecord;
				}
			}
		}
		
		/// <summary>
		/// Record layout: UTF key, int value length, then that many bytes. With a seal, the seal is
		/// reset before each record, so every value is decrypted from the same starting state.
		/// Returns null only for a null stream.
		/// </summary>
		public virtual LinkedFileRecord readRecord(pelvabex.io.FileInputStream din)
		{
			LinkedFileRecord rec = null;
			try
			{
				if (din != null)
				{
					System.String recordKey = din.readUTF();
					int length = din.readInt();
					byte[] recordValue = readRecordValue(din, length);
					if (mSeal != null)
					{
						mSeal.seal_reset();
                        mSeal.seal_decrypt(recordValue, 0, recordValue.Length);
                    }
					rec = new LinkedFileRecord(recordKey, recordValue);
				}
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("FREI.readRecord()", e);
				throw new java.lang.RuntimeException("error during read from din " + e);
			}
			return rec;
		}
		
		/// <summary>
		/// Reads exactly length bytes in chunks of at most 8192, shrinking the last chunk to what
		/// remains; for example, 20000 bytes are read as 8192, 8192 and 3616. A negative length, or
		/// a read that returns no bytes before the end, throws.
		/// </summary>
		private static byte[] readRecordValue(pelvabex.io.FileInputStream din, int length)
		{
			if (length < 0)
			{
				throw new System.IO.IOException("invalid record length " + length);
			}
			System.IO.MemoryStream buffer = new System.IO.MemoryStream();
			byte[] chunk = new byte[System.Math.Min(length, 8192)];
			int remaining = length;
			while (remaining > 0)
			{
				if (chunk.Length > remaining)
				{
					chunk = new byte[remaining];
				}
				int n = din.read(chunk);
				if (n <= 0)
				{
					throw new System.IO.EndOfStreamException();
				}
				buffer.Write(chunk, 0, n);
				remaining -= n;
			}
			return buffer.ToArray();
		}
		
		/// <summary>
		/// Descends from the node file at pointer to the leaf pointer for searchKey. A node file
		/// holds an int that is skipped, an entry count, then entries of key and child pointer. The
		/// first entry whose key gives a Utils.matches result of 0 or more selects the child; if no
		/// entry does, the extra pointer after the entries is used. Leaf pointers are returned and
		/// other pointers are followed recursively. A file that cannot be opened, or a read error,
		/// gives -1.
		/// </summary>
		public virtual int getLeafPointer(System.String searchKey, int pointer)
		{
			pelvabex.io.FileInputStream din = openFile(pointer);
			if (din == null)
				return - 1;
			try
			{
				din.readInt();
				int noOfRecords = din.readInt();
				
				System.String tmpKey = null;
				int tmpPointer = 0;
				int recCount = 0;
				for (; recCount < noOfRecords; recCount++)
				{
					tmpKey = din.readUTF();
					tmpPointer = din.readInt();
					int searchMatchStatus = Utils.matches(tmpKey, searchKey);
					if (searchMatchStatus >= 0)
					{
						break;
					}
				}
				
				if (recCount == noOfRecords)
				{
					tmpPointer = din.readInt();
				}
				
				din.close();
				if (Protocol.isLeafNodePointer(tmpPointer))
					return tmpPointer;
				else
					return getLeafPointer(searchKey, tmpPointer);
			}
			catch (System.Exception)
			{
				Log.logErrorNoUi("FREI.readRecord()");
			}
			return - 1;
		}
		
		/// <summary>
		/// Loads properties from X.bin under storeRoot with the same file mode as node files. A
		/// missing file or a load error is only logged, leaving mProperties as it was.
		/// </summary>
		public virtual void  readProperties()
		{
			System.String propPath = null; 
			pelvabex.io.FileInputStream dinStream = null;
			try
			{
				propPath = pelvabex.util.StringHelper.combinePath(storeRoot, "X.bin");
				dinStream = pelvabex.io.FileDB.getFile(propPath, null, mFileMode | pelvabex.io.FileInputStream.SEAL_NOKIA);
				if (dinStream == null)
				{
					pelvabex.util.Log.logErrorNoUi("0Property file not found \"" + propPath + "\"!");
					return;
				}
				mProperties.load(dinStream);
			}
			catch (System.Exception)
			{
				pelvabex.util.Log.logErrorNoUi("1Property file not found \"" + propPath + "\"!");
			}
			finally
			{
				if (dinStream != null)
				{
					try
					{
						dinStream.close();
					}
					catch (System.Exception)
					{
					}
				}
			}
		}
		
		public virtual System.String getProperty(System.String name)
		{
			return (System.String) mProperties.get(name);
		}
		
		/// <summary>
		/// An enumeration with no records; both has methods return false.
		/// </summary>
		public virtual FileRecordEnumeration getEmptyEnumeration(System.String key)
		{
			return new FileRecordEnumerationImpl(null, key, this);
		}
        /// <summary>
        /// Maps a pointer to its node file path via Protocol.getFilePath and prefixes storeRoot.
        /// Outside the .pk mode the leading slash is dropped, so pointer 0x0CA00000 appends
        /// "3/5.bin" to storeRoot. Errors are logged and give null, which getLeafPointer turns into
        /// -1.
        /// </summary>
        public virtual pelvabex.io.FileInputStream openFile(int pointer)
        {
            pelvabex.io.FileInputStream dinStream = null;
            string path;
            try
            {
                path = pelvabex.db.bptree.Protocol.getFilePath(pointer);
                string p =
                    (mFileMode == pelvabex.io.FileInputStream.SEAL_MOHAMED )  ? path : (path.StartsWith("/") ? path.Substring(1) : path);
                path = storeRoot + p;
                dinStream = pelvabex.io.FileDB.getFile(path, null, mFileMode | pelvabex.io.FileInputStream.SEAL_NOKIA);
            }
            catch (System.Exception e)
            {
                pelvabex.util.Log.logErrorNoUi("openFile()", e);
            }
            return dinStream;
        }

	} // class
} // namespace
