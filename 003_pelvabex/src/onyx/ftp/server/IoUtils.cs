using System;
using java.io;

namespace onyx.ftp.server
{
	/// <summary>
	/// Closes streams, readers and writers quietly: null is passed over and an error while closing
	/// is dropped, so a cleanup in a finally block never throws.
	/// </summary>
	public class IoUtils : java.lang.ObjectJava
	{
		public static void close(InputStream s)
		{
			try
			{
				if (s != null) s.close();
			}
			catch (Exception)
			{
			}
		}

		public static void close(OutputStream s)
		{
			try
			{
				if (s != null) s.close();
			}
			catch (Exception)
			{
			}
		}

		public static void close(Writer w)
		{
			try
			{
				if (w != null) w.close();
			}
			catch (Exception)
			{
			}
		}

		public static void close(pelvabex.io.BufferedReader2 r)
		{
			try
			{
				if (r != null) r.close();
			}
			catch (Exception)
			{
			}
		}
	}
}
