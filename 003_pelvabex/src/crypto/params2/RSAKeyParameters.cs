/*
 * Stores an RSA modulus and exponent next to the inherited private flag, which tells whether the
 * exponent belongs to a private or a public key.
 */
namespace pelvabex.crypto.params2;


public class RSAKeyParameters : AsymmetricKeyParameter {
  public BigInteger modulus;
  public BigInteger exponent;

  public RSAKeyParameters(bool isPrivate, BigInteger modulus, BigInteger exponent) : base(isPrivate) {
    this.modulus = modulus;
    this.exponent = exponent;
  }

  public virtual BigInteger getModulus() {
    return modulus;
  }

  public virtual BigInteger getExponent() {
    return exponent;
  }
}
