/*
 * Service and sound player that prepares recording to a URL and can try installing itself.
 */
using onyx.services;

namespace onyx.services
{
	public interface IMediaRecorderService : IService, ISoundPlayer
	{
		void prepareRecording(string url);
		void tryToInstall();
	}
}
