/*
 * Loads a whole file or stream into memory and then serves it as a ByteBufferFromArray.
 * getDataFromStream reads in 4096-byte chunks into a growing output stream. getDataFromFile runs a
 * DataFileIo whose process callback stores the bytes in a ByteArrayContainer, because the callback
 * cannot return them directly.
 */
namespace pelvabex.io {

public class ByteBufferFromFile : ByteBufferFromArray
{
  public class ByteArrayContainer : java.lang.ObjectJava
  {
    public byte[] mData;
  }

  public class DataFileIo : FileIo
  {
    private ByteArrayContainer result;

    public DataFileIo (string fileName, ByteArrayContainer result) : base(fileName)
    {
      this.result = result;
    }

    public override void process (java.io.InputStream istream, java.io.OutputStream os, object context)
    {
      result.mData = getDataFromStream(istream);
    }
  }

  public static byte[] getDataFromFile (string fileName)
  {
    ByteArrayContainer result = new ByteArrayContainer();
    result.mData = null;
    new DataFileIo(fileName, result).process();
    // This stays null unless DataFileIo.process is called with a stream.
    return result.mData;
  }

  public static byte[] getDataFromStream (java.io.InputStream istr)
  {
    byte[] buffer = new byte[4096];
    java.io.ByteArrayOutputStream data = new java.io.ByteArrayOutputStream();
    for (;;)
    {
      int ret = istr.read(buffer, 0, buffer.Length);
      // Reading stops at the first call that returns 0 or less, so a zero-length read also ends
      // the loop.
      if (ret <= 0)
        break;
      data.write(buffer, 0, ret);
    }
    return data.toByteArray();
  }

  public ByteBufferFromFile (java.io.InputStream istr) : base(getDataFromStream(istr))
  {
  }

  public ByteBufferFromFile (string fileName) : base(getDataFromFile(fileName))
  {
  }
}
}
