namespace pelvabex.track.tour;

using System;

/**
 * Simple <code>IBase64Encoder</code> implementation.
 **/
public class Base64Encoder : IBase64Encoder {
  public string convertToBase64String(byte [] data) {
    // Standard Base64 with padding and no line breaks. A null array throws ArgumentNullException.
    return System.Convert.ToBase64String(data);
  }
} // end public class Base64Encoder
