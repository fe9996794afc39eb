/*
 * Derives fixed 20-byte keys and integer ids from byte arrays, user-id strings and device
 * addresses, and resolves a persistent device id. Strings are padded or repeated cyclically up to
 * KEY_LEN and turned into bytes. Keys are combined by byte-wise XOR and folded to one int by
 * key2id. Device ids come from a platform lookup, a stored property, or the Bluetooth address, in
 * that order, and newly derived values are written back as hex so later calls reuse them.
 */
using System;
using java.io;
using java.lang;
using javax.bluetooth;
using onyx.platform;
using pelvabex.util;
using String = System.String;
namespace pelvabex.apps.common
{
	public class ApplicationKeyBase:ObjectJava
	{
		/// <summary>
		/// Property key under which getDeviceId caches the hex device id.
		/// </summary>
		public const String PROPERTY_DEVICE_ID = "PROP0002";
		/// <summary>
		/// Property key under which getDeviceIdBluetooth caches the hex id derived from the
		/// Bluetooth address.
		/// </summary>
		public const String PROPERTY_DEVICE_ID_BT = "PROP0001";
		
		
		public class KeyPair:ObjectJava
		{
			public int KeyId;
			public byte[] Key;
		}
		/// <summary>
		/// Length in bytes of every key that ensureKeyLength, combineKeys and userid2key produce or
		/// expect.
		/// </summary>
		public const int KEY_LEN = 20;

		
		/// <summary>
		/// Packs the first 20 bytes into five ints, four bytes each, lowest byte first. Input
		/// shorter than 20 bytes throws IndexOutOfRangeException. Example: bytes 01 02 03 04 give
		/// rc[0] = 0x04030201.
		/// </summary>
		public static int[] byte2int(byte[] input)
		{
			int[] rc = new int[5];
			for (int j = 0; j < 5; j++)
			{
				rc[j] = 0;
				for (int i = 0; i < 4; i++)
				{
					// Masking with 0xFF drops the sign extension of bytes above 0x7F, so the XOR
					// only touches its own 8-bit slot and works like OR here.
					int deckBits = input[j * 4 + i] & 0x00FF;
					rc[j] = (rc[j] ^ (deckBits << (8 * i)));
				}
			}
			return rc;
		}
		
		/// <summary>
		/// Reads one int at offset, lowest byte first, using the same layout as the array overload;
		/// offset+3 must lie inside input.
		/// </summary>
		public static int byte2int(byte[] input, int offset)
		{
			int rc = 0;
			for (int i = 0; i < 4; i++)
			{
				int deckBits = input[offset + i] & 0x00FF;
				rc ^= (deckBits << (8 * i));
			}
			return rc;
		}
		
		/// <summary>
		/// Inverse of byte2int: each int fills four consecutive bytes at j*4, so five ints give a
		/// 20-byte key.
		/// </summary>
		public static byte[] int2byte(int[] input)
		{
			byte[] rc = new byte[input.Length * 4];
			// clear out
			for (int j = 0; j < rc.Length; j++)
			{
				rc[j] = 0;
			}
			for (int j = 0; j < input.Length; j++)
			{
				// The cast to byte keeps only the low 8 bits of each shifted value, filling slots
				// j*4 to j*4+3 in the order byte2int reads them back.
				rc[j * 4] ^= (byte) SystemJava.BitShiftRight(input[j], 0);
				rc[j * 4 + 1] ^= (byte) SystemJava.BitShiftRight(input[j], 8);
				rc[j * 4 + 2] ^= (byte) SystemJava.BitShiftRight(input[j], 16);
				rc[j * 4 + 3] ^= (byte) SystemJava.BitShiftRight(input[j], 24);
			}
			return rc;
		}
		
		/// <summary>
		/// Repeats one int five times, giving a KEY_LEN (20) byte key whose four-byte pattern
		/// recurs.
		/// </summary>
		public static byte[] int2byte(int input)
		{
			return int2byte(new int[]{input,input,input,input,input});
		}
		
