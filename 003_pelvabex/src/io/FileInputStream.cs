/*
 * Reads a bounded byte range from the shared FileDB, from a FileConnection file, or from an
 * in-memory byte array. Each open variant fills the same fields, and init attaches the inner
 * stream and the byte limit. Every read path advances mByteCount, which keeps available() and the
 * limit check in step. Readers of the shared FileDB take turns through its monitor: open(bool)
 * waits for Sem.Open to clear and then sets it, while close() advances Sem.mCurAdr, clears the
 * flag and wakes a waiter.
 */
namespace pelvabex.io
{
	using FileConnection = javax.microedition.io.@file.FileConnection;

	public class FileInputStream : java.io.InputStream
	{
		/// <summary>File modes of FileDB.getFile: plain, in a package, encrypted; SEAL_NOKIA is added to each.</summary>
		public const int SEAL_NORMAL = 0;
		public const int SEAL_MOHAMED = 2;
		public const int SEAL_CRYPTED = 4;
		public const int SEAL_NOKIA = 8;

		public FileConnection mFc;
		public java.io.InputStream mIs;
		public java.io.DataInput mDi;
		/// <summary>
		/// Upper bound on the bytes this stream returns; the int.MaxValue set in initMembers means
		/// no bound until init sets a length.
		/// </summary>
		public int mLimit;
		/// <summary>
		/// Bytes consumed so far; every read compares this with mLimit, and close uses it to move
		/// the FileDB position.
		/// </summary>
		public int mByteCount;
		public bool mCloseable;
		public bool mOpen;
		public byte[] mByteArray;
		public bool mNet;
		public FileDB Sem;

		public java.io.OutputStream mCacheOutputStream;

		private void initMembers()
		{
			mLimit = int.MaxValue;
			mCacheOutputStream = null;
		}

		public virtual void open(bool closeable)
		{
			if (mOpen == false)
			{
				// Waits up to four rounds of 4000 ms each while another stream has the shared
				// FileDB open, then claims it for this stream.
				lock (Sem)
				{
					int sync_tries = 4;
					while (Sem.Open == true && sync_tries > 0)
					{
						Sem.wait(4000);
						sync_tries--;
					}
					if (sync_tries == 0)
						throw new java.io.IOException("Stream timeout!");
					Sem.Open = true;
				}
				mOpen = true;
				// Clearing the byte array lets close() take the shared-FileDB branch when mFc is
				// also null.
				mByteArray = null;
				mCloseable = closeable;
			}
		}

		public virtual void open(FileConnection fc)
		{
			if (fc.exists())
			{
				mOpen = true;
				mCloseable = true;
				mFc = fc;
				mByteArray = null;
				init(fc.openDataInputStream(), (int) fc.fileSize());
			}
		}

		public virtual void open(byte[] data)
		{
			mOpen = true;
			mCloseable = true;
			mFc = null;
			mByteArray = data;
			init(new java.io.DataInputStream(new java.io.ByteArrayInputStream(data)), data.Length);
		}

		public virtual void init(java.io.InputStream @in, int limit)
		{
			mIs = @in;
			// The inner stream must also implement DataInput, because readInt and readUTF read
			// through mDi.
			mDi = ((java.io.DataInput) @in);
			mLimit = limit;
		}


		public virtual void setCacheStream(java.io.OutputStream @out)
		{
			mCacheOutputStream = @out;
		}

		public virtual bool isEmpty()
		{
			return mIs == null;
		}

		public virtual bool hasByteArray()
		{
			return mByteArray != null;
		}



		public override int read()
		{

			if (mByteCount >= mLimit)
			{
				return -1;
			}
			int res;

			res = mIs.read();
			if (res == -1)
			{
				return res;
			}
			mByteCount++;
			return res;
		}

		public override int read(byte[] b, int off, int len)
		{
			if (mByteCount >= mLimit)
			{
				return -1;
			}
			// Caps the request at the bytes left: with mLimit 10, mByteCount 8 and len 5, at most
			// 2 bytes are read.
			int avail = mLimit - mByteCount;
			int res;
			res = mIs.read(b, off, (len > avail) ? avail : len);

			if (res <= 0)
			{
				return res;
			}
			mByteCount += res;
			return res;
		}

		public override int read(byte[] b)
		{
			return read(b, 0, b.Length);
		}


		public virtual byte[] readFully()
		{
			// A stream opened from a byte array hands back that same array, however much has been
			// read already.
			if (mByteArray != null)
				return mByteArray;
			byte[] b = new byte[available()];
			int off = 0;
			int len = b.Length;
			int res;

			// Loops because one read may return fewer bytes than asked; if the source ends early,
			// the tail of b stays zero.
			while (off < len)
			{
				res = read(b, off, len - off);
				if (res < 0)
				{
					break;
				}
				off += res;
			}
			return b;
		}

