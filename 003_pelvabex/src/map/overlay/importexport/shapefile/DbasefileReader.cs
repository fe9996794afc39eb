/*
 * Reads a dBase table from a byte buffer one record at a time. The constructor reads the header at
 * once: a 32-byte prefix, 32-byte field descriptors up to a 0x0D terminator byte, then any padding
 * up to the stated header length. Each readNextRecord call creates a Record tied to that header
 * and lets each descriptor read its field in turn, giving a String, Integer, Double or null per
 * field. An 0x1A end marker yields null. Descriptors keep their read buffers across records, so
 * records are read one after another from the single reader.
 */
using System;
using java.util;
using pelvabex.io;

namespace pelvabex.map.overlay.importexport.shapefile
{
	// Not supported: dBase III memo files and dBase IV .mdx index files
	public class DbasefileReader : java.lang.ObjectJava
	{
		/// <summary>
		/// The header is read at once, and its padding check compares the reader position with the
		/// header length, so the buffer is expected to start at the file's first byte.
		/// </summary>
		public DbasefileReader(IByteBuffer byteBuffer)
		{
			this.initMembers();
			mByteReader = new ByteBufferReader(byteBuffer);
			mHeader.read(mByteReader);
		}

		private void initMembers()
		{
			this.mHeader = new Header();
		}

		/// <summary>
		/// Returns null when the end marker comes where a record would start.
		/// </summary>
		public virtual Record readNextRecord()
		{
			Record newRecord = new Record(mHeader);
			newRecord.fill(mByteReader);
			if (newRecord.mIsEndOfFile)
			{
				return null;
			}
			return newRecord;
		}

		public class Record : java.lang.ObjectJava
		{
			/// <summary>
			/// One value slot per header field, in descriptor order.
			/// </summary>
			public Record(Header header)
			{
				mHeader = header;
				mValues = new object[mHeader.mFieldDefinitions.Length];
			}

			/// <summary>
			/// A null value, such as a blank numeric field, reads as an empty string.
			/// </summary>
			public virtual string getString(int fieldIdx)
			{
				return mValues[fieldIdx] == null ? "" : mValues[fieldIdx].ToString();
			}

			/// <summary>
			/// Unboxes the stored value as is; blank numerics are stored as null, so check
			/// getString for an empty result first.
			/// </summary>
			public virtual double getDouble(int fieldIdx)
			{
				return (double) mValues[fieldIdx];
			}

			/// <summary>
			/// Same null caution as getDouble; the value is an Integer only for numeric fields with
			/// no decimals.
			/// </summary>
			public virtual int getInteger(int fieldIdx)
			{
				return ((java.lang.Integer) mValues[fieldIdx]).intValue();
			}

			public virtual int getFieldCount()
			{
				return this.mHeader.mFieldDefinitions.Length;
			}

			public virtual string getFieldName(int fieldIdx)
			{
				return mHeader.mFieldDefinitions[fieldIdx].mFieldName;
			}

			/// <summary>
			/// 'N' and 'F' report FieldTypeDouble with decimals and FieldTypeInteger without,
			/// matching what readNumeric stores; all other types, dates included, report
			/// FieldTypeString. E.g. N, length 10, 0 decimals gives 'I'.
			/// </summary>
			public virtual char getFieldType(int fieldIdx)
			{
				FieldDescriptorRecord header = mHeader.mFieldDefinitions[fieldIdx];
				if (header.mFieldType == FieldTypeDouble || header.mFieldType == 'F')
				{
					if (header.mFieldDecimalCount > 0)
					{
						return FieldTypeDouble;
					}
					return FieldTypeInteger;
				}
				else
				{
					return FieldTypeString;
				}
			}

			/// <summary>
			/// Each field becomes "name: value" followed by sep, the last one included.
			/// </summary>
			public virtual string getAllFieldValues(string sep)
			{
				java.lang.StringBuffer buffer = new java.lang.StringBuffer();
				for (int size = getFieldCount(), i = 0; i < size; i++)
				{
					buffer.append(getFieldName(i));
					buffer.append(": ");
					buffer.append(getString(i));
					buffer.append(sep);
				}
				return buffer.ToString();
			}