		/// <summary>
		/// Folds a key into one int: normalize to 20 bytes, split into five ints, XOR them. Five
		/// copies of the same int fold to that int, since an even number of the copies cancel out.
		/// </summary>
		public static int key2id(byte[] key)
		{
			key = ensureKeyLength(key);
			
			int[] intkey = byte2int(key);
			int ik = 0;
			for (int i = 0; i < intkey.Length; i++)
			{
				ik ^= intkey[i];
			}
			return ik;
		}
		
		/// <summary>
		/// Returns the input array itself when it already has 20 bytes. Otherwise it builds a new
		/// array by repeating the input cyclically: 3 bytes abc give abcabc..., and 25 bytes keep
		/// their first 20. An empty input throws DivideByZeroException from the modulo.
		/// </summary>
		public static byte[] ensureKeyLength(byte[] inputE)
		{
			byte[] key = inputE;
			if (key.Length != KEY_LEN)
			{
				int ik = inputE.Length;
				key = new byte[KEY_LEN];
				
				for (int i = 0; i < key.Length; i++)
				{
					key[i] = inputE[i % ik];
				}
			}
			return key;
		}
		
		/// <summary>
		/// Blank or null input becomes "xxxxx". Strings of at least exp_len are returned whole and
		/// never truncated. Shorter ones repeat cyclically to exactly exp_len, e.g. "abc" with 5
		/// gives "abcab".
		/// </summary>
		public static String padStringSpacy(String input, int exp_len)
		{
			if (input == null || StringEx.Length(StringEx.trim(input)) == 0)
			{
				input = "xxxxx";
			}
			
			if (StringEx.Length(input) >= exp_len)
			{
				return input;
			}
			else
			{
				StringBuffer sb = new StringBuffer();
				int tLen = StringEx.Length(input);
				for (int i = 0; i < exp_len; i++)
				{
					sb.append(StringEx.charAt(input, i % (tLen)));
				}
				return sb.ToString();
			}
		}
		
		/// <summary>
		/// XORs the first KEY_LEN bytes of both keys; either array shorter than 20 bytes throws.
		/// </summary>
		public static byte[] combineKeys(byte[] k1, byte[] k2)
		{
			byte[] oo = new byte[KEY_LEN];
			
			for (int i = 0; i < KEY_LEN; i++)
			{
				oo[i] = (byte) (k1[i] ^ k2[i]);
			}
			return oo;
		}
		
		
		/// <summary>
		/// After padding, only the first 20 chars are used. Each char is cast to byte, keeping its
		/// low 8 bits.
		/// </summary>
		public static byte[] userid2key(String user_id_str)
		{
			user_id_str = padStringSpacy(user_id_str, KEY_LEN);
			
			byte[] user_id = new byte[KEY_LEN];
			
			for (int i = 0; i < KEY_LEN; i++)
			{
				user_id[i] = (byte)user_id_str[i];
			}
			return user_id;
		}

		/// <summary>
		/// The content id must decode to at least 20 bytes, or combineKeys throws; the result is
		/// key2id of user key XOR content key.
		/// </summary>
		public static int createContentSignature(String user_id_str, String content_id_str )
		{
			byte[] user_id = userid2key(user_id_str);
			byte[] content_id = pelvabex.util.StringHelper.hex2bytes(content_id_str);
			return key2id(combineKeys(user_id, content_id));
		}
		
		/// <summary>
		/// Reuses the stream when it already is a DataOutputStream, so no second wrapper is layered
		/// on it.
		/// </summary>
		public static DataOutputStream convert2dataoutputstream(OutputStream is2)
		{
			if (is2 is DataOutputStream)
			{
				return (DataOutputStream) is2;
			}
			else
			{
				return new DataOutputStream(is2);
			}
		}
		