		public override void close()
		{
			if (mOpen == true)
			{
				mOpen = false;
				// With no byte array and no file connection, the data came from the shared FileDB.
				if (mByteArray == null && mFc == null)
				{
					lock (Sem)
					{
						// Moves the shared position past the consumed bytes so that the next
						// reader starts after them.
						Sem.mCurAdr += mByteCount;
						if (mCloseable == true)
							Sem.close();
						Sem.Open = false;
						// Wakes a stream that is waiting in open(bool).
						Sem.notify();
					}
				}
				else
				{
					try
					{
						if (mIs != null)
						{ mIs.close(); }
					}
					catch (System.Exception exc)
					{
					}


					try
					{
						if (mFc != null)
						{ mFc.close(); }
					}
					catch (System.Exception exc2)
					{
					}
				}
			}
		}

		public override void mark(int n)
		{
			mIs.mark(n);
		}

		public override void reset()
		{
			// Restarts the byte count at zero together with the rewind of the inner stream.
			mByteCount = 0;
			mIs.reset();
		}

		public override int available()
		{
			return mLimit - mByteCount;
		}

		public virtual int size()
		{
			return mLimit;
		}

		public override long skip(long n)
		{
			n = mIs.skip(n);
			mByteCount += (int)n;
			return n;
		}

		public override bool markSupported()
		{
			return false;
		}

		public virtual bool isOpen()
		{
			// Reports the shared FileDB flag, not this stream's own mOpen.
			return Sem.Open;
		}

		public virtual int readInt()
		{
			// Counts the four bytes directly; this read goes through mDi and skips the limit
			// check.
			mByteCount += 4;
			return mDi.readInt();
		}



		public virtual  string readUTF()
		{
			// Uses the DataInput.readUTF layout: a two-byte unsigned length, then that many bytes
			// of modified UTF-8. The count includes the two length bytes.
			int utflen = mDi.readUnsignedShort();
			mByteCount += utflen + 2;
			byte[] bytearr = null;
			char[] chararr = null;
			bytearr = new byte[utflen];
			chararr = new char[utflen];

			int c, char2, char3;
			int count = 0;
			int chararr_count = 0;

			mDi.readFully(bytearr, 0, utflen);

			while (count < utflen)
			{
				c = bytearr[count] & 0xff;
				if (c > 127)
				{
					break;
				}
				count++;
				chararr[chararr_count++] = (char)c;
			}


			while (count < utflen)
			{
				c = bytearr[count] & 0xff;
				switch ((int)((uint)c >> 4))
				{
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
						/* 0xxxxxxx */
						count++;
						chararr[chararr_count++] = (char)c;
						break;
					case 12:
					case 13:
						/* 110x xxxx   10xx xxxx*/
						count += 2;
						if (count > utflen)
						{
							throw new java.io.UTFDataFormatException("malformed input: partial character at end");
						}
						char2 = bytearr[count - 1];
						if ((char2 & 0xC0) != 0x80)
						{
							throw new java.io.UTFDataFormatException("malformed input around byte " + count);
						}
						// Two-byte form, for example C3 A4: (0x03 << 6) | 0x24 = 0xE4, which is
						// 'ä'.
						chararr[chararr_count++] = (char)(((c & 0x1F) << 6) | (char2 & 0x3F));
						break;
					case 14:
						/* 1110 xxxx  10xx xxxx  10xx xxxx */
						count += 3;
						if (count > utflen)
						{
							throw new java.io.UTFDataFormatException("malformed input: partial character at end");
						}
						char2 = bytearr[count - 2];
						char3 = bytearr[count - 1];
						if (((char2 & 0xC0) != 0x80) || ((char3 & 0xC0) != 0x80))
						{
							throw new java.io.UTFDataFormatException("malformed input around byte " + (count - 1));
						}
						chararr[chararr_count++] = (char)(((c & 0x0F) << 12) | ((char2 & 0x3F) << 6) | ((char3 & 0x3F) << 0));
						break;
					default:
						/* 10xx xxxx,  1111 xxxx */
						throw new java.io.UTFDataFormatException("malformed input around byte " + count);
				}
			}
			// The number of chars produced may be less than utflen
			return java.lang.StringJava.createString(chararr, 0, chararr_count);
		}

		public FileInputStream()
		{
			initMembers();
		}
	}
}
