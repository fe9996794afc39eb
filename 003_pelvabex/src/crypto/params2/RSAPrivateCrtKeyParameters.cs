/*
 * Holds a private RSA key for the Chinese Remainder Theorem: the base class gets true, the modulus
 * and the private exponent, and this class keeps the public exponent, both primes, both reduced
 * exponents and the inverse. The getters hand back the stored references unchanged.
 */
namespace pelvabex.crypto.params2
{
    /// <summary>A private RSA key with the primes and exponents for the Chinese Remainder Theorem.</summary>
    public class RSAPrivateCrtKeyParameters : RSAKeyParameters
    {
        public BigInteger e;
        public BigInteger p;
        public BigInteger q;
        public BigInteger dP;
        public BigInteger dQ;
        public BigInteger qInv;

        /// <summary>
        /// The values are stored as given, with no check that they belong to one key.
        /// </summary>
        public RSAPrivateCrtKeyParameters(BigInteger modulus, BigInteger publicExponent, BigInteger privateExponent,
            BigInteger p, BigInteger q, BigInteger dP, BigInteger dQ, BigInteger qInv) : base(true, modulus, privateExponent)
        {
            this.e = publicExponent;
            this.p = p;
            this.q = q;
            this.dP = dP;
            this.dQ = dQ;
            this.qInv = qInv;
        }

        public virtual BigInteger getP() { return p; }
        public virtual BigInteger getQ() { return q; }
        public virtual BigInteger getDP() { return dP; }
        public virtual BigInteger getDQ() { return dQ; }
        public virtual BigInteger getQInv() { return qInv; }
    }
}
