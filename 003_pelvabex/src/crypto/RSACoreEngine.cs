using java.io;
using java.lang;

namespace pelvabex.crypto
{
	public class RSACoreEngine : java.lang.ObjectJava
	{
		public pelvabex.crypto.params2.RSAKeyParameters key;
		public bool forEncryption;
		
		
		/*
		* initialise the RSA engine.
		*
		* @param forEncryption true if we are encrypting, false otherwise.
		* @param param the necessary RSA key parameters.
		*/
		public virtual void  init(bool forEncryption, CipherParameters param)
		{
			
			// Throws InvalidCastException unless param is RSAKeyParameters. It must be called
			// before any other method, since they all read key.
			key = (pelvabex.crypto.params2.RSAKeyParameters) param;
			this.forEncryption = forEncryption;
		}
		
		/*
		* Return the maximum size for an input block to this engine.
		* For RSA this is always one byte less than the key size on
		* encryption, and the same length as the key size on decryption.
		*
		* @return maximum size for an input block.
		*/
		public virtual int getInputBlockSize()
		{
			int bitSize = key.getModulus().bitLength();
			
			if (forEncryption)
			{
				// Plain input must stay below the modulus, so one byte is kept back. For a
				// 1024-bit modulus that is 127 in and 128 out.
				return (bitSize + 7)/8 - 1;
			}
			else
			{
				return (bitSize + 7)/8;
			}
		}
		
		/*
		* Return the maximum size for an output block to this engine.
		* For RSA this is always one byte less than the key size on
		* decryption, and the same length as the key size on encryption.
		*
		* @return maximum size for an output block.
		*/
		public virtual int getOutputBlockSize()
		{
			int bitSize = key.getModulus().bitLength();
			
			if (forEncryption)
			{
				return (bitSize + 7)/8;
			}
			else
			{
				return (bitSize + 7)/8 - 1;
			}
		}
		
		/*
		* Convert the input block into a number for the basic RSA algorithm.
		*
		* @param in2 the input array.
		* @param inOff the offset into the input buffer where the data starts.
		* @param inLen the length of the data to be processed.
		* @return the input as a number.
		* @exception DataLengthException the input block is too large.
		*/
		public virtual BigInteger convertInput(byte[] in2, int inOff, int inLen)
		{
			// During encryption a block one byte longer than the block size is allowed, and the
			// modulus comparison below then decides.
			if (inLen > getInputBlockSize() + 1)
			{
				throw new DataLengthException("input too large for RSA cipher.");
			}
			else if (inLen == getInputBlockSize() + 1 && !forEncryption)
			{
				throw new DataLengthException("input too large for RSA cipher.");
			}
			
			byte[] block;
			
			// The caller's array is used as is only when it is the exact block; otherwise a copy
			// is taken.
			if (inOff != 0 || inLen != in2.Length)
			{
				block = new byte[inLen];
				
				System.SystemJava.arraycopy(in2, inOff, block, 0, inLen);
			}
			else
			{
				block = in2;
			}
			
			// Signum 1 reads the bytes as an unsigned big-endian number, so a high first bit does
			// not make it negative.
			BigInteger res = new BigInteger(1, block);
			// A value at or above the modulus would wrap in modPow and decrypt to something
			// different.
			if (res.compareTo(key.getModulus()) >= 0)
			{
				throw new DataLengthException("input too large for RSA cipher.");
			}
			
			return res;
		}
		
		/*
		* Do the appropriate conversion on the output. This might be stripping
		* off leading zero padding.
		*
		* @param result the number to be converted.
		* @return the result following any required conversion.
		*/
		public virtual byte[] convertOutput(BigInteger result)
		{
			// toByteArray gives a minimal two's-complement form. It may add a leading 0 sign byte
			// or drop leading zero bytes.
			byte[] output = result.toByteArray();
			
			if (forEncryption)
			{
				if (output[0] == 0 && output.Length > getOutputBlockSize()) // have ended up with an extra zero byte, copy down.
				{
					byte[] tmp = new byte[output.Length - 1];
					
					System.SystemJava.arraycopy(output, 1, tmp, 0, tmp.Length);
					
					return tmp;
				}
				
				// Ciphertext is padded left with zeros to the full key length, so every block has
				// the same size.
				if (output.Length < getOutputBlockSize()) // have ended up with less bytes than normal, lengthen
				{
					byte[] tmp = new byte[getOutputBlockSize()];
					
					System.SystemJava.arraycopy(output, 0, tmp, tmp.Length - output.Length, output.Length);
					
					return tmp;
				}
			}
			else
			{
				// Decrypted output only drops the sign byte; lost leading zeros are not restored.
				if (output[0] == 0) // have ended up with an extra zero byte, copy down.
				{
					byte[] tmp = new byte[output.Length - 1];
					
					System.SystemJava.arraycopy(output, 1, tmp, 0, tmp.Length);
					
					return tmp;
				}
			}
			
			return output;
		}
		
		public virtual BigInteger processBlock(BigInteger input)
		{
			/*
			* if we have a private key in CRT form, we can speed this up
			* quite a few times by using the Chinese Remainder Theorem.
			*/
			if (key is pelvabex.crypto.params2.RSAPrivateCrtKeyParameters)
			{
				pelvabex.crypto.params2.RSAPrivateCrtKeyParameters crtKey = (pelvabex.crypto.params2.RSAPrivateCrtKeyParameters) key;
				
				BigInteger p = crtKey.getP();
				BigInteger q = crtKey.getQ();
				BigInteger dP = crtKey.getDP();
				BigInteger dQ = crtKey.getDQ();
				BigInteger qInv = crtKey.getQInv();
				
				BigInteger mP, mQ, h, m;
				
				// mP = ((input mod p) ^ dP)) mod p
				mP = (input.remainder(p)).modPow(dP, p);
				
				// mQ = ((input mod q) ^ dQ)) mod q
				mQ = (input.remainder(q)).modPow(dQ, q);
				
				// h = qInv * (mP - mQ) mod p
				h = mP.subtract(mQ);
				h = h.multiply(qInv);
				// mP - mQ may be negative, and mod keeps h in [0, p), so m = h*q + mQ lands in [0,
				// n).
				h = h.mod(p); // mod (in Java) returns the positive residual
				
				// m = h * q + mQ
				m = h.multiply(q);
				m = m.add(mQ);
				return m;
			}
			else
			{
				// Public key or non-CRT private key: plain modular exponentiation.
				return input.modPow(key.getExponent(), key.getModulus());
			}
		}

	}
}
