using System;

namespace pelvabex.util
{
	/// <summary>
	///*******************************************************************
	/// <para>
	/// &#x40;Title: Seal.java <br /><br />
	/// </para>
	/// <para>
	/// &#x40;Description: Implementation of the SEAL stream cipher algorithm. To be hard to know what it does you also
	///          find sha-1 calls which have really nothing to do with seal (inone only use). The further
	///          details can be found doing a search for Bruce Schneier's seal implementation.
	/// </para>
	/// <para>
	/// &#x40;Description: Interface for integrity check. You can implement this interface with e.g.
	/// seal (b. schneier) or SHA-1 or something different. <br /><br />
	/// </para>
	///*******************************************************************
	/// </summary>
	public class Seal:SealLight
	{
		public class SealCTX:java.lang.ObjectJava
		{
			internal void  initMembers()
			{
				// Lookups in seal mask with 2044 and shift by 2, so they only reach t[0..511]. s
				// is read at 4*j+3 for j up to 63, so only s[0..255] is used.
				t = new uint[520];
				s = new uint[265];
				r = new uint[20];
				// One seal call writes 4 * 64 * 16 = 4096 bytes, which fills this buffer exactly.
				ks_buf = new sbyte[(int) Seal.WORDS_PER_SEAL_CALL];
				subkeynr = 0;
			}
			
			public static string ToString(uint[] values)
			{
				java.lang.StringBuffer buf = new java.lang.StringBuffer();
				for (uint i = 0; i < values.Length; i++)
					buf.append(values[i] + " ");
				return buf.ToString();
			}
			
			public virtual string ToString()
			{
				java.lang.StringBuffer buf = new java.lang.StringBuffer();
				
				buf.append("subkeynr: " + subkeynr + "\n\r");
				buf.append("counter : " + counter + "\n\r");
				buf.append("ks_pos  : " + ks_pos + "\n\r");
				buf.append("t       :\n\r" + ToString(t) + "\n\r");
				buf.append("s       :\n\r" + ToString(s) + "\n\r");
				buf.append("r       :\n\r" + ToString(r) + "\n\r");
				
				return buf.ToString();
			}
			
			public SealCTX()
			{
				initMembers();
			}
			
			public uint[] t;
			public uint[] s;
			public uint[] r;
			public uint counter;
			public sbyte[] ks_buf;
			public uint ks_pos;
			public uint subkeynr;
		}
		
		// ____________________________________________________________________
		public const uint ALG_OK = 0;
		public const uint ALG_NOTOK = 1;
		public const uint WORDS_PER_SEAL_CALL = 4096;
		// ____________________________________________________________________
		
		public SealCTX ctx;
		// saved context!

		public bool mRefill;
		
		internal void  initMembers()
		{
			ctx = new SealCTX();
			mRefill = false;
		}
		
		// returns x rotated n positions to the right
		public static uint rot2(uint x)
		{
			return (x >> 2) | (x << 30);
		}
		
		/// <summary>
		/// Each rotN rotates right by N bits, e.g. rot8(0x000000FF) = 0xFF000000.
		/// </summary>
		public static uint rot8(uint x)
		{
			return (x >> 8) | (x << 24);
		}
		
		public static uint rot9(uint x)
		{
			return (x >> 9) | (x << 23);
		}
		
		public static uint rot16(uint x)
		{
			return (x >> 16) | (x << 16);
		}
		
		public static uint rot24(uint x)
		{
			return (x >> 24) | (x << 8);
		}
		
		public static uint rot27(uint x)
		{
			return (x >> 27) | (x << 5);
		}
		
		/// <summary>
		/// Only the six rotation amounts the cipher uses are accepted. Any other amount throws.
		/// </summary>
		public static uint rotXx(uint rotNr, uint x)
		{
			uint i = rotNr;
			switch (i)
			{
				case 2: 
					return rot2(x);
				
				case 8: 
					return rot8(x);
				
				case 9: 
					return rot9(x);
				
				case 16: 
					return rot16(x);
				
				case 24: 
					return rot24(x);
				
				case 27: 
					return rot27(x);
				
				
				default: 
					throw new java.lang.RuntimeException("Unkown rotNr! " + rotNr);
				
			}
		}
		