			/// <summary>
			/// Looks the name up in the header's table; -1 when missing.
			/// </summary>
			public virtual int getFieldIndex(string fieldName)
			{
				java.lang.Integer fieldIdx = (java.lang.Integer) mHeader.mName2FieldDefinitionIdx.get(fieldName);
				if (fieldIdx != null)
				{
					return fieldIdx.intValue();
				}
				return -1;
			}

			public virtual int getFieldIndexThrow(string fieldName)
			{
				int fieldIdx = getFieldIndex(fieldName);
				if (fieldIdx < 0)
				{
					throw new Exception("Field not found \"" + fieldName + "\"");
				}
				return fieldIdx;
			}

			/// <summary>
			/// 0x1A marks end of file and leaves mValues unfilled, 0x20 starts a record, any other
			/// first byte throws. Fields are then read in descriptor order, each consuming its own
			/// field length.
			/// </summary>
			public virtual void fill(ByteBufferReader byteReader)
			{
				byte recordAllowedByte = byteReader.readByte();
				if (recordAllowedByte == EndOfFileMarker)
				{
					mIsEndOfFile = true;
					return;
				}
				else if (recordAllowedByte != StartRecordMarker)
				{
					throw new java.lang.RuntimeException("Start record byte not found 0x20, current: " + recordAllowedByte);
				}

				for (int i = 0; i < mHeader.mFieldDefinitions.Length; i++)
				{
					mValues[i] = mHeader.mFieldDefinitions[i].readFieldValue(byteReader);
				}
			}

			public override string ToString()
			{
				java.lang.StringBuffer @out = new java.lang.StringBuffer();
				for (int i = 0; i < mValues.Length; i++)
				{
					if (@out.Length() != 0)
					{
						@out.append(",");
					}
					@out.append(mValues[i]);
				}
				return @out.ToString();
			}

			public const byte StartRecordMarker = 0x20; // 32

			public const byte EndOfFileMarker = 0x1A; // 26

			public Header mHeader;

			public object[] mValues;

			public bool mIsEndOfFile = false;
		}

		//### class FieldDescriptorRecord

		public class FieldDescriptorRecord : java.lang.ObjectJava
		{
			public const byte TerminatingByte = 0x0D; // 13

			/// <summary>
			/// Parses one 32-byte descriptor: 11 name bytes, 1 type byte, 4 skipped, 1 length byte,
			/// 1 decimal-count byte, 14 skipped. The first byte is read alone because the list ends
			/// with a single 0x0D byte; then only mIsTerminator is set.
			/// </summary>
			public virtual void read(ByteBufferReader byteReader)
			{
				byte[] fieldName = new byte[11];

				int len = byteReader.readBytes(fieldName, 0, 1);
				if (len != 1)
				{
					throw new java.lang.RuntimeException("Failed reading 1st byte of FieldDescriptorRecord!");
				}

				if (fieldName[0] == TerminatingByte)
				{
					mIsTerminator = true;
					return;
				}

				len = byteReader.readBytes(fieldName, 1, fieldName.Length - 1);
				if (len != fieldName.Length - 1)
				{
					throw new java.lang.RuntimeException("Failed reading remaining byte of FieldDescriptorRecord read: " + len + " expected: " + (fieldName.Length - 1));
				}
				this.mFieldName = System.StringEx.trim(ToString(fieldName, null));

				mFieldType = (char) byteReader.readByte();
				// ## we skip 4 bytes of the dbase field descriptor record:
				// ## unsigned long displacement of field in record     (4 bytes)
				byteReader.skip(4);
				// Length is read unsigned, 0 to 255 bytes per value; the decimal count stays a
				// signed byte.
				mFieldLength = byteReader.readUnsignedByte();
				mFieldDecimalCount = byteReader.readByte();
				// ## we skip 14 bytes of the dbase field descriptor record:
				// ## 2 bytes = some dBASEIII/dBASEIV internals               (2 bytes)
				// ## 1 byte  = work area ID                                  (1 byte)
				// ## 2 bytes = some dBASEIII/dBASEIV internals               (2 bytes)
				// ## 1 byte  = SET FIELDS flag                               (1 byte)
				// ## 8 bytes = reserved for multi-user dBASE                 (8 bytes)
				byteReader.skip(14);
			}

