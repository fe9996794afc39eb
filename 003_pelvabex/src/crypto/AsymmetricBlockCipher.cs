/*
 * Block cipher contract: it is initialised for encryption or decryption with parameters, reports
 * input and output block sizes, and processes a slice of an input array.
 */
using pelvabex.crypto;

namespace pelvabex.crypto
{
	public interface AsymmetricBlockCipher
	{
		void init(bool forEncryption, CipherParameters param);
		int getInputBlockSize();
		int getOutputBlockSize();
		byte[] processBlock(byte[] in2, int inOff, int len);
	}
}