		public static string dbgTestRot()
		{
			java.lang.StringBuffer buf = new java.lang.StringBuffer();
			
			uint[] rotNrs = new uint[]{2, 8, 9, 16, 24, 27};
			uint[] vals = new uint[]{1, 4, 8, 16, 32, 64, 128, 33421, 200131245, 1934251231};
			uint i;
			
			for (i = 0; i < rotNrs.Length; i++)
			{
				uint rotNr = rotNrs[i];
				buf.append("rotNr: " + rotNr + ": ");
				uint j;
				for (j = 0; j < vals.Length; j++)
				{
					buf.append(rotXx(rotNr, vals[j]) + " ");
				}
				buf.append("\n\r");
			}
			
			return buf.ToString();
		}
		
		/* converts char[4] to uint */
		public static uint word(sbyte[] cp, uint offset)
		{
			// Reads four bytes at offset, most significant first, e.g. 1,2,3,4 gives 0x01020304.
			// The array needs four bytes from offset on.
			return (uint) ((((cp[offset]) << 24) | ((cp[offset + 1]) << 16) | ((cp[offset + 2]) << 8) | (cp[offset + 3])));
		}
		
		/* cyclic funcs */
		public static uint f1(uint x, uint y, uint z)
		{
			// This picks y's bit where x has a 1 and z's bit otherwise. f3 takes the majority bit,
			// and f2 and f4 are the same parity function.
			return (x & y) | (~x & z);
		}
		
		public static uint f2(uint x, uint y, uint z)
		{
			return x ^ y ^ z;
		}
		
		public static uint f3(uint x, uint y, uint z)
		{
			return (x & y) | (x & z) | (y & z);
		}
		
		public static uint f4(uint x, uint y, uint z)
		{
			return x ^ y ^ z;
		}
		
		public static uint fXx(uint fNr, uint x, uint y, uint z)
		{
			uint i = fNr;
			switch (i)
			{
				
				case 1: 
					return f1(x, y, z);
				
				case 2: 
					return f2(x, y, z);
				
				case 3: 
					return f3(x, y, z);
				
				case 4: 
					return f4(x, y, z);
				
				default: 
					throw new java.lang.RuntimeException("Unkown fX! " + fNr);
				
			}
		}
		
		public static string dbgTestF()
		{
			java.lang.StringBuffer buf = new java.lang.StringBuffer();
			
			uint[] fNrs = new uint[]{1, 2, 3, 4};
			uint[] vals = new uint[]{1, 4, 8, 16, 32, 64, 128, 33421, 200131245, 1934251231};
			uint[] iNrs = new uint[]{0, 3, 8};
			uint j;
			
			uint i1 = iNrs[0];
			uint i2 = iNrs[1];
			uint i3 = iNrs[2];
			
			// simulate for loop in g
			uint l;
			for (l = 0; l < fNrs.Length; l++)
			{
				uint fNr = fNrs[l];
				buf.append("fNr: " + fNr + ": ");
				for (j = 0; j < 1; j++)
				{
					// only one loop through each
					buf.append(fXx(fNr, vals[i1], vals[i2], vals[i3]) + " ");
					
					++i1; ++i2; ++i3;
					
					if (i1 >= vals.Length)
						i1 = 0;
					if (i2 >= vals.Length)
						i2 = 0;
					if (i3 >= vals.Length)
						i3 = 0;
				}
				buf.append("\n\r");
			}
			
			return buf.ToString();
		}
		
