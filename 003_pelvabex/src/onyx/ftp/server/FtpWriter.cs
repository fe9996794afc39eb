/*
 * Writes characters to a socket's output stream and flushes after every write call, so each reply
 * leaves at once without an explicit flush. Closing it closes the wrapped writer.
 */
using java.io;
using javax.microedition.io;

namespace onyx.ftp.server
{
	public class FtpWriter : java.io.Writer
	{
		public OutputStreamWriter mOriginalWriter;
		public FtpConfig mConfig;

		public FtpWriter(SocketConnection soc, FtpConfig config)
		{
			// No charset is passed, so OutputStreamWriter uses the platform default encoding.
			mOriginalWriter = new OutputStreamWriter(soc.openOutputStream());
			mConfig = config;
		}

		public override void write(char[] cbuf)
		{
			mOriginalWriter.write(cbuf);
			mOriginalWriter.flush();
		}

		public override void write(char[] cbuf, int off, int len)
		{
			mOriginalWriter.write(cbuf, off, len);
			mOriginalWriter.flush();
		}

		public override void write(int c)
		{
			mOriginalWriter.write(c);
			mOriginalWriter.flush();
		}

		public override void write(string str)
		{
			mOriginalWriter.write(str);
			mOriginalWriter.flush();
		}

		public override void write(string str, int off, int len)
		{
			mOriginalWriter.write(str, off, len);
			mOriginalWriter.flush();
		}

		public override void close()
		{
			mOriginalWriter.close();
		}

		public override void flush()
		{
			mOriginalWriter.flush();
		}
	}
}