		public static DataInputStream convert2datainputstream(InputStream is2)
		{
			if (is2 is DataInputStream)
			{
				return (DataInputStream) is2;
			}
			else
			{
				return new DataInputStream(is2);
			}
		}

		/// <summary>
		/// A "DeviceID" MIDlet property takes precedence; only without it is the local Bluetooth
		/// address queried.
		/// </summary>
		public static System.String getBluetoothId()
		{
			System.String bt_add = Application.getInstance().getMidletProperty("DeviceID");
			if (bt_add == null)
			{
				bt_add = LocalDevice.getLocalDevice().getBluetoothAddress();
			}
			return bt_add;
		}

		
		/// <summary>
		/// A cached property value is decoded and returned as is, without length normalization.
		/// Otherwise the id is derived from the Bluetooth id and cached as hex. Any failure is
		/// rethrown with an mError_0119 prefix.
		/// </summary>
		public static byte[] getDeviceIdBluetooth()
		{
			byte[] did = null;
			try
			{
				String id_key = PropertyManagerMe.getInstance().getProperty(PROPERTY_DEVICE_ID_BT);
				if (id_key != null)
				{
					return pelvabex.util.StringHelper.hex2bytes(id_key);
				}
				else
				{
					did = str2id(getBluetoothId());
					if (did != null)
					{
						PropertyManagerMe.getInstance().setProperty(PROPERTY_DEVICE_ID_BT, StringHelper.bytes2hex(did));
					}
				}
			}
			catch (System.Exception t)
			{
				throw new System.Exception(pelvabex.lang.StringTable.mError_0119 + t);
			}

			return did;
		}
		
		/// <summary>
		/// Doubles the address until it has at least 20 chars, then keeps the first 20 as bytes.
		/// Example: a 12-char address becomes 24 chars, cut to 20. Null returns null.
		/// </summary>
		public static byte[] str2id(System.String address)
		{
			byte[] id = null;
			if (address != null)
			{
				int l;
				while ((l = address.Length) < KEY_LEN)
				{
					address += address;
				}
				if (l > KEY_LEN)
				{
					l = KEY_LEN;
				}
				id = new byte[l];
				for (int i = 0; i < l; i++)
				{
					id[i] = (byte) address[i];
				}
				id = ensureKeyLength(id);
			}
			return id;
		}
		
		/// <summary>
		/// Ids shorter than 2 chars count as missing; a missing id throws instead of producing a
		/// key.
		/// </summary>
		public static System.String createDeviceId()
		{
			System.String str = getBluetoothId();

			if (str != null && str.Length < 2)
			{
				str = null;
			}
			
			if (str != null)
			{
				byte[] id = str2id(str);
				return StringHelper.bytes2hex(id);
			}
			else
			{
				throw new System.Exception("no device id found!");
			}
		}
		
		/// <summary>
		/// Platform.getDeviceId gets the stored id and its non-null answer wins. Otherwise the
		/// stored id is used, and only when neither exists is a new id created and stored. Failures
		/// are rethrown with mError_0119 and "*" prefixed.
		/// </summary>
		public static byte[] getDeviceId()
		{
			try
			{
				byte[] did = null;
				if (did == null)
				{
					String id_key = PropertyManagerMe.getInstance().getProperty(PROPERTY_DEVICE_ID);
					String newdid = Platform.getDeviceId(id_key);
					if (newdid != null)
					{
						// only accept newer ids!
						return StringHelper.hex2bytes(newdid);
					}
					else
					{
						if (id_key != null)
						{
							return StringHelper.hex2bytes(id_key);
						}
						else
						{
							String idk = createDeviceId();
							PropertyManagerMe.getInstance().setProperty(PROPERTY_DEVICE_ID, idk);
							return StringHelper.hex2bytes(idk);
						}
					}
				}
				return did;
			}
			catch (System.Exception t)
			{
				throw new System.Exception(pelvabex.lang.StringTable.mError_0119+"*"+t);
			}
		}
	}
}
