/*
 * Message type in the FTP server package with a single execute action.
 */
namespace onyx.ftp.server
{
	public interface Message
	{
		void execute();
	}
}
