/*
 * Player with play, stop and dispose calls.
 */
namespace onyx.services
{
	public interface ISoundPlayer
	{
		void play();
		void stop();
		void dispose();
	}
}
