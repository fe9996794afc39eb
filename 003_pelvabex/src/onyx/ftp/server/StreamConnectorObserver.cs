/*
 * Observer that receives the size of transferred data.
 */
namespace onyx.ftp.server
{
	public interface StreamConnectorObserver
	{
		void dataTransferred(int size);
	}
}
