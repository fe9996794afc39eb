using pelvabex.location;
using pelvabex.track;

namespace pelvabex.apps.common
{
	/// <summary>
	/// The application's track operations: the opened, the recording and the trace track.
	/// </summary>
	public interface ITrack
	{
		Track getOpenedTrackApp();
		Track getRecordingTrackApp();
		Track getSpurTrackApp();
		/// <summary>
		/// One of ITrackImpl.RecordingStopped, RecordingPaused, RecordingStarted.
		/// </summary>
		int getRecordTrackStateApp();
		void openTrackApp(Track track, bool showMessages, OpenTrackReason reason);
		void openTrackWithOptionalMapSelectionApp(Track track, bool showMessages, OpenTrackReason reason);
		void openTrackGuiApp();
		void reopenTrackGuiApp();
		void drawTrackGuiApp();
		void editTrackApp();
		void closeTrackApp();
		void startRecordTrackApp();
		void startRecordTrackApp(Track track, bool spur);
		void pauseRecordTrackApp();
		void stopRecordTrackApp();
		void stopRecordTrackApp(bool store);
		void setLocationAsDestination(Coordinate c, OpenTrackReason reason);
	}
}
