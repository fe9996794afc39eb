/*
 * Holds a string key and four consecutive integer command codes, 10 through 13, as constants.
 */
namespace onyx.services
{
	public class IMediaRecorderServiceImpl
	{	
		public const string FILE = "file";

		public const int PREPARE = 10;
		public const int PLAY = 11;
		public const int STOP = 12;
		public const int DISPOSE = 13;

	} /// IMediaRecorderServiceImpl

}/// namespace
