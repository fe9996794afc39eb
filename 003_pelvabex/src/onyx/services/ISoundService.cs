/*
 * Reports play, record and vibrate capabilities and the default recording file extension. It
 * creates players or recorders for files and plays alert sounds or vibration.
 */
using javax.microedition.lcdui;
using onyx.services;

namespace onyx.services
{
	public interface ISoundService
	{
		bool canPlayFiles();
		bool canRecordFiles();
		bool canVibrate();
		string getDefaultRecordingFileExtension();
		ISoundPlayer createPlayerForFile(string audioFile);
		ISoundPlayer createRecorderForFile(string audioFile);
		void playSound(AlertType tp);
		void playVibration();
	}
}
