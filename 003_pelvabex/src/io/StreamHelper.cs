using java.lang;
using java.io;

using onyx.microedition.io;

using pelvabex.util;

namespace pelvabex.io
{
	///  \brief class providing some simple static stream helper functions
	public class StreamHelper : ObjectJava
	{
		
		//! returns -1 if not found. otherwise returns index in first occurence
		public static int findCharacterInList(char c, char[] char_list)
		{
			for(int i=0; i<char_list.Length; i++)
				if(c == char_list[i])
					return i;
			return -1;
		}
		
		
		/// <summary>
		/// Reads at most max_len chars; the terminator is consumed but not appended. Index is -1 on
		/// end of stream or when max_len chars pass without a match.
		/// </summary>
		public static StringAndIndex readUntilCharacterFound(InputStream is2, char[] characters, int max_len)
		{
			StringBuffer str = new StringBuffer();
			int ret = -1; //if not found, -1
			for(int i=0; i<max_len; i++)
			{
				int int_c = is2.read();
				if(int_c < 0)
				{
					break;
				}
				char c = (char)int_c;
				ret = findCharacterInList(c, characters);
				if(ret >= 0)
					break;
				str.append(c);
			}
			return new StringAndIndex(str.ToString(), ret);
		}
		
		//! returns index behind first occurence of pattern (so pattern included), -1 if not found, reads maximum of max_len bytes
		//! if ret_data is not null, it stores the content read until into ret_data
		public static int readUntilBytesFound(InputStream is2, byte[] pattern, int max_len, byte[] ret_data)
		{
			int pattern_index = 0; // index in pattern so far matching
			
			// Caps reads to the buffer size so ret_data[i] can never overflow.
			if(ret_data != null && ret_data.Length < max_len)
				max_len = ret_data.Length;
			
			for(int i=0; i<max_len; i++)
			{
				int int_c = is2.read();
				if(int_c < 0)
					return -1; //stream closed, but pattern not found
				
				byte b = (byte)int_c;
				
				if(ret_data != null)
					ret_data[i] = b;
				
				// On mismatch the match restarts at 0 without rechecking the current byte, so
				// overlapping prefixes can be missed, e.g. pattern "aab" in "aaab".
				if(b == pattern[pattern_index])
				{
					pattern_index++;
					// Returns the count of bytes read, pattern included; for pattern "\r\n" after
					// "ab" that is 4.
					if(pattern_index >= pattern.Length)
						return i+1;
				}
				else
					pattern_index = 0;
			}
			return -1; //not found
		}
	}
}
