namespace pelvabex.io
{
	/// <summary>
	/// file decryption wrapper, FileInputStream can then be wrapped with BufferedReader or CachedFileInputStream
	/// <p>
	/// For optimization reasons the static variables are accessed from inner class DecryptStreamContext </summary>
	/// <seealso cref= pelvabex.util.Seal </seealso>
	public class SealDecryptStream : pelvabex.io.FileInputStream
	{
		public const int CRYPT_MODE_NOT_SET = -1;
		public const int CRYPT_MODE_HANDY_SPECIFIC = 1;
		public const int CRYPT_MODE_USER_SPECIFIC = 2;
		public const int CRYPT_MODE_LICENSE_SPECIFIC = 3;
		public const int CRYPT_MODE_PROF = 4;

		public byte[] mSingleByteArray;
		public int mDescryptSizeLimit;

		public pelvabex.util.Seal mSeal;


		private void initMembers()
		{
			mSingleByteArray = new byte[1];
			// Only the first 512 bytes are decrypted by default.
			mDescryptSizeLimit = 512;
			mSeal = null;
		}



		/// <summary>
		/// True when both arrays are null or hold the same bytes in the same order.
		/// </summary>
		public static bool areArraysEqual(byte[] arr1, byte[] arr2)
		{
			if (arr1 == arr2)
			{
				return true;
			}
			if (arr1 == null && arr2 == null)
			{
				return true;
			}
			if (arr1 == null || arr2 == null)
			{
				return false;
			}
			if (arr1.Length != arr2.Length)
			{
				return false;
			}
			for (int i = 0; i < arr1.Length; i++)
			{
				if (arr1[i] != arr2[i])
				{
					return false;
				}
			}

			return true;
		}



		/// <summary>
		/// Holds one Seal along with the mode, content id and remote key number it was last keyed
		/// for, so the key is rebuilt only when one of these changes.
		/// </summary>
		public class DecryptStreamContext : java.lang.ObjectJava
		{
			public pelvabex.util.Seal mSealGlobal;
			public int mSealGlobalMode;
			public byte[] mSealGlobalContentId;
			public int mSealGlobalRemoteKeyNr;

			private void initMembers()
			{
				mSealGlobal = null;
				mSealGlobalMode = CRYPT_MODE_NOT_SET;
				mSealGlobalContentId = null;
				mSealGlobalRemoteKeyNr = 0;
			}

			public DecryptStreamContext(int crypt_mode, byte[] content_id, int contentkey_id, int remoteKeyNr)
			{
				initMembers();
				mSealGlobal = new pelvabex.util.Seal();
				try
				{
					setupSeal(crypt_mode, content_id, contentkey_id, remoteKeyNr);
				}
				catch (System.Exception exc)
				{
				}
			}

			/// <summary>
			/// Returns true and stores the new values when any of them differ; the content id array
			/// is stored by reference, not copied.
			/// </summary>
			public virtual bool updateGlobalSealContext(int cryptMode, byte[] contentId, int remoteKeyNr)
			{
				if (mSealGlobalMode != cryptMode || mSealGlobalRemoteKeyNr != remoteKeyNr || !areArraysEqual(mSealGlobalContentId, contentId))
				{
					mSealGlobalMode = cryptMode;
					mSealGlobalContentId = contentId;
					mSealGlobalRemoteKeyNr = remoteKeyNr;
					return true;
				}
				return false;
			}

			/// <param name="contentkey_id"> is currently not used, the current code supports only one globally specified contentkey </param>
			public virtual pelvabex.util.Seal setupSeal(int crypt_mode, byte[] content_id, int contentkey_id, int remoteKeyNr)
			{
				bool recreateKey = updateGlobalSealContext(crypt_mode, content_id, remoteKeyNr);
				pelvabex.util.Seal seal = mSealGlobal;

				// Only the handy-specific and prof modes rekey here, and only when the context
				// changed. License mode always hands the seal to LicenseManager, and any other
				// mode returns null while the seal keeps its old key.
				switch (crypt_mode)
				{
					case CRYPT_MODE_HANDY_SPECIFIC:
						if (recreateKey)
						{
							seal.seal_key(pelvabex.apps.common.ApplicationKey.createContentKey(null, 0).Key, 0);
						}
						return seal;

					case CRYPT_MODE_PROF:
						if (recreateKey)
						{
							seal.seal_key(pelvabex.apps.common.ApplicationKey.createContentKey(content_id, remoteKeyNr).Key, 0);
						}
						return seal;

					case CRYPT_MODE_LICENSE_SPECIFIC:
						return (pelvabex.util.Seal)pelvabex.license.LicenseManager.me().setupSeal(seal, content_id);
					default:
						return null;

				}
			}
		}