			public virtual void show()
			{
				System.SystemJava.out2.println("mFieldName    : " + mFieldName);
				System.SystemJava.out2.println("mFieldType: " + mFieldType);
				System.SystemJava.out2.println("mFieldLength: " + mFieldLength);
				System.SystemJava.out2.println("mFieldDecimalCount: " + mFieldDecimalCount);
			}

			/// <summary>
			/// Each supported type consumes exactly mFieldLength bytes; 'C' and 'D' give trimmed
			/// text, 'N' and 'F' go through readNumeric, any other type code throws.
			/// </summary>
			public virtual object readFieldValue(ByteBufferReader byteReader)
			{
				switch (mFieldType)
				{
					case FieldTypeString: // Character: ASCII characters
					{
						return readString(byteReader);
					}
					case FieldTypeDouble: // A 14 byte signed leading sign
					{
						return readNumeric(byteReader);
					}
					case 'D': // Dates: the format is YYYYMMDD
					{
						return readDate(byteReader);
					}
					case 'F': // float 20 byte signed leading sign
					{
						return readNumeric(byteReader);
					}
					default:
					{
						throw new java.lang.RuntimeException("Unsupported FieldType \"" + mFieldType + "\"!");
					}
				}
			}

			public virtual string readDate(ByteBufferReader byteReader)
			{
				string text = readString(byteReader);
				return text;
			}

			/// <summary>
			/// Blank text gives null; with decimals the text is parsed as a Double, otherwise as an
			/// Integer, so "1.5" in a field with 0 decimals fails. Any exception, a short read
			/// included, is rethrown as a RuntimeException naming the field and keeping only the
			/// message.
			/// </summary>
			public virtual object readNumeric(ByteBufferReader byteReader)
			{
				try
				{
					string text = readString(byteReader);
					if (text.Length == 0)
					{
						return null;
					}
					if (this.mFieldDecimalCount > 0)
					{
						return java.lang.DoubleJava.valueOf(text);
					}
					else
					{
						return java.lang.IntegerJava.valueOf(text);
					}
				}
				catch (Exception e)
				{
					throw new java.lang.RuntimeException("readNumeric(\"" + mFieldName + "\") " + System.ExceptionEx.getMessage(e));
				}
			}

			/// <summary>
			/// Buffers of mFieldLength are allocated on the first call and reused for each later
			/// record of this field; a short read throws.
			/// </summary>
			public virtual string readString(ByteBufferReader byteReader)
			{
				if (mByteData == null)
				{
					mByteData = new byte[mFieldLength];
					mCharData = new char[mFieldLength];
				}

				int len = byteReader.readBytes(mByteData, 0, mByteData.Length);
				if (len != mByteData.Length)
				{
					throw new java.lang.RuntimeException("readString(" + mFieldName + ") failed, read: " + len + " exp: " + mByteData.Length);
				}
				return System.StringEx.trim(ToString(mByteData, mCharData));
			}

			/// <summary>
			/// Gives e.g. Name: "AREA" N 10.2.
			/// </summary>
			public override string ToString()
			{
				java.lang.StringBuffer @out = new java.lang.StringBuffer();
				@out.append("Name: \"").append(mFieldName).append("\" ");
				@out.append(mFieldType).append(" ").append(mFieldLength).append(".").append((int) mFieldDecimalCount);
				return @out.ToString();
			}

			/// <summary>
			/// Turns each byte into the char of the same value, 0 to 255; a null chars gets a fresh
			/// array, while a supplied one is turned into a string whole and so should match the
			/// byte count.
			/// </summary>
			public static string ToString(byte[] asciiBytes, char[] chars)
			{
				if (chars == null)
				{
					chars = new char[asciiBytes.Length];
				} // if
				for (int i = 0; i < asciiBytes.Length; i++)
				{
					chars[i] = (char) asciiBytes[i];
				} // for
				return java.lang.StringJava.createString(chars);
			}

