/*
 * Reads sequentially from a byte array through a cursor mPos, which starts at 0. readBytes and
 * skip advance the cursor, and isEndOfBuffer is true once the cursor reaches the array length.
 */
namespace pelvabex.io {

public class ByteBufferFromArray : java.lang.ObjectJava, IByteBuffer
{
  public byte[] mData;
  public int mPos;

  public ByteBufferFromArray (byte[] data)
  {
    mData = data;
  }

  public virtual int getLength ()
  {
    return mData.Length;
  }

  /// <summary>
  /// A short read is clamped to what remains. With 10 bytes and mPos 8, asking for 5 copies 2,
  /// returns 2 and leaves mPos at 10.
  /// </summary>
  public virtual int readBytes (byte[] dst, int offset, int len)
  {
    if (mPos + len > mData.Length)
    {
      len = mData.Length - mPos;
      System.SystemJava.out2.println("***** LEN: " + len);
    }
    for (int i = 0; i < len; i++)
      dst[offset + i] = mData[mPos + i];
    mPos += len;
    return len;
  }

  /// <summary>
  /// A negative result is clamped to 0.
  /// </summary>
  public virtual void skip (int count)
  {
    mPos += count;
    if (mPos > mData.Length)
      mPos = mData.Length - 1;
    if (mPos < 0)
      mPos = 0;
  }

  public virtual bool isEndOfBuffer ()
  {
    return mPos >= mData.Length;
  }

  public virtual int getPosition ()
  {
    return mPos;
  }
}
}