		/* SHA-1 function
		Upon success copies the resulting 160-bit message-digest into h
		The 512-bit message block is pointed at by in
		The previous or initial 160-bit  chaining variables are pointed at by h
		Function i uses the i'th 80-word message schedule
		*/
		public virtual uint g(sbyte[] in2, int i, uint[] h)
		{
			uint a;
			// chaining variables for SHA-1
			uint b;
			uint c;
			uint d;
			uint e;
			
			uint[] w = new uint[80];
			uint j;
			uint k;
			uint l;
			uint m;
			uint n;
			uint o;
			
			sbyte[] input;
			// convenience pointer to in
			
			// start of the G-function
			// init SHA-1 initial values
			input = in2;
			
			uint pos = 0;
			
			// The five chaining values come from the first 20 bytes of in2, so it needs at least
			// 20 bytes.
			a = word(input, pos);
			pos += 4;
			
			b = word(input, pos);
			pos += 4;
			
			c = word(input, pos);
			pos += 4;
			
			d = word(input, pos);
			pos += 4;
			
			e = word(input, pos);
			pos += 4;
			
			// Only w[0] depends on the index i. w[1..15] are zero, and w[16..79] are built from
			// them.
			w[0] = (uint) i;
			for (i = 1; i < 16; i++)
				w[i] = 0;
			for (; i < 80; i++)
				w[i] = (w[i - 3] ^ w[i - 8] ^ w[i - 14] ^ w[i - 16]);
			
			j = a;
			k = b;
			l = c;
			m = d;
			n = e;
			
			/* SHA-1 compression function */
			for (i = 0; i < 20; i++)
			{
				o = rot27(j) + f1(k, l, m) + n + w[i] + 0x5A827999u;
				n = m;
				m = l;
				l = rot2(k);
				k = j;
				j = o;
			}
			
			for (; i < 40; i++)
			{
				o = rot27(j) + f2(k, l, m) + n + w[i] + 0x6ED9EBA1u;
				n = m;
				m = l;
				l = rot2(k);
				k = j;
				j = o;
			}
			
			for (; i < 60; i++)
			{
				o = rot27(j) + f3(k, l, m) + n + w[i] + 0x8F1BBCDCu;
				n = m;
				m = l;
				l = rot2(k);
				k = j;
				j = o;
			}
			
			for (; i < 80; i++)
			{
				o = rot27(j) + f4(k, l, m) + n + w[i] + 0xCA62C1D6u;
				n = m;
				m = l;
				l = rot2(k);
				k = j;
				j = o;
			}
			
			// The result always goes to h[0..4], whatever i is. Callers needing other positions
			// pass the scratch array cta and copy from it.
			h[0] = a + j;
			h[1] = b + k;
			h[2] = c + l;
			h[3] = d + m;
			h[4] = e + n;
			
			return ALG_OK;
		}
		
		/// <summary> Convert key-block (n-byte) to m-bit hash value</summary>
		public virtual uint gamma(sbyte[] a, int i)
		{
			uint[] cta = new uint[5];
			// i / 5 picks the g call and i % 5 picks the word, e.g. i = 12 gives g index 2 and
			// word 2.
			g(a, i / 5, cta);
			
			return cta[i % 5];
		}

		public static sbyte[] toByteArray(byte[] array)
		{
			sbyte[] castArray = new sbyte[array.Length];
			for (uint i = 0; i < array.Length; i ++)
			{
				castArray[i] = (sbyte) array[i];
			}

			return castArray;
		}
		
		/* subkeys are computed with SHA-1 with input
		input = key XOR subkeyi, where subkeyi is a
		constant binary 128 bit integer that is unique
		to the i'th subkey */
		public virtual uint seal_init(SealCTX result, byte[] keyE)
		{
			int i;
			// generic loop counter
			uint[] cta = new uint[5];
			
			// word() reads sbyte, so the key bytes are reinterpreted before hashing.
			sbyte[] key = toByteArray(keyE);

			// init the T key
			// and save to ctx->t
			for (i = 0; i < 510; i += 5)
				g(key, i / 5, result.t);
			
			// extra calculations for T into ctx->t[510], ctx->t[511]
			g(key, 102, cta);
			for (i = 510; i < 512; i++)
				result.t[i] = cta[i - 510];
			
			// init the S key
			// and save to ctx->s
			g(key, 819, cta);
			for (i = 0; i < 4; i++)
				result.s[i] = cta[i + 1];
			for (i = 4; i < 254; i += 5)
				g(key, (i + 4096) / 5, result.s);
			
			// extra calculations for S into ctx->s[254], ctx->s[255]
			g(key, 870, cta);
			for (i = 254; i < 256; i++)
				result.s[i] = cta[i - 254];
			
			// init the R key
			// and save to ctx->r
			g(key, 1638, cta);
			for (i = 0; i < 3; i++)
				result.r[i] = cta[i + 2];
			for (i = 3; i < 13; i += 5)
				g(key, (i + 8192) / 5, result.r);
			
			// extra calculations for R into ctx->r[13], ctx->r[14], ctx->r[15]
			g(key, 1641, cta);
			for (i = 13; i < 16; i++)
				result.r[i] = cta[i - 13];
			
			return ALG_OK;
		}
		
