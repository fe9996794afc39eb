/*
 * Holds only a flag saying whether an asymmetric key is private, read through isPrivate by
 * subclasses such as RSAKeyParameters.
 */
namespace pelvabex.crypto.params2;


public class AsymmetricKeyParameter : java.lang.ObjectJava, CipherParameters {
  public bool privateKey;

  public AsymmetricKeyParameter(bool privateKey) {
    this.privateKey = privateKey;
  }

  public virtual bool isPrivate() {
    return privateKey;
  }
}