		/// <summary>
		/// Creates a decrypting stream. If no context is given, the shared global context is used
		/// and set up for the given crypt mode. </summary>
		/// <param name="crypt_mode"> one of the CRYPT_MODE constants </param>
		/// <param name="content_id"> defines the input key </param>
		/// <param name="contentkey_id"> Id for globally specified contentkey </param>
		public SealDecryptStream(java.io.DataInputStream @is, int crypt_mode, byte[] content_id, int contentkey_id, int remoteKeyNr, DecryptStreamContext context)
		{
			initMembers();
			mIs = @is;

			if (context == null)
			{
				if (null == mContextGlobal)
				{
					// The global context is created on first use with the first caller's
					// parameters; later callers rekey it through setupSeal.
					mContextGlobal = new DecryptStreamContext(crypt_mode, content_id, contentkey_id, remoteKeyNr);
				}
				context = mContextGlobal;
			}

			// Setup errors are swallowed, so a failed rekey leaves the seal with its previous key.
			try
			{
				context.setupSeal(crypt_mode, content_id, contentkey_id, remoteKeyNr);
			}
			catch (System.Exception exc)
			{
			}


			// All streams built on one context share a single Seal, and the reset restarts it for
			// this stream. Two streams decrypting through the same context at once would therefore
			// interfere.
			mSeal = context.mSealGlobal;
			mSeal.seal_reset();
		}

		/// <summary>
		/// Creates a decrypting stream without an underlying input stream. </summary>
		/// <param name="crypt_mode"> one of the CRYPT_MODE constants </param>
		/// <param name="content_id"> defines the input key </param>
		/// <param name="contentkey_id"> Id for globally specified contentkey </param>
		public SealDecryptStream(int crypt_mode, byte[] content_id, int contentkey_id, int remoteKeyNr, DecryptStreamContext context) : this(null, crypt_mode, content_id, contentkey_id, remoteKeyNr, context)
		{

		}



		public override int read()
		{
			try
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

				// A single-byte read is decrypted only while it is within the limit; the counter
				// is checked before it is incremented.
				if (mDescryptSizeLimit <= 0 || mByteCount < mDescryptSizeLimit)
				{
					mSingleByteArray[0] = (byte)res;
					mSeal.seal_decrypt(mSingleByteArray, 0, 1);
					res = 0;
					// Decrypted bytes come out sign-extended, so values 0x80 to 0xFF are returned
					// as negative ints, not in the 0 to 255 range that read() normally returns.
					res ^= mSingleByteArray[0];
				}
				mByteCount++;
				return res;
			}
			catch (java.io.IOException iox)
			{
				throw iox;
			}
		}

		public override int read(byte[] b, int off, int len)
		{
			try
			{
				if (mByteCount >= mLimit)
				{
					return -1;
				}
				int avail = mLimit - mByteCount;
				int res;
				res = mIs.read(b, off, (len > avail) ? avail : len);

				if (res <= 0)
				{
					return res;
				}
				int dlen = res;
				// Only the part of the chunk before the limit is decrypted, e.g. limit 512, count
				// 500 and 32 bytes read decrypts just the first 12.
				if (mDescryptSizeLimit >= 0)
				{
					int rest = mDescryptSizeLimit - mByteCount;
					if (rest < dlen)
					{
						dlen = rest;
					}
				}
				if (dlen > 0)
				{
					mSeal.seal_decrypt(b, off, dlen);
				}
				mByteCount += res;
				return res;
			}
			catch (java.io.IOException iox)
			{
				throw iox;
			}
		}

		public override byte[] readFully()
		{
			try
			{
				// A cached buffer is decrypted in place, so calling readFully twice runs
				// decryption over it again.
				byte[] b = mByteArray;
				if (b == null)
					b = base.readFully();

				int dlen = b.Length;
				if (mDescryptSizeLimit >= 0)
				{
					int rest = mDescryptSizeLimit - mByteCount;
					if (rest < dlen)
					{
						dlen = rest;
					}
				}
				if (dlen > 0)
				{
					mSeal.seal_decrypt(b, 0, dlen);
				}
				// The whole length is added, so after base.readFully has already counted the bytes
				// they are counted twice.
				mByteCount += b.Length;
				return b;
			}
			catch (java.io.IOException iox)
			{
				throw iox;
			}
		}
		static SealDecryptStream()
		{
			mContextGlobal = null;
		}

		public static DecryptStreamContext mContextGlobal;
		public static void initStatic()
		{
			mContextGlobal = null;
		}
	}

}