		/* produce keystream from initial values */
		public virtual uint seal(SealCTX key, uint in2, sbyte[] out2)
		{
			uint j, l;
			uint b, c;
			uint A, B, C, D;
			uint P, n1, n2, n3, n4;
			uint l2 = 0;
			
			sbyte[] buffer = out2;
			
			// produce 4 times 1024 bytes for every call
			for (c = 0; c < 4; c++)
			{
				// calc A, B, C, D
				A = in2 ^ key.r[4 * c];
				// With c in 0..3, the indices 4c..4c+3 cover r[0..15] exactly once per call.
				B = rot8(in2) ^ key.r[4 * c + 1];
				C = rot16(in2) ^ key.r[4 * c + 2];
				D = rot24(in2) ^ key.r[4 * c + 3];
				
				for (b = 0; b < 2; b++)
				{
					// Masking with 2044 keeps bits 2..10, so l >> 2 is always 0..511. For example,
					// A = 0x807 gives l = 4, index 1.
					l = A & 2044;
					B += key.t[l >> 2];
					A = rot9(A);
					l = B & 2044;
					C += key.t[l >> 2];
					B = rot9(B);
					l = C & 2044;
					D += key.t[l >> 2];
					C = rot9(C);
					l = D & 2044;
					A += key.t[l >> 2];
					D = rot9(D);
				}
				
				// Saved after the two warm-up rounds. The output loop adds them back into A and C
				// in alternating pairs.
				n1 = D;
				n2 = B;
				n3 = A;
				n4 = C;
				l = A & 2044;
				B += key.t[l >> 2];
				A = rot9(A);
				l = B & 2044;
				C += key.t[l >> 2];
				B = rot9(B);
				l = C & 2044;
				D += key.t[l >> 2];
				C = rot9(C);
				l = D & 2044;
				A += key.t[l >> 2];
				D = rot9(D);
				
				// output function
				for (j = 0; j < 64; j++)
				{
					l = A & 2044;
					B += key.t[l >> 2];
					A = rot9(A);
					B ^= A;
					P = B & 2044;
					C ^= key.t[P >> 2];
					B = rot9(B);
					C += B;
					l = (l + C) & 2044;
					D += key.t[l >> 2];
					C = rot9(C);
					D ^= C;
					P = (P + D) & 2044;
					A ^= key.t[P >> 2];
					D = rot9(D);
					A += D;
					l = (l + A) & 2044;
					B ^= key.t[l >> 2];
					A = rot9(A);
					P = (P + B) & 2044;
					C += key.t[P >> 2];
					B = rot9(B);
					l = (l + C) & 2044;
					D ^= key.t[l >> 2];
					C = rot9(C);
					P = (P + D) & 2044;
					A += key.t[P >> 2];
					D = rot9(D);
					
					// create secure keyValue 1024 bytes
					IntTosbyte((uint) (B + key.s[4 * j]), l2, buffer);
					// l2 only grows during one call, from 0 to 4092 for the last word, so out2
					// needs 4096 bytes.
					l2 += 4;
					IntTosbyte((uint) (C ^ key.s[4 * j + 1]), l2, buffer);
					l2 += 4;
					IntTosbyte((uint) (D + key.s[4 * j + 2]), l2, buffer);
					l2 += 4;
					IntTosbyte((uint) (A ^ key.s[4 * j + 3]), l2, buffer);
					l2 += 4;
					
					// Odd j adds n3 and n4, even j adds n1 and n2.
					if (((j) & 1) != 0)
					{
						A += n3;
						C += n4;
					}
					else
					{
						A += n1;
						C += n2;
					}
				}
			}
			return ALG_OK;
		}
		
