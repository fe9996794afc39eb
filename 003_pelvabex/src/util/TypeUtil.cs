/*
 * Reads and writes 16-bit values, either in byte records with the high byte first or as decimal
 * text in string records.
 */
using pelvabex.util;
using java.lang;
using pelvabex.track;
using pelvabex.location;
using pelvabex.apps.common;
using System;

namespace pelvabex.util
{
	public class TypeUtil:ObjectJava
	{
		public TypeUtil()
		{
		}
		
		public static short getShort(int offset, byte[] rec)
		{
			// Example: bytes 0x01, 0x2C give 300; values above 0x7FFF come back negative after the
			// short cast.
			return (short) (((rec[offset] & 0xff) << 8) | (rec[offset + 1] & 0xff));
		}
		
		public static void  setShort(int offset, byte[] rec, int v)
		{
			// Only the low 16 bits of v are kept.
			rec[offset] = (byte) ((System.SystemJava.BitShiftRight(v, 8)) & 0xff);
			rec[offset + 1] = (byte) ((System.SystemJava.BitShiftRight(v, 0)) & 0xff);
		}
		
		public static short getShort(int offset, System.String[] rec)
		{
			return ShortJava.parseShort(rec[offset]);
		}
		
		public static void  setShort(int offset, System.String[] rec, int v)
		{
			rec[offset] = v.ToString();
		}
	}
}
