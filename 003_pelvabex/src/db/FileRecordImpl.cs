/*
 * Holds a key, a byte value and an optional info URL, all set in the constructor and read back
 * through getters.
 */
namespace pelvabex.db {

public class FileRecordImpl : java.lang.ObjectJava, FileRecord
{
  public byte[] value;
  public string key;
  public string infoUrl;

  /// <summary>
  /// Records built this way have a null info URL.
  /// </summary>
  public FileRecordImpl (string key, byte[] value) : this(key, value, null)
  {
  }

  public FileRecordImpl (string key, byte[] value, string infoUrl)
  {
    this.value = value;
    this.key = key;
    this.infoUrl = infoUrl;
  }

  public virtual string getKey ()
  {
    return key;
  }

  public virtual byte[] getValue ()
  {
    return value;
  }
  public virtual string getInfoUrl ()
  {
    return infoUrl;
  }

}
}