			public string mFieldName;

			public char mFieldType;

			public int mFieldLength;

			public byte mFieldDecimalCount;

			/// <summary>
			/// Set when the first byte was the 0x0D terminator; the other fields then stay at their
			/// defaults.
			/// </summary>
			public bool mIsTerminator = false;

			public byte[] mByteData = null;

			public char[] mCharData = null;
		}

		// //### HEADER

		public class Header : java.lang.ObjectJava
		{
			/// <summary>
			/// Reads 1 version byte, 3 raw date bytes, a little-endian 4-byte record count and two
			/// 2-byte lengths (12 bytes), then skips 20 to end the 32-byte prefix. With 3 fields
			/// the descriptors end at 32 + 3 * 32 + 1 = 129; a header length of 130 skips the 1
			/// remaining byte with a warning, while a smaller one skips nothing.
			/// </summary>
			public virtual void read(ByteBufferReader byteReader)
			{
				mVersion = byteReader.readBytes(1)[0];
				mDate = byteReader.readBytes(3);
				mRecordCount = byteReader.readInt(ByteBufferReader.LittleEndian);
				mHeaderLength = byteReader.readShort(ByteBufferReader.LittleEndian);
				mRecordLength = byteReader.readShort(ByteBufferReader.LittleEndian);

				byteReader.skip(20);

				Vector fieldDescriptorRecords = new Vector();
				while (true)
				{
					FieldDescriptorRecord fdr = new FieldDescriptorRecord();
					fdr.read(byteReader);

					if (fdr.mIsTerminator)
					{
						break;
					}
					fieldDescriptorRecords.addElement(fdr);
				}

				// initialize fields
				mFieldDefinitions = new FieldDescriptorRecord[fieldDescriptorRecords.size()];
				for (int i = 0; i < mFieldDefinitions.Length; i++)
				{
					mFieldDefinitions[i] = (FieldDescriptorRecord) fieldDescriptorRecords.elementAt(i);
					// A duplicate field name maps to its last index.
					mName2FieldDefinitionIdx.put(mFieldDefinitions[i].mFieldName, new java.lang.Integer(i));
				}

				// skip remaining bytes to end of header

				int needToSkipBytesToEndOfHeader = mHeaderLength - byteReader.getPosition();
				if (needToSkipBytesToEndOfHeader > 0)
				{
					System.SystemJava.out2.println("WARNING: Need to skip byted \"" + needToSkipBytesToEndOfHeader + "\"");
					byteReader.skip(needToSkipBytesToEndOfHeader);
				}
			}

			public virtual void show()
			{
				System.SystemJava.out2.println("mVersion    : " + mVersion);
				System.SystemJava.out2.println("mRecordCount: " + mRecordCount);
				System.SystemJava.out2.println("mHeaderLength: " + mHeaderLength);
				System.SystemJava.out2.println("mRecordLength: " + mRecordLength);

				for (int i = 0; i < mFieldDefinitions.Length; i++)
				{
					System.SystemJava.out2.println("field " + mFieldDefinitions[i]);
				}
			}

			public Header()
			{
				this.initMembers();
			}

			private void initMembers()
			{
				this.mName2FieldDefinitionIdx = new Hashtable();
			}

			public byte mVersion;

			public byte[] mDate;

			public int mRecordCount;

			public short mHeaderLength;

			public short mRecordLength;

			public FieldDescriptorRecord[] mFieldDefinitions = null;

			/// <summary>
			/// Field name to its Integer index in mFieldDefinitions, used by getFieldIndex.
			/// </summary>
			public Hashtable mName2FieldDefinitionIdx;
		}

		public ByteBufferReader mByteReader;

		public Header mHeader;

		/// <summary>
		/// getFieldType reports 'I' for numeric fields without decimals; readFieldValue dispatches
		/// on 'C', 'N', 'D' and 'F'.
		/// </summary>
		public const char FieldTypeString = 'C';

		public const char FieldTypeInteger = 'I';

		public const char FieldTypeDouble = 'N';
	}
}