		public virtual void  seal_refill_buffer()
		{
			SealCTX context;
			context = ctx; //restore ctx
			// The counter is the seal input, so each refill gives a different 4096-byte block. The
			// counter then moves on by one.
			seal(context, context.counter, context.ks_buf);
			context.counter = context.counter + 1;
			context.ks_pos = 0;
		}
		
		public virtual string dbgGetInfo()
		{
			java.lang.StringBuffer buf = new java.lang.StringBuffer();
			buf.append(dbgTestRot() + "\n\r");
			buf.append(dbgTestF() + "\n\r");
			
			buf.append(ctx.ToString() + "\n\r");
			
			return buf.ToString();
		}
		
		public override void  seal_key(byte[] key, int subkey_nr)
		{
			seal_init(ctx, key);
			ctx.counter = (uint) subkey_nr;
			ctx.subkeynr = (uint) subkey_nr;
			// Setting ks_pos to the buffer size marks the buffer as used up, so the next encrypt
			// byte refills or wraps it.
			ctx.ks_pos = WORDS_PER_SEAL_CALL;
			
			// Without mRefill, the buffer is filled only here. seal_encrypt then restarts it at
			// position 0 whenever it runs out.
			if (!mRefill)
				seal_refill_buffer();
		}
		
		public override void  seal_reset()
		{
			// back to initial state, so we have a kind of stream cyper
			ctx.counter = ctx.subkeynr;
			// Restores the counter and position set by seal_key, so the next byte starts over from
			// the subkey's block when refilling.
			ctx.ks_pos = WORDS_PER_SEAL_CALL;
		}
		
		public static uint sbyteToInt(sbyte[] b)
		{
			// Little-endian: b[0] is the low byte, e.g. 1,2,3,4 gives 0x04030201.
			return (uint) ((((int) b[0] & 0xff)) + (((int) b[1] & 0xff) << 8) + (((int) b[2] & 0xff) << 16) + ((((int) b[3] & 0xff) << 24)));
		}
		
		public static void  IntTosbyte(uint val, uint offset, sbyte[] ret)
		{
			// Writes val little-endian into ret[offset..offset+3], which must all be in range.
			ret[offset] = (sbyte) (val & 0xff);
			ret[offset + 1] = (sbyte) ((val >> 8) & 0xff);
			ret[offset + 2] = (sbyte) ((val >> 16) & 0xff);
			ret[offset + 3] = (sbyte) ((val >> 24) & 0xff);
		}
		
		/* encode data with seal algo */
		public override void  seal_encrypt(byte[] data_ptr, int offset, int w)
		{
			uint i;
			SealCTX ctx2;
			
			ctx2 = ctx; //restore ctx

			// If w is zero or negative, nothing is encrypted.
			for (i = 0; i < w; i++)
			{
				// seal buffer exahausted, refill!
				if (ctx2.ks_pos >= WORDS_PER_SEAL_CALL)
				{
					if (mRefill) {
						seal_refill_buffer();
					} else {
						ctx2.ks_pos = 0;
					}
				}
				// encrypt
				sbyte tmp = (sbyte) data_ptr[i + offset];
				// Plain XOR with the keystream. The same bytes at the same context state undo it,
				// which seal_decrypt relies on.
				tmp ^= ctx2.ks_buf[ctx2.ks_pos];
				data_ptr[i + offset] = (byte)tmp;
				ctx2.ks_pos += 1;
			}
		}
		
		public override void  seal_decrypt(byte[] data_ptr, int offset, int w)
		{
			// This only decrypts if the context is in the state it had before encrypting, e.g.
			// after seal_reset or seal_resynch.
			seal_encrypt(data_ptr, offset, w);
		}
		
		public virtual void  seal_resynch(uint synch_word)
		{
			// resynchronize seal context, e.g. after Lost packets
			ctx.counter = synch_word;
			// The next byte finds the buffer used up. With mRefill set, that byte comes from a
			// fresh block for synch_word.
			ctx.ks_pos = WORDS_PER_SEAL_CALL;
		}
		
		public Seal():base()
		{
			initMembers();
		}
	}
}
