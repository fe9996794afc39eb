/*
 * Encodes B+ tree node locations as 32-bit pointers and turns them into file paths. Bits 26 to 30
 * hold a second-level number and bits 21 to 25 a third-level number. A pointer is a leaf pointer
 * when its third-level bits are nonzero, and leaf files sit one directory deeper than node files.
 * getNextPointer and getPreviousPointer step through leaf pointers in order.
 */
namespace pelvabex.db.bptree
{
	using System;
	using pelvabex.db;
	using javax.microedition.io;
	using pelvabex.util;

	public class Protocol : java.lang.ObjectJava
	{
		public const int FIRST_LEVEL_BITS = 1;
		public const int SECOND_LEVEL_BITS = 5;
		public const int THIRD_LEVEL_BITS = 5;
		
		public const int FIRST_LEVELSHIFT = 31;
		/// <summary>
		/// Shifts of 26 and 21 place each 5-bit field directly below the one above it, matching the
		/// masks below.
		/// </summary>
		public const int SECOND_LEVELSHIFT = FIRST_LEVELSHIFT - SECOND_LEVEL_BITS;
		public const int THIRD_LEVELSHIFT = SECOND_LEVELSHIFT - THIRD_LEVEL_BITS;
		
		public const int FIRST_LEVEL_POINTER_MASK  = unchecked((int)0x80000000);
		public const int SECOND_LEVEL_POINTER_MASK = 0x7C000000;
		public const int THIRD_LEVEL_POINTER_MASK  = 0x03E00000;
		
		public const int MAXENTRIES_LEAF = 20;
		public const int MAXENTRIES_NODE = 31;

		public static bool isLeafNodePointer(int pointer)
		{
			if((pointer&THIRD_LEVEL_POINTER_MASK) != 0)
				return true;
			else return false;
		}
		
		
		/// <summary>
		/// A leaf pointer gives "/" + second-level hex + "/" + third-level hex + ".bin"; for
		/// example, 0x0CA00000 has levels 3 and 5 and gives "/3/5.bin". Other pointers give "/" +
		/// hex of pointer &gt;&gt; 26 + ".bin", so root pointer 0 maps to "/0.bin".
		/// </summary>
		public static System.String getFilePath(int pointer)
		{
			System.String path = null;
			
			if(isLeafNodePointer(pointer))
			{
				int l2 = (pointer & SECOND_LEVEL_POINTER_MASK) >> SECOND_LEVELSHIFT;
				int l3 = (pointer & THIRD_LEVEL_POINTER_MASK) >> THIRD_LEVELSHIFT;				
				path = "/"+java.lang.IntegerJava.toHexString(l2)+"/"+java.lang.IntegerJava.toHexString(l3)+".bin";
			}
			else
			{
				int l2 = (pointer >> SECOND_LEVELSHIFT);
				path = "/" +java.lang.IntegerJava.toHexString(l2)+".bin";
			}
			
			return path;
		}
		
		
		public static void  log(System.Object msg)
		{
		}
		
		
		/// <summary>
		/// Pads to 32 digits and splits them into bytes; inserting at 24 first keeps positions 16
		/// and 8 valid. For example, 5 gives "0b00000000 00000000 00000000 00000101".
		/// </summary>
		public static System.String getBinaryString(int num)
		{
			System.String str = java.lang.IntegerJava.toBinaryString(num);
			int prepend = 32 - str.Length;
			java.lang.StringBuffer sb = new java.lang.StringBuffer(str);
			for (int i = 0; i < prepend; i++)
			{
				sb = sb.insert(0, '0');
			}
			sb = sb.insert(24, ' ');
			sb = sb.insert(16, ' ');
			sb = sb.insert(8, ' ');
			sb = sb.insert(0, "0b");
			return sb.ToString();
		}
		
		
		
		/// <summary>
		/// The third level counts from 1 to 31, then wraps to 1 while the second level advances;
		/// for example, levels 2 and 31 become 3 and 1. Past second level 31 the result is -1, and
		/// the top bit is not carried over.
		/// </summary>
		public static int getNextPointer(int pointer)
		{
			int nextpointer = - 1;
			
			int level3 = (pointer & SECOND_LEVEL_POINTER_MASK) >> SECOND_LEVELSHIFT;
			int level4 = (pointer & THIRD_LEVEL_POINTER_MASK) >> THIRD_LEVELSHIFT;
			
			level4++;
			if(level4 > 31)
			{
				level4 = 1;
				level3 ++;
			}
			nextpointer = level3<<SECOND_LEVELSHIFT | level4<<THIRD_LEVELSHIFT;
			
			if(level3 > 31)
				nextpointer = -1;
			
			return nextpointer;
		}
		
		/// <summary>
		/// Steps backward: levels 3 and 1 become 2 and 31, and a second level below 1 gives -1.
		/// </summary>
		public static int getPreviousPointer(int pointer)
		{
			int prevpointer = -1;
			
			int level3 = (pointer & SECOND_LEVEL_POINTER_MASK) >> SECOND_LEVELSHIFT;
			int level4 = (pointer & THIRD_LEVEL_POINTER_MASK) >> THIRD_LEVELSHIFT;
			
			level4--;
			if(level4 < 1)
			{
				level4 = 31;
				level3 --;
			}
			prevpointer = level3<<SECOND_LEVELSHIFT | level4<<THIRD_LEVELSHIFT;
			
			if(level3 < 1)
				prevpointer = -1;
			
			return prevpointer;
		}
	}
}
