using System;

namespace pelvabex.util
{
	public class SealLight:java.lang.ObjectJava
	{
		private void  initMembers()
		{
			// Key bytes beyond the 20th do not fit here, so a key must have at most 20 bytes. Pad
			// bytes past a shorter key keep their earlier values.
			mXorPad = new byte[20];
			mXorPadPos = 0;
			mSubkeyNr = 0;
			mId = null;
		}
		public virtual void  seal_reset()
		{
			// The start offset depends on the subkey, e.g. subkey 3 starts at 13 and subkey 15
			// starts at 5.
			mXorPadPos = (mSubkeyNr + 10) % mXorPad.Length;
		}
		public virtual bool compareId(byte[] id)
		{
			return (mId != null && id != null && mId.Equals(id));
		}
		public virtual void  seal_key(byte[] key, int subkey_nr)
		{
			for (int i = 0; i < key.Length; i++)
			{
				int subKey = i + subkey_nr;
				// Each key byte is XORed with the low byte of its index plus the subkey number.
				mXorPad[i] = (byte) (key[i] ^ subKey);
			}
			
			mSubkeyNr = subkey_nr;
			
			seal_reset();
		}
		public virtual void  seal_encrypt(byte[] data_ptr, int offset, int w)
		{
			int pos = offset;
			int maxpos = w + offset;
			
			// The range is cut at the end of the array. An offset at or past the end changes
			// nothing.
			if (maxpos > data_ptr.Length)
				maxpos = data_ptr.Length;
			
			while (pos < maxpos)
			{
				data_ptr[pos] = (byte) (data_ptr[pos] ^ mXorPad[mXorPadPos]);
				++pos;
				
				// set position in XorPad for next iteration
				mXorPadPos = (mXorPadPos + 1) % mXorPad.Length;
			}
		}
		public virtual void  seal_decrypt(byte[] data_ptr, int offset, int w)
		{
			seal_encrypt(data_ptr, offset, w);
		}

		public SealLight()
		{
			initMembers();
		}
		
		/// <summary> XorPad which is a CX password of length 20 bytes (without \0)
		/// 
		/// Remark: Should be a CX password string (still work to do) to: exclude a 0'bytes read from
		///           strings and are not allowed in passwords for another reason.
		/// </summary>
		public byte[] mXorPad;
		
		/// <summary> Position within XorPad</summary>
		public int mXorPadPos;
		
		/// <summary> Subkey for seal algorithm. This subkey can be changed due synchonization
		/// messages within the magicsignal communication with other nodes in the network.<br />
		/// <br />
		/// e.g.:<br />
		/// after 65535 packets received (if the last synchronization was x), we can reset (magic signal
		/// must be sent to the other side of the communication.
		/// </summary>
		public int mSubkeyNr;
		
		public byte[] mId;
	}
	
	// EndOf: class SealLight
}
